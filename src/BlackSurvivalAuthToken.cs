/*
 * Declares an auth token's player-id and attribute-map contract, plus the sign-in provider kinds.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public interface AuthToken
{
    string GetPlayerId();
    Dictionary<string, object> GetAttributesMap();
}

public enum AuthProvider
{
    NONE,
    GOOGLE,
    APPLE,
    LINE,
    FACEBOOK,
    LINKEDIN,
    EMAIL,
    DEVICE,
}
