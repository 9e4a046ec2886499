/*
 * Runs the store tab against the purchasing stub. A paid purchase must reach the game server with
 * its amounts and receipt, and a second purchase started while one awaits the store must be turned
 * away. An empty product list, or a store start that fails, must be shown.
 */
using Syrevia.Game;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Buy in the store.</summary>
public class InAppTests
{
    /// <summary>
    /// index is zero-based, so "button 2" in the commands is row 1.
    /// </summary>
    static IAPProductUI Row(King7NapTien screen, int index)
    {
        return screen.btnPurchases[index].GetComponent<IAPProductUI>();
    }

    [Fact]
    public void PaidPurchaseReachesServerWithReceipt()
    {
        King7NapTien screen = Run.Start(Run.AllOn);
        Program.Command("open KMK");
        Program.Command("click btnTabInApp");
        Assert.Equal("2.000 Xu|2.500 VND|Tặng 300 Xu", string.Join("|", Row(screen, 1).txtTienGame.text, Row(screen, 1).txtTienThuc.text, Row(screen, 1).statusText.text));

        Store.pays = true;
        GameServer.acceptPayments = true;
        Program.Command("click button 2");

        var sent = Run.Sent("NAP_INAPP_PURCHASE")[0].Params;
        // 2000 and 2500 match the 2.000 Xu and 2.500 VND read from the same row before buying.
        Assert.Equal("MS|2000|2500|VND|p2", string.Join("|", sent.GetUtfString("inappProvider"), sent.GetDouble("inappAmt"), sent.GetDouble("inappAmtCharge"), sent.GetUtfString("inappChargeCC"), sent.GetUtfString("itemId")));
        Assert.Contains("\"TransactionID\"", sent.GetUtfString("receipt"));
        Assert.Equal("iap ok", Run.Modal());
    }

    [Fact]
    public void DeclinedPurchaseFreesTheNextOneAtATime()
    {
        King7NapTien screen = Run.Start(Run.AllOn);
        Program.Command("open KMK");
        Program.Command("click btnTabInApp");

        string output = Run.Output(() =>
        {
            // Both clicks come before any frame, while the store's answer to the first is still a
            // frame away, so the second is refused; after Frames the first has been declined and
            // row 1 can be bought.
            Row(screen, 0).button.onClick.Invoke();
            Row(screen, 1).button.onClick.Invoke();
            Program.Frames();
            Row(screen, 1).button.onClick.Invoke();
            Program.Frames();
        });
        Assert.Contains("Please wait, purchase in progress", output);
        Assert.Contains("Purchase failed: p1", output);
        Assert.Contains("Purchase failed: p2", output);
        Assert.Empty(Run.Sent("NAP_INAPP_PURCHASE"));
    }

    [Fact]
    public void EmptyListShowsNoItemAndFailedStartShowsWhy()
    {
        King7NapTien screen = Run.Start(Run.AllOn, server: Run.Server.Replace(Run.InApp, "\"IN-APP-PURCHASE\":{\"arrTyGia\":[]}"));
        Program.Command("open KMK");
        Program.Command("click btnTabInApp");
        Assert.True(screen.PanelNoItem.activeSelf);

        // A builder with no products makes the stub fail at once with NoProductsAvailable, and the
        // screen, as listener, shows it.
        UnityPurchasing.Initialize(screen, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()));
        Assert.Equal("No products available for purchase!", Run.Modal());
    }
}
