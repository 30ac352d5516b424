/*
 * Downloads a list of content packages into local storage a few at a time, using a coroutine that
 * polls its HTTP requests once per frame. Download resets the counters, queues every package and
 * starts the coroutine. Each frame the coroutine collects finished requests, records successes or
 * exceptions, updates the title screen progress, and starts new requests up to
 * MaxConcurrentDownload. State moves from Initialized to Downloading and ends in Complete, Error
 * or Aborted. Abort, which also runs when the object is destroyed, stops the coroutine and
 * disposes every open request.
 */
using BlackSurvival.Model;
using Valvador.Http;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using AssetBundle = BlackSurvival.Model.AssetBundle;

namespace Valvador.Resource
{
    public class AssetBundleDownloader : SingletonMonoBehaviour<AssetBundleDownloader>
    {
        public enum States
        {
            Initialized,
            Downloading,
            Complete,
            Error,
            Aborted,
        }

        private States state = States.Initialized;
        public States State
        {
            get { return state; }
            private set { state = value; }
        }

        public bool IsDownloading { get { return State == States.Downloading; } }

        /// <summary>
        /// Relies on the enum order: Complete, Error and Aborted all come after Downloading, so any
        /// of them counts as ended.
        /// </summary>
        public bool IsEnd { get { return State >= States.Complete; } }

        public int TotalDownload { get; private set; }

        public int Downloaded { get; private set; }

        /// <summary>
        /// Byte total given by the caller, used only as the denominator of the progress display.
        /// </summary>
        private long totalSize;

        /// <summary>
        /// Number of requests allowed in flight at once; Download overrides it only when given a
        /// positive value.
        /// </summary>
        public int MaxConcurrentDownload = 1;

        /// <summary>
        /// queue holds packages not yet requested, requests holds the HTTP requests in flight, and
        /// downloading holds the packages whose requests are still open.
        /// </summary>
        private Queue<AssetBundle> queue = new Queue<AssetBundle>();
        private List<HttpRequest> requests = new List<HttpRequest>();
        private List<AssetBundle> downloading = new List<AssetBundle>();
        public List<AssetBundle> Downloading { get { return downloading; } }

        private List<System.Exception> exceptions = new List<Exception>();
        public List<System.Exception> Exceptions { get { return exceptions; } }

        void OnDestroy()
        {
            Abort();
        }

        /// <summary>
        /// Returns true when at least one package was queued and the coroutine started. With an
        /// empty list the state goes straight to Complete and it returns false. Throws if a
        /// download is already running.
        /// </summary>
        public bool Download( string assetDownloadUrlBase , List<AssetBundle> latestAssetBundles , long totalSize , int concurrentDownload = 0 )
        {
            ArchLogger.Log("[AssetBundleDownloader] totalSize: {0}, concurrent: {1}", totalSize, concurrentDownload);

            // Zero or a negative value keeps the current limit.
            if ( concurrentDownload > 0 )
            {
                MaxConcurrentDownload = concurrentDownload;
            }


            if ( IsDownloading )
            {
                throw new Exception( "Already downloading" );
            }

            foreach ( AssetBundle info in latestAssetBundles )
            {
                // Every package is queued; an existing local file is deleted first so the download
                // writes a fresh one.
                if ( info.IsFileExists )
                {
                    System.IO.File.Delete( info.FullPath );
					queue.Enqueue( info );
                }
                else
                {
                    queue.Enqueue(info);
                }
            }

            State = States.Downloading;
            this.totalSize = totalSize;
            TotalDownload = queue.Count;
            Downloaded = 0;
            downloading.Clear();
            exceptions.Clear();

            if (0 < TotalDownload)
            {
                // Started by name so Abort can stop it with StopCoroutine using the same string.
                StartCoroutine("DownloadAssetBundles", assetDownloadUrlBase);
                return true;
            }
            else
            {
                State = States.Complete;
                return false;
            }
        }

        public void Abort()
        {
            if (IsDownloading)
            {
                StopCoroutine("DownloadAssetBundles");

                // Disposing the open requests ends their transfers, and emptying the queue keeps
                // anything from starting afterwards.
                requests.ForEach(req => req.Dispose());
                requests.Clear();
                queue.Clear();

                State = States.Aborted;
            }
        }

        /// <summary>
        /// Handles one finished request. The package leaves the downloading list by name. A success
        /// counts toward Downloaded and is added to the saved package list. A failure leaves an
        /// exception, which the coroutine turns into the Error state.
        /// </summary>
        void OnDownload(HttpRequest req)
        {
            Exception e = null;
            AssetBundle info = (AssetBundle)req.Tag;
            downloading.RemoveAll(d => (d.name == info.name));
				if ( req.ResultState.IsOK() )
				{	// If succeeded, save local information
					Downloaded++;
					BlackSurvival.Model.AssetBundles.Instance.Add( info );
				}
				else if ( req.Exception != null )
				{
					e = req.Exception;
				}
				else
				{
					e = new Exception( "HTTP client error : " + req.State.ToString() );
				}
				req.Dispose();

			if ( e != null )
			{	// If it fails, add to exception list
				exceptions.Add( e );
			}
        }

        IEnumerator DownloadAssetBundles(string assetDownloadUrlBase)
        {
            // Checking subfolders
            string downloadPath = AssetBundle.AssetBundlePath;
            if ( false == Directory.Exists( downloadPath ) )
            {
                Directory.CreateDirectory(downloadPath);
            }


            // Keyed by the package's hash code, so the last byte count of a finished request stays
            // in the sum after the request leaves the list. For example, a finished package that
            // read 3 MB plus one in progress at 1 MB shows 4.00 MB.
            var totalReadCache = new Dictionary<int, long>();

            // Runs until both the queue and the open requests are empty, or until Abort or an
            // error changes the state.
            while ( IsDownloading && ( queue.Count > 0 || requests.Count > 0 ) )
            {
                Predicate<HttpRequest> condition = (req) => req.State.IsFinal();
                if (0 <= requests.FindIndex(condition))
                {   // done or error
                    var finished = requests.FindAll(condition);
                    foreach (var req in finished )
                    {
                        try
                        {
                            OnDownload(req);
                        }catch ( Exception ex )
                        {
                            req.Dispose();
                            exceptions.Add(ex);
                        }
                    }
                    // Finished requests are removed only after every one of them has been handled.
                    requests.RemoveAll(finished.Contains);

                    // Any failure ends the whole download; the cleanup after the loop disposes the
                    // requests still running.
                    if ( exceptions.Count > 0 )
                    {
                        State = States.Error;
                        break;
                    }
                }

				foreach ( var req in requests )
				{
					totalReadCache[ req.Tag.GetHashCode() ] = req.TotalRead;
				}
				int totalRead = 0;
				foreach ( int itemRead in totalReadCache.Values )
				{
					totalRead += itemRead;
				}

				// Bytes to megabytes: 5,242,880 bytes gives 5.00.
				float nowMB = totalRead / ( 1024 * 1024.0f );
				float totalMB = totalSize / ( 1024 * 1024.0f );
				if ( SceneTitle.Instance != null )
				{
					SceneTitle.Instance.SetSubText( string.Format( "{0:0.00}/{1:0.00}MB ({2}%)" , nowMB , totalMB , Mathf.FloorToInt( (nowMB / totalMB) * 100 ) ) );
					SceneTitle.Instance.SetProgressBar( nowMB / totalMB );
				}
				// Tops up the open requests to the concurrency limit. Each one streams to the
				// package's FullPath with gzip decoding, matching the .gz URL.
				while ( requests.Count < MaxConcurrentDownload && queue.Count > 0 )
                {
                    AssetBundle info = queue.Dequeue();
                    downloading.Add(info);

                    string downloadUrl = getAssetBundleUrlPath(assetDownloadUrlBase, info.FileName);
					Debug.Log("[AssetBundleDownloader] " + downloadUrl);
                    HttpRequest req = HttpRequestFactory.Open("GET", downloadUrl );
                    req.Timeout = 20000;
                    req.Tag = info;
					req.DecompressGZip = true;
					req.DownloadTo(info.FullPath);

					requests.Add(req);

                    // The package is registered with the manager, and its version is stored in
                    // PlayerPrefs under the package's save name.
                    SingletonMonoBehaviour<AssetBundleManager>.Instance.InputLatestAssetBundle(info);
					PlayerPrefs.SetInt(info.GetSaveName(), info.version);
				}

                // Yields a frame only while requests are open; otherwise the loop re-checks at
                // once and ends when the queue is empty.
                if (requests.Count > 0)
                {
                    yield return null;
                }
            }

            queue.Clear();
            requests.ForEach(req => req.Dispose());
            requests.Clear();

            // Complete is set only when the loop ended by running out of work, not after an error
            // or an abort.
            if (IsDownloading)
            {
                State = States.Complete;
            }
        }

        /// <summary>
        /// Builds the gzip file URL: base "cdn/v1" and file "ui" give "cdn/v1/ui.gz".
        /// </summary>
        public static string getAssetBundleUrlPath(string urlRoot, string filename)
        {
            return urlRoot + "/" + filename + ".gz";
        }
    }
}
