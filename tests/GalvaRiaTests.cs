/*
 * Checks the GALVARIA module's view and edit modes using digital presses and lit feedback. Analog
 * inputs carry the switcher's current source for each output and are written before FunctionMain
 * runs. Edited routes leave on the analog outputs when Take is pressed. Lit reads the feedback
 * back as a sorted list of output numbers, so each assertion states exactly which outputs are on.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UserModule_GALVARIA;
using Xunit;

public class GalvaRiaTests
{
    // Digital inputs and outputs by number.
    const uint Clear = 0, View = 1, Edit = 2, Take = 3;
    const uint ViewFb = 0, EditFb = 1, TakeFb = 2;
    static uint Src(uint n) { return 3 + n; }
    static uint Dest(uint n) { return 19 + n; }
    static uint SrcFb(uint n) { return 2 + n; }
    static uint DestFb(uint n) { return 18 + n; }

    readonly UserModuleClass_GALVARIA module = new UserModuleClass_GALVARIA("GALVARIA", "1", Host.Ascii);

    // Starts the module on the switcher's routes (output, source) and ALLOWDESELECTOUTPUT.
    void Start(ushort allowDeselect, params (uint Output, ushort Source)[] routes)
    {
        Host.Initialize(module, (10, allowDeselect.ToString()));
        foreach (var (output, source) in routes)
            module.m_AnalogInputList[output - 1].UshortValue = source;
        module.FunctionMain(null);
    }

    void Press(uint input) { Host.Push(module.m_DigitalInputList[input]); }

    uint[] Lit()
    {
        // Only outputs at exactly 1 count, and sorting by key lets Assert.Equal compare against an
        // ascending list.
        return module.m_DigitalOutputList.Where(o => o.Value.Value == 1).Select(o => o.Key).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void RouteFeedbackIsKeptAndAChangeLeavesTheMode()
    {
        Start(1, (1, 3));
        Press(View);
        Press(Src(3));
        Assert.Equal(new[] { ViewFb, SrcFb(3), DestFb(1) }, Lit());
        // This moves output 2 onto source 3 while view mode is showing that source. All feedback
        // is expected to go off, and viewing source 3 again then shows both destinations.
        module.m_AnalogInputList[1].UshortValue = 3;
        Assert.Empty(Lit());
        Press(View);
        Press(Src(3));
        Assert.Equal(new[] { ViewFb, SrcFb(3), DestFb(1), DestFb(2) }, Lit());
    }

    [Fact]
    public void ViewShowsTheRoutesOfASourceOrADestination()
    {
        Start(1, (1, 3), (4, 3), (5, 7));
        Press(View);
        Press(Src(3));
        Assert.Equal(new[] { ViewFb, SrcFb(3), DestFb(1), DestFb(4) }, Lit());
        Press(Dest(5));
        Assert.Equal(new[] { ViewFb, SrcFb(7), DestFb(5) }, Lit());
        // Destination 6 has no route, so only its own feedback is expected to light.
        Press(Dest(6));
        Assert.Equal(new[] { ViewFb, DestFb(6) }, Lit());
        Press(View);
        Assert.Empty(Lit());
    }

    [Fact]
    public void TakeSendsTheEditedRoutesThatChanged()
    {
        Start(1, (1, 2), (6, 4));
        var sent = new List<(uint, ushort)>();
        foreach (var (n, output) in module.m_AnalogOutputList)
            output.Changed += source => sent.Add((n, source));
        var takeFb = new BlockingCollection<uint>();
        // The fall back to 0 comes later, from a timed pulse on another thread, so values are
        // gathered in a BlockingCollection and read with Host.Next.
        module.m_DigitalOutputList[TakeFb].Changed += takeFb.Add;

        Press(Edit);
        Press(Dest(5));
        Press(Take);
        Assert.Equal(new[] { EditFb }, Lit());
        Assert.Empty(sent);
        // Take with a destination but no source is expected to send nothing and give no pulse.
        Assert.Empty(takeFb);

        Press(Src(2));
        Press(Dest(6));
        // Choosing source 2 is expected to show its existing route to destination 1 as well as the
        // newly chosen destination 6. The earlier destination 5 is no longer lit.
        Assert.Equal(new[] { EditFb, SrcFb(2), DestFb(1), DestFb(6) }, Lit());
        Press(Take);
        Assert.Equal(new[] { (5u, (ushort)2) }, sent);
        Assert.Equal(1u, Host.Next(takeFb));
        Assert.Equal(0u, Host.Next(takeFb));
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(0, 1)]
    public void ALitDestinationIsReleasedOnlyWhenAllowed(ushort allowDeselect, uint stillLit)
    {
        Start(allowDeselect, (1, 2));
        Press(Edit);
        Press(Src(2));
        Press(Dest(1));
        // Destination 1 is already lit, because source 2 is routed there. With the parameter at 1
        // the second press turns it off (0); at 0 it stays lit (1).
        Assert.Equal(stillLit, module.m_DigitalOutputList[DestFb(1)].Value);
    }

    [Fact]
    public void ClearLeavesTheModeAndItsSelection()
    {
        Start(1, (1, 3));
        Press(Edit);
        Press(Src(3));
        Press(Dest(2));
        Press(Clear);
        Assert.Empty(Lit());
    }
}
