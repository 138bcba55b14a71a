/// <summary>
/// The device platform; in the editor, and on any other host, neither is true.
/// </summary>
public static class OGPlatform
{
    public static bool IsIOS
    {
        get
        {
#if UNITY_IOS && !UNITY_EDITOR
            return true;
#else
            return false;
#endif
        }
    }

    public static bool IsAndroid
    {
        get
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            return true;
#else
            return false;
#endif
        }
    }
}
