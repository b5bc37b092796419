/*
 * Exercises the add-in through the stub host. Each test gets a fresh client whose local user is
 * "Nerd", sends console output to a StringWriter, and initializes the add-in. Tests then feed
 * lines through HandleLine and compare the printed text and the titles of any windows the add-in
 * opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Messenger;
using Xunit;

namespace WindowsLiveMessengerAddin.Tests;

public class AddinTests
{
    private MessengerClient client = new MessengerClient { LocalUser = new User { Email = "me", FriendlyName = "Nerd" } };
    private StringWriter output = new StringWriter();
    private List<string> boxTitles = new List<string>();

    public AddinTests()
    {
        // Captures the "to …" replies and the "sent"/"cancelled" lines the stub prints.
        Console.SetOut(output);
        new Addin().Initialize(client);
    }

    // Delivers a line as the host does, closing any box it shows.
    private void Deliver(string line)
    {
        // A WinForms timer ticks only while a message loop runs, such as a modal box's loop. With
        // no box it never fires, and otherwise it records and closes the box so HandleLine can
        // return.
        var timer = new Timer { Interval = 100, Enabled = true };
        timer.Tick += (sender, e) =>
        {
            if (Application.OpenForms.Count == 0)
                return;
            boxTitles.Add(Application.OpenForms[0].Text);
            Application.OpenForms[0].Close();
        };
        client.HandleLine(line);
        // Disposing stops ticks from leaking into later deliveries.
        timer.Dispose();
    }

    [Fact]
    public void LoadSetsProperties()
    {
        Assert.Equal("CodeProject Addin", client.AddInProperties.FriendlyName);
        Assert.Equal(UserStatus.OnThePhone, client.AddInProperties.Status);
        Assert.NotNull(client.AddInProperties.UserTile);
    }

    [Fact]
    public void OutgoingFilterCancelsPorno()
    {
        Deliver("a porno");
        Deliver("porn");
        // "a porno" is cancelled after a reply to "me", while "porn" alone passes and prints
        // "sent".
        Assert.Equal("to me: You are not allowed to send dirty words !\ncancelled\nsent\n", output.ToString());
    }

    [Fact]
    public void IncomingWarningForPornOrPron()
    {
        Deliver("from bad porn");
        Deliver("from bad pron");
        Deliver("from friend hi");
        // "from friend hi" triggers nothing, so only two replies and two WARNING boxes appear.
        Assert.Equal("to bad: Nerd is not allowed to receive porn.\nto bad: Nerd is not allowed to receive porn.\n", output.ToString());
        Assert.Equal(new[] { "WARNING", "WARNING" }, boxTitles);
    }

    [Fact]
    public void OptionsShowsBox()
    {
        Deliver("options");
        Assert.Single(boxTitles);
    }
}
