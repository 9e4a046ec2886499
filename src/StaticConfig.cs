/*
 * Fetches a remote JSON configuration and copies its fields into the static stores GameUserData
 * and GameConfig. GetStaticConfig goes through the lazily created singleton, which starts the
 * LoadConfig coroutine. The coroutine picks the iOS or Android address, downloads it, and hands
 * the text to LoadConfigSuccess, which reads each known key only if it is present and passes it on
 * as a string, number or 0/1 flag. LoadConfigFinish is the shared signal other code can poll: it
 * becomes true once the download fails or parsing ends, whether parsing finished or threw.
 */
using UnityEngine;
using System.Collections;

public class StaticConfig : MonoBehaviour
{

    /// <summary>
    /// LoadConfig replaces this default before any request, so only the two platform fields below
    /// decide which address is fetched.
    /// </summary>
    public string StaticConfigUrl = "https://rs01.gameconfig.example/config/info.json"; 
    /// <summary>
    /// Used on every platform other than IPhonePlayer, including the editor and desktop players,
    /// because LoadConfig only tests for iOS.
    /// </summary>
    public string StaticConfigUrl_Android = string.Format("https://rs01.gameconfig.example/config/info_android_{0}_{1}.json", "WinMe", "v1.1");
    /// <summary>
    /// Chosen only when Application.platform is IPhonePlayer; both platform addresses are built by
    /// field initialisers when the component is created.
    /// </summary>
    public string StaticConfigUrl_IOS = string.Format("https://rs01.gameconfig.example/config/info_ios_{0}_{1}.json", "WinMe", "v1.1");

    #region Singleton

    /// <summary>
    /// Backing field for Instance; holds the one component that hosts the download coroutine.
    /// </summary>
    static StaticConfig m_Instance;

    public static StaticConfig Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a fresh
            // GameObject and component are made once the old one is gone.
            if (m_Instance == null)
            {
                var go = new GameObject();
                go.name = "StaticConfig";
                // The component is attached before Instance returns, so a caller can start a
                // coroutine on it in the same frame.
                m_Instance = go.AddComponent<StaticConfig>();
            }
            return m_Instance;
        }
    }

    #endregion


    /// <summary>
    /// Static completion flag for other code to poll. The download-error branch and the finally
    /// block of LoadConfigSuccess set it true; nothing in this class sets it back to false, so a
    /// second load leaves it true from the start.
    /// </summary>
    public static bool LoadConfigFinish = false;

    /// <summary>
    /// Static entry point; reading Instance creates the host object on first use, so callers need
    /// no scene setup.
    /// </summary>
    public static void GetStaticConfig()
    {
        Instance.getStaticConfig();
    }

    /// <summary>
    /// The load runs as a coroutine on this component, so its GameObject must be active for
    /// StartCoroutine to work.
    /// </summary>
    public void getStaticConfig()
    {
        StartCoroutine(LoadConfig());
    }


    public IEnumerator LoadConfig()
    {
        // Overwrites the public URL field on each call: on IPhonePlayer it becomes the iOS
        // address, and on Android or in the editor it becomes the Android one.
        StaticConfigUrl = Application.platform == RuntimePlatform.IPhonePlayer ? StaticConfigUrl_IOS : StaticConfigUrl_Android;
        
        // Appending the current tick count gives each request a unique URL, so an HTTP cache
        // cannot hand back an older copy; the using block disposes the WWW after its text has been
        // read.
        using (var w = new WWW(StaticConfigUrl + "?v=" + System.DateTime.Now.Ticks))
        {
            // Suspends the coroutine until the download has completed or failed.
            yield return w;

            // A null or empty error means success; the body is then parsed synchronously within
            // this frame.
            if (string.IsNullOrEmpty(w.error))
            {
                LoadConfigSuccess(w.text);
            }
            else
            {
                Debug.Log("Error get LOGIN_SCREEN config : " + w.error);
                // The flag is raised even on failure so waiting code moves on, using whatever
                // values GameUserData and GameConfig already held.
                LoadConfigFinish = true;
            }
        }
    }

    /// <summary>
    /// Applies keys one at a time in the order written; if any step throws, settings applied before
    /// it stay in place, the rest are skipped, and the finally block still raises LoadConfigFinish.
    /// </summary>
    private void LoadConfigSuccess(string json)
    {
        try
        {
            var jsonData = new JSONObject(json);

            if (jsonData.HasField("hotline"))
            {
                // ToString gives the field's JSON text, with quotes around string values; Replace
                // removes every double-quote character, not only the outer pair, so a quoted value
                // and a bare value give the same text.
                var hotline = jsonData["hotline"].ToString().Replace("\"", string.Empty);
                GameUserData.SetHotlineAndVersion(hotline);
            }

            if (jsonData.HasField("confirm_ios_get_device"))
            {
                var confirm = jsonData["confirm_ios_get_device"].ToString().Replace("\"", string.Empty);
                GameUserData.SetConfirmUUIDMessage(confirm);
            }

            if (jsonData.HasField("fanpage"))
            {
                var url = jsonData["fanpage"].ToString().Replace("\"", string.Empty);
                GameUserData.SetFanPage(url);
            }

            if (jsonData.HasField("website"))
            {
                var url = jsonData["website"].ToString().Replace("\"", string.Empty);
                GameUserData.SetWebSite(url);
            }

            // The room limit is set in both branches: a missing key sets 48, and so does a present
            // value that does not parse.
            if (jsonData.HasField("maxroom"))
            {
                var maxRoom = 48;
                var value = jsonData["maxroom"].ToString().Replace("\"", string.Empty);
                // For example "60" becomes 60 after the quotes are stripped and parses to 60,
                // while "abc" fails TryParse and keeps 48.
                maxRoom = int.TryParse(value, out var number) ? number : maxRoom;

                GameUserData.SetMaxRoom(maxRoom);
            }
            else
            {
                GameUserData.SetMaxRoom(48);
            }

            //Sms info
            if (jsonData.HasField("quick_sms_vt"))
            {
                var quickSmsVT = jsonData["quick_sms_vt"].ToString().Replace("\"", string.Empty);
                // Empty SMS values are ignored and the stored value stays unchanged, unlike most
                // string keys below, which are stored even when empty.
                if (!string.IsNullOrEmpty(quickSmsVT))
                {
                    GameUserData.SetQuickSmsVT(quickSmsVT);
                }
            }

            if (jsonData.HasField("quick_sms_vn"))
            {
                var quickSmsVN = jsonData["quick_sms_vn"].ToString().Replace("\"", string.Empty);
                if (!string.IsNullOrEmpty(quickSmsVN))
                {
                    GameUserData.SetQuickSmsVN(quickSmsVN);
                }
            }

            if (jsonData.HasField("quick_sms_mb"))
            {
                var quickSmsMB = jsonData["quick_sms_mb"].ToString().Replace("\"", string.Empty);
                if (!string.IsNullOrEmpty(quickSmsMB))
                {
                    GameUserData.SetQuickSmsMB(quickSmsMB);
                }
            }

            if (jsonData.HasField("quick_sms_default"))
            {
                var quickSmsDefault = jsonData["quick_sms_default"].ToString().Replace("\"", string.Empty);
                if (!string.IsNullOrEmpty(quickSmsDefault))
                {
                    GameUserData.SetQuickSmsDefault(quickSmsDefault);
                }
            }

            if (jsonData.HasField("quick_sms_number"))
            {
                var quickSmsNumber = jsonData["quick_sms_number"].ToString().Replace("\"", string.Empty);
                if (!string.IsNullOrEmpty(quickSmsNumber))
                {
                    GameUserData.SetQuickSmsNumber(quickSmsNumber);
                }
            }

            if (jsonData.HasField("quick_sms_active"))
            {
                var quickSmsActive = 0;
                var value = jsonData["quick_sms_active"].ToString().Replace("\"", string.Empty);
                // TryParse sets quickSmsActive to 0 on failure, so only text that parses to
                // exactly 1 turns it on; values such as true or 2 turn it off.
                int.TryParse(value, out quickSmsActive);

                GameUserData.SetQuickSmsActive(quickSmsActive == 1);
            }

            if (jsonData.HasField("quick_sms_vt"))
            {
                var quickSmsVT = jsonData["quick_sms_vt"].ToString().Replace("\"", string.Empty);
                if (!string.IsNullOrEmpty(quickSmsVT))
                {
                    GameUserData.SetQuickSmsVT(quickSmsVT);
                }
            }

            if (jsonData.HasField("sms_forgot_password_number"))
            {
                var smsForgotPasswordNumber = jsonData["sms_forgot_password_number"].ToString().Replace("\"", string.Empty);
                // Stored as given after quote stripping, even when empty.
                GameUserData.SetSmsForgotPasswordNumber(smsForgotPasswordNumber);
            }

            if (jsonData.HasField("sms_forgot_password_content"))
            {
                var smsForgotPasswordContent = jsonData["sms_forgot_password_content"].ToString().Replace("\"", string.Empty);
                GameUserData.SetSmsForgotPasswordContent(smsForgotPasswordContent);
            }

            if (jsonData.HasField("cskh_number"))
            {
                var CSKHnumberString = jsonData["cskh_number"].ToString().Replace("\"", string.Empty);
                GameUserData.SetCSKHNumber(CSKHnumberString);
            }

            if (jsonData.HasField("forgot_password_guide"))
            {
                GameUserData.SetForgotPasswordGuide(jsonData["forgot_password_guide"].ToString().Replace("\"", string.Empty));
            }

            if (jsonData.HasField("app_review_finished"))
            {
                var appReveiewStatus = 0;
                var value = jsonData["app_review_finished"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out appReveiewStatus);
                // Same 0/1 rule: only a value that parses to 1 marks the status true.
                GameUserData.SetAppInReviewStatus(appReveiewStatus == 1);
            }

            // The default 2 is used only when the key exists but does not parse; when the key is
            // absent, no setter is called, unlike maxroom.
            int maxRegisterAcountPerDay = 2;
            if (jsonData.HasField("register_limit_account"))
            {   
                maxRegisterAcountPerDay = int.TryParse(jsonData["register_limit_account"].ToString().Replace("\"", string.Empty), out var number) ? number : maxRegisterAcountPerDay;
                GameUserData.SetMaxRegisterAccountPerDay(maxRegisterAcountPerDay);
            }

            if (jsonData.HasField("register_limit_message"))
            {
                var message = jsonData["register_limit_message"].ToString().Replace("\"", string.Empty);
                GameUserData.SetRegisterLimitMessage(message);
            }

            if (jsonData.HasField("video_help_url"))
            {
                // The nested object is turned into key/value pairs, and each pair is passed to
                // SetVideoHelpUrl on its own.
                var dictionary = jsonData["video_help_url"].ToDictionary();
                foreach (var key in dictionary.Keys)
                {
                    GameUserData.SetVideoHelpUrl(key, dictionary[key]);
                }
            }

            //Danh sách game lên màn hình thông báo tiền ra bàn
            if (jsonData.HasField("syrevia_notification_screen_game_list"))
            {
                // Stored as the raw field text with quotes removed; no splitting into separate
                // games happens here.
                GameUserData.SetNotificationScreenGameList(jsonData["syrevia_notification_screen_game_list"].ToString().Replace("\"", string.Empty));
            }

            if (jsonData.HasField("web_doi_thuong"))
            {
                GameUserData.SetWebDoiThuongUrl(jsonData["web_doi_thuong"].ToString().Replace("\"", string.Empty));
            }

            if (jsonData.HasField("active_naptien_sms"))
            {
                var isActive = 0;
                var value = jsonData["active_naptien_sms"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                // Same 0/1 rule as the SMS flag: a value that parses to exactly 1 enables the
                // option, and anything else, including a failed parse, disables it.
                GameUserData.SetActiveNapTienSms(isActive == 1);
            }
            if (jsonData.HasField("active_naptien_card"))
            {
                var isActive = 0;
                var value = jsonData["active_naptien_card"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetActiveNapTienCard(isActive == 1);
            }
            // Each card type has its own flag with the same rule, read independently of
            // active_naptien_card.
            if (jsonData.HasField("card_viettel"))
            {
                var isActive = 0;
                var value = jsonData["card_viettel"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetActiveNapTienCardVietTel(isActive == 1);
            }
            if (jsonData.HasField("card_mobi"))
            {
                var isActive = 0;
                var value = jsonData["card_mobi"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetActiveNapTienCardMobi(isActive == 1);
            }
            if (jsonData.HasField("card_vina"))
            {
                var isActive = 0;
                var value = jsonData["card_vina"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetActiveNapTienCardVina(isActive == 1);
            }
            if (jsonData.HasField("card_bit"))
            {
                var isActive = 0;
                var value = jsonData["card_bit"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetActiveNapTienCardBit(isActive == 1);
            }
            if (jsonData.HasField("active_naptien_inapp"))
            {
                var isActive = 0;
                var value = jsonData["active_naptien_inapp"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetActiveNapTienInApp(isActive == 1);
            }
            if (jsonData.HasField("inactive_nap_siling_msg"))
            {
                string message = jsonData["inactive_nap_siling_msg"].ToString().Replace("\"", string.Empty);
                // The message text is passed on unchanged apart from quote stripping.
                GameUserData.SetActiveNapSiling(message);
            }

            if (jsonData.HasField("server_ping"))
            {
                string serverPing = jsonData["server_ping"].ToString().Replace("\"", string.Empty);
                // Kept as text; no numeric parsing is done here.
                GameUserData.SetServerPing(serverPing);

            }

            //Facebook
            if (jsonData.HasField("fb_invite_title"))
            {
                string value = jsonData["fb_invite_title"].ToString().Replace("\"", string.Empty);
                GameUserData.SetFBInviteTitle(value);
            }

            if (jsonData.HasField("fb_invite_message"))
            {
                string value = jsonData["fb_invite_message"].ToString().Replace("\"", string.Empty);
                GameUserData.SetFBInviteMessage(value);
            }

            if (jsonData.HasField("fb_share_link"))
            {
                string value = jsonData["fb_share_link"].ToString().Replace("\"", string.Empty);
                GameUserData.SetFBShareLink(value);
            }

            if (jsonData.HasField("fb_icon"))
            {
                string value = jsonData["fb_icon"].ToString().Replace("\"", string.Empty);
                GameUserData.SetFBIcon(value);
            }

            // The three enable flags below follow the 0/1 rule: 1 turns the feature on, and any
            // other value or unparsable text turns it off.
            if (jsonData.HasField("fb_invite_enable"))
            {
                var isActive = 0;
                var value = jsonData["fb_invite_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetFBInviteEnable(isActive == 1);
            }

            if (jsonData.HasField("fb_like_enable"))
            {
                var isActive = 0;
                var value = jsonData["fb_like_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetFBLikeEnable(isActive == 1);
            }

            if (jsonData.HasField("fb_share_enable"))
            {
                var isActive = 0;
                var value = jsonData["fb_share_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetFBShareEnable(isActive == 1);
            }

            //Game Mini
            if (jsonData.HasField("mini_enable"))
            {
                var isActive = 0;
                var value = jsonData["mini_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                // Flags from here through menu_free_gift_enable use the same 0/1 rule and are each
                // applied only when their key is present.
                GameUserData.SetGameMiniEnable(isActive == 1);
            }

            if (jsonData.HasField("mini_taixiu_enable"))
            {
                var isActive = 0;
                var value = jsonData["mini_taixiu_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetGameMiniTaiXiuEnable(isActive == 1);
            }

            if (jsonData.HasField("mini_quayso_enable"))
            {
                var isActive = 0;
                var value = jsonData["mini_quayso_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetGameMiniQuaySoEnable(isActive == 1);
            }

            if (jsonData.HasField("mini_thecao_enable"))
            {
                var isActive = 0;
                var value = jsonData["mini_thecao_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetGameMiniTheCaoEnable(isActive == 1);
            }

            if (jsonData.HasField("popup_chat_enable"))
            {
                var isActive = 0;
                var value = jsonData["popup_chat_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetChatPopupEnable(isActive == 1);
            }

            if (jsonData.HasField("online_gift_enable"))
            {
                var isActive = 0;
                var value = jsonData["online_gift_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetOnlineGiftEnable(isActive == 1);
            }

            if (jsonData.HasField("menu_free_gift_enable"))
            {
                var isActive = 0;
                var value = jsonData["menu_free_gift_enable"].ToString().Replace("\"", string.Empty);

                int.TryParse(value, out isActive);
                GameUserData.SetMenuFreeGiftEnable(isActive == 1);
            }

            if (jsonData.HasField("age_icon_text"))
            {
                var ageText = jsonData["age_icon_text"].ToString().Replace("\"", string.Empty);
                // Stored as text, including an empty value.
                GameUserData.SetAgeIconText(ageText);
            }

            //Cai dat
            if (jsonData.HasField("client_version_number"))
            {
                // Unlike the room and register limits, a failed parse here writes 0 into
                // GameConfig.CLIENT_VERSION and replaces whatever value it held.
                var version = 0;
                var value = jsonData["client_version_number"].ToString().Replace("\"", string.Empty);
                int.TryParse(value, out version);
                GameConfig.CLIENT_VERSION = version;
            }

            if (jsonData.HasField("total_all_game_play_for_active"))
            {
                // Both play-count thresholds also become 0 when their text does not parse.
                var total = 0;
                var value = jsonData["total_all_game_play_for_active"].ToString().Replace("\"", string.Empty);
                int.TryParse(value, out total);
                GameConfig.TOTAL_ALL_GAME_PLAYED_FOR_ACTIVE = total;
            }

            if (jsonData.HasField("total_one_game_play_for_active"))
            {
                var total = 0;
                var value = jsonData["total_one_game_play_for_active"].ToString().Replace("\"", string.Empty);
                int.TryParse(value, out total);
                GameConfig.TOTAL_ONE_GAME_PLAYED_FOR_ACTIVE = total;
            }

            if (jsonData.HasField("store_url"))
            {
                string value = jsonData["store_url"].ToString().Replace("\"", string.Empty);
                // store_url is written to GameConfig.ANDROID_URL whichever platform address was
                // downloaded.
                GameConfig.ANDROID_URL = value;
            }

            if (jsonData.HasField("google_project_code"))
            {
                string googleProjectCode = jsonData["google_project_code"].ToString().Replace("\"", string.Empty);
                GameUserData.SetGoogleProjectCode(googleProjectCode);
            }            

            if (jsonData.HasField("fb_access_token"))
            {
                string value = jsonData["fb_access_token"].ToString().Replace("\"", string.Empty);
                GameConfig.FACEBOOK_ACCESS_TOKEN = value;
            }

        }
        catch (System.Exception ex)
        {
            // Logs with the same prefix as the download error, so the two kinds of failure look
            // alike in the log.
            Debug.Log("Error get LOGIN_SCREEN config : " + ex);
        }
        finally
        {
            // Runs on both normal completion and exception, so each successful download raises
            // LoadConfigFinish exactly once.
            LoadConfigFinish = true;
        }
    }
}
