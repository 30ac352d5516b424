// Part of the stand-in for the game's servers: the CDN under /cdn. At start-up every bundle is built
// from Data/Bundles: a folder becomes a bundle in the engine stand-in's format (a zip archive whose
// entries are the assets by name), a plain file is served as it is (the L10n table, which the client
// reads as a plain CSV file, and the sound banks). The art bundles get a blank entry for every item
// icon, skin, monster and field background that the tables name. Each bundle is served gzipped as
// {name}[_{language}]_Android_{version}.unity3d.gz, the language ignored; its version is a hash of its
// content, so a changed source is downloaded again. Any .png or .jpg path (promotion and record
// images) is a blank placeholder image.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

public class Cdn
{
    /// <summary>A 1x1 transparent PNG.</summary>
    static readonly byte[] BlankImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

    readonly SortedDictionary<string, byte[]> files = new SortedDictionary<string, byte[]>();
    readonly Dictionary<string, int> versions = new Dictionary<string, int>();

    public Cdn(string folder, Store store)
    {
        string root = Path.Combine(folder, "Bundles");
        Dictionary<string, SortedDictionary<string, byte[]>> zips = new Dictionary<string, SortedDictionary<string, byte[]>>();
        foreach (string dir in Directory.GetDirectories(root))
            zips[Path.GetFileName(dir)] = new SortedDictionary<string, byte[]>(Directory.GetFiles(dir).ToDictionary(Path.GetFileName, File.ReadAllBytes));
        Func<string, SortedDictionary<string, byte[]>> zip = name => zips.TryGetValue(name, out var z) ? z : zips[name] = new SortedDictionary<string, byte[]>();
        foreach (JToken item in store.Tables["item"]["items"]) zip("ItemIcon")[item["cod"] + ".png"] = new byte[0];
        foreach (JToken skin in store.Shop["skins"].Values().SelectMany(x => x)) zip("Character")[string.Format("CharFull_{0:00000}.png", (int)skin)] = new byte[0];
        foreach (JToken m in store.Tables["monster"]["monsterClasses"])
        {
            zip("Monster")[string.Format("MobFull_{0:000}.png", (int)m["mcs"])] = new byte[0];
            zip("Monster")[string.Format("MobProfile_{0:000}.png", (int)m["mcs"])] = new byte[0];
        }
        foreach (JToken f in store.Tables["field"]["fields"])
        {
            zip("Background")[f["mcd"] + ".png"] = new byte[0];
            if ((bool)f["nit"]) zip("Background")[f["mcd"] + "N.png"] = new byte[0];
        }
        foreach (KeyValuePair<string, SortedDictionary<string, byte[]>> z in zips) files[z.Key] = Zip(z.Value);
        foreach (string file in Directory.GetFiles(root)) files[Path.GetFileNameWithoutExtension(file)] = File.ReadAllBytes(file);
        foreach (string name in files.Keys.ToList())
        {
            versions[name] = BitConverter.ToInt32(SHA256.HashData(files[name]), 0) & 0x7fffffff;
            files[name] = Gzip(files[name]);
        }
    }

    /// <summary>The bundles a client must hold, as /init lists them: {abn: name, vsn: version}.</summary>
    public JArray Latest()
    {
        return new JArray(files.Keys.Select(name => new JObject { ["abn"] = name, ["vsn"] = versions[name] }));
    }

    public void Serve(HttpListenerContext context)
    {
        string file = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring("/cdn/".Length));
        byte[] body = null;
        string type = "application/octet-stream";
        if (file.EndsWith(".unity3d.gz")) files.TryGetValue(Path.GetFileName(file).Split('_')[0], out body);
        else if (file.EndsWith(".png") || file.EndsWith(".jpg")) { body = BlankImage; type = "image/png"; }
        if (GameServer.Verbose) Console.WriteLine(context.Request.HttpMethod + " /cdn/" + file + " -> " + (body == null ? 404 : 200));
        if (body == null) { GameServer.Reply(context.Response, 404, "text/plain", new byte[0]); return; }
        if (context.Request.HttpMethod == "HEAD")
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.Close();
            return;
        }
        GameServer.Reply(context.Response, 200, type, body);
    }

    static byte[] Zip(SortedDictionary<string, byte[]> entries)
    {
        MemoryStream output = new MemoryStream();
        using (ZipArchive archive = new ZipArchive(output, ZipArchiveMode.Create, true))
        {
            foreach (KeyValuePair<string, byte[]> e in entries)
            {
                ZipArchiveEntry entry = archive.CreateEntry(e.Key);
                entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                using (Stream s = entry.Open()) s.Write(e.Value, 0, e.Value.Length);
            }
        }
        return output.ToArray();
    }

    static byte[] Gzip(byte[] data)
    {
        MemoryStream output = new MemoryStream();
        using (GZipStream gzip = new GZipStream(output, CompressionLevel.Optimal, true)) gzip.Write(data, 0, data.Length);
        return output.ToArray();
    }
}
