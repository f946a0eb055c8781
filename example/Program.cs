// Does the SIMPL program's part for one module: creates it, sets its parameters, runs FunctionMain,
// then carries input lines from standard input to it and prints each new output value.
using System;
using Crestron.Logos.SplusObjects;

// The first argument picks the module, each later "index=value" argument sets one parameter, and
// every output's Changed handler is attached before FunctionMain so changes made during it are
// printed; after that, each stdin line "kind index value" drives one input.
const CrestronStringEncoding ascii = CrestronStringEncoding.eEncodingASCII;
SplusObject module = args[0] switch
{
    "DRABENOR" => new UserModule_DRABENOR.UserModuleClass_DRABENOR("DRABENOR", "1", ascii),
    "PRITATRA" => new UserModule_PRITATRA.UserModuleClass_PRITATRA("PRITATRA", "1", ascii),
    "GALVARIA" => new UserModule_GALVARIA.UserModuleClass_GALVARIA("GALVARIA", "1", ascii),
    _ => throw new ArgumentException("MODULE is one of DRABENOR, PRITATRA, GALVARIA"),
};
module.LogosSplusInitialize();
foreach (string setting in args[1..])
{
    // Splitting at the first '=' only keeps later '=' in the value: "3=a=b" sets parameter 3 to
    // "a=b".
    string[] pair = setting.Split('=', 2);
    switch (module.m_ParameterList[uint.Parse(pair[0])])
    {
        case UShortParameter number: number.Value = ushort.Parse(pair[1]); break;
        case StringParameter text: text.Value = pair[1]; break;
    }
}
foreach (var (n, output) in module.m_DigitalOutputList)
    output.Changed += value => Console.WriteLine($"d {n} = {value}");
foreach (var (n, output) in module.m_AnalogOutputList)
    output.Changed += value => Console.WriteLine($"a {n} = {value}");
foreach (var (n, output) in module.m_StringOutputList)
    output.Changed += text => Console.WriteLine($"s {n} = \"{text.Replace("\r", "\\r").Replace("\n", "\\n")}\"");
module.FunctionMain(null);

string line;
while ((line = Console.ReadLine()) != null)
{
    // The line is split into at most three parts, so "s 2 hello world" gives input 2 the text
    // "hello world"; shorter lines are skipped.
    string[] parts = line.Split(' ', 3);
    if (parts.Length < 3)
        continue;
    uint input = uint.Parse(parts[1]);
    switch (parts[0])
    {
        case "d": module.m_DigitalInputList[input].Value = uint.Parse(parts[2]); break;
        case "a": module.m_AnalogInputList[input].UshortValue = ushort.Parse(parts[2]); break;
        // Escaped \r and \n become control characters again, reversing the escaping used when
        // printing string outputs; unknown kinds match no case and do nothing.
        case "s": module.m_StringInputList[input].Receive(parts[2].Replace("\\r", "\r").Replace("\\n", "\n")); break;
    }
}
