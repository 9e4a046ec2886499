/*
 * Drives the scratch-card tab of the top-up screen with text commands and checks what it shows,
 * which request reaches the game server and which modal answers it. The first test covers the
 * carrier buttons and price rows, then submits a full form that is refused; the second checks that
 * a missing code or serial stops the request, and that an accepted card empties both fields.
 */
using Syrevia.Game;
using Xunit;

/// <summary>Top up with a scratch card.</summary>
public class CardTests
{
    [Fact]
    public void CardFormReachesServerAndShowsRefusal()
    {
        King7NapTien screen = Run.Start(Run.AllOn);
        Program.Command("open KMK");
        Program.Command("click btnTabCard");

        // MB's flag is off and BIT has no cards: VT, the first shown, is selected.
        Assert.False(screen.btnCardMB.gameObject.activeSelf);
        Assert.False(screen.btnCardBIT.gameObject.activeSelf);
        Assert.True(screen.btnCardVN.gameObject.activeSelf);
        Assert.True(screen.imgSelectedCardVT.gameObject.activeSelf);
        Assert.Equal(new[] { "2.000 Xu | 20.000 VND | k1" }, Run.Texts(screen.RecCardContent));
        Program.Command("click btnCardVN");
        // Choosing another carrier replaces the rows instead of adding to them: one row before the
        // click, two after.
        Assert.Equal(new[] { "3.000 Xu | 30.000 VND | k1", "4.000 Xu | 40.000 VND | k2" }, Run.Texts(screen.RecCardContent));

        Program.Command("click button 2");
        Assert.True(screen.PanelNapTheHolder.activeSelf);
        Program.Command("type txtCode 111222");
        Program.Command("type txtSerial SN9");
        Program.Command("click btnSubmitNapThe");

        // The first recorded request's four parameters are joined, so one comparison checks code,
        // serial, carrier and currency.
        var sent = Run.Sent("NAP_TIEN_THE_CAO")[0].Params;
        Assert.Equal("111222|SN9|VN|KMK", string.Join("|", sent.GetUtfString("maTheCao"), sent.GetUtfString("serialTheCao"), sent.GetUtfString("nhaMang"), sent.GetUtfString("currencyCode")));
        Assert.Equal("card refused", Run.Modal());
        Assert.False(screen.PanelNapTheHolder.activeSelf);
    }

    [Fact]
    public void EmptyFieldsAreNotSentAndAcceptedClearsThem()
    {
        King7NapTien screen = Run.Start(Run.AllOn);
        Program.Command("open KMK");
        Program.Command("click btnTabCard");
        Program.Command("click button 1");
        Program.Command("click btnSubmitNapThe");
        Assert.Equal("Bạn chưa nhập mã thẻ", Run.Modal());
        Program.Command("type txtCode 111222");
        Program.Command("click btnSubmitNapThe");
        Assert.Equal("Bạn chưa nhập serial của thẻ", Run.Modal());
        Assert.Empty(Run.Sent("NAP_TIEN_THE_CAO"));

        // Only once this flag is set does a submit in these tests get the accepting reply; the
        // first test, which leaves it unset, expects the refusal.
        GameServer.acceptPayments = true;
        Program.Command("type txtSerial SN9");
        Program.Command("click btnSubmitNapThe");
        Assert.Equal("card ok", Run.Modal());
        Assert.Equal("", screen.txtCode.text + screen.txtSerial.text);
    }
}
