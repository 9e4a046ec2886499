/*
 * Checks two ways to hide the top-up screen, then runs the example program as a child process and
 * checks its output: opening the screen there switches to the Login scene instead of showing it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Syrevia.Game;
using Xunit;

/// <summary>Close the screen; open with no game-server connection.</summary>
public class CloseTests
{
    [Fact]
    public void CloseButtonAndTapOutsideHideTheScreen()
    {
        King7NapTien screen = Run.Start(Run.AllOn);
        Program.Command("open KMK");
        screen.CloseButtonClick();
        Assert.True(screen.PanelHolder.activeSelf);
        // The close takes effect only after frames run, so right after the call the panel is still
        // shown.
        Program.Frames();
        Assert.False(screen.PanelHolder.activeSelf);

        Program.Command("open KMK");
        // The first point is expected to fall on the panel and leave it open; the second, 200
        // units away on y, falls outside and hides it.
        Program.Command("tap 1000 500");
        Assert.True(screen.PanelHolder.activeSelf);
        Program.Command("tap 1000 700");
        Assert.False(screen.PanelHolder.activeSelf);
    }

    [Fact]
    public void StartWithoutServerMovesToLogin()
    {
        var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "--config", Run.Write(Run.AllOn) });
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        using (Process example = Process.Start(start))
        {
            example.StandardInput.WriteLine("open KMK");
            example.StandardInput.Close();
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();

            Assert.Contains("LoadScene: Login", output);
            Assert.DoesNotContain("NẠP XU", output);
        }
    }
}
