/*
 * Bridges a serial device to a shared switching module by wrapping outgoing text in a zone-tagged
 * frame and unwrapping the replies. At startup, and on each ENABLE push, it sends the port
 * settings for ZONE. While enabled, each TX string goes out as "RS232zone<ZONE>[text]\r", and its
 * expected echo is kept in SLAST$. Every change on the input from the switch module restarts one
 * wait of RXWINDOW, so a reply is processed only after that input has been quiet for that long.
 * The wait callback strips everything through the stored echo and forwards the rest on RX$, or
 * discards the buffer if the echo is absent.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

using Amib.Threading;

namespace UserModule_PRITATRA
{
    /// <summary>
    /// LogosSplusInitialize builds the signals and binds the handlers, FunctionMain then runs once,
    /// and after that the three input handlers and the wait callback run on signal events.
    /// </summary>
    public class UserModuleClass_PRITATRA : SplusObject
    {
        private static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        Crestron.Logos.SplusObjects.DigitalInput ENABLE;
        /// <summary>
        /// Indices count from 0 within each signal kind, so the two buffer inputs use 0 and 1, the
        /// two string outputs use 0 and 1, and the parameters use 10 to 15.
        /// </summary>
        private const uint ENABLE__DigitalInput__ = 0;
        Crestron.Logos.SplusObjects.BufferInput TX__DOLLAR__;
        private const uint TX__DOLLAR____AnalogSerialInput__ = 0;
        Crestron.Logos.SplusObjects.BufferInput FM_SWT_MOD___DOLLAR__;
        private const uint FM_SWT_MOD___DOLLAR____AnalogSerialInput__ = 1;
        Crestron.Logos.SplusObjects.StringOutput RX__DOLLAR__;
        private const uint RX__DOLLAR____AnalogSerialOutput__ = 0;
        Crestron.Logos.SplusObjects.StringOutput TO_SWT_MOD___DOLLAR__;
        private const uint TO_SWT_MOD___DOLLAR____AnalogSerialOutput__ = 1;
        UShortParameter RXWINDOW;
        private const uint RXWINDOW__Parameter__ = 10;
        UShortParameter ZONE;
        private const uint ZONE__Parameter__ = 11;
        StringParameter BAUDRATE;
        private const uint BAUDRATE__Parameter__ = 12;
        StringParameter DATABITS;
        private const uint DATABITS__Parameter__ = 13;
        StringParameter PARITY;
        private const uint PARITY__Parameter__ = 14;
        StringParameter STOPBITS;
        private const uint STOPBITS__Parameter__ = 15;
        /// <summary>
        /// Last transmit frame with "\r\r\n" appended; the wait callback looks for it in the
        /// received text and cuts everything up to its end.
        /// </summary>
        CrestronString SLAST__DOLLAR__;
        /// <summary>
        /// Receives the text that Remove cuts from the receive buffer, so the buffer keeps only
        /// what follows the echo.
        /// </summary>
        CrestronString SJUNK__DOLLAR__;
        /// <summary>
        /// Clearing both buffers drops pending transmit text and any partial reply, then the
        /// settings are resent. Example: ZONE 2 with "9600", "8", "N", "1" gives
        /// "RS232para2[9600,8,N,1]\r".
        /// </summary>
        object ENABLE_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 78;
                Functions.ClearBuffer ( TX__DOLLAR__ ) ; 
                __context__.SourceCodeLine = 79;
                Functions.ClearBuffer ( FM_SWT_MOD___DOLLAR__ ) ; 
                __context__.SourceCodeLine = 80;
                MakeString ( TO_SWT_MOD___DOLLAR__ , "RS232para{0:d}[{1},{2},{3},{4}]\r", (short)ZONE  .Value, BAUDRATE , DATABITS , PARITY , STOPBITS ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Assigned in LogosSplusInitialize before the change handlers are attached, so every wait they
    /// create has a target.
    /// </summary>
    Crestron.Logos.SplusObjects.SplusObject.WaitFunction __SPLS_TMPVAR__WAITLABEL_0___Callback;
    
    /// <summary>
    /// Runs once the receive input has been quiet for RXWINDOW, and decides whether the buffered
    /// text is a reply to the last transmit.
    /// </summary>
    public void __SPLS_TMPVAR__WAITLABEL_0___CallbackFn( object stateInfo )
    {
        try
        {
            Wait __LocalWait__ = (Wait)stateInfo;
            SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
            // Takes the finished wait off this object's wait list before the buffer is handled.
            __LocalWait__.RemoveFromList();
            
                __context__.SourceCodeLine = 90;
                // Find gives the 1-based position of SLAST$ in the buffer, or 0 when it is absent,
                // so any nonzero result counts as a match.
                if ( Functions.TestForTrue  ( ( Functions.Find( SLAST__DOLLAR__, FM_SWT_MOD___DOLLAR__ ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 92;
                    // Remove cuts from the start of the buffer through the end of the match. With
                    // SLAST$ "RS232zone3[PWR?]\r\r\n" and a buffer of that text followed by
                    // "ON\r", only "ON\r" is left.
                    SJUNK__DOLLAR__  .UpdateValue ( Functions.Remove ( SLAST__DOLLAR__,  FM_SWT_MOD___DOLLAR__ )  ) ; 
                    __context__.SourceCodeLine = 93;
                    // Forwards the remainder, which is empty when the reply held only the echo.
                    MakeString ( RX__DOLLAR__ , "{0}", FM_SWT_MOD___DOLLAR__ ) ; 
                    __context__.SourceCodeLine = 94;
                    Functions.ClearBuffer ( FM_SWT_MOD___DOLLAR__ ) ; 
                    } 
                
                else 
                    {
                    __context__.SourceCodeLine = 97;
                    // Without the echo the whole buffer is dropped, so text that does not follow
                    // the last command never reaches RX$.
                    Functions.ClearBuffer ( FM_SWT_MOD___DOLLAR__ ) ; 
                    } 
                
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        }
        /// <summary>
        /// Receive handler. It only schedules processing, because a reply can arrive in several
        /// pieces.
        /// </summary>
        object FM_SWT_MOD___DOLLAR___OnChange_1 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 85;
                if ( Functions.TestForTrue  ( ( ENABLE  .Value )  ) ) 
                    { 
                    __context__.SourceCodeLine = 87;
                    // Cancelling and recreating the wait on every change turns it into a
                    // quiet-time timer, so a chunked reply is handled once, RXWINDOW after its
                    // last piece.
                    CancelAllWait ( ) ; 
                    __context__.SourceCodeLine = 88;
                    CreateWait ( "__SPLS_TMPVAR__WAITLABEL_0__" , RXWINDOW  .Value , __SPLS_TMPVAR__WAITLABEL_0___Callback ) ; 
                    } 
                
                else 
                    {
                    __context__.SourceCodeLine = 101;
                    // Incoming text is dropped while disabled, so it cannot be prefixed to the
                    // next reply.
                    Functions.ClearBuffer ( FM_SWT_MOD___DOLLAR__ ) ; 
                    } 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Transmit handler. It frames TX$ for the switch module and records the echo the receive path
    /// must strip.
    /// </summary>
    object TX__DOLLAR___OnChange_2 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
            __context__.SourceCodeLine = 106;
            if ( Functions.TestForTrue  ( ( ENABLE  .Value )  ) ) 
                { 
                __context__.SourceCodeLine = 108;
                // The recorded frame differs from the sent one only by a trailing "\r\n". For
                // example, ZONE 3 with TX$ "PWR?" is sent as "RS232zone3[PWR?]\r" and stored as
                // "RS232zone3[PWR?]\r\r\n".
                MakeString ( SLAST__DOLLAR__ , "RS232zone{0:d}[{1}]\r\r\n", (short)ZONE  .Value, TX__DOLLAR__ ) ; 
                __context__.SourceCodeLine = 109;
                MakeString ( TO_SWT_MOD___DOLLAR__ , "RS232zone{0:d}[{1}]\r", (short)ZONE  .Value, TX__DOLLAR__ ) ; 
                __context__.SourceCodeLine = 110;
                // Clearing after forwarding means each change carries only new text, and earlier
                // commands are not sent again.
                Functions.ClearBuffer ( TX__DOLLAR__ ) ; 
                } 
            
            else 
                {
                __context__.SourceCodeLine = 113;
                Functions.ClearBuffer ( TX__DOLLAR__ ) ; 
                } 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
/// <summary>
/// Startup entry. It announces the port settings once, just as an ENABLE push does.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 119;
        // Blocks until initialization is complete, so the parameter values are in place before
        // they are formatted.
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 120;
        MakeString ( TO_SWT_MOD___DOLLAR__ , "RS232para{0:d}[{1},{2},{3},{4}]\r", (short)ZONE  .Value, BAUDRATE , DATABITS , PARITY , STOPBITS ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__;
    }


/// <summary>
/// Thin wrappers that return 1 or 0 in place of the base class's bool results.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() : base() {}
    public void Close() { base.Close(); }
    public int Reset() { return base.Reset() ? 1 : 0; }
    public int Set() { return base.Set() ? 1 : 0; }
    public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
}
public class __CMutex__ : CMutex
{
    public __CMutex__() : base() {}
    public void Close() { base.Close(); }
    public void ReleaseMutex() { base.ReleaseMutex(); }
    public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
}
 /// <summary>
 /// Returns 1 for a null reference and 0 otherwise.
 /// </summary>
 public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }

/// <summary>
/// Creates every signal and parameter, registers each under its index, and only then attaches the
/// handlers, so no handler can fire against an unbuilt field.
/// </summary>
public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM( this );
    
    // Both working strings are ASCII with a capacity of 256, the same as the two input buffers.
    SLAST__DOLLAR__  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 256, this );
    SJUNK__DOLLAR__  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 256, this );
    
    ENABLE = new Crestron.Logos.SplusObjects.DigitalInput( ENABLE__DigitalInput__, this );
    m_DigitalInputList.Add( ENABLE__DigitalInput__, ENABLE );
    
    RX__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( RX__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( RX__DOLLAR____AnalogSerialOutput__, RX__DOLLAR__ );
    
    TO_SWT_MOD___DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( TO_SWT_MOD___DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( TO_SWT_MOD___DOLLAR____AnalogSerialOutput__, TO_SWT_MOD___DOLLAR__ );
    
    TX__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( TX__DOLLAR____AnalogSerialInput__, 256, this );
    m_StringInputList.Add( TX__DOLLAR____AnalogSerialInput__, TX__DOLLAR__ );
    
    FM_SWT_MOD___DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( FM_SWT_MOD___DOLLAR____AnalogSerialInput__, 256, this );
    m_StringInputList.Add( FM_SWT_MOD___DOLLAR____AnalogSerialInput__, FM_SWT_MOD___DOLLAR__ );
    
    RXWINDOW = new Crestron.Logos.SplusObjects.UShortParameter( RXWINDOW__Parameter__, this );
    m_ParameterList.Add( RXWINDOW__Parameter__, RXWINDOW );
    
    ZONE = new Crestron.Logos.SplusObjects.UShortParameter( ZONE__Parameter__, this );
    m_ParameterList.Add( ZONE__Parameter__, ZONE );
    
    BAUDRATE = new Crestron.Logos.SplusObjects.StringParameter( BAUDRATE__Parameter__, this );
    m_ParameterList.Add( BAUDRATE__Parameter__, BAUDRATE );
    
    DATABITS = new Crestron.Logos.SplusObjects.StringParameter( DATABITS__Parameter__, this );
    m_ParameterList.Add( DATABITS__Parameter__, DATABITS );
    
    PARITY = new Crestron.Logos.SplusObjects.StringParameter( PARITY__Parameter__, this );
    m_ParameterList.Add( PARITY__Parameter__, PARITY );
    
    STOPBITS = new Crestron.Logos.SplusObjects.StringParameter( STOPBITS__Parameter__, this );
    m_ParameterList.Add( STOPBITS__Parameter__, STOPBITS );
    
    
    // Binds the wait callback before any handler that calls CreateWait is attached.
    __SPLS_TMPVAR__WAITLABEL_0___Callback = new Crestron.Logos.SplusObjects.SplusObject.WaitFunction( __SPLS_TMPVAR__WAITLABEL_0___CallbackFn );
    
    // ENABLE reacts only to a push, not a release, while the two buffer inputs react to every
    // serial change.
    ENABLE.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( ENABLE_OnPush_0, false ) );
    FM_SWT_MOD___DOLLAR__.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( FM_SWT_MOD___DOLLAR___OnChange_1, false ) );
    TX__DOLLAR__.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( TX__DOLLAR___OnChange_2, false ) );
    
    // Fills the attribute list of the empty NVRAM structure and publishes it through NVRAM.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    
    
}

public UserModuleClass_PRITATRA ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}




/// <summary>
/// Nonvolatile storage structure with no fields, so this module keeps nothing across restarts.
/// </summary>
[SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ){}
    
    
}

SplusNVRAM _SplusNVRAM = null;

}
}
