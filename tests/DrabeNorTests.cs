/*
 * Runs the DRABENOR module through the Host helpers and records every string on its first string
 * output. xUnit builds a new instance for each test, so each test starts with FunctionMain already
 * run and one port-settings string already recorded.
 */
using System.Collections.Generic;
using UserModule_DRABENOR;
using Xunit;

public class DrabeNorTests
{
    /// <summary>
    /// The parameter values set below reappear here: 3 after para, and 19200, 8, E and 2 in order
    /// inside the brackets.
    /// </summary>
    const string PortSettings = "RS232para3[19200,8,E,2]\r";
    readonly UserModuleClass_DRABENOR module = Host.Initialize(new UserModuleClass_DRABENOR("DRABENOR", "1", Host.Ascii),
        (10, "3"), (11, "19200"), (12, "8"), (13, "E"), (14, "2"));
    readonly List<string> toSwitcher = new List<string>();

    public DrabeNorTests()
    {
        module.m_StringOutputList[0].Changed += toSwitcher.Add;
        module.FunctionMain(null);
    }

    [Fact]
    public void PortSettingsGoOutAtStartAndOnEachEnable()
    {
        Host.Push(module.m_DigitalInputList[0]);
        Assert.Equal(new[] { PortSettings, PortSettings }, toSwitcher);
    }

    [Fact]
    public void TextLeavesAsAZoneCommandOnlyWhileEnabled()
    {
        // This text comes before any push, so the module is expected to send nothing for it.
        // Setting Value to 1 and leaving it there counts as one push.
        module.m_StringInputList[0].Receive("LOST");
        module.m_DigitalInputList[0].Value = 1;
        module.m_StringInputList[0].Receive("POWER ON");
        Assert.Equal(new[] { PortSettings, PortSettings, "RS232zone3[POWER ON]\r" }, toSwitcher);
    }
}
