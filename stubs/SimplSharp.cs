// Stands in for the Crestron SIMPL+ runtime (Crestron.SimplSharp): only what the modules call.
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>
    /// Empty in this stub, unlike Crestron's CCriticalSection, which has Enter and Leave methods.
    /// </summary>
    public class CCriticalSection
    {
    }

    public class CEvent
    {
        readonly EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.AutoReset);

        public void Close() { handle.Close(); }
        public bool Reset() { return handle.Reset(); }
        public bool Set() { return handle.Set(); }
        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
    }

    public class CMutex
    {
        readonly Mutex mutex = new Mutex();

        public void Close() { mutex.Close(); }
        public void ReleaseMutex() { mutex.ReleaseMutex(); }
        public bool WaitForMutex() { return mutex.WaitOne(); }
    }

    public static class InitialParametersClass
    {
        public static bool ResolveHostName;
    }
}
