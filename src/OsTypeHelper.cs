using BlackSurvival.Model;

public static class OsTypeHelper
{
    public static OsType GetOsType()
    {
#if UNITY_EDITOR
        return OsType.ANDROID;
#elif UNITY_ANDROID
        return OsType.ANDROID;
#elif UNITY_IOS
        return OsType.IOS;
#else
        return OsType.ANDROID;
#endif
    }
}
