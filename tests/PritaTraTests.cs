/*
 * Checks the PRITATRA module. It forwards text from its first string input to the switcher as a
 * zone command. It then passes on what the switcher returns after echoing that command. Each test
 * gets a new module with FunctionMain already run, so one port-settings string is always recorded
 * first. Each rise of the enable input sends the port settings again. Replies come out on the
 * first string output after the RXWINDOW timing, so they are collected in a BlockingCollection and
 * read with Host.Next.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Crestron.Logos.SplusObjects;
using UserModule_PRITATRA;
using Xunit;

public class PritaTraTests
{
    const string PortSettings = "RS232para2[9600,8,N,1]\r";
    /// <summary>
    /// The sent command followed by a carriage return and line feed, as the switcher echoes it.
    /// </summary>
    const string Echo = "RS232zone2[VOL?]\r\r\n";
    // RXWINDOW is a second: far longer than the time between two pieces sent one after the other.
    readonly UserModuleClass_PRITATRA module = Host.Initialize(new UserModuleClass_PRITATRA("PRITATRA", "1", Host.Ascii),
        (10, "100"), (11, "2"), (12, "9600"), (13, "8"), (14, "N"), (15, "1"));
    readonly BlockingCollection<string> received = new BlockingCollection<string>();
    readonly List<string> toSwitcher = new List<string>();
    readonly DigitalInput enable;
    readonly BufferInput tx, fromSwitcher;

    public PritaTraTests()
    {
        module.m_StringOutputList[0].Changed += received.Add;
        module.m_StringOutputList[1].Changed += toSwitcher.Add;
        module.FunctionMain(null);
        enable = module.m_DigitalInputList[0];
        tx = module.m_StringInputList[0];
        fromSwitcher = module.m_StringInputList[1];
    }

    [Fact]
    public void PortSettingsGoOutAtStartAndEnableEmptiesTheReply()
    {
        enable.Value = 1;
        tx.Receive("VOL?");
        fromSwitcher.Receive(Echo + "OLD");
        enable.Value = 0;
        enable.Value = 1;
        fromSwitcher.Receive("NEW " + Echo + "VOL=35");
        // Setting Value to 1 twice in a row raises only one push, so enable sends port settings
        // only twice here.
        Assert.Equal(new[] { PortSettings, PortSettings, "RS232zone2[VOL?]\r", PortSettings }, toSwitcher);
        // Re-enabling is expected to drop the pending OLD reply. The first string passed on is
        // what follows the second echo, with NEW before it cut off.
        Assert.Equal("VOL=35", Host.Next(received));
    }

    [Fact]
    public void TextLeavesAsAZoneCommandOnlyWhileEnabled()
    {
        tx.Receive("LOST");
        enable.Value = 1;
        tx.Receive("VOL?");
        Assert.Equal(new[] { PortSettings, PortSettings, "RS232zone2[VOL?]\r" }, toSwitcher);
    }

    [Fact]
    public void ReplyIsGatheredAndPassedOnAfterTheEcho()
    {
        enable.Value = 1;
        tx.Receive("VOL?");
        // The echo arrives split across two receives. The reply is expected to be everything after
        // it, trailing line end included.
        fromSwitcher.Receive("RS232zone2[VOL?]\r");
        fromSwitcher.Receive("\r\nVOL=35\r\n");
        Assert.Equal("VOL=35\r\n", Host.Next(received));
    }

    [Fact]
    public void ReplyWithoutTheEchoOrWhileDisabledIsDropped()
    {
        enable.Value = 1;
        tx.Receive("VOL?");
        fromSwitcher.Receive("NOISE");
        // Text with no echo is expected to be cleared only after a while, so this polls for up to
        // ten seconds. Text received while disabled is checked right away below.
        Assert.True(SpinWait.SpinUntil(() => fromSwitcher.ToString() == "", TimeSpan.FromSeconds(10)));
        enable.Value = 0;
        fromSwitcher.Receive(Echo + "LATE");
        Assert.Equal("", fromSwitcher.ToString());
        Assert.Empty(received);
    }
}
