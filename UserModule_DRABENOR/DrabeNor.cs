/*
 * Turns serial text into framed commands for a downstream module, keyed by a zone number. A
 * parameter frame is built from ZONE and four string parameters and sent once at startup and again
 * on each ENABLE push. Text arriving on TX$ while ENABLE is high is wrapped in a zone frame and
 * sent on TO_SWT_MOD$, and the buffer is cleared either way. LogosSplusInitialize must run first,
 * because it creates the signals and parameters the handlers read and attaches those handlers.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_DRABENOR
{
    public class UserModuleClass_DRABENOR : Crestron.Logos.SplusObjects.SplusObject
    {
        /// <summary>
        /// Each kind of signal counts its indices from 0 in its own list, so inputs and outputs
        /// share 0, while parameters are registered in m_ParameterList under keys 10 to 14.
        /// </summary>
        private const uint ENABLE__DigitalInput__ = 0;
        private const uint TX__DOLLAR____AnalogSerialInput__ = 0;
        private const uint TO_SWT_MOD___DOLLAR____AnalogSerialOutput__ = 0;
        private const uint ZONE__Parameter__ = 10;
        private const uint BAUDRATE__Parameter__ = 11;
        private const uint DATABITS__Parameter__ = 12;
        private const uint PARITY__Parameter__ = 13;
        private const uint STOPBITS__Parameter__ = 14;
        Crestron.Logos.SplusObjects.DigitalInput ENABLE;
        Crestron.Logos.SplusObjects.BufferInput TX__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput TO_SWT_MOD___DOLLAR__;
        private UShortParameter ZONE;
        private StringParameter BAUDRATE;
        private StringParameter DATABITS;
        private StringParameter PARITY;
        private StringParameter STOPBITS;
        /// <summary>
        /// SLAST$ receives a copy of each zone frame sent, with an extra CR LF appended.
        /// </summary>
        CrestronString SLAST__DOLLAR__;
        CrestronString SJUNK__DOLLAR__;
        private SplusNVRAM _SplusNVRAM;
        /// <summary>
        /// On each push of ENABLE, drops any pending TX$ text and resends the parameter frame; for
        /// example zone 3 with "9600", "8", "N", "1" gives "RS232para3[9600,8,N,1]\r".
        /// </summary>
        object ENABLE_OnPush_0(Object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 73;
                // Clearing first means leftover buffered text is never framed together with text
                // that arrives after the push.
                Functions.ClearBuffer(TX__DOLLAR__);
                __context__.SourceCodeLine = 74;
                MakeString(TO_SWT_MOD___DOLLAR__, "RS232para{0:d}[{1},{2},{3},{4}]\r", (short)ZONE.Value, BAUDRATE, DATABITS, PARITY, STOPBITS);
            }
            catch (System.Exception ObjectCatchHandlerException)
            {
                ObjectCatchHandler(ObjectCatchHandlerException);
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }
        
    /// <summary>
    /// Runs on each change of TX$ and frames the whole buffer as "RS232zone{zone}[text]\r", so zone
    /// 2 and "PWR" give "RS232zone2[PWR]\r".
    /// </summary>
    object TX__DOLLAR___OnChange_1(Object __EventInfo__)
    {
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 79;
            // Tests ENABLE's current level, so text that arrives while it is low is discarded
            // rather than held until it goes high.
            if (Functions.TestForTrue(Functions.BoolToInt(ENABLE  .Value == 1)))
            { 
                __context__.SourceCodeLine = 81;
                // The SLAST$ copy ends in "\r\r\n", unlike the frame sent on the output, which
                // ends in a single "\r".
                MakeString(SLAST__DOLLAR__, "RS232zone{0:d}[{1}]\r\r\n", (short)ZONE.Value, TX__DOLLAR__);
                __context__.SourceCodeLine = 82;
                MakeString(TO_SWT_MOD___DOLLAR__, "RS232zone{0:d}[{1}]\r", (short)ZONE.Value, TX__DOLLAR__);
                __context__.SourceCodeLine = 83;
                // Clearing after each send limits the next frame to text received since this
                // change; without it earlier text would be sent again.
                Functions.ClearBuffer (TX__DOLLAR__) ; 
            }
            else 
            { 
                __context__.SourceCodeLine = 86;
                // While disabled the input is still emptied, so the buffer never fills toward its
                // 256-character limit.
                Functions.ClearBuffer (TX__DOLLAR__) ; 
            } 
            
            
        }
        catch (System.Exception ObjectCatchHandlerException)
        {
            ObjectCatchHandler(ObjectCatchHandlerException);
        }
        finally
        {
            ObjectFinallyHandler(__SignalEventArg__);
        }
        return this;
        
    }
    
/// <summary>
/// Sends the parameter frame once at startup, so the downstream module gets settings even if ENABLE
/// is never pushed.
/// </summary>
public override object FunctionMain (object __obj__)
{
try
{
SplusExecutionContext __context__ = SplusFunctionMainStartCode();
__context__.SourceCodeLine = 92;
// Parameter values have to be available before the frame below reads them.
WaitForInitializationComplete ( ) ; 
__context__.SourceCodeLine = 93;
MakeString(TO_SWT_MOD___DOLLAR__, "RS232para{0:d}[{1},{2},{3},{4}]\r", (short)ZONE.Value, BAUDRATE, DATABITS, PARITY, STOPBITS);
}
catch (Exception e) { ObjectCatchHandler(e); }
finally { ObjectFinallyHandler(); }
return __obj__;
}

/// <summary>
/// Creates each signal and parameter and registers it in the matching framework list under its
/// index constant. After that it attaches the push and change handlers and sets up the NVRAM
/// structure.
/// </summary>
public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM(this);
    // Both are 256-character ASCII strings, matching the capacity of the TX$ buffer created below.
    SLAST__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 256, this );
    SJUNK__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 256, this );
    
    ENABLE = new Crestron.Logos.SplusObjects.DigitalInput( ENABLE__DigitalInput__, this );
    m_DigitalInputList.Add( ENABLE__DigitalInput__, ENABLE );
    
    TO_SWT_MOD___DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( TO_SWT_MOD___DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( TO_SWT_MOD___DOLLAR____AnalogSerialOutput__, TO_SWT_MOD___DOLLAR__ );
    
    TX__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( TX__DOLLAR____AnalogSerialInput__, 256, this );
    m_StringInputList.Add( TX__DOLLAR____AnalogSerialInput__, TX__DOLLAR__ );
    
    ZONE = new UShortParameter( ZONE__Parameter__, this );
    m_ParameterList.Add( ZONE__Parameter__, ZONE );
    
    BAUDRATE = new StringParameter( BAUDRATE__Parameter__, this );
    m_ParameterList.Add( BAUDRATE__Parameter__, BAUDRATE );
    
    DATABITS = new StringParameter( DATABITS__Parameter__, this );
    m_ParameterList.Add( DATABITS__Parameter__, DATABITS );
    
    PARITY = new StringParameter( PARITY__Parameter__, this );
    m_ParameterList.Add( PARITY__Parameter__, PARITY );
    
    STOPBITS = new StringParameter( STOPBITS__Parameter__, this );
    m_ParameterList.Add( STOPBITS__Parameter__, STOPBITS );
    
    
    ENABLE.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( ENABLE_OnPush_0, false ) );
    TX__DOLLAR__.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( TX__DOLLAR___OnChange_1, false ) );
    
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    
    
}

public UserModuleClass_DRABENOR ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}

/// <summary>
/// Reports null as the integer 1 and any other object as 0.
/// </summary>
public int IsNull ( object obj ) { return (obj == null) ? 1 : 0; } 

 static CCriticalSection g_criticalSection = new CCriticalSection();
    [Crestron.Logos.SplusObjects.SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {

        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        

        
        

    }
    /// <summary>
    /// Passes each event call through to the base class and turns its bool result into 1 or 0.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
            
    }
    /// <summary>
    /// Passes the mutex calls through to the base class, returning 1 or 0 where the base call gives
    /// a bool.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
            
    }
}
}
