// Stands in for the Crestron SIMPL+ runtime (Crestron.Logos.SplusObjects): the module base class and its signals,
// with only what the modules call and what a host needs to set inputs and parameters and to see outputs.
using System;
using System.Collections.Generic;
using Amib.Threading;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    public abstract class SplusObject
    {
        public delegate void WaitFunction(object stateInfo);

        // One module's events and wait callbacks run one at a time.
        internal readonly object Sync = new object();
        internal readonly List<Wait> Waits = new List<Wait>();
        readonly string instanceName;
        SplusExecutionContext context = new SplusExecutionContext();

        public readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        public readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        public readonly Dictionary<uint, BufferInput> m_StringInputList = new Dictionary<uint, BufferInput>();
        public readonly Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        public readonly Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        // UShortParameter and StringParameter by number.
        public readonly Dictionary<uint, object> m_ParameterList = new Dictionary<uint, object>();
        public SplusStructureBase NVRAM;

        protected SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding)
        {
            this.instanceName = instanceName;
        }

        public virtual void LogosSplusInitialize() { }
        public virtual void LogosSimplSharpInitialize() { }
        public virtual object FunctionMain(object obj) { return obj; }

        protected SplusExecutionContext SplusThreadStartCode(object cause) { return context = new SplusExecutionContext(); }
        protected SplusExecutionContext SplusFunctionMainStartCode() { return context = new SplusExecutionContext(); }

        protected void ObjectCatchHandler(Exception e)
        {
            Console.Error.WriteLine("{0}, line {1}: {2}", instanceName, context.SourceCodeLine, e);
        }

        // Events run on the thread that raised them, so there is no thread to give back.
        protected void ObjectFinallyHandler(SignalEventArgs args = null) { }

        // The host runs FunctionMain only once the module is initialised and its parameters are set.
        protected void WaitForInitializationComplete() { }

        protected void MakeString(StringOutput output, string format, params object[] args)
        {
            output.Send(string.Format(format, args));
        }

        protected void MakeString(CrestronString target, string format, params object[] args)
        {
            target.UpdateValue(string.Format(format, args));
        }

        protected void CreateWait(string name, uint time, WaitFunction callback) { new Wait(this, time, callback); }

        protected void CancelAllWait() { Waits.Clear(); }
    }

    public class Wait
    {
        readonly SplusObject owner;

        // Calls back once after the time (hundredths of a second) unless it has left the module's list by then.
        internal Wait(SplusObject owner, uint time, SplusObject.WaitFunction callback)
        {
            this.owner = owner;
            owner.Waits.Add(this);
            DelayedWork.Queue(time, () =>
            {
                lock (owner.Sync)
                    if (owner.Waits.Contains(this))
                        callback(this);
            });
        }

        public void RemoveFromList() { owner.Waits.Remove(this); }
    }

    public class SignalEventArgs : EventArgs
    {
        internal readonly InputSignal Signal;

        internal SignalEventArgs(InputSignal signal) { Signal = signal; }
    }

    public class InputChangeHandlerWrapper
    {
        readonly Func<object, object> handler;

        // The generated code passes false; the stand-in runs every handler the same way.
        public InputChangeHandlerWrapper(Func<object, object> handler, bool flag) { this.handler = handler; }

        internal void Invoke(SignalEventArgs args) { handler(args); }
    }

    public abstract class InputSignal
    {
        internal readonly SplusObject Owner;
        internal readonly uint Number;
        internal readonly uint ArrayFirst;

        protected InputSignal(uint number, uint arrayFirst, SplusObject owner)
        {
            Number = number;
            ArrayFirst = arrayFirst;
            Owner = owner;
        }

        /// <summary>
        /// Handlers run at once on the caller's thread, one after another under the module lock,
        /// while the Crestron runtime runs each SIMPL+ event on a thread of its own.
        /// </summary>
        protected void Raise(List<InputChangeHandlerWrapper> handlers)
        {
            lock (Owner.Sync)
                foreach (InputChangeHandlerWrapper handler in handlers)
                    handler.Invoke(new SignalEventArgs(this));
        }
    }

    public class DigitalInput : InputSignal
    {
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();
        uint value;

        public DigitalInput(uint number, SplusObject owner) : base(number, number, owner) { }
        public DigitalInput(uint number, uint arrayFirst, SplusObject owner) : base(number, arrayFirst, owner) { }

        public uint Value
        {
            get { return value; }
            set
            {
                bool push = this.value == 0 && value != 0;
                this.value = value;
                if (push)
                    Raise(OnDigitalPush);
            }
        }
    }

    public class AnalogInput : InputSignal
    {
        public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();
        ushort value;

        public AnalogInput(uint number, uint arrayFirst, SplusObject owner) : base(number, arrayFirst, owner) { }

        public ushort UshortValue
        {
            get { return value; }
            set
            {
                this.value = value;
                Raise(OnAnalogChange);
            }
        }
    }

    public class BufferInput : InputSignal
    {
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();
        readonly int capacity;
        internal string Text = "";

        public BufferInput(uint number, int capacity, SplusObject owner) : base(number, number, owner)
        {
            this.capacity = capacity;
        }

        // Text that arrives is appended, as far as the buffer holds it.
        public void Receive(string text)
        {
            lock (Owner.Sync)
            {
                Text += text;
                if (Text.Length > capacity)
                    Text = Text.Substring(0, capacity);
                Raise(OnSerialChange);
            }
        }

        public override string ToString() { return Text; }
    }

    public class InOutArray<T>
    {
        internal readonly T[] Items;

        public InOutArray(int size, SplusObject owner) { Items = new T[size]; }

        // 1-based, as in SIMPL+.
        public T this[uint index]
        {
            get { return Items[index - 1]; }
            set { Items[index - 1] = value; }
        }
    }

    // An output that lets the host see each new value.
    public class OutputSignal<T>
    {
        T value;

        public event Action<T> Changed;

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                Changed?.Invoke(value);
            }
        }
    }

    public class DigitalOutput : OutputSignal<uint>
    {
        internal readonly SplusObject Owner;

        public DigitalOutput(uint number, SplusObject owner) { Owner = owner; }
    }

    public class AnalogOutput : OutputSignal<ushort>
    {
        public AnalogOutput(uint number, SplusObject owner) { }
    }

    public class StringOutput
    {
        // Each string sent, for the host.
        public event Action<string> Changed;

        public StringOutput(uint number, SplusObject owner) { }

        internal void Send(string text) { Changed?.Invoke(text); }
    }

    public class UShortParameter
    {
        public ushort Value { get; set; }

        public UShortParameter(uint number, SplusObject owner) { }
    }

    public class StringParameter
    {
        public string Value { get; set; } = "";

        public StringParameter(uint number, SplusObject owner) { }

        public override string ToString() { return Value; }
    }

    public class CrestronString
    {
        readonly int capacity;
        string text = "";

        public CrestronString(CrestronStringEncoding encoding, int capacity, SplusObject owner) { this.capacity = capacity; }

        public void UpdateValue(string value) { text = value.Length > capacity ? value.Substring(0, capacity) : value; }

        public override string ToString() { return text; }
    }

    public class SocketInfo
    {
        public readonly bool ResolveHostName;

        public SocketInfo(int resolveHostName, SplusObject owner) { ResolveHostName = resolveHostName != 0; }
    }

    // The modules' NVRAM holds no variables, so there are no attributes to collect.
    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner) { }

        public void PopulateCustomAttributeList(bool flag) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int id, bool a, bool b) { }
    }
}
