/*
 * Checks that tapping an SMS row opens the phone's SMS app with the right number and body. The
 * body is built from the carrier's network, the row's code, user 42 and the currency.
 */
using Syrevia.Game;
using Xunit;

/// <summary>Top up by SMS.</summary>
public class SmsTests
{
    [Fact]
    public void RowClickHandsNumberAndMessageToPhone()
    {
        King7NapTien screen = Run.Start(Run.AllOn, "Viettel Telecom");
        Program.Command("open KMK");

        // 9000 from arrTyGia shows as "9.000 Xu", and 10000 from arrMenhGiaThe shows as "10.000
        // VND".
        Assert.Equal(new[] { "9.000 Xu | 10.000 VND | k1", "20.000 Xu | 20.000 VND | k2" }, Run.Texts(screen.RecSmsContent));
        Assert.True(screen.imgSelectedSmsVT.gameObject.activeSelf);
        // The carrier "Viettel Telecom" picks SMS_VT. "VT {0} {1} {2}" with t1, 42 and KMK becomes
        // "VT t1 42 KMK", URL-encoded, and is sent to SMS_NUMBER 6089.
        Assert.Contains("OpenURL: sms:6089?body=VT%20t1%2042%20KMK", Run.Output(() => Program.Command("click button 1")));
        // Row 2 has arrItemAipay "AP2", so its body is "AP2 42" rather than the SMS_VT format.
        Assert.Contains("OpenURL: sms:6089?body=AP2%2042", Run.Output(() => Program.Command("click button 2")));

        Program.Command("click btnSmsVN");
        Assert.True(screen.imgSelectedSmsVN.gameObject.activeSelf);
        Assert.Contains("?body=VI%20i1%2042%20KMK", Run.Output(() => Program.Command("click button 1")));
    }

    /// <summary>
    /// VinaPhone maps to network 3 and the VI format. Beeline maps to network 1 and the MO format.
    /// </summary>
    [Theory]
    [InlineData("VinaPhone", 3, "VI%20i1%2042%20KMK")]
    [InlineData("Beeline", 1, "MO%20m1%2042%20KMK")]
    public void CarrierPicksNetwork(string carrier, int network, string body)
    {
        Run.Start(Run.AllOn, carrier);
        Program.Command("open KMK");

        Assert.Equal(network, GameUserData.getSmsNetwork());
        Assert.Contains("?body=" + body, Run.Output(() => Program.Command("click button 1")));
    }
}
