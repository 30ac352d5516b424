/*
 * Downloads a URL either to a single file or, for zip archives, to one file per archive entry,
 * hashing each written file with MD5. DownloadFile fills a RequestState and attaches a new
 * FileDownloader component to a fresh GameObject. That component's coroutine starts a background
 * thread and then polls it once per frame. The thread does the web request and file writes and
 * updates the shared RequestState, which the coroutine turns into start, progress, error and
 * complete events. The GameObject destroys itself when the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System;
using System.Security.Cryptography;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

public class FileDownloader : MonoBehaviour
{
    private FileDownloader() { }

    #region private members 	
    /// <summary>
    /// Milliseconds, applied both to the request timeout for GetResponse and to the ReadTimeout of
    /// the response stream.
    /// </summary>
    private const int WebReqeustTimeout = 10000;

    /// <summary>
    /// Size of the copy buffer in ReadFromStream and of the buffer handed to ZipInputStream.
    /// </summary>
    private const int BufferSize = 10240;		// 10KB 
	#endregion

    /// <summary>
    /// DOWNLOAD writes the response body as one file; UNZIP reads the body as a zip archive and
    /// writes each file entry out.
    /// </summary>
    public enum DownloadType
    {
        DOWNLOAD = 0,
        UNZIP = 1,
    }

    public delegate void OnDownloadCompleteDelegate(string url);
    public delegate void OnDownloadErrorDelegate(RequestState state);
    public delegate void OnDownloadFileDelegate(string url, string filename, string md5);
    public delegate void OnDownloadProgressChangedDelegate(string filename, float progress);
    public delegate void OnDownloadStartDelegate(string url);

    public static event OnDownloadProgressChangedDelegate OnDownloadProgressChanged;
    public static event OnDownloadErrorDelegate OnDownloadError;
    /// <summary>
    /// Raised once per written file on the worker thread, not on the Unity main thread, with the
    /// file's 32-character lowercase hex MD5; the other events are raised from the coroutine.
    /// </summary>
    public static event OnDownloadFileDelegate OnDownloadFile;
    public static event OnDownloadCompleteDelegate OnDownloadComplete;
    public static event OnDownloadStartDelegate OnDownloadStart;

    /// <summary>
    /// Shared by the worker thread, which writes byteTotal, byteDownloaded and internalException,
    /// and the coroutine, which reads them each frame.
    /// </summary>
    public class RequestState
    {
        public Exception internalException;
        public long byteDownloaded;
        public long byteTotal;
        public float progressRate;
        public Uri Uri;
        public string Url;
        public string Path;
        public string basePath;
        public bool Overwrite;
        public DownloadType FileDownloadType;

        public RequestState()
        {
            byteDownloaded = 0L;
            byteTotal = 0L;
        }
    }

    public class HttpRequestCreator : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return WebRequest.CreateHttp(uri);
        }
    }

    public class FileDownloadException : Exception
    {
        public enum ExceptionType
        {
            FileAlreadyExists = 0,
        }

        public RequestState State;

        public FileDownloadException(ExceptionType type, Exception innerException = null)
            : base(type.ToString(), innerException)
        {
        }

        public FileDownloadException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// 읽은 바이트 수를 RequestState에 누적하는 읽기 전용 스트림
    /// </summary>
    private class JHStream : Stream
    {
        private RequestState mRequestState;
        private Stream baseStream;

        public JHStream(RequestState rs, Stream stream)
        {
            mRequestState = rs;
            baseStream = stream;
        }

        /// <summary>
        /// Counts only the bytes actually returned, so in UNZIP mode progress tracks compressed
        /// archive bytes against the response ContentLength.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = baseStream.Read(buffer, offset, count);
            mRequestState.byteDownloaded += read;
            return read;
        }

        /// <summary>
        /// Errors from the inner stream are swallowed and the reference cleared, so a second Close
        /// does nothing.
        /// </summary>
        public override void Close()
        {
            if (baseStream != null)
            {
                try
                {
                    baseStream.Close();
                    baseStream.Dispose();
                }
                catch
                {
                }
            }
            baseStream = null;
        }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
    }

    void Awake()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns true as soon as the coroutine is started; the outcome arrives only through the
    /// static events. A relative or malformed URL makes the Uri constructor throw here, before any
    /// GameObject is created.
    /// </summary>
    public static bool DownloadFile(string url, string path, DownloadType downloadType = DownloadType.DOWNLOAD, bool overwrite = true)
    {
        string[] parts = new Uri(url).AbsolutePath.Split(new char[] { '.' });
        Debug.Log("Extension :: " + parts[parts.Length - 1]);
        if (parts[parts.Length - 1] == "zip")
            downloadType = DownloadType.UNZIP;
        else if (downloadType != DownloadType.UNZIP)
            downloadType = DownloadType.DOWNLOAD;

        RequestState rs = new RequestState();
        rs.Uri = new Uri(url);
        rs.Url = url;
        rs.Path = path;
        rs.Overwrite = overwrite;
        rs.FileDownloadType = downloadType;
        // Files land under this directory; if path is rooted, Path.Combine returns path itself.
        rs.basePath = Path.Combine(ArchFileHandler.GetWritablePath(), path);

        Debug.Log("PersistentDataPath :: " + ArchFileHandler.GetWritablePath());
        Debug.Log("PATH :: " + rs.Path + " || BASE PATH :: " + rs.basePath);

        // Each call gets its own GameObject, coroutine and thread, so several downloads can run at
        // once.
        FileDownloader downloader = CreateGameobject();
        return downloader.StartDownload(rs);
    }

    private static FileDownloader CreateGameobject()
    {
        GameObject go = new GameObject("_bFileDownloader");
        return go.AddComponent<FileDownloader>();
    }

    /// <summary>
    /// Reads the whole file and returns its MD5 as 32 lowercase hex digits, in the same format
    /// ReadFromStream produces.
    /// </summary>
    public static string GetFileHash(string file)
    {
        string hash = null;
        using (MD5 md5 = MD5.Create())
        {
            using (FileStream stream = File.OpenRead(file))
            {
                hash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
            }
        }
        return hash;
    }

    public static string GetStringHash(string str)
    {
        string hash = null;
        using (MD5 md5 = MD5.Create())
        {
            // Hashes the UTF-8 bytes of str.
            hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", string.Empty).ToLower();
        }
        return hash;
    }

    private bool StartDownload(RequestState rs)
    {
        if (rs == null)
            return false;

        StartCoroutine(PerformDownload(rs));
        return true;
    }

    private IEnumerator PerformDownload(RequestState rs)
    {
        if (rs != null)
        {
            if (OnDownloadStart != null)
                OnDownloadStart(rs.Url);

            Thread thread = new Thread(new ParameterizedThreadStart(DownloadThread));
            thread.Priority = System.Threading.ThreadPriority.Highest;

            Debug.Log("=-=-=-=-= thread.Start()");
            thread.Start(rs);

            int prev = -1;
            // Join(0) only checks whether the thread has finished, so the coroutine yields one
            // frame between checks. The loop exits as soon as the thread ends, so the last
            // reported rate can be below 1.
            while (!thread.Join(0))
            {
                yield return null;

                // Example: 5120 of 10240 bytes gives a rate of 0.5 and a percent of 50. An unknown
                // length (ContentLength -1) gives 0. prev starts at -1, so the first check always
                // fires an event, and later events fire only when the whole percent changes.
                float rate = Mathf.Clamp01(rs.byteTotal <= 0L ? 0f : (float)rs.byteDownloaded / (float)rs.byteTotal);
                int percent = (int)(rate * 100f);
                if (prev != percent)
                {
                    prev = percent;
                    rs.progressRate = rate;
                    if (OnDownloadProgressChanged != null)
                        OnDownloadProgressChanged(rs.Url, rate);
                }
            }

            // The worker stores any failure instead of throwing, so it is surfaced here as the
            // error event in place of the complete event.
            if (rs.internalException != null)
            {
                if (OnDownloadError != null)
                    OnDownloadError(rs);
            }
            else if (OnDownloadComplete != null)
            {
                OnDownloadComplete(rs.Url);
            }

            Debug.Log("=-=-=-=-= thread.End()");
        }

        // Runs even when rs is null, so the helper GameObject never outlives its coroutine.
        Destroy(gameObject);
    }

    private void DownloadThread(object arg)
    {
        RequestState rs = arg as RequestState;
        if (rs == null)
            return;

        try
        {
            // Maps http and https to HttpWebRequest creation; this is re-registered on every
            // download.
            WebRequest.RegisterPrefix("http", new HttpRequestCreator());
            WebRequest.RegisterPrefix("https", new HttpRequestCreator());

            WebRequest request = WebRequest.Create(rs.Uri);
            request.Timeout = WebReqeustTimeout;

            WebResponse response = request.GetResponse();
            // ContentLength is -1 when the server sends no length, which the coroutine reports as
            // 0 progress.
            rs.byteTotal = response.ContentLength;

            using (Stream responseStream = response.GetResponseStream())
            {
                responseStream.ReadTimeout = WebReqeustTimeout;

                if (rs.FileDownloadType == DownloadType.DOWNLOAD)
                {
                    rs.byteTotal = response.ContentLength;
                    string filename = Path.GetFileName(rs.Uri.ToString());
                    using (Stream output = GetFileStream(rs.basePath, filename, rs.Overwrite))
                    {
                        string md5 = ReadFromStream(rs, responseStream, output);
                        if (OnDownloadFile != null)
                            OnDownloadFile(rs.Url, filename, md5);
                    }
                }
                else if (rs.FileDownloadType == DownloadType.UNZIP)
                {
                    using (JHStream countingStream = new JHStream(rs, responseStream))
                    {
                        using (ZipInputStream zipStream = new ZipInputStream(countingStream, BufferSize))
                        {
                            ZipEntry entry;
                            while ((entry = zipStream.GetNextEntry()) != null)
                            {
                                // An unsupported method throws, which ends the whole archive and
                                // is reported through OnDownloadError.
                                if (!entry.IsCompressionMethodSupported())
                                    throw new Exception("Not supported compression method.");

                                if (entry.IsFile)
                                {
                                    // Directory parts are dropped, so "a/x.txt" and "b/x.txt" both
                                    // target basePath/x.txt, and the overwrite rule decides
                                    // between them. Directory entries are skipped by the IsFile
                                    // check.
                                    string filename = Path.GetFileName(entry.Name);
                                    using (Stream output = GetFileStream(rs.basePath, filename, rs.Overwrite))
                                    {
                                        string md5 = ReadFromStream(rs, zipStream, output);
                                        if (OnDownloadFile != null)
                                            OnDownloadFile(rs.Url, filename, md5);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Catches request, timeout, zip and file errors alike; files already written before
            // the failure stay on disk.
            rs.internalException = e;
        }
    }

    /// <summary>
    /// Copies input to output in BufferSize chunks while feeding each chunk to MD5, and stops at
    /// the first read that returns 0.
    /// </summary>
    private string ReadFromStream(RequestState rs, Stream input, Stream output)
    {
        byte[] buffer = new byte[BufferSize];
        using (MD5 md5 = MD5.Create())
        {
            while (true)
            {
                int read = input.Read(buffer, 0, buffer.Length);
                // In UNZIP mode JHStream already counts the bytes, so counting here as well would
                // add the decompressed sizes on top.
                if (rs.FileDownloadType == DownloadType.DOWNLOAD)
                    rs.byteDownloaded += read;

                if (read > 0)
                {
                    output.Write(buffer, 0, read);
                    md5.TransformBlock(buffer, 0, read, buffer, 0);
                }
                else
                {
                    // With a count of 0 this only finalizes the hash over the blocks already fed
                    // in.
                    md5.TransformFinalBlock(buffer, 0, read);
                    return BitConverter.ToString(md5.Hash).Replace("-", string.Empty).ToLower();
                }
            }
        }
    }

    /// <summary>
    /// Throws on an empty name and creates basePath when it is missing. An existing file is deleted
    /// when overwrite is set; otherwise FileDownloadException is thrown and reported through
    /// OnDownloadError.
    /// </summary>
    private Stream GetFileStream(string basePath, string filename, bool overwrite)
    {
        if (string.IsNullOrEmpty(filename))
            throw new Exception("No filename");

        if (!Directory.Exists(basePath))
            Directory.CreateDirectory(basePath);

        string filePath = Path.Combine(basePath, filename);
        if (File.Exists(filePath))
        {
            if (overwrite)
                File.Delete(filePath);
            else
                throw new FileDownloadException(string.Empty);
        }

        return File.OpenWrite(filePath);
    }
}
