// Stands in for the Crestron SIMPL+ runtime's thread pool (Amib.Threading), on which the waits run.
using System;
using System.Threading.Tasks;

namespace Amib.Threading
{
    public static class DelayedWork
    {
        // Runs work once on the thread pool after the time, in hundredths of a second.
        public static void Queue(uint hundredths, Action work)
        {
            Task.Delay(TimeSpan.FromMilliseconds(hundredths * 10.0)).ContinueWith(_ => work());
        }
    }
}
