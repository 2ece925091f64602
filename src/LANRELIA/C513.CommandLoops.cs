/*
 * Drives a device through single SDO read and write requests sent via ConnControl, and turns
 * device error codes into text. GetErrorDescription maps a numeric error code to a fixed
 * description. ReadPlcStatus reads the current command and status values from the indexes held in
 * SelPjObj.ProgModeObj and picks the matching C502 entries as A.ActualPlcCommand and
 * A.ActualPlcStatus. WritePlcCommandsLoop and WriteHandCommandsLoop take a BackgroundWorker's
 * sender and DoWorkEventArgs, repeat passes over their entry lists according to a test moving
 * mode, and stop on cancellation or on the first failed write. Both loops report progress 0 at the
 * start of each pass and 99 when they end normally, and ReadActualMpuTraces refreshes each trace's
 * S6 from the selected device. Every method except GetErrorDescription skips its work while
 * IsProjectLoading is true, and ReadPlcStatus and both loops report failures through the shared
 * Caption and Message properties.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using ProjectExplorer.FCP;

namespace ProjectExplorer.LANRELIA
{
    public partial class C513 : ViewModelBase
    {
        /// <summary>
        /// Get error description
        /// </summary>
        /// <param name="e">Error code</param>
        /// <param name="l">Language</param>
        /// <returns>Description of the error code</returns>
        private String GetErrorDescription(Int32 e, String l)
        {   
            // descr starts as "Ok", but every case, including default, assigns it again, so this
            // start value is never what comes back.
            String descr = "Ok";
            // The l argument is overwritten with "EN" before it is tested, so the caller's
            // language never reaches the switch and every case returns the text in its first
            // branch; for example GetErrorDescription(-1061, "DE") yields "Overcurrent".
            l = "EN";
            // Each code maps to one fixed string, and the case is picked by value, so the order in
            // which the cases are listed (-7001 coming after -30031, for instance) has no effect
            // on the result.
            switch (e)
            {
                // Code 0 is the success value; with l fixed to "EN" it returns "Ok", the same text
                // as the start value.
                case 0: 
                    if ( l=="EN")
                    {descr = "Ok";}
                    else
                    {descr = "Kein Fehler";}
                break;

                // For the codes from -250 to -262, both branches hold the same text, so the
                // language test does not change the result for them.
                case -250: 
                    if ( l=="EN")
                    {descr = "Unbekantes Kommando";}
                    else
                    {descr = "Unbekantes Kommando";}
                break;

                case -251: 
                    if ( l=="EN")
                    {descr = "Unerwartete Kommando";}
                    else
                    {descr = "Unerwartete Kommando";}
                break;

                case -252: 
                    if ( l=="EN")
                    {descr = "Syntaxfehler";}
                    else
                    {descr = "Syntaxfehler";}
                break;

                case -253: 
                    if ( l=="EN")
                    {descr = "Falsches Kommandoargument";}
                    else
                    {descr = "Falsches Kommandoargument";}
                break;

                case -260: 
                    if ( l=="EN")
                    {descr = "Falsche Anzahl der Argumente";}
                    else
                    {descr = "Falsche Anzahl der Argumente";}
                break;

                case -261: 
                    if ( l=="EN")
                    {descr = "Index ist außerhalb des Bereiches (größer als FFFFh)";}
                    else
                    {descr = "Index ist außerhalb des Bereiches (größer als FFFFh)";}
                break;

                case -262: 
                    if ( l=="EN")
                    {descr = "Subindex ist außerhalb des Bereiches (größer als FFh)";}
                    else
                    {descr = "Subindex ist außerhalb des Bereiches (größer als FFh)";}
                break;

                case -300: 
                    if ( l=="EN")
                    {descr = "Allgemeinesfehler";}
                    else
                    {descr = "Allgemeinesfehler";}
                break;

                case -501: 
                    if ( l=="EN")
                    {descr = "Kommunikationsfehler";}
                    else
                    {descr = "Kommunikationsfehler";}
                break;

                case -511: 
                    if ( l=="EN")
                    {descr = "Master-Guarding Fehler";}
                    else
                    {descr = "Master-Guarding Fehler";}
                break;

                case -512: 
                    if ( l=="EN")
                    {descr = "Master-Heartbeat Fehler";}
                    else
                    {descr = "Master-Heartbeat Fehler";}
                break;

                case -516: 
                    if ( l=="EN")
                    {descr = "Das Gerät hat das Oprational-State verlassen";}
                    else
                    {descr = "Das Gerät hat das Oprational-State verlassen";}
                break;

                case -601: 
                    if ( l=="EN")
                    {descr = "CAN-Bus ist im ausgeschalteten Zustand";}
                    else
                    {descr = "CAN-Bus ist im ausgeschalteten Zustand";}
                break;

                case -609: 
                    if ( l=="EN")
                    {descr = "Andere CAN-Fehler";}
                    else
                    {descr = "Andere CAN-Fehler";}
                break;

                case -710: 
                    if ( l=="EN")
                    {descr = "ERR_QuasiAbsEncoder_InvalidPosition";}
                    else
                    {descr = "ERR_QuasiAbsEncoder_InvalidPosition";}
                break;

                case -730: 
                    if ( l=="EN")
                    {descr = "ERR_CommutationNotReferenced";}
                    else
                    {descr = "ERR_CommutationNotReferenced";}
                break;

                // From -1000 on, some codes have different text in each branch, but only the first
                // branch is reached, because l is "EN" at this point on every call.
                case -1000: 
                    if ( l=="EN")
                    {descr = "Power supply (Up) to low";}
                    else
                    {descr = "Leistungsspannung (Up) ist zu klein";}
                break;

                case -1001: 
                    if ( l=="EN")
                    {descr = "Power supply (Up) to high";}
                    else
                    {descr = "Leistungsspannung (Up) ist zu groß";}
                break;

                case -1002: 
                    if ( l=="EN")
                    {descr = "Electronic supply (Up) to low";}
                    else
                    {descr = "Electronikspannung (Ue) ist zu klein";}
                break;

                case -1003: 
                    if ( l=="EN")
                    {descr = "Electronic supply (Up) to high";}
                    else
                    {descr = "Electronikspannung (Ue) ist zu groß";}
                break;

                case -1020: 
                    if ( l=="EN")
                    {descr = "Over temperature";}
                    else
                    {descr = "Übertemperatur des Gerätes";}
                break;

                case -1021: 
                    if ( l=="EN")
                    {descr = "Over temperature controller";}
                    else
                    {descr = "Übertemperatur der Endstufe";}
                break;

                case -1060: 
                    if ( l=="EN")
                    {descr = "Short circuit (Motor-Motor, Motor-GND, Motor-Power)";}
                    else
                    {descr = "Kurzschluß (Motor-Motor, Motor-GND, Motor-Power)";}
                break;

                case -1061: 
                    if ( l=="EN")
                    {descr = "Overcurrent";}
                    else
                    {descr = "Überstrom";}
                break;

                case -1078: 
                    if ( l=="EN")
                    {descr = "Encoder error";}
                    else
                    {descr = "Encoderfehler";}
                break;

                case -3010: 
                    if ( l=="EN")
                    {descr = "Der Motor wurde blockiert";}
                    else
                    {descr = "Der Motor wurde blockiert";}
                break;

                // For -4000 to -4005, the first branch holds an identifier-style name rather than
                // a sentence, and that name is what the method returns.
                case -4000: 
                    if ( l=="EN")
                    {descr = "ERR_Regp_FollowingError";}
                    else
                    {descr = "Zulässiger Schleppabstand wurde überschritten";}
                break;

                case -4001: 
                    if ( l=="EN")
                    {descr = "ERR_Regp_FollowingErrorDyn";}
                    else
                    {descr = "Zulässiger dynamischer Schleppabstand wurde überschritten";}
                break;

                case -4005: 
                    if ( l=="EN")
                    {descr = "ERR_Regp_ReachedTimeout";}
                    else
                    {descr = "Die Zielposition wurde in einem bestimmten Zeit nicht erreicht";}
                break;

                case -4200: 
                    if ( l=="EN")
                    {descr = "Unkekannte Referenzierungsmethode";}
                    else
                    {descr = "Unkekannte Referenzierungsmethode";}
                break;

                case -4201: 
                    if ( l=="EN")
                    {descr = "Indeximpuls wurde beim Referenzieren nicht gefunden";}
                    else
                    {descr = "Indeximpuls wurde beim Referenzieren nicht gefunden";}
                break;

                case -4202: 
                    if ( l=="EN")
                    {descr = "Positiver Endschalter wurde erreicht";}
                    else
                    {descr = "Positiver Endschalter wurde erreicht";}
                break;

                case -4203: 
                    if ( l=="EN")
                    {descr = "Negativer Endschalter wurde erreicht";}
                    else
                    {descr = "Negativer Endschalter wurde erreicht";}
                break;

                case -5100: 
                    if ( l=="EN")
                    {descr = "Endschalter ist aktiv";}
                    else
                    {descr = "Endschalter ist aktiv";}
                break;

                case -6000: 
                    if ( l=="EN")
                    {descr = "Falsches MPU-Befehl (MPU-Programm ist defekt !)";}
                    else
                    {descr = "Falsches MPU-Befehl (MPU-Programm ist defekt !)";}
                break;

                case -6001: 
                    if ( l=="EN")
                    {descr = "Programmzähler ist außerhalb des zulässigen Bereiches ";}
                    else
                    {descr = "Programmzähler ist außerhalb des zulässigen Bereiches ";}
                break;

                case -6002: 
                    if ( l=="EN")
                    {descr = "Es wurde ein Sprung in ein unzulässiges Bereich ausgeführt.";}
                    else
                    {descr = "Es wurde ein Sprung in ein unzulässiges Bereich ausgeführt.";}
                break;

                case -6003: 
                    if ( l=="EN")
                    {descr = "We wurde Division durch Null ausgeführt.";}
                    else
                    {descr = "We wurde Division durch Null ausgeführt.";}
                break;

                // Codes -6020 through -6054 all return the same text "BadCode", so a caller cannot
                // tell these codes apart from the description alone.
                case -6020: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6021: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6030: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6031: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6040: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6041: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6050: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6051: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6052: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6053: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -6054: 
                    if ( l=="EN")
                    {descr = "BadCode";}
                    else
                    {descr = "BadCode";}
                break;

                case -30000: 
                    if ( l=="EN")
                    {descr = "Schwerwiegenderfehler";}
                    else
                    {descr = "Schwerwiegenderfehler";}
                break;

                case -30001: 
                    if ( l=="EN")
                    {descr = "Falsche Kontrollsume (CRC32) des Programms";}
                    else
                    {descr = "Falsche Kontrollsume (CRC32) des Programms";}
                break;

                case -30002: 
                    if ( l=="EN")
                    {descr = "Programmstapelüberlauf";}
                    else
                    {descr = "Programmstapelüberlauf";}
                break;

                case -30003: 
                    if ( l=="EN")
                    {descr = "Programmstapelunterlauf";}
                    else
                    {descr = "Programmstapelunterlauf";}
                break;

                case -30010: 
                    if ( l=="EN")
                    {descr = "Selbstest erfolglos";}
                    else
                    {descr = "Selbstest erfolglos";}
                break;

                case -30020: 
                    if ( l=="EN")
                    {descr = "Stromabgleich erfolglos";}
                    else
                    {descr = "Stromabgleich erfolglos";}
                break;

                case -30031: 
                    if ( l=="EN")
                    {descr = "Spannungsabgleich erfolglos";}
                    else
                    {descr = "Spannungsabgleich erfolglos";}
                break;

                // The -7001 to -7022 codes return their identifier-style names, the same in both
                // branches.
                case -7001: 
                    if ( l=="EN")
                    {descr = "ERROR_TimeDiagnose_Open";}
                    else
                    {descr = "ERROR_TimeDiagnose_Open";}
                break;

                case -7002: 
                    if ( l=="EN")
                    {descr = "ERROR_TimeDiagnose_Close";}
                    else
                    {descr = "ERROR_TimeDiagnose_Close";}
                break;

                case -7003: 
                    if ( l=="EN")
                    {descr = "ERROR_TimeDiagnose_Homing";}
                    else
                    {descr = "ERROR_TimeDiagnose_Homing";}
                break;

                case -7004: 
                    if ( l=="EN")
                    {descr = "ERROR_TimeDiagnose_HomingBlock";}
                    else
                    {descr = "ERROR_TimeDiagnose_HomingBlock";}
                break;

                case -7005: 
                    if ( l=="EN")
                    {descr = "ERROR_TimeDiagnose_SecurityLevel";}
                    else
                    {descr = "ERROR_TimeDiagnose_SecurityLevel";}
                break;

                case -7011: 
                    if ( l=="EN")
                    {descr = "ERROR_BeltLeft";}
                    else
                    {descr = "ERROR_BeltLeft";}
                break;

                case -7012: 
                    if ( l=="EN")
                    {descr = "ERROR_BeltRight";}
                    else
                    {descr = "ERROR_BeltRight";}
                break;

                case -7021: 
                    if ( l=="EN")
                    {descr = "ERROR_DiagnoseSensorLow";}
                    else
                    {descr = "ERROR_DiagnoseSensorLow";}
                break;

                case -7022: 
                    if ( l=="EN")
                    {descr = "ERROR_DiagnoseSensorHigh";}
                    else
                    {descr = "ERROR_DiagnoseSensorHigh";}
                break;

                // Any code not listed lands here and returns the generic unknown-error text; for
                // example both e = 5 and e = -1 end here.
                default: 
                    if ( l=="EN")
                    {descr = "Unbekanter Fehler";}
                    else
                    {descr = "Unbekanter Fehler";}
                break;
            }
            return descr;
        }

        //Read Plc Status
        private void ReadPlcStatus(Int32 nodeId)
        {
            // Nothing is read while a project is loading or when no project or mode object is
            // selected; A.ActualPlcCommand and A.ActualPlcStatus then keep their previous values.
            if (IsProjectLoading == false)
            {
                if (SelPjObj!=null)
                {
                    if (SelPjObj.ProgModeObj != null)
                    {
                        // r and s are reused for both reads below: first for the command object,
                        // then for the status object.
                        SdoRdReq r;
                        SdoRes s;
                        // The command object's index, subindex and timeout come from MyCmd; the
                        // subindex goes through Convert.ToInt16, which throws for a value it
                        // cannot convert, and nothing in this method catches that exception.
                        r = new SdoRdReq(nodeId, SelPjObj.ProgModeObj.MyCmd.VarIndex, System.Convert.ToInt16(SelPjObj.ProgModeObj.MyCmd.VarSubindex), SelPjObj.ProgModeObj.MyCmd.VarTimeout);
                        s = ConnControl.SdoRd(r);
                        // Any nonzero Error counts as a failed read; s.Value is only looked at
                        // when Error is 0.
                        if (s.Error != 0)
                        {
                            // GetCurrentMethod().Name yields the name of the running method, so
                            // the caption reads "Error ReadPlcStatus".
                            Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                            // This method only sets Caption and Message and shows no dialog
                            // itself, unlike the write loops below.
                            Message = String.Format("Error {0}: NodeId={1}, Index={2}, Subindex={3}", s.Error, nodeId, SelPjObj.ProgModeObj.MyCmd.VarIndex, SelPjObj.ProgModeObj.MyCmd.VarSubindex);
                            // On a failed read, the current command is replaced by a new C502
                            // built from "error", "Error!" and 0, so the caller sees an error
                            // marker instead of the last good value.
                            A.ActualPlcCommand = new C502("error", "Error!", 0);
                        }
                        else
                        {
                            // The loop does not stop at the first match, so the last entry with an
                            // equal S3 wins; with no match A.ActualPlcCommand keeps its old value.
                            foreach (C502 cvar in SelPjObj.ProgModeObj.ProgModeCmdVars.ColModeVarsC502)
                            {
                                // The read value is compared with each entry's S3; for example, if
                                // the read returns 3 and the entries have S3 = 1, 3, 3, the second
                                // entry with 3 becomes the current command.
                                if (s.Value == cvar.S3)
                                {
                                    A.ActualPlcCommand = cvar;
                                }
                            }
                        }
                        // The status read runs whether or not the command read failed, and it
                        // takes the index, subindex and timeout from MyStatus in the same way.
                        r = new SdoRdReq(nodeId, SelPjObj.ProgModeObj.MyStatus.VarIndex, System.Convert.ToInt16(SelPjObj.ProgModeObj.MyStatus.VarSubindex), SelPjObj.ProgModeObj.MyStatus.VarTimeout);
                        s = ConnControl.SdoRd(r);
                        if (s.Error != 0)
                        {
                            Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                            Message = String.Format("Error {0}: NodeId={1}, Index={2}, Subindex={3}", s.Error, nodeId, SelPjObj.ProgModeObj.MyStatus.VarIndex, SelPjObj.ProgModeObj.MyStatus.VarSubindex);
                            // A failed status read replaces the current status with its own new
                            // error C502, separate from the one created for the command.
                            A.ActualPlcStatus = new C502("error", "Error!", 0);
                        }
                        else
                        {
                            // Same matching rule as for the commands: last match wins, no match
                            // leaves A.ActualPlcStatus unchanged.
                            foreach (C502 svar in SelPjObj.ProgModeObj.ProgModeStaVars.ColModeVarsC502)
                            {
                                if (s.Value == svar.S3)
                                {
                                    A.ActualPlcStatus = svar;
                                }
                            }
                        }
                    }
                }
            }
        }

        //WritePlcCommandsLoop
        private bool WritePlcCommandsLoop(object sender, DoWorkEventArgs e, Int32 nodeId)
        {
            // ret is never changed below, so the method yields true when it finishes or is
            // cancelled, and false only after a failed write or a caught exception.
            bool ret = true;
            // The try covers the whole run, so a null SelPjObj or ProgModeObj, a null
            // SelectedDevice when it is needed, or a sender that is not a BackgroundWorker all end
            // in the catch at the bottom.
            try
            {
                // While a project is loading, and also when ColModeVarsC504 is empty, nothing is
                // written and no progress is reported; the method simply returns true.
                if (IsProjectLoading == false)
                {
                    if (SelPjObj.ProgModeObj.ProgModeMpmVars.ColModeVarsC504.Count > 0)
                    {
                        //Background Worker
                        BackgroundWorker worker = sender as BackgroundWorker;
                        // The flag is set before the first pass, and the do-while tests it only
                        // after a pass, so at least one pass always begins.
                        CanPlcCommandsLoop = true;
                        // The pass counter starts at zero on each run, and each of the three modes
                        // raises it by one at the top of every pass.
                        TestMovingModeAutoDurationActual = 0;
                        do 
                        {
                            // Progress 0 is reported on BackgroundWorkerRunCommand at the start of
                            // every pass.
                            BackgroundWorkerRunCommand.ReportProgress(0);
                            // The mode decides whether this pass is the last one; a mode that the
                            // switch does not handle leaves CanPlcCommandsLoop true and does not
                            // advance the counter.
                            switch (TestMovingModeAuto)
                            {
                                // This method never clears CanPlcCommandsLoop in Continuous mode,
                                // so within it, passes end only through cancellation, a failed
                                // write or an exception.
                                case EnumTestMovingMode.Continuous:
                                    TestMovingModeAutoDurationActual += 1;
                                break;
                                
                                // OneWay clears the flag during the first pass, so the commands of
                                // that pass still run, but exactly once.
                                case EnumTestMovingMode.OneWay:
                                    TestMovingModeAutoDurationActual += 1;
                                    CanPlcCommandsLoop = false;
                                break;

                                // Duration stops after the pass in which the counter reaches the
                                // target: with TestMovingModeAutoDuration = 3 the counter reads 1,
                                // 2, 3 and the third pass is the last, while a target of 0 or
                                // below still gives one pass.
                                case EnumTestMovingMode.Duration:
                                    TestMovingModeAutoDurationActual += 1;
                                    if (TestMovingModeAutoDurationActual >= TestMovingModeAutoDuration)
                                    {
                                        CanPlcCommandsLoop = false;
                                    }
                                break;
                            }
                            // Cancellation is checked before any entry of the pass is handled;
                            // cancelling sets e.Cancel and returns true without the final progress
                            // report.
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                return true;
                            }
                            // All S4 flags are cleared at the start of each pass, before any entry
                            // is processed.
                            foreach (C504 mpmvar in SelPjObj.ProgModeObj.ProgModeMpmVars.ColModeVarsC504)
                            {
                                mpmvar.S4 = false;
                            }
                            // One Stopwatch serves every wait in the pass; it is started before
                            // each wait, then stopped and reset after it.
                            Stopwatch epochTimer = new Stopwatch();
                            foreach (C504 mpmvar in SelPjObj.ProgModeObj.ProgModeMpmVars.ColModeVarsC504)
                            {
                                // Cancellation is also checked before each entry, not only once
                                // per pass.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    return true;
                                }
                                // Only entries with S5 set take part; the others keep the S4 =
                                // false set at the start of the pass.
                                if (mpmvar.S5 == true)
                                {
                                    // Every command entry is tested against this entry, so if
                                    // several commands match, each one is written and waited on in
                                    // turn.
                                    foreach (C502 cmdvar in SelPjObj.ProgModeObj.ProgModeCmdVars.ColModeVarsC502)
                                    {
                                        // An entry matches a command when the entry's S1 equals
                                        // the command's S2.
                                        if (mpmvar.S1 == cmdvar.S2)
                                        {
                                            // S4 is set true, then false, then true again, so its
                                            // value before the write is true.
                                            mpmvar.S4 = true;
                                            mpmvar.S4 = false;
                                            mpmvar.S4 = true;
                                            // Node ids 1 to 127 are taken from the entry's VarId;
                                            // 0, negative values and 128 or more fall back to
                                            // SelectedDevice.DeviceNodeId. The single & evaluates
                                            // both comparisons, which has no side effect here.
                                            if (mpmvar.VarId > 0 & mpmvar.VarId < 128)
                                            {nodeId = mpmvar.VarId;}
                                            else
                                            {nodeId = SelectedDevice.DeviceNodeId;}
                                            //Clear error before start test
                                            PowerOnClearError();
                                            // The command's S3 value is written to the MyCmd index
                                            // and subindex, with the MyCmd timeout; ReadPlcStatus
                                            // reads from this same index and subindex.
                                            SdoWrReq w = new SdoWrReq(nodeId, SelPjObj.ProgModeObj.MyCmd.VarIndex, System.Convert.ToInt16(SelPjObj.ProgModeObj.MyCmd.VarSubindex), cmdvar.S3, SelPjObj.ProgModeObj.MyCmd.VarTimeout);
                                            SdoRes sresult = ConnControl.SdoWr(w);
                                            mpmvar.S4 = true;
                                            // A failed write shows a modal MessageBox from inside
                                            // the loop, clears S4, marks the run as cancelled and
                                            // returns false, so the remaining entries and passes
                                            // are skipped.
                                            if (sresult.Error != 0)
                                            {
                                                Caption = "Fehler Write Plc Commands Loop...";
                                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, PlcCommandIndex, PlcCommandSubindex);
                                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                                mpmvar.S4 = false;
                                                e.Cancel = true;
                                                return false;
                                            }
                                            mpmvar.S4 = true;
                                            // The wait starts only after a successful write.
                                            epochTimer.Start();
                                            Boolean run_timer=true;
                                            // The wait spins without sleeping, checking the
                                            // elapsed time and cancellation on each turn.
                                            while (run_timer == true)
                                            {
                                                // The entry's S2 is the wait in milliseconds, and
                                                // the test is strictly greater: with S2 = 500 the
                                                // loop leaves once 501 ms have elapsed, and with S2
                                                // = 0 it ends as soon as one millisecond has passed.
                                                if (epochTimer.ElapsedMilliseconds > mpmvar.S2)
                                                {
                                                    run_timer=false;
                                                    break;
                                                }
                                                // Cancelling during a wait returns true at once,
                                                // leaving the entry's S4 true.
                                                if (worker.CancellationPending)
                                                {
                                                    e.Cancel = true;
                                                    return true;
                                                }
                                            }
                                            epochTimer.Stop();
                                            // Reset sets the stopwatch back to zero, so the next
                                            // matching command's wait is measured from its own
                                            // start.
                                            epochTimer.Reset();
                                        }
                                        else
                                        {
                                            // A non-matching command clears S4 again, so after
                                            // this inner loop S4 ends true only if the last
                                            // command entry in the list matched.
                                            mpmvar.S4 = false;
                                        }
                                    }
                                }
                            }
                        }
                        while (CanPlcCommandsLoop == true);
                        // Progress 99 is reported only when the do-while ends through the flag,
                        // not on cancellation or failure.
                        BackgroundWorkerRunCommand.ReportProgress(99);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The caption names this method through reflection, and the exception's message
                // becomes the dialog text.
                Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                // After an exception the method returns false without setting e.Cancel.
                return false;
            }
            return ret;
        }
        
        //WriteHandCommandsLoop
        private bool WriteHandCommandsLoop(object sender, DoWorkEventArgs e, Int32 nodeId)
        {
            // This method uses the same pass structure as WritePlcCommandsLoop, driven by
            // TestMovingModeHand, TestMovingModeHandDuration and CanHandCommandsLoop and reporting
            // on BackgroundWorkerHandCommand; ret stays true, so the result is false only after a
            // failed write or an exception.
            bool ret = true;
            try
            {
                if (IsProjectLoading == false)
                {
                    // Nothing runs when ColModeVarsC508 is empty; every value written below comes
                    // from these C508 entries.
                    if (SelPjObj.CanModeObj.CanModeMovVars.ColModeVarsC508.Count > 0)
                    {
                        //Background Worker
                        BackgroundWorker worker = sender as BackgroundWorker;
                        CanHandCommandsLoop = true;
                        // The hand loop keeps its own counter and flag and touches neither
                        // TestMovingModeAutoDurationActual nor CanPlcCommandsLoop.
                        TestMovingModeHandDurationActual = 0;
                        do 
                        {
                            BackgroundWorkerHandCommand.ReportProgress(0);
                            // The modes end the loop the same way as in WritePlcCommandsLoop:
                            // Continuous repeats, OneWay runs one pass, and Duration stops after
                            // the pass whose counter reaches TestMovingModeHandDuration.
                            switch (TestMovingModeHand)
                            {
                                case EnumTestMovingMode.Continuous:
                                    TestMovingModeHandDurationActual += 1;
                                break;
                                
                                case EnumTestMovingMode.OneWay:
                                    TestMovingModeHandDurationActual += 1;
                                    CanHandCommandsLoop = false;
                                break;

                                case EnumTestMovingMode.Duration:
                                    TestMovingModeHandDurationActual += 1;
                                    if (TestMovingModeHandDurationActual >= TestMovingModeHandDuration)
                                    {
                                        CanHandCommandsLoop = false;
                                    }
                                break;
                            }
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                return true;
                            }
                            // Unlike the PLC loop, no per-entry flag is cleared at the start of a
                            // pass and no Stopwatch is shared across entries.
                            foreach (C508 movvar in SelPjObj.CanModeObj.CanModeMovVars.ColModeVarsC508)
                            {
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    return true;
                                }
                                // Only entries with S1 set are sent; each one gets a fixed series
                                // of writes, and the first failure ends the whole method.
                                if (movvar.S1 == true)
                                {
                                    // The node id is chosen by the same 1 to 127 rule as in the
                                    // PLC loop, using this entry's VarId.
                                    if (movvar.VarId > 0 & movvar.VarId < 128)
                                    {nodeId = movvar.VarId;}
                                    else
                                    {nodeId = SelectedDevice.DeviceNodeId;}
                                    // Index 13121, printed as 0x3341 by the X4 format, receives S4
                                    // at subindex 0; every write for the entry uses S8 as its
                                    // timeout except the mode write below. A value that
                                    // Convert.ToInt32 cannot convert throws, and the exception is
                                    // handled by the catch.
                                    SdoRes sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(13121), Convert.ToInt16(0), Convert.ToInt32(movvar.S4), movvar.S8));
                                    // Each failed write shows a MessageBox with the index in hex
                                    // and the subindex, sets e.Cancel and returns false; for this
                                    // write the message reads Index=0x3341, Subindex=0.
                                    if (sresult.Error != 0)
                                    {
                                        Caption = "Fehler Write Hand Commands Loop...";
                                        Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 13121, 0);
                                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                        e.Cancel = true;
                                        return false;
                                    }
                                    // Index 13123 (0x3343), subindex 0, receives S5.
                                    sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(13123), Convert.ToInt16(0), Convert.ToInt32(movvar.S5), movvar.S8));
                                    if (sresult.Error != 0)
                                    {
                                        Caption = "Fehler Write Hand Commands Loop...";
                                        Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 13123, 0);
                                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                        e.Cancel = true;
                                        return false;
                                    }
                                    // The four writes in this block run only in Curr mode, and
                                    // they come before the mode write.
                                    if (SelPjObj.CanModeObj.CanModeMovVars.MoveMode == EnumMovMode.Curr)
                                    {
                                        // S6 is written three times: to 12801 (0x3201) and 12803
                                        // (0x3203) at subindex 0, and to 12804 (0x3204) at
                                        // subindex 1.
                                        sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(12801), Convert.ToInt16(0), Convert.ToInt32(movvar.S6), movvar.S8));
                                        if (sresult.Error != 0)
                                        {
                                            Caption = "Fehler Write Hand Commands Loop...";
                                            Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 12801, 0);
                                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                            e.Cancel = true;
                                            return false;
                                        }
                                        sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(12803), Convert.ToInt16(0), Convert.ToInt32(movvar.S6), movvar.S8));
                                        if (sresult.Error != 0)
                                        {
                                            Caption = "Fehler Write Hand Commands Loop...";
                                            Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 12803, 0);
                                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                            e.Cancel = true;
                                            return false;
                                        }
                                        sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(12804), Convert.ToInt16(1), Convert.ToInt32(movvar.S6), movvar.S8));
                                        if (sresult.Error != 0)
                                        {
                                            Caption = "Fehler Write Hand Commands Loop...";
                                            Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 12804, 1);
                                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                            e.Cancel = true;
                                            return false;
                                        }
                                        // S7 goes to 12804 subindex 2; it is the only value in
                                        // this block that is not S6.
                                        sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(12804), Convert.ToInt16(2), Convert.ToInt32(movvar.S7), movvar.S8));
                                        if (sresult.Error != 0)
                                        {
                                            Caption = "Fehler Write Hand Commands Loop...";
                                            Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 12804, 2);
                                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                            e.Cancel = true;
                                            return false;
                                        }
                                    }
                                    // Index 12288 (0x3000) receives S3 at subindex 16 and, in the
                                    // next write, S2 at subindex 17, in every mode.
                                    sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(12288), Convert.ToInt16(16), Convert.ToInt32(movvar.S3), movvar.S8));
                                    if (sresult.Error != 0)
                                    {
                                        Caption = "Fehler Write Hand Commands Loop...";
                                        Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 12288, 16);
                                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                        e.Cancel = true;
                                        return false;
                                    }
                                    sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(12288), Convert.ToInt16(17), Convert.ToInt32(movvar.S2), movvar.S8));
                                    if (sresult.Error != 0)
                                    {
                                        Caption = "Fehler Write Hand Commands Loop...";
                                        Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 12288, 17);
                                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                        e.Cancel = true;
                                        return false;
                                    }
                                    //TargetMode
                                    int mode = 118;
                                    // MoveMode picks the code written as the mode: PosAbs gives
                                    // 118, PosRel 119, Vel 116, Curr 115, and any other value 118,
                                    // the same as the initial value.
                                    switch (SelPjObj.CanModeObj.CanModeMovVars.MoveMode)
                                    {
                                        case EnumMovMode.PosAbs:
                                            mode = 118;
                                        break;
                                        
                                        case EnumMovMode.PosRel:
                                            mode = 119;
                                        break;
                                        
                                        case EnumMovMode.Vel:
                                            mode = 116;
                                        break;
                                        
                                        case EnumMovMode.Curr:
                                            mode = 115;
                                        break;
                                        
                                        default:
                                            mode = 118;
                                        break;    
                                    }
                                    // The mode goes to 12288 subindex 1 only after all value
                                    // writes for the entry, with a fixed timeout of 500 instead of
                                    // S8.
                                    sresult = ConnControl.SdoWr(new SdoWrReq(nodeId, Convert.ToUInt16(12288), Convert.ToInt16(1), Convert.ToInt32(mode), 500));
                                    if (sresult.Error != 0)
                                    {
                                        Caption = "Fehler Write Hand Commands Loop...";
                                        Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", sresult.Error, nodeId, 12288, 1);
                                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                        e.Cancel = true;
                                        return false;
                                    }
                                    // A new Stopwatch times the wait for each entry.
                                    Stopwatch epochTimer = new Stopwatch();
                                    epochTimer.Start();
                                    Boolean run_timer=true;
                                    while (run_timer == true)
                                    {
                                        if (worker.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            return true;
                                        }
                                        // The entry's S12 is the wait in milliseconds after the
                                        // mode write; the strict test means S12 = 1000 waits until
                                        // 1001 ms have passed, and cancellation is checked before
                                        // the time on each turn.
                                        if (epochTimer.ElapsedMilliseconds > movvar.S12)
                                        {
                                            run_timer=false;
                                        }
                                    }
                                }
                            }
                        }
                        while (CanHandCommandsLoop == true);
                        // As in the PLC loop, progress 99 is reported only when the loop ends
                        // through CanHandCommandsLoop.
                        BackgroundWorkerHandCommand.ReportProgress(99);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions end here with a dialog and a false result, including a failed
                // Convert.ToInt32 on an entry value or a null SelPjObj.
                Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return ret;
        }

        //ReadActualMpuTraces
        private bool ReadActualMpuTraces(ObservableCollection<C507> mpuTraces)
        {
            // While a project is loading the traces are left untouched; otherwise each trace's S6
            // is refreshed in turn.
            if (IsProjectLoading == false)
            {
                foreach (C507 mputrace in mpuTraces)
                {
                    // S1 enables a trace; a disabled trace has S6 set to 0 without any read.
                    if (mputrace.S1)
                    {
                        // Every trace is read from SelectedDevice.DeviceNodeId, with S4 as the
                        // index and S5 as the subindex; this request passes no timeout argument,
                        // unlike the reads in ReadPlcStatus.
                        SdoRes sresult = ConnControl.SdoRd(new SdoRdReq(SelectedDevice.DeviceNodeId, mputrace.S4, mputrace.S5));
                        if (sresult.Error != 0)
                        {
                            // A failed read shows as 0, the same value as a disabled trace, so a 0
                            // in S6 does not by itself mean the device returned 0.
                            mputrace.S6 = 0;
                        }
                        else
                        {
                            mputrace.S6 = sresult.Value;
                        }
                    }
                    else
                    {
                        mputrace.S6 = 0;
                    }
                }
            }
            // The result is true whenever the method returns; read errors only show up as zeros in
            // S6, and a null collection, or a null SelectedDevice with an enabled trace, throws to
            // the caller, since there is no catch here.
            return true;
        }
    }
}
