using UnityEngine;

/// <summary>
/// The player's data and the remote config's values (see StaticConfig), each kept in PlayerPrefs
/// under its own key; flags are stored as 1 or 0.
/// </summary>
public static class GameUserData
{
    /// <summary>
    /// These setters store remote config values. Each key must stay identical to the one its reader
    /// uses, or stored values can no longer be found.
    /// </summary>
    public static void SetHotlineAndVersion(string hotline)
    {
        // Unity writes PlayerPrefs to disk on quit or on PlayerPrefs.Save, so a crash before then
        // drops what was set here.
        PlayerPrefs.SetString("HotlineAndVersion", hotline);
    }

    public static void SetConfirmUUIDMessage(string message)
    {
        PlayerPrefs.SetString("ConfirmUUIDMessage", message);
    }

    public static void SetFanPage(string url)
    {
        PlayerPrefs.SetString("FanPage", url);
    }

    public static void SetWebSite(string url)
    {
        PlayerPrefs.SetString("WebSite", url);
    }

    public static void SetQuickSmsVT(string content)
    {
        PlayerPrefs.SetString("QuickSmsVT", content);
    }

    public static void SetQuickSmsVN(string content)
    {
        PlayerPrefs.SetString("QuickSmsVN", content);
    }

    public static void SetQuickSmsMB(string content)
    {
        PlayerPrefs.SetString("QuickSmsMB", content);
    }

    public static void SetQuickSmsDefault(string content)
    {
        PlayerPrefs.SetString("QuickSmsDefault", content);
    }

    /// <summary>
    /// Numbers are kept as strings, so leading zeros and a leading plus sign survive.
    /// </summary>
    public static void SetQuickSmsNumber(string number)
    {
        PlayerPrefs.SetString("QuickSmsNumber", number);
    }

    public static void SetSmsForgotPasswordNumber(string number)
    {
        PlayerPrefs.SetString("SmsForgotPasswordNumber", number);
    }

    public static void SetSmsForgotPasswordContent(string content)
    {
        PlayerPrefs.SetString("SmsForgotPasswordContent", content);
    }

    public static void SetCSKHNumber(string number)
    {
        PlayerPrefs.SetString("CSKHNumber", number);
    }

    public static void SetForgotPasswordGuide(string guide)
    {
        PlayerPrefs.SetString("ForgotPasswordGuide", guide);
    }

    public static void SetRegisterLimitMessage(string message)
    {
        PlayerPrefs.SetString("RegisterLimitMessage", message);
    }

    public static void SetNotificationScreenGameList(string gameList)
    {
        PlayerPrefs.SetString("NotificationScreenGameList", gameList);
    }

    public static void SetWebDoiThuongUrl(string url)
    {
        PlayerPrefs.SetString("WebDoiThuongUrl", url);
    }

    public static void SetActiveNapSiling(string message)
    {
        PlayerPrefs.SetString("ActiveNapSiling", message);
    }

    public static void SetServerPing(string serverPing)
    {
        PlayerPrefs.SetString("ServerPing", serverPing);
    }

    public static void SetFBInviteTitle(string title)
    {
        PlayerPrefs.SetString("FBInviteTitle", title);
    }

    public static void SetFBInviteMessage(string message)
    {
        PlayerPrefs.SetString("FBInviteMessage", message);
    }

    public static void SetFBShareLink(string url)
    {
        PlayerPrefs.SetString("FBShareLink", url);
    }

    public static void SetFBIcon(string url)
    {
        PlayerPrefs.SetString("FBIcon", url);
    }

    public static void SetAgeIconText(string text)
    {
        PlayerPrefs.SetString("AgeIconText", text);
    }

    public static void SetGoogleProjectCode(string code)
    {
        PlayerPrefs.SetString("GoogleProjectCode", code);
    }

    /// <summary>
    /// Stored as given with no range check, so zero and negative values are kept.
    /// </summary>
    public static void SetMaxRoom(int maxRoom)
    {
        PlayerPrefs.SetInt("MaxRoom", maxRoom);
    }

    public static void SetMaxRegisterAccountPerDay(int count)
    {
        PlayerPrefs.SetInt("MaxRegisterAccountPerDay", count);
    }

    /// <summary>
    /// One entry per key: key "abc" is stored under "VideoHelpUrl_abc", so any reader must build
    /// the same prefixed key.
    /// </summary>
    public static void SetVideoHelpUrl(string key, string url)
    {
        PlayerPrefs.SetString("VideoHelpUrl_" + key, url);
    }

    /// <summary>
    /// Flags are written as 1 or 0, and the readers below treat only 1 as true.
    /// </summary>
    public static void SetQuickSmsActive(bool isActive)
    {
        PlayerPrefs.SetInt("QuickSmsActive", isActive ? 1 : 0);
    }

    public static void SetAppInReviewStatus(bool isActive)
    {
        PlayerPrefs.SetInt("AppInReviewStatus", isActive ? 1 : 0);
    }

    public static void SetActiveNapTienSms(bool isActive)
    {
        PlayerPrefs.SetInt("ActiveNapTienSms", isActive ? 1 : 0);
    }

    public static void SetActiveNapTienCard(bool isActive)
    {
        PlayerPrefs.SetInt("ActiveNapTienCard", isActive ? 1 : 0);
    }

    public static void SetActiveNapTienCardVietTel(bool isActive)
    {
        PlayerPrefs.SetInt("ActiveNapTienCardVietTel", isActive ? 1 : 0);
    }

    public static void SetActiveNapTienCardMobi(bool isActive)
    {
        PlayerPrefs.SetInt("ActiveNapTienCardMobi", isActive ? 1 : 0);
    }

    public static void SetActiveNapTienCardVina(bool isActive)
    {
        PlayerPrefs.SetInt("ActiveNapTienCardVina", isActive ? 1 : 0);
    }

    public static void SetActiveNapTienCardBit(bool isActive)
    {
        PlayerPrefs.SetInt("ActiveNapTienCardBit", isActive ? 1 : 0);
    }

    public static void SetActiveNapTienInApp(bool isActive)
    {
        PlayerPrefs.SetInt("ActiveNapTienInApp", isActive ? 1 : 0);
    }

    public static void SetFBInviteEnable(bool isActive)
    {
        PlayerPrefs.SetInt("FBInviteEnable", isActive ? 1 : 0);
    }

    public static void SetFBLikeEnable(bool isActive)
    {
        PlayerPrefs.SetInt("FBLikeEnable", isActive ? 1 : 0);
    }

    public static void SetFBShareEnable(bool isActive)
    {
        PlayerPrefs.SetInt("FBShareEnable", isActive ? 1 : 0);
    }

    public static void SetGameMiniEnable(bool isActive)
    {
        PlayerPrefs.SetInt("GameMiniEnable", isActive ? 1 : 0);
    }

    public static void SetGameMiniTaiXiuEnable(bool isActive)
    {
        PlayerPrefs.SetInt("GameMiniTaiXiuEnable", isActive ? 1 : 0);
    }

    public static void SetGameMiniQuaySoEnable(bool isActive)
    {
        PlayerPrefs.SetInt("GameMiniQuaySoEnable", isActive ? 1 : 0);
    }

    public static void SetGameMiniTheCaoEnable(bool isActive)
    {
        PlayerPrefs.SetInt("GameMiniTheCaoEnable", isActive ? 1 : 0);
    }

    public static void SetChatPopupEnable(bool isActive)
    {
        PlayerPrefs.SetInt("ChatPopupEnable", isActive ? 1 : 0);
    }

    public static void SetOnlineGiftEnable(bool isActive)
    {
        PlayerPrefs.SetInt("OnlineGiftEnable", isActive ? 1 : 0);
    }

    public static void SetMenuFreeGiftEnable(bool isActive)
    {
        PlayerPrefs.SetInt("MenuFreeGiftEnable", isActive ? 1 : 0);
    }

    /// <summary>
    /// A flag that was never set reads as 0, so these readers return false until the matching
    /// setter has run.
    /// </summary>
    public static bool IsActiveNapTienSms()
    {
        return PlayerPrefs.GetInt("ActiveNapTienSms") == 1;
    }

    public static bool IsActiveNapTienCard()
    {
        return PlayerPrefs.GetInt("ActiveNapTienCard") == 1;
    }

    public static bool IsActiveNapTienInApp()
    {
        return PlayerPrefs.GetInt("ActiveNapTienInApp") == 1;
    }

    public static bool IsActiveNapTienCardMobi()
    {
        return PlayerPrefs.GetInt("ActiveNapTienCardMobi") == 1;
    }

    public static bool IsActiveNapTienCardVietTel()
    {
        return PlayerPrefs.GetInt("ActiveNapTienCardVietTel") == 1;
    }

    public static bool IsActiveNapTienCardVina()
    {
        return PlayerPrefs.GetInt("ActiveNapTienCardVina") == 1;
    }

    public static bool IsActiveNapTienCardBit()
    {
        return PlayerPrefs.GetInt("ActiveNapTienCardBit") == 1;
    }

    /// <summary>
    /// Returns an empty string when never set. IAPProductUI treats any value but "KMK", this one
    /// included, as the Siling unit.
    /// </summary>
    public static string getSelectedCurrency()
    {
        return PlayerPrefs.GetString("SelectedCurrency");
    }

    public static void setSelectedCurrency(string currency)
    {
        PlayerPrefs.SetString("SelectedCurrency", currency);
    }

    /// <summary>
    /// Returns 0 when never set, so a stored 0 cannot be told apart from no stored network.
    /// </summary>
    public static int getSmsNetwork()
    {
        return PlayerPrefs.GetInt("SmsNetwork");
    }

    public static void setSmsNetwork(int network)
    {
        PlayerPrefs.SetInt("SmsNetwork", network);
    }

    /// <summary>
    /// Returns an empty string until setUserID has run.
    /// </summary>
    public static string getUserID()
    {
        return PlayerPrefs.GetString("UserID");
    }

    public static void setUserID(string userID)
    {
        PlayerPrefs.SetString("UserID", userID);
    }
}
