/// <summary>
/// Why a RequestDelegate request failed. ClientError: the server answered with an error code,
/// which errorType holds. HttpError: no usable answer came (HTTP status, time-out, network or
/// reply format); errorType stays 0.
/// </summary>
public class RequestDelegateError
{
    public enum Type
    {
        ClientError,
        HttpError,
    }

    public readonly Type type;
    public readonly BlackSurvival.Model.ErrorType errorType;
    public readonly string message;

    public RequestDelegateError(Type type, BlackSurvival.Model.ErrorType errorType, string message)
    {
        this.type = type;
        this.errorType = errorType;
        this.message = message;
    }
}
