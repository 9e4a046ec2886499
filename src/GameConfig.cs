/// <summary>
/// Game settings that the remote config may override (see StaticConfig).
/// </summary>
public static class GameConfig
{
    public static int CLIENT_VERSION;
    public static int TOTAL_ALL_GAME_PLAYED_FOR_ACTIVE;
    public static int TOTAL_ONE_GAME_PLAYED_FOR_ACTIVE;
    public static string ANDROID_URL;
    public static string FACEBOOK_ACCESS_TOKEN;
}
