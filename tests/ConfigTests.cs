/*
 * Writes config JSON to files with Run.Write and passes their addresses to Program.LoadConfig,
 * then checks where the values land: static settings, PlayerPrefs keys and the finish flag. It
 * also covers the iPhone address and a read that fails.
 */
using UnityEngine;
using Xunit;

/// <summary>Load the game's config.</summary>
public class ConfigTests
{
    [Fact]
    public void ConfigReachesGameData()
    {
        // PlayerPrefs and the finish flag are static and outlive a test, so both are reset first;
        // otherwise values left by another test could let the asserts pass.
        PlayerPrefs.DeleteAll();
        StaticConfig.LoadConfigFinish = false;
        // Numbers come both as quoted strings and as a bare 0, and the key phom inside
        // video_help_url becomes the suffix of a PlayerPrefs key, as the last assert shows.
        Program.LoadConfig(Run.Write("{\"active_naptien_sms\":\"1\",\"active_naptien_card\":0,\"card_vina\":\"1\",\"maxroom\":\"30\","
            + "\"client_version_number\":\"12\",\"store_url\":\"https://store.example/app\",\"video_help_url\":{\"phom\":\"https://v.example/p\"}}"));

        Assert.True(StaticConfig.LoadConfigFinish);
        Assert.True(GameUserData.IsActiveNapTienSms());
        Assert.False(GameUserData.IsActiveNapTienCard());
        Assert.True(GameUserData.IsActiveNapTienCardVina());
        Assert.Equal(30, PlayerPrefs.GetInt("MaxRoom"));
        Assert.Equal(12, GameConfig.CLIENT_VERSION);
        Assert.Equal("https://store.example/app", GameConfig.ANDROID_URL);
        Assert.Equal("https://v.example/p", PlayerPrefs.GetString("VideoHelpUrl_phom"));
    }

    [Fact]
    public void IPhoneLoadsTheIOSConfig()
    {
        PlayerPrefs.DeleteAll();
        StaticConfig.LoadConfigFinish = false;
        StaticConfig.Instance.StaticConfigUrl_IOS = Run.Write("{\"maxroom\":\"20\"}");
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Program.LoadConfig(Run.Write("{\"maxroom\":\"30\"}"));
        }
        finally
        {
            // platform is static, so it is set back to Android even if LoadConfig throws, which
            // keeps later tests on the Android path.
            Application.platform = RuntimePlatform.Android;
        }

        // The iOS file's 20 wins over the 30 in the address passed in.
        Assert.Equal(20, PlayerPrefs.GetInt("MaxRoom"));
    }

    [Fact]
    public void UnreadableAddressIsLoggedAndFinishes()
    {
        StaticConfig.LoadConfigFinish = false;
        string output = Run.Output(() => Program.LoadConfig("file:///nonexistent/config.json"));

        Assert.Contains("Error get LOGIN_SCREEN config", output);
        Assert.True(StaticConfig.LoadConfigFinish);
    }
}
