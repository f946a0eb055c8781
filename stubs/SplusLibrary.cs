// Stands in for the Crestron SIMPL+ runtime (Crestron.Logos.SplusLibrary): the functions the modules call.
using System;
using Amib.Threading;
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(long value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }

        public static void ClearBuffer(BufferInput buffer) { buffer.Text = ""; }

        // 1-based position of what within the buffer, 0 when absent; an empty string is never found.
        public static int Find(CrestronString what, BufferInput buffer)
        {
            string text = what.ToString();
            return text.Length == 0 ? 0 : buffer.Text.IndexOf(text, StringComparison.Ordinal) + 1;
        }

        // Cuts everything up to and including the first occurrence of what from the buffer and returns it.
        public static string Remove(CrestronString what, BufferInput buffer)
        {
            int position = Find(what, buffer);
            if (position == 0)
                return "";
            int end = position - 1 + what.ToString().Length;
            string removed = buffer.Text.Substring(0, end);
            buffer.Text = buffer.Text.Substring(end);
            return removed;
        }

        public static void SetArray(InOutArray<DigitalOutput> outputs, uint value)
        {
            foreach (DigitalOutput output in outputs.Items)
                output.Value = value;
        }

        public static int GetLastModifiedArrayIndex(SignalEventArgs args)
        {
            return (int)(args.Signal.Number - args.Signal.ArrayFirst + 1);
        }

        // 1 now, 0 when the time (hundredths of a second) is over.
        public static void Pulse(uint time, DigitalOutput output)
        {
            output.Value = 1;
            DelayedWork.Queue(time, () => { lock (output.Owner.Sync) output.Value = 0; });
        }
    }
}
