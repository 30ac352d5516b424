/*
 * Reads Android build values through JNI: the running SDK level and named constants from
 * Build.VERSION_CODES, so callers can compare the two.
 */
namespace Valvador.Android
{
    using UnityEngine;

    public static class AndroidOsBuild
    {

        /// <summary>
        /// Each access makes a fresh JNI lookup; nothing is cached.
        /// </summary>
        public static int SDK_INT
        {
            get
            {
                int result;
                using (var jc = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    result = jc.GetStatic<int>("SDK_INT");
                }
                return result;
            }
        }

        /// <summary>
        /// version must be a field name of Build.VERSION_CODES, such as "FROYO"; an unknown name
        /// makes the JNI field lookup fail.
        /// </summary>
        public static int GetVersionCode(string version)
        {
            int code;

            using (var jc = new AndroidJavaClass("android.os.Build$VERSION_CODES"))
            {
                code = jc.GetStatic<int>(version);
            }

            return code;
        }
    }
}
