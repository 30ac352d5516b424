/*
 * Keeps one process-wide keep-alive flag, decided once from the SDK level. Every change is copied
 * into the Java system property http.keepAlive, which the Java HTTP stack reads.
 */
namespace Valvador.Http
{
    using Valvador.Android;

    using UnityEngine;

    public static class AndroidHttpKeepAlive
    {
        private static bool enabled;

        static AndroidHttpKeepAlive()
        {
            // Seeding true means the setter writes the property only when the device is below
            // FROYO; if reading the SDK fails, the flag stays true.
            enabled = true;
            try
            {
                Enabled = AndroidOsBuild.SDK_INT >= AndroidOsBuild.GetVersionCode("FROYO");
            }
            catch( System.Exception exception )
            {
                ArchLogger.Exception( exception );
            }   
        }

        public static bool Enabled
        {
            get { return enabled; }
            private set
            {
                // Equal values return early, so the Java property is written only on a real
                // change.
                if( value != enabled )
                {
                    enabled = value;
                    try
                    {
                        // bool.ToString gives "True" or "False", which is lowered to "true" or
                        // "false".
                        using( var jc = new AndroidJavaClass( "java.lang.System" ) )
                            jc.CallStatic( "setProperty", "http.keepAlive", value.ToString().ToLower() );
                    }
                    catch( System.Exception exception )
                    {
                        ArchLogger.Exception( exception );
                    }
                }
            }
        }
    }
}
