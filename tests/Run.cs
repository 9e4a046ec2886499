/*
 * Test helpers that start the top-up example the way a user would. Each test writes JSON to
 * temporary files and passes their paths as command-line options. The helpers then read back what
 * the screen and the fake game server recorded. Start clears the static state shared by the
 * example's classes, so each test begins the same way. Tests must run one at a time, because that
 * state is shared.
 */
using System;
using System.IO;
using Sfs2X.Requests;
using Syrevia.Game;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example on data that the test writes, as a user would with its options.</summary>
static class Run
{
    /// <summary>
    /// Turns on all three channels and every card type except card_mobi, which is "0".
    /// </summary>
    public const string AllOn = "{\"active_naptien_sms\":\"1\",\"active_naptien_card\":\"1\",\"active_naptien_inapp\":\"1\","
        + "\"card_mobi\":\"0\",\"card_viettel\":\"1\",\"card_vina\":\"1\",\"card_bit\":\"1\"}";
    public const string InApp = "\"IN-APP-PURCHASE\":{\"arrItemId\":[\"p1\",\"p2\"],\"arrTyGia\":[1000,2000],\"arrKM\":[0,300],"
        + "\"arrMenhGiaThe\":[1500,2500],\"arrDonViTien\":[\"VND\",\"VND\"]}";
    /// <summary>
    /// Server replies keyed by command. In the SMS list, only the second row has a non-empty
    /// arrItemAipay ("AP2"). PP-CARD repeats the card type "VN".
    /// </summary>
    public const string Server = "{\"GET_CONFIG\":{\"MONEY_CHARGE\":{\"CARD_ACTIVE\":\"no card\",\"SMS_ACTIVE\":\"no sms\",\"INAPP_ACTIVE\":\"no inapp\"},"
        + "\"SMS_FORMAT\":{\"SMS_MO\":\"MO {0} {1} {2}\",\"SMS_VT\":\"VT {0} {1} {2}\",\"SMS_VI\":\"VI {0} {1} {2}\",\"SMS_NUMBER\":\"6089\"}},"
        + "\"GET_TY_GIA_QUY_DOI\":{\"SMS\":{\"arrTyGia\":[9000,20000],\"arrMenhGiaThe\":[10000,20000],\"arrDonViTien\":[\"VND\",\"VND\"],"
        + "\"arrDonViTienGame\":[\"KMK\",\"KMK\"],\"arrMaCodeVT\":[\"t1\",\"t2\"],\"arrMaCodeVI\":[\"i1\",\"i2\"],\"arrMaCodeMO\":[\"m1\",\"m2\"],"
        + "\"arrItemAipay\":[\"\",\"AP2\"]},\"PP-CARD\":{\"arrLoaiThe\":[\"MB\",\"VT\",\"VN\",\"VN\"],\"arrTyGia\":[1000,2000,3000,4000],"
        + "\"arrMenhGiaThe\":[10000,20000,30000,40000],\"arrDonViTien\":[\"VND\",\"VND\",\"VND\",\"VND\"]}," + InApp + "},"
        + "\"NAP_TIEN_THE_CAO\":{\"refused\":\"card refused\",\"accepted\":\"card ok\"},"
        + "\"NAP_INAPP_PURCHASE\":{\"refused\":\"iap refused\",\"accepted\":\"iap ok\"}}";

    public static string Write(string text)
    {
        // A random GUID in the name keeps each call from overwriting another test's file.
        string path = Path.Combine(Path.GetTempPath(), "k7-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, text);
        return "file://" + path;
    }

    public static King7NapTien Start(string config, string carrier = "Mobifone", string server = Server)
    {
        // Clears prefs, the config-loaded flag, server payment acceptance, recorded requests and
        // the store flag. Without this, a second Start in the same test would see the first run's
        // state.
        PlayerPrefs.DeleteAll();
        StaticConfig.LoadConfigFinish = false;
        GameServer.acceptPayments = false;
        GameServer.received.Clear();
        Store.pays = false;
        King7NapTien screen = Program.Start(new[] { "--config", Write(config), "--server", new Uri(Write(server)).LocalPath, "--carrier", carrier, "--user", "42" });
        Assert.NotNull(screen);
        return screen;
    }

    public static string Output(Action action)
    {
        // Saves the real writer, and the finally block puts it back even when the action throws.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static ExtensionRequest[] Sent(string cmd)
    {
        return GameServer.received.FindAll(r => r.Cmd == cmd).ToArray();
    }

    /// <summary>How many times the list of that type was asked for.</summary>
    public static int Lists(string type)
    {
        // Counts GET_TY_GIA_QUY_DOI requests whose "tyGiaType" parameter equals the given type.
        return System.Array.FindAll(Sent("GET_TY_GIA_QUY_DOI"), r => r.Params.GetUtfString("tyGiaType") == type).Length;
    }

    public static string[] Texts(RectTransform rows)
    {
        var texts = new System.Collections.Generic.List<string>();
        foreach (Transform row in rows)
        {
            NapTienEntity entity = row.GetComponent<NapTienEntity>();
            // Each row becomes "game text | money text | last two characters of the icon's sprite
            // name". For example, a sprite name ending in "k1" gives "9.000 Xu | 10.000 VND | k1".
            texts.Add(entity.txtTienGame.text + " | " + entity.txtTienThuc.text + " | " + entity.imgIcon.sprite.name.Substring(entity.imgIcon.sprite.name.Length - 2));
        }
        return texts.ToArray();
    }

    public static string Modal()
    {
        // Returns null while the modal is hidden, so tests can tell "no modal" apart from an empty
        // message.
        return ModalPanel.Instance().gameObject.activeSelf ? ModalPanel.Instance().message.text : null;
    }
}
