/*
 * Drives a 16-output video routing panel that has a view mode, which shows the current routes, and
 * an edit mode, which stages route changes until a take. Switcher feedback arrives on
 * VIDEOSWTOUTFB as one analog value per output holding that output's source, and it is mirrored
 * into NMATRIXFB and into a working copy, NEDITMATRIX. Source and destination presses light
 * SRCSLCTFB and DESTSLCTFB from whichever table the current mode reads. In edit mode those presses
 * also rewrite NEDITMATRIX and raise NEDITBUSY. TAKE then writes to VIDEOSWTOUTSET only the
 * outputs whose staged source differs from feedback. All handlers share these fields and NMODE,
 * which CLEARMODE, VIEWMODE, EDITMODE and any feedback change can reset.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_GALVARIA
{
    public class UserModuleClass_GALVARIA : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Join offsets for each signal group. Each array group takes 16 consecutive joins from its
        /// base, so SRCSLCT uses 4 to 19 and DESTSLCT starts at 20 right after it. Among the
        /// outputs, SRCSLCTFB uses 3 to 18 and DESTSLCTFB starts at 19.
        /// </summary>
        const uint CLEARMODE__DigitalInput__ = 0;
        const uint VIEWMODE__DigitalInput__ = 1;
        const uint EDITMODE__DigitalInput__ = 2;
        const uint TAKE__DigitalInput__ = 3;
        const uint SRCSLCT__DigitalInput__ = 4;
        const uint DESTSLCT__DigitalInput__ = 20;
        const uint VIDEOSWTOUTFB__AnalogSerialInput__ = 0;
        const uint VIEWMODEFB__DigitalOutput__ = 0;
        const uint EDITMODEFB__DigitalOutput__ = 1;
        const uint TAKEFB__DigitalOutput__ = 2;
        const uint SRCSLCTFB__DigitalOutput__ = 3;
        const uint DESTSLCTFB__DigitalOutput__ = 19;
        const uint VIDEOSWTOUTSET__AnalogSerialOutput__ = 0;
        const uint ALLOWDESELECTOUTPUT__Parameter__ = 10;
        Crestron.Logos.SplusObjects.DigitalInput CLEARMODE;
        Crestron.Logos.SplusObjects.DigitalInput VIEWMODE;
        Crestron.Logos.SplusObjects.DigitalInput EDITMODE;
        Crestron.Logos.SplusObjects.DigitalInput TAKE;
        InOutArray<DigitalInput> SRCSLCT;
        InOutArray<DigitalInput> DESTSLCT;
        InOutArray<AnalogInput> VIDEOSWTOUTFB;
        Crestron.Logos.SplusObjects.DigitalOutput VIEWMODEFB;
        Crestron.Logos.SplusObjects.DigitalOutput EDITMODEFB;
        Crestron.Logos.SplusObjects.DigitalOutput TAKEFB;
        InOutArray<DigitalOutput> SRCSLCTFB;
        InOutArray<DigitalOutput> DESTSLCTFB;
        InOutArray<AnalogOutput> VIDEOSWTOUTSET;
        Crestron.Logos.SplusObjects.UShortParameter ALLOWDESELECTOUTPUT;
        /// <summary>
        /// Current mode: 0 is none, 1 is view and 2 is edit. UPDATEMODEFB shows it on VIEWMODEFB
        /// and EDITMODEFB.
        /// </summary>
        private ushort NMODE = 0;
        /// <summary>
        /// Source chosen in edit mode, 1 to 16. A value of 0 means no source has been chosen yet,
        /// and destination presses in edit mode are ignored while it stays 0.
        /// </summary>
        private ushort NEDITSRC = 0;
        /// <summary>
        /// Becomes nonzero once a destination press in edit mode has touched NEDITMATRIX. TAKE and
        /// SENDMATRIX do nothing while it is 0.
        /// </summary>
        private ushort NEDITBUSY = 0;
        /// <summary>
        /// Last reported source for each output, indexed 1 to 16; the array has 17 entries and slot
        /// 0 is unused. A value of 0 means the output has no source.
        /// </summary>
        private ushort [] NMATRIXFB;
        /// <summary>
        /// Staged routes for edit mode, laid out like NMATRIXFB. It is reset to a copy of the live
        /// table whenever an edit source is chosen or edit mode is toggled.
        /// </summary>
        private ushort [] NEDITMATRIX;
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Sets the two mode outputs so that at most one is high: mode 0 drives both low, mode 1
        /// raises view and mode 2 raises edit. Any other NMODE value leaves both outputs unchanged.
        /// </summary>
        private void UPDATEMODEFB (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 46;
            switch (NMODE)
            
                { 
                case 0:
                    {
                    __context__.SourceCodeLine = 50;
                    VIEWMODEFB  .Value = 0 ; 
                    __context__.SourceCodeLine = 51;
                    EDITMODEFB  .Value = 0 ; 
                    __context__.SourceCodeLine = 52;
                    break ; 
                    } 
                case 1:
                    {
                    __context__.SourceCodeLine = 56;
                    EDITMODEFB  .Value = 0 ; 
                    __context__.SourceCodeLine = 57;
                    VIEWMODEFB  .Value = 1 ; 
                    __context__.SourceCodeLine = 58;
                    break ; 
                    } 
                case 2:
                    {
                    __context__.SourceCodeLine = 62;
                    VIEWMODEFB  .Value = 0 ; 
                    __context__.SourceCodeLine = 63;
                    EDITMODEFB  .Value = 1 ; 
                    __context__.SourceCodeLine = 64;
                    break ; 
                    } 
                
                } 
            
            
            }
            
        /// <summary>
        /// Loads all 16 feedback inputs into both tables at startup, so the staged and live routes
        /// start out equal. After that, VIDEOSWTOUTFB_OnChange_6 keeps the tables current one
        /// output at a time.
        /// </summary>
        private void UPDATEMATRIX (  SplusExecutionContext __context__ ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 72;
            for ( I  = 1 ; I  <= 16 ; I++ )
                { 
                __context__.SourceCodeLine = 74;
                NMATRIXFB [ I ] = VIDEOSWTOUTFB[ I ] .UshortValue ; 
                __context__.SourceCodeLine = 75;
                NEDITMATRIX [ I ] = VIDEOSWTOUTFB[ I ] .UshortValue ; 
                __context__.SourceCodeLine = 72;
                } 
            
            
            }
            
        /// <summary>
        /// Discards staged edits by copying the live table over NEDITMATRIX. It also clears
        /// NEDITSRC, so a new source must be picked before destination presses count. The SRCSLCT
        /// and EDITMODE handlers rely on this so that each edit starts from what the switcher last
        /// reported.
        /// </summary>
        private void UPDATEEDITMATRIX (  SplusExecutionContext __context__ ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 81;
            for ( I  = 1 ; I  <= 16 ; I++ )
                { 
                __context__.SourceCodeLine = 83;
                NEDITMATRIX [ I ] = NMATRIXFB[ I ] ; 
                __context__.SourceCodeLine = 81;
                } 
            
            __context__.SourceCodeLine = 85;
            NEDITSRC = 0 ; 
            
            }
            
        /// <summary>
        /// Lights every destination whose live source equals SRC. It only ever sets outputs high,
        /// so callers must clear DESTSLCTFB first. Example: if outputs 2 and 7 both report source
        /// 3, then SRC 3 lights DESTSLCTFB 2 and 7.
        /// </summary>
        private void UPDATEVIEWDESTFB (  SplusExecutionContext __context__, ushort SRC ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 91;
            for ( I  = 1 ; I  <= 16 ; I++ )
                { 
                __context__.SourceCodeLine = 93;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt( NMATRIXFB[ I ] == SRC ) )  ) ) 
                    { 
                    __context__.SourceCodeLine = 94;
                    DESTSLCTFB[ I ]  .Value = 1 ; 
                    } 
                
                __context__.SourceCodeLine = 91;
                } 
            
            
            }
            
        /// <summary>
        /// Works like UPDATEVIEWDESTFB but reads the staged table, so in edit mode the lit
        /// destinations show pending routes rather than live ones.
        /// </summary>
        private void UPDATEEDITDESTFB (  SplusExecutionContext __context__, ushort SRC ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 101;
            for ( I  = 1 ; I  <= 16 ; I++ )
                { 
                __context__.SourceCodeLine = 103;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt( NEDITMATRIX[ I ] == SRC ) )  ) ) 
                    { 
                    __context__.SourceCodeLine = 104;
                    DESTSLCTFB[ I ]  .Value = 1 ; 
                    } 
                
                __context__.SourceCodeLine = 101;
                } 
            
            
            }
            
        /// <summary>
        /// Writes only the outputs whose staged source differs from the live one, so unchanged
        /// outputs receive no new value. Example: with live [1]=2 and staged [1]=5, it sends 5 on
        /// VIDEOSWTOUTSET[1], and an output deselected in edit mode sends 0. It does not update
        /// NMATRIXFB; that table changes only when feedback comes back.
        /// </summary>
        private void SENDMATRIX (  SplusExecutionContext __context__ ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 110;
            if ( Functions.TestForTrue  ( ( NEDITBUSY)  ) ) 
                {
                __context__.SourceCodeLine = 112;
                for ( I  = 1 ; I  <= 16 ; I++ )
                    { 
                    __context__.SourceCodeLine = 114;
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt( NMATRIXFB[ I ] != NEDITMATRIX[ I ]))  ) ) 
                        {
                        __context__.SourceCodeLine = 116;
                        VIDEOSWTOUTSET [ I]  .Value = NEDITMATRIX[ I ] ; 
                        }
                    
                    __context__.SourceCodeLine = 112;
                    } 
                
                }
            
            
            }
            
        /// <summary>
        /// Drops to mode 0 from any mode, clears the pending-edit flag and turns off all selection
        /// lights. NEDITMATRIX itself is left as it is.
        /// </summary>
        object CLEARMODE_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 125;
            NMODE = 0 ; 
            __context__.SourceCodeLine = 126;
            NEDITBUSY = 0 ; 
            __context__.SourceCodeLine = 127;
            UPDATEMODEFB (  __context__  ) ; 
            __context__.SourceCodeLine = 128;
            Functions.SetArray( SRCSLCTFB , 0 ) ; 
            __context__.SourceCodeLine = 129;
            Functions.SetArray( DESTSLCTFB , 0 ) ; 
            
            
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
    /// <summary>
    /// Toggles view mode: from mode 0 or edit it enters view, and from view it returns to 0. Either
    /// way, any pending edit is abandoned and the selection lights are cleared.
    /// </summary>
    object VIEWMODE_OnPush_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 134;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt( NMODE != 1 ))  ) ) 
            {
            __context__.SourceCodeLine = 135;
            NMODE = 1 ; 
            }
        
        else 
            {
            __context__.SourceCodeLine = 137;
            NMODE = 0 ; 
            }
        
        __context__.SourceCodeLine = 138;
        NEDITBUSY = 0 ; 
        __context__.SourceCodeLine = 139;
        UPDATEMODEFB (  __context__  ) ; 
        __context__.SourceCodeLine = 140;
        Functions.SetArray( SRCSLCTFB , 0 ) ; 
        __context__.SourceCodeLine = 141;
        Functions.SetArray( DESTSLCTFB , 0 ) ; 
        
        
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(__SignalEventArg__); }
        return this;
        
    }
    
/// <summary>
/// Toggles edit mode. Entering leaves NEDITBUSY as it was, while leaving clears it. In both cases
/// the lights are cleared, and UPDATEEDITMATRIX resets the staged table and NEDITSRC, so staged
/// changes never survive a mode toggle.
/// </summary>
object EDITMODE_OnPush_2 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
    __context__.SourceCodeLine = 146;
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt( NMODE != 2 ))  ) ) 
        {
        __context__.SourceCodeLine = 147;
        NMODE = 2 ; 
        }
    
    else 
        {
        __context__.SourceCodeLine = 150;
        NMODE = 0 ; 
        __context__.SourceCodeLine = 151;
        NEDITBUSY = 0 ; 
        }
    
    __context__.SourceCodeLine = 153;
    UPDATEMODEFB (  __context__  ) ; 
    __context__.SourceCodeLine = 154;
    Functions.SetArray( SRCSLCTFB , 0 ) ; 
    __context__.SourceCodeLine = 155;
    Functions.SetArray( DESTSLCTFB , 0 ) ; 
    __context__.SourceCodeLine = 156;
    UPDATEEDITMATRIX (  __context__  ) ; 
    
    
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(__SignalEventArg__); }
    return this;
    
}

/// <summary>
/// Handles a source press. The selection lights are always cleared first, so in mode 0 the press
/// only blanks them.
/// </summary>
object SRCSLCT_OnPush_3 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
    ushort INPUT = 0;
    
    
    __context__.SourceCodeLine = 162;
    // The 1-based position of the pressed button within SRCSLCT, used directly as the source
    // number.
    INPUT = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
    __context__.SourceCodeLine = 164;
    Functions.SetArray( SRCSLCTFB , 0 ) ; 
    __context__.SourceCodeLine = 165;
    Functions.SetArray( DESTSLCTFB , 0 ) ; 
    __context__.SourceCodeLine = 167;
    switch (NMODE)
    
        { 
        // In view mode, lights the pressed source and every output currently routed to it.
        case 1:
            {
            __context__.SourceCodeLine = 171;
            SRCSLCTFB [ INPUT]  .Value = 1 ; 
            __context__.SourceCodeLine = 172;
            UPDATEVIEWDESTFB (  __context__ , INPUT) ; 
            __context__.SourceCodeLine = 174;
            break ; 
            } 
        case 2:
            {
            // Choosing a source in edit mode throws away the staged changes made for the previous
            // source, because UPDATEEDITMATRIX reloads the live routes. A TAKE is needed before
            // switching sources if those changes are to be kept.
            __context__.SourceCodeLine = 178;
            NEDITBUSY = 0 ; 
            __context__.SourceCodeLine = 179;
            UPDATEEDITMATRIX (  __context__  ) ; 
            __context__.SourceCodeLine = 180;
            SRCSLCTFB [ INPUT]  .Value = 1 ; 
            __context__.SourceCodeLine = 181;
            NEDITSRC = INPUT ; 
            __context__.SourceCodeLine = 182;
            UPDATEEDITDESTFB (  __context__ , NEDITSRC) ; 
            __context__.SourceCodeLine = 183;
            break ; 
            } 
        
        } 
    
    
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(__SignalEventArg__); }
    return this;
    
}

/// <summary>
/// Handles a destination press. Unlike SRCSLCT, it does nothing at all in mode 0, not even clearing
/// the lights.
/// </summary>
object DESTSLCT_OnPush_4 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
    ushort INPUT = 0;
    ushort ISRC = 0;
    
    
    __context__.SourceCodeLine = 191;
    INPUT = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
    __context__.SourceCodeLine = 193;
    switch (NMODE)
    
        { 
        case 1:
            {
            __context__.SourceCodeLine = 197;
            Functions.SetArray( SRCSLCTFB , 0 ) ; 
            __context__.SourceCodeLine = 198;
            Functions.SetArray( DESTSLCTFB , 0 ) ; 
            __context__.SourceCodeLine = 199;
            DESTSLCTFB [ INPUT]  .Value = 1 ; 
            __context__.SourceCodeLine = 201;
            // A value of 0 means the output has no source, so no source light is set; otherwise
            // the routed source's button lights. Example: if output 4 reports source 9, then
            // DESTSLCTFB 4 and SRCSLCTFB 9 light.
            ISRC = NMATRIXFB[ INPUT ] ; 
            __context__.SourceCodeLine = 202;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( (ISRC > 0))  ) ) ) 
                {
                __context__.SourceCodeLine = 203;
                SRCSLCTFB [ ISRC]  .Value = 1 ; 
                }
            
            __context__.SourceCodeLine = 205;
            break ; 
            } 
        case 2:
            {
            __context__.SourceCodeLine = 209;
            // Until a source has been chosen, destination presses in edit mode are ignored and
            // NEDITBUSY keeps its value.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( (NEDITSRC > 0))  ) ) ) 
                { 
                __context__.SourceCodeLine = 211;
                // Pressing a lit destination while ALLOWDESELECTOUTPUT is 1 unroutes that output
                // in the staged table by setting its source to 0.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt( Functions.TestForTrue  ( ( Functions.BoolToInt( DESTSLCTFB[ INPUT ] .Value == 1 ) )  ) && Functions.TestForTrue  ( ( Functions.BoolToInt( ALLOWDESELECTOUTPUT  .Value == 1 ) )  )) )  ) ) 
                    { 
                    __context__.SourceCodeLine = 213;
                    NEDITMATRIX [ INPUT] = 0 ; 
                    __context__.SourceCodeLine = 214;
                    DESTSLCTFB [ INPUT]  .Value = 0 ; 
                    } 
                
                else 
                    {
                    __context__.SourceCodeLine = 216;
                    // Otherwise the destination is assigned to NEDITSRC, except for a lit
                    // destination while ALLOWDESELECTOUTPUT is 0, which is left as it is. Any
                    // parameter value other than 0 or 1 lets a lit destination fall through to
                    // reassignment.
                    if ( !Functions.TestForTrue  ( ( Functions.BoolToInt( Functions.TestForTrue  ( ( Functions.BoolToInt( DESTSLCTFB[ INPUT ] .Value == 1 ) )  ) && Functions.TestForTrue  ( ( Functions.BoolToInt( ALLOWDESELECTOUTPUT  .Value == 0 ) )  )) )  ) ) 
                        { 
                        __context__.SourceCodeLine = 223;
                        NEDITMATRIX [ INPUT] = NEDITSRC ; 
                        __context__.SourceCodeLine = 224;
                        DESTSLCTFB [ INPUT]  .Value = 1 ; 
                        } 
                    
                    }
                
                __context__.SourceCodeLine = 226;
                // Set on every destination press once a source has been chosen, even when the
                // press changed nothing, and this is what enables TAKE.
                NEDITBUSY = 1 ; 
                } 
            
            __context__.SourceCodeLine = 228;
            break ; 
            } 
        
        } 
    
    
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(__SignalEventArg__); }
    return this;
    
}

/// <summary>
/// Commits staged routes only in edit mode with NEDITBUSY set; otherwise the press is ignored and
/// TAKEFB stays low. The mode stays edit and NEDITMATRIX is kept, so further edits build on the
/// staged table.
/// </summary>
object TAKE_OnPush_5 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
    __context__.SourceCodeLine = 235;
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt( NMODE == 2 ))  ) ) 
        { 
        __context__.SourceCodeLine = 237;
        if ( Functions.TestForTrue  ( ( NEDITBUSY)  ) ) 
            { 
            __context__.SourceCodeLine = 239;
            SENDMATRIX (  __context__  ) ; 
            __context__.SourceCodeLine = 240;
            Functions.Pulse ( 50, TAKEFB ) ; 
            __context__.SourceCodeLine = 241;
            // Clearing the flag makes a second TAKE do nothing until another destination press in
            // edit mode.
            NEDITBUSY = 0 ; 
            } 
        
        } 
    
    
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(__SignalEventArg__); }
    return this;
    
}

/// <summary>
/// Runs when any output's reported source changes. A change during view or edit returns the module
/// to mode 0 and clears the lights, because the shown selection may no longer match. As a result, a
/// switcher that reports back the routes written by TAKE also ends edit mode.
/// </summary>
object VIDEOSWTOUTFB_OnChange_6 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
    ushort INPUT = 0;
    
    
    __context__.SourceCodeLine = 258;
    INPUT = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
    __context__.SourceCodeLine = 260;
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt( NMODE > 0))  ) ) 
        { 
        __context__.SourceCodeLine = 262;
        NMODE = 0 ; 
        __context__.SourceCodeLine = 263;
        UPDATEMODEFB (  __context__  ) ; 
        __context__.SourceCodeLine = 264;
        Functions.SetArray( SRCSLCTFB , 0 ) ; 
        __context__.SourceCodeLine = 265;
        Functions.SetArray( DESTSLCTFB , 0 ) ; 
        } 
    
    __context__.SourceCodeLine = 267;
    // Both tables take the new value, which overwrites any staged route for this output.
    NMATRIXFB [ INPUT] = VIDEOSWTOUTFB[ INPUT ] .UshortValue ; 
    __context__.SourceCodeLine = 268;
    NEDITMATRIX [ INPUT] = VIDEOSWTOUTFB[ INPUT ] .UshortValue ; 
    
    
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(__SignalEventArg__); }
    return this;
    
}

/// <summary>
/// At startup, waits for the framework to finish initialization so that input values are available.
/// It then shows the mode 0 feedback and loads both tables from the current feedback.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    {
    try
    {
    SplusExecutionContext __context__ = SplusFunctionMainStartCode();
    __context__.SourceCodeLine = 274;
    WaitForInitializationComplete ( ) ; 
    __context__.SourceCodeLine = 275;
    NMODE = 0 ; 
    __context__.SourceCodeLine = 276;
    UPDATEMODEFB (  __context__  ) ; 
    __context__.SourceCodeLine = 277;
    UPDATEMATRIX (  __context__  ) ; 
    
    
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__;
    }
    
    /// <summary>
    /// Creates every signal and registers it under its join number, then attaches the handlers. The
    /// arrays are 1-based, so element i+1 gets join base+i. The two route tables are allocated
    /// first because the handlers and UPDATEMATRIX index them from 1 to 16.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        NMATRIXFB  = new ushort[ 17 ];
        NEDITMATRIX  = new ushort[ 17 ];
        
        CLEARMODE = new Crestron.Logos.SplusObjects.DigitalInput( CLEARMODE__DigitalInput__, this );
        m_DigitalInputList.Add( CLEARMODE__DigitalInput__, CLEARMODE );
        
        VIEWMODE = new Crestron.Logos.SplusObjects.DigitalInput( VIEWMODE__DigitalInput__, this );
        m_DigitalInputList.Add( VIEWMODE__DigitalInput__, VIEWMODE );
        
        EDITMODE = new Crestron.Logos.SplusObjects.DigitalInput( EDITMODE__DigitalInput__, this );
        m_DigitalInputList.Add( EDITMODE__DigitalInput__, EDITMODE );
        
        TAKE = new Crestron.Logos.SplusObjects.DigitalInput( TAKE__DigitalInput__, this );
        m_DigitalInputList.Add( TAKE__DigitalInput__, TAKE );
        
        SRCSLCT = new InOutArray<DigitalInput>( 16, this );
        for( uint i = 0; i < 16; i++ )
        {
            SRCSLCT[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( SRCSLCT__DigitalInput__ + i, SRCSLCT__DigitalInput__, this );
            m_DigitalInputList.Add( SRCSLCT__DigitalInput__ + i, SRCSLCT[i+1] );
        }
        
        DESTSLCT = new InOutArray<DigitalInput>( 16, this );
        for( uint i = 0; i < 16; i++ )
        {
            DESTSLCT[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( DESTSLCT__DigitalInput__ + i, DESTSLCT__DigitalInput__, this );
            m_DigitalInputList.Add( DESTSLCT__DigitalInput__ + i, DESTSLCT[i+1] );
        }
        
        VIEWMODEFB = new Crestron.Logos.SplusObjects.DigitalOutput( VIEWMODEFB__DigitalOutput__, this );
        m_DigitalOutputList.Add( VIEWMODEFB__DigitalOutput__, VIEWMODEFB );
        
        EDITMODEFB = new Crestron.Logos.SplusObjects.DigitalOutput( EDITMODEFB__DigitalOutput__, this );
        m_DigitalOutputList.Add( EDITMODEFB__DigitalOutput__, EDITMODEFB );
        
        TAKEFB = new Crestron.Logos.SplusObjects.DigitalOutput( TAKEFB__DigitalOutput__, this );
        m_DigitalOutputList.Add( TAKEFB__DigitalOutput__, TAKEFB );
        
        SRCSLCTFB = new InOutArray<DigitalOutput>( 16, this );
        for( uint i = 0; i < 16; i++ )
        {
            SRCSLCTFB[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( SRCSLCTFB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( SRCSLCTFB__DigitalOutput__ + i, SRCSLCTFB[i+1] );
        }
        
        DESTSLCTFB = new InOutArray<DigitalOutput>( 16, this );
        for( uint i = 0; i < 16; i++ )
        {
            DESTSLCTFB[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( DESTSLCTFB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( DESTSLCTFB__DigitalOutput__ + i, DESTSLCTFB[i+1] );
        }
        
        VIDEOSWTOUTFB = new InOutArray<AnalogInput>( 16, this );
        for( uint i = 0; i < 16; i++ )
        {
            VIDEOSWTOUTFB[i+1] = new Crestron.Logos.SplusObjects.AnalogInput(
                VIDEOSWTOUTFB__AnalogSerialInput__ + i, VIDEOSWTOUTFB__AnalogSerialInput__, this );
            m_AnalogInputList.Add( VIDEOSWTOUTFB__AnalogSerialInput__ + i, VIDEOSWTOUTFB[i+1] );
        }
        
        
        VIDEOSWTOUTSET = new InOutArray<AnalogOutput>( 16, this );
        for( uint i = 0; i < 16; i++ )
        {
            VIDEOSWTOUTSET[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( VIDEOSWTOUTSET__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( VIDEOSWTOUTSET__AnalogSerialOutput__ + i, VIDEOSWTOUTSET[i+1] );
        }
        
        // ALLOWDESELECTOUTPUT is read only when a destination is pressed in edit mode.
        ALLOWDESELECTOUTPUT = new Crestron.Logos.SplusObjects.UShortParameter( ALLOWDESELECTOUTPUT__Parameter__, this );
        m_ParameterList.Add( ALLOWDESELECTOUTPUT__Parameter__, ALLOWDESELECTOUTPUT );
        
        
        CLEARMODE.OnDigitalPush.Add( new InputChangeHandlerWrapper( CLEARMODE_OnPush_0, false ) );
        VIEWMODE.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIEWMODE_OnPush_1, false ) );
        EDITMODE.OnDigitalPush.Add( new InputChangeHandlerWrapper( EDITMODE_OnPush_2, false ) );
        for( uint i = 0; i < 16; i++ )
            SRCSLCT[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( SRCSLCT_OnPush_3, false ) );
            
        for( uint i = 0; i < 16; i++ )
            DESTSLCT[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( DESTSLCT_OnPush_4, false ) );
            
        TAKE.OnDigitalPush.Add( new InputChangeHandlerWrapper( TAKE_OnPush_5, false ) );
        
        for( uint i = 0; i < 16; i++ )
            VIDEOSWTOUTFB[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( VIDEOSWTOUTFB_OnChange_6, false ) );
            
        // The NVRAM structure declares no members, so this registers no stored values.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    public UserModuleClass_GALVARIA ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {} 
        
    }
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, matching the integer truth values the S+ helpers use.
    /// </summary>
    public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    /// <summary>
    /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 instead of a bool.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
        public new void Close() { base.Close(); }
        public new int Reset() { return base.Reset() ? 1 : 0; }
        public new int Set() { return base.Set() ? 1 : 0; }
        public new int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    
    /// <summary>
    /// Wraps CMutex so that WaitForMutex returns 1 or 0 instead of a bool.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public new void Close() { base.Close(); }
        public new void ReleaseMutex() { base.ReleaseMutex(); }
        public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
}
}
