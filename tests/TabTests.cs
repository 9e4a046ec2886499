/*
 * Checks which panel and tab sprite show after the top-up screen opens or a tab is clicked. It
 * also checks which list requests reach the fake server, and what shows when a channel is turned
 * off in the config.
 */
using Syrevia.Game;
using UnityEngine.UI;
using Xunit;

/// <summary>Open the top-up screen and switch tabs.</summary>
public class TabTests
{
    static string Sprite(Button tab)
    {
        return tab.GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void OpensFirstTabAndSwitches()
    {
        King7NapTien screen = Run.Start(Run.AllOn);
        Program.Command("open KMK");

        Assert.Equal("NẠP XU", screen.txtTitle.text);
        Assert.True(screen.PanelSmsHolder.activeSelf);
        Assert.True(screen.PanelButtonInAppTypeHolder.activeSelf);
        // A sprite name ending in "-active" marks the selected tab.
        Assert.Equal("Sprites/Game/ppu-tab3-L-active", Sprite(screen.btnTabSms));
        Assert.Equal("Sprites/Game/ppu-tab3-C", Sprite(screen.btnTabCard));

        Program.Command("click btnTabCard");
        Assert.True(screen.PanelCardHolder.activeSelf);
        Assert.False(screen.PanelSmsHolder.activeSelf);
        Assert.Equal("Sprites/Game/ppu-tab3-C-active", Sprite(screen.btnTabCard));

        Program.Command("click btnTabInApp");
        Assert.True(screen.PanelInAppHolder.activeSelf);
        Assert.Equal("Sprites/Game/ppu-tab3-R-active", Sprite(screen.btnTabInApp));

        Program.Command("open SIL");
        Program.Command("click btnTabInApp");
        Assert.Equal("NẠP SILING", screen.txtTitle.text);
        // Opening KMK and then SIL asks for the SMS list twice. The in-app tab was clicked under
        // both, yet the list is asked for only once.
        Assert.Equal(2, Run.Lists("SMS"));
        Assert.Equal(1, Run.Lists("IN-APP-PURCHASE"));
    }

    [Fact]
    public void OneChannelOpensAloneAndDisabledShowsItsText()
    {
        // With only the card channel on, the card panel opens directly and the tab buttons stay
        // hidden.
        King7NapTien screen = Run.Start("{\"active_naptien_card\":\"1\",\"card_vina\":\"1\"}");
        Program.Command("open KMK");
        Assert.True(screen.PanelCardHolder.activeSelf);
        Assert.False(screen.PanelButtonInAppTypeHolder.activeSelf);

        // Start clears the recorded requests, so the count below only covers this second run.
        screen = Run.Start("{\"active_naptien_sms\":\"1\",\"active_naptien_card\":\"1\"}");
        Program.Command("open KMK");
        Assert.True(screen.PanelButtonInAppTypeHolder.activeSelf);
        Program.Command("click btnTabInApp");
        Assert.True(screen.PanelNoItem.activeSelf);
        Assert.False(screen.PanelInAppHolder.activeSelf);
        // When the in-app channel is off, the screen shows INAPP_ACTIVE from the server config
        // instead of a list, and sends no list request.
        Assert.Equal("no inapp", screen.txtMessNoItem.text);
        Assert.Equal(0, Run.Lists("IN-APP-PURCHASE"));
    }
}
