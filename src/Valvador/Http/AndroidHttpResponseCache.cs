/*
 * Controls Android's HttpResponseCache through JNI. On first use it either adopts a cache that is
 * already installed or installs one under the temp cache path; after that, Enabled and MaxSize
 * install, close or reinstall it. When the SDK level is below 18, every Java call is skipped, so
 * enabled stays false. enabled records what this class last did, and lastCacheSize is the size
 * used for the next install.
 */
namespace Valvador.Http
{
    using System.IO;

    using Valvador.Android;

    using UnityEngine;

    public static class AndroidHttpResponseCache
    {
    	
    	/// <summary>
    	/// 30 * 1024 * 1024 = 31,457,280 bytes.
    	/// </summary>
    	public static long HttpCacheSize = 30 * 1024 * 1024L;
    	public static string HttpCacheDirectory = Path.Combine(Application.temporaryCachePath, "http");

        private static bool enabled = false;
        private static bool enabledCache;
        /// <summary>
        /// It starts as HttpCacheSize because static initializers run in order before the static
        /// constructor.
        /// </summary>
        static long lastCacheSize = HttpCacheSize;

        static AndroidHttpResponseCache()
        {
            Debug.Log("[Device] " + AndroidOsBuild.SDK_INT + " || [JELLY BEAN] " + 18);
            if (AndroidOsBuild.SDK_INT >= 18)
            {
                enabledCache = true;
            }
            else
            {
                enabledCache = false;
            }

            // A cache that is already installed is adopted at its own size; otherwise an install
            // is tried, and a failure is only logged as a warning.
            long size = GetMaxSize();
            if (size > 0)
            {
                enabled = true;
                lastCacheSize = size;
            }
            else
            {
                try
                {
                    Install();
                }
                catch (System.Exception exception)
                {
                    ArchLogger.Warning(exception.Message);
                    // skip this error
                }
            }
        }

        public static bool Enabled
        {
            get { return enabled; }
            // true installs and false closes; setting the current value does nothing.
            set
            {
                if (value != enabled)
                {
                    if (value)
                        Install();
                    else
                        Close();
                }
            }
        }

        public static long MaxSize
        {
            get { return lastCacheSize; }
            // A new size reinstalls an enabled cache at once; a disabled cache keeps the size for
            // its next Install.
            set
            {
                if (value != lastCacheSize)
                {
                    lastCacheSize = value;

                    if (Enabled)
                    {
                        Close();
                        Install();
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when the SDK gate is off or any step fails, including when no cache is
        /// installed.
        /// </summary>
        public static long GetMaxSize()
        {
            if (enabledCache == false) 
            {
                return 0;
            }

            long maxsize;
            using (var httpResponseCache = new AndroidJavaClass("android.net.http.HttpResponseCache"))
            {
                try
                {
                    using (var installed = httpResponseCache.CallStatic<AndroidJavaObject>("getInstalled"))
                        maxsize = installed.Call<long>("maxSize");
                }
                catch (System.Exception)
                {
                    maxsize = 0;
                }
            }

            return maxsize;
        } 

        public static void Install(string directory, long maxSize)
        {

            if (enabledCache == false) 
            { 
                return;
            }

            // enabled becomes true only if install returns without throwing; the returned cache's
            // wrapper is disposed at once.
            using (var cacheDir = new AndroidJavaObject("java.io.File", directory))
            using (var localResponseCache = new AndroidJavaClass("android.net.http.HttpResponseCache"))
            using (localResponseCache.CallStatic<AndroidJavaObject>("install", cacheDir, maxSize))
                enabled = true;
        }

        public static void Install()
        {
            Install(HttpCacheDirectory, lastCacheSize);
        }

        public static void Close()
        {
            if (enabledCache == false)
            { 
                return;
            }

            // enabled becomes false only if the Java call returns without throwing.
            using (var httpResponseCache = new AndroidJavaClass("android.net.http.HttpResponseCache"))
            {
                httpResponseCache.CallStatic("close");
                enabled = false;
            }
        }

        public static void Delete()
        {
            if (enabledCache == false)
            {
                return;
            }

            // Like Close, enabled is cleared only after the Java call returns without throwing.
            using (var httpResponseCache = new AndroidJavaClass("android.net.http.HttpResponseCache"))
            {
                httpResponseCache.CallStatic("delete");
                enabled = false;
            }
        }
    }
}
