// Stand-in for the Unity player program: starts the game and feeds it commands from standard input or
// from a file, running frames on the engine stand-in's clock while it waits for the next one.
// Usage: Player [--server URL] [--data FOLDER] [--google NAME] [COMMAND-FILE]
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string server = null, data = null, google = null, file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--google" && i + 1 < args.Length) google = args[++i];
            else if (args[i].StartsWith("--")) { Console.Error.WriteLine("usage: Player [--server URL] [--data FOLDER] [--google NAME] [COMMAND-FILE]"); return 2; }
            else file = args[i];
        }
        TextReader input = file != null ? File.OpenText(file) : Console.In;
        bool echo = file != null || Console.IsInputRedirected;

        PlayerSession session = new PlayerSession();
        session.Start(server, data, google);

        // Lines are read on their own thread, so the frames go on while a person types.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            for (string line = input.ReadLine(); line != null; line = input.ReadLine()) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        while (!session.Finished)
        {
            string line;
            if (lines.TryTake(out line, (int)(EngineHost.FrameTime * 1000)))
            {
                if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line);
                string output = session.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            else if (lines.IsCompleted) break;
            else session.Step();
        }
        return 0;
    }
}
