using System;
using System.Collections.Concurrent;
using Crestron.Logos.SplusObjects;
using Xunit;

// The host's part, as the SIMPL program does it on the processor.
static class Host
{
    public const CrestronStringEncoding Ascii = CrestronStringEncoding.eEncodingASCII;

    /// <summary>
    /// LogosSplusInitialize must run first, since it fills m_ParameterList. A number not in the
    /// list throws, and a non-numeric value for a UShortParameter throws from ushort.Parse.
    /// </summary>
    public static T Initialize<T>(T module, params (uint Number, string Value)[] parameters) where T : SplusObject
    {
        module.LogosSplusInitialize();
        foreach (var (number, value) in parameters)
            switch (module.m_ParameterList[number])
            {
                case UShortParameter parameter: parameter.Value = ushort.Parse(value); break;
                case StringParameter parameter: parameter.Value = value; break;
            }
        return module;
    }

    public static void Push(DigitalInput input)
    {
        input.Value = 1;
        // Back to 0, so that the next Push is a rising edge again and raises the push event.
        input.Value = 0;
    }

    // The next new value of a timed output, waited for at most ten seconds.
    public static T Next<T>(BlockingCollection<T> values)
    {
        // A failed assert, rather than a hang, when the value never comes.
        Assert.True(values.TryTake(out T value, TimeSpan.FromSeconds(10)), "no new value on the output");
        return value;
    }
}
