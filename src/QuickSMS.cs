using UnityEngine;

/// <summary>
/// Hands a message to the phone's SMS composer.
/// </summary>
public static class QuickSMS
{
    public static string number;
    public static string content;

    public static void Send()
    {
        Application.OpenURL("sms:" + number + "?body=" + System.Uri.EscapeDataString(content));
    }
}
