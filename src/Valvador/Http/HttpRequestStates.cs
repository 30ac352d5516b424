/*
 * The life of a request (State) and how it ended (ResultState). Every state from Done on is final;
 * ResultState stays None until then.
 */
namespace Valvador.Http
{
    public enum HttpRequestStates
    {
        Unsent = 0,
        Opened,
        Sent,
        Receiving,
        Done,
        Error,
        TimedOut,
        Aborted,
    }

    public enum HttpResultStates
    {
        None = 0,
        OK,
        Redirected,
        ClientError,
        ServerError,
        Aborted,
        TimedOut,
        Exception,
    }

    public static class HttpRequestStatesExtensions
    {
        /// <summary>
        /// Relies on the enum order: Done and everything after it are final.
        /// </summary>
        public static bool IsFinal( this HttpRequestStates state )
        {
            return state >= HttpRequestStates.Done;
        }

        public static bool IsOK( this HttpResultStates state )
        {
            return state == HttpResultStates.OK;
        }
    }
}

// Imported by the shop tabs; nothing they use lives in it.
namespace Valvador.Http.Extension
{
}
