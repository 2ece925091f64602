/*
 * Downloads the selected project's variable lists to a drive over CANopen and pulses two digital
 * outputs, inside the C513 view model. LoadProjectToDeviceAsync runs on a worker thread and goes
 * through fixed steps: mode switch, device stop, parameter erase, PDO mapping reset, seven
 * variable lists from SelPjObj.ProgModeObj, EEPROM store and an optional MPU start. Progress text,
 * percentage, busy flags and cursor are view-model properties the UI watches, and they are reset
 * on success and on failure. The Rollo commands set outputs, spin for a fixed time, then clear
 * them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Data;


namespace ProjectExplorer.LANRELIA
{
    public partial class C513 : ViewModelBase
    {
        // Defintion Thread-Sicher Singleton
        private static readonly object _singletonStatic = new object();
        /// <summary>
        /// Static instance slot for a C513 singleton, guarded by the lock object above; it starts
        /// as null and is shared by every C513.
        /// </summary>
        private static C513 _singletonObj = null;

        /// <summary>
        /// Delegate type for a callback that takes one LogPrintItem and returns nothing.
        /// </summary>
        private delegate void MessageWriter(LogPrintItem infoMessage);


        // ####################################################################################
        public bool ReplaceDevVarGroupNameInCollection(string devVarGroupNameOld, string devVarGroupNameNew)
        {
            // Any exception, including a null SelPjObj or ProgModeObj chain, ends in the catch
            // below and the method returns false instead of throwing.
            try
            {
                // Collects every device variable, renamed or not, so the collection can be rebuilt
                // from it in its old order.
                List<C509> lsModeVarsC509 = new List<C509>();

                // The loop only changes VarGroup on the existing objects; it does not add or
                // remove items from the collection it walks.
                foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509)
                {
                    // This is an exact, case-sensitive string match. With "Axis" as the old name,
                    // only "Axis" is renamed, not "axis" or "Axis1".
                    if (modeVar.VarGroup == devVarGroupNameOld)
                    {
                        // The C509 object is changed in place, so anything else holding the same
                        // object also sees the new group name.
                        modeVar.VarGroup = devVarGroupNameNew;
                    }

                    // Every item is added, matched or not, so the rebuilt collection has the same
                    // count and order as before.
                    lsModeVarsC509.Add(modeVar);
                }

                // Replaces the collection with a new ObservableCollection built from the list, so
                // bindings to ColModeVarsC509 receive a new instance rather than an item change.
                SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509 = new System.Collections.ObjectModel.ObservableCollection<C509>(lsModeVarsC509);
                // A fresh ListCollectionView over the new collection, because the old view was
                // built on the collection that was just replaced.
                SelPjObj.ProgModeObj.DevVarsGrouped = new System.Windows.Data.ListCollectionView(SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509);
                // Groups the view by the VarGroup property, so items with the new name fall into
                // one group. If old and new names are the same, the grouping is simply rebuilt
                // unchanged.
                SelPjObj.ProgModeObj.DevVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));
                // Reached only when the renaming and both rebuilds finished without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // The dialog title names the failing method, taken by reflection, so the caption
                // reads "Fehler" plus this method's name.
                Caption = "Fehler " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                // Message and Caption are shared view-model properties, so the last error stays in
                // them after the dialog closes.
                Message = ex.Message;
                // The modal box blocks the calling thread until the user closes it, and only then
                // does the method return false.
                System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                // A false result tells the caller the group was not renamed or the view was not
                // rebuilt; some items may already carry the new name.
                return false;
            }
        }


        // ####################################################################################
        /// <summary>
        /// Sende SDO-Writes - siehe auch ConnectionControl.cs 
        /// </summary>
        private async void LoadProjectToDeviceAsync()
        {
            // The whole sequence runs on a thread-pool thread. The lambda catches every exception
            // itself, so nothing escapes this async void method, and the awaiting caller never
            // sees a failure directly.
            await Task.Run(() =>
            {
                // Any failed step throws an Exception with its own text, and the catch at the end
                // shows it and returns the UI to idle. Later steps are not sent.
                try
                {
                    // Start 
                    ButtonLoadProject_Text = "Load...";
                    // The progress text and percentage advance in fixed steps: 5, 8, 10, 20, 30,
                    // 40, 41, then 50 to 85 for the lists, 90, 95 and 99.
                    ProgressInfoLoadProject_Text = "Start Load...";
                    // The busy flags set here are cleared again in both the success path and the
                    // catch block.
                    ProgressLoadToMotor = 5;
                    SelPjObj.IsLoading = true;
                    IsProjectLoading = true;
                    IsBusScanning = true;
                    AppCursor = Cursors.Wait;

                    // Reading the node id throws when SelectedDevice is null, which aborts the
                    // load before any bus write.
                    int devIdTmp = SelectedDevice.DeviceNodeId;

                    // The first bus write is the PDO command string below; a false result aborts
                    // before any SDO is sent.
                    ProgressLoadToMotor = 8;
                    ProgressInfoLoadProject_Text = "Set Preoperational mode...";

                    // Preoperational 
                    if (false == WritePdo("w m 0x000 2 0x80 0x00"))
                        throw new Exception("Error: CAN Open - Preoperational mode!");

                    // The stop write is allowed to fail when no MPU variables exist: the exception
                    // is raised only if the write fails and ProgModeMpuVars holds at least one
                    // entry.
                    ProgressLoadToMotor = 10;
                    ProgressInfoLoadProject_Text = "Stop MPU...";

                    // Reset MPU - MPU_STOP
                    if ((false == WriteSdo(0x5000, 0x0, 0x00000003, 0xffff))
                        && (SelPjObj.ProgModeObj != null)
                        && (SelPjObj.ProgModeObj.ProgModeMpuVars != null)
                        && (SelPjObj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509.Count > 0)
                        )
                        throw new Exception("Error: Set MPU Stop.!");
                    // Reset MPU - QUICK_STOP
                    if (false == WriteSdo(0x3000, 0x0, 0x00000002, 0xffff))
                        throw new Exception("Error: QuickStop()!");
                    // Reset MPU - Velocity = 0 
                    if (false == WriteSdo(0x3300, 0x0, 0x00000000, 0xffff))
                        throw new Exception("Error: Set Velocity = 0!");

                    // 20
                    System.Threading.Thread.Sleep(100);

                    // Reset MPU -
                    if (false == WriteSdo(0x3004, 0x0, 0x00000000, 0xffff))
                        throw new Exception("Error: Set Power Disable!");
                    // Reset MPU - MPU_CLEAR                   
                    if ((false == WriteSdo(0x5000, 0x0, 0x00000083, 500))
                        && (SelPjObj.ProgModeObj != null)
                        && (SelPjObj.ProgModeObj.ProgModeMpuVars != null)
                        && (SelPjObj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509.Count > 0)
                        )
                        throw new Exception("Error: Set MPU Clear!");

                    // The device sleeps 100 ms between the velocity write and the power write; the
                    // clear write below uses the same MPU-only failure rule as the stop write
                    // above.
                    ProgressLoadToMotor = 20;
                    // Both erase writes get a 10000 timeout, the longest of the reset steps, and
                    // either failure aborts the load.
                    ProgressInfoLoadProject_Text = "Löschen...";

                    // 70  // Clear all parameter in EEPROM --- Save
                    if (false == WriteSdo(0x1011, 0x1, 0x64616F6C, 10000))
                        throw new Exception("Error: Clear all parameter in EEPROM!");
                    // The same value as the write above, sent to the other index; both must
                    // succeed before the disable writes run.
                    if (false == WriteSdo(0x2011, 0x1, 0x64616F6C, 10000))
                        throw new Exception("Error: Set Clear all parameter in EEPROM!");

                    // 80  // Disable DS402-Application
                    if (false == WriteSdo(0x2002, 0x1, 0x6E657277, 0xffff))
                        throw new Exception("Error: Disable DS402!");
                    // Second write of the disable pair. It writes zero to subindex 2 after the
                    // value sent to subindex 1.
                    if (false == WriteSdo(0x2002, 0x2, 0x00000000, 500))
                        throw new Exception("Error: Set Disable DS402!");

                    // Both mapping resets write zero to subindex 0 of seven objects each: 0x1A00
                    // to 0x1A06, then 0x1600 to 0x1606.
                    ProgressLoadToMotor = 30;
                    ProgressInfoLoadProject_Text = "TxPdo...";

                    // 90  //  TxPDOs -
                    WriteSdo(0x1A00, 0x0, 0x0, 0xffff);
                    // The results of these mapping writes are not checked, so a failed write here
                    // does not stop the load.
                    WriteSdo(0x1A01, 0x0, 0x0, 0xffff);
                    // Same pattern: subindex 0 set to zero with the 0xffff timeout.
                    WriteSdo(0x1A02, 0x0, 0x0, 0xffff);
                    // Same pattern: subindex 0 set to zero with the 0xffff timeout.
                    WriteSdo(0x1A03, 0x0, 0x0, 0xffff);
                    // Same pattern: subindex 0 set to zero with the 0xffff timeout.
                    WriteSdo(0x1A04, 0x0, 0x0, 0xffff);
                    // Same pattern: subindex 0 set to zero with the 0xffff timeout.
                    WriteSdo(0x1A05, 0x0, 0x0, 0xffff);
                    // Last of the seven 0x1A0n writes.
                    WriteSdo(0x1A06, 0x0, 0x0, 0xffff);

                    // The 0x1600 block follows the 0x1A00 block and uses the same zero value,
                    // subindex and timeout.
                    ProgressLoadToMotor = 40;
                    // 100 RxPDOs -
                    WriteSdo(0x1600, 0x0, 0x0, 0xffff);
                    // The result is ignored, as in the block above.
                    WriteSdo(0x1601, 0x0, 0x0, 0xffff);
                    // Same zero write to subindex 0.
                    WriteSdo(0x1602, 0x0, 0x0, 0xffff);
                    // Same zero write to subindex 0.
                    WriteSdo(0x1603, 0x0, 0x0, 0xffff);
                    // Same zero write to subindex 0.
                    WriteSdo(0x1604, 0x0, 0x0, 0xffff);
                    // Same zero write to subindex 0.
                    WriteSdo(0x1605, 0x0, 0x0, 0xffff);
                    // Last of the seven 0x160n writes.
                    WriteSdo(0x1606, 0x0, 0x0, 0xffff);

                    // With no ProgModeObj, all list downloads are skipped and the code goes
                    // straight to the EEPROM store at 90.
                    ProgressLoadToMotor = 41;
                    if (SelPjObj.ProgModeObj != null)
                    {
                        // Starting value of the percentage for the list stage.
                        int ib = 50;
                        // Step added after each of the seven list stages. Example: 50 + 7 × 5 =
                        // 85, then the store step sets 90.
                        int tc = 5;

                        // The stage counter reads "1/6" to "6/6" and then "7/7". The step is added
                        // even when a list is null and skipped.
                        ProgressLoadToMotor = ib;
                        // MpuVars_Load ++++++
                        ProgressInfoLoadProject_Text = "Laden 1/6...";
                        // A null list skips its writes but still counts its progress step.
                        if (SelPjObj.ProgModeObj.ProgModeMpuVars != null)
                        {
                            // The MPU variables are written between two control writes to 0x5000,
                            // the first with 0x90 and the last with 0x91. Both are sent even when
                            // the list is empty.
                            if (false == WriteSdo(0x5000, 0x0, 0x00000090, 500))
                            {
                                throw new Exception("Error: SdoWr(0x5000, 0, 0x90)!");
                            }
                            // Entries are written in collection order. The first failing entry
                            // aborts the load, and its index, subindex and value appear in the
                            // message.
                            foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509)
                            {
                                // Unlike the other lists, MPU entries use a fixed timeout of 600
                                // rather than the entry's VarTimeout.
                                if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), modeVar.VarValue, 600))
                                {
                                    throw new Exception(
                                                         String.Format("MpuVar: Index=0x{0:X4}, Subindex={1}, Value={2}"
                                                         , modeVar.VarIndex, modeVar.VarSubindex, modeVar.VarValue)
                                                       );
                                }
                            }
                            // Sent only after every MPU entry was written, so a mid-list failure
                            // leaves this closing write unsent.
                            if (false == WriteSdo(0x5000, 0x0, 0x00000091, 500))
                            {
                                // The closing 0x91 write must succeed; its failure aborts the load
                                // like an entry failure.
                                throw new Exception("Error: SdoWr(0x5000, 0, 0x91)!");
                            }
                        }
                        // The step is added here whether the MPU list existed or not.
                        ProgressLoadToMotor = ProgressLoadToMotor + tc;

                        //IntVars_Load  ++++++
                        ProgressInfoLoadProject_Text = "Laden 2/6...";
                        // Integer list: each entry uses its own VarTimeout, and the subindex is
                        // converted to a 16-bit value. A subindex that cannot be converted throws
                        // and aborts the load.
                        if (SelPjObj.ProgModeObj.ProgModeIntVars != null)
                        {
                            // Entries are sent in collection order and stop at the first failure.
                            foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeIntVars.ColModeVarsC509)
                            {
                                // Index, subindex, value and per-entry timeout come straight from
                                // the C509 entry.
                                if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), modeVar.VarValue, modeVar.VarTimeout))
                                {
                                    // The "IntVar" prefix tells which list failed.
                                    throw new Exception(
                                        String.Format("IntVar: Index=0x{0:X4}, Subindex={1}, Value={2}"
                                        , modeVar.VarIndex, modeVar.VarSubindex, modeVar.VarValue)
                                        );
                                }
                            }
                        }
                        // The percentage is now 60 when the first two lists were handled.
                        ProgressLoadToMotor = ProgressLoadToMotor + tc;

                        //InpVars_Load
                        ProgressInfoLoadProject_Text = "Laden 3/6...";
                        // The input list uses the same rules as the integer list.
                        if (SelPjObj.ProgModeObj.ProgModeInpVars != null)
                        {
                            // Entries are sent in order; the first failure aborts.
                            foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeInpVars.ColModeVarsC509)
                            {
                                // Same write pattern with the entry's own timeout.
                                if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), modeVar.VarValue, modeVar.VarTimeout))
                                {
                                    // The "InpVar" prefix marks the failing list.
                                    throw new Exception(
                                        String.Format("InpVar: Index=0x{0:X4}, Subindex={1}, Value={2}"
                                        , modeVar.VarIndex, modeVar.VarSubindex, modeVar.VarValue)
                                        );
                                }
                            }
                        }
                        // The percentage is now 65.
                        ProgressLoadToMotor = ProgressLoadToMotor + tc;

                        //AppVars_Load
                        ProgressInfoLoadProject_Text = "Laden 4/6...";
                        // The application list uses the same write-and-abort rules.
                        if (SelPjObj.ProgModeObj.ProgModeAppVars != null)
                        {
                            // Entries are sent in order.
                            foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeAppVars.ColModeVarsC509)
                            {
                                // Same write pattern with the entry's own timeout.
                                if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), modeVar.VarValue, modeVar.VarTimeout))
                                {
                                    // The "AppVar" prefix marks the failing list.
                                    throw new Exception(
                                        String.Format("AppVar: Index=0x{0:X4}, Subindex={1}, Value={2}"
                                        , modeVar.VarIndex, modeVar.VarSubindex, modeVar.VarValue)
                                        );
                                }
                            }
                        }
                        // The percentage is now 70.
                        ProgressLoadToMotor = ProgressLoadToMotor + tc;

                        //DevVars_Load ++++
                        ProgressInfoLoadProject_Text = "Laden 5/6...";
                        // The device list is the collection that
                        // ReplaceDevVarGroupNameInCollection rebuilds. Group names do not affect
                        // what is written.
                        if (SelPjObj.ProgModeObj.ProgModeDevVars != null)
                        {
                            // Entries are sent in order.
                            foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509)
                            {
                                // Same write pattern with the entry's own timeout.
                                if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), modeVar.VarValue, modeVar.VarTimeout))
                                {
                                    // The "DevVar" prefix marks the failing list.
                                    throw new Exception(
                                        String.Format("DevVar: Index=0x{0:X4}, Subindex={1}, Value={2}"
                                        , modeVar.VarIndex, modeVar.VarSubindex, modeVar.VarValue)
                                        );
                                }
                            }
                        }
                        // The percentage is now 75.
                        ProgressLoadToMotor = ProgressLoadToMotor + tc;

                        //MulVars_Load ++++
                        ProgressInfoLoadProject_Text = "Laden 6/6...";
                        // Multi-node list: each entry carries its own node id in VarId, so these
                        // writes can go to nodes other than the selected device.
                        if (SelPjObj.ProgModeObj.ProgModeMulVars != null)
                        {
                            // Entries are sent in order; the first failure aborts.
                            foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeMulVars.ColModeVarsC509)
                            {
                                // VarId is passed as the target node ahead of the usual index,
                                // subindex, value and timeout.
                                if (false == WriteSdoWithNodeId(modeVar.VarId, modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), modeVar.VarValue, modeVar.VarTimeout))
                                {
                                    // The message includes the node id, because entries in this
                                    // list may target different nodes.
                                    throw new Exception(
                                        String.Format("MulVar: NodeId={0}, Index=0x{1:X4}, Subindex={2}, Value={3}"
                                        , modeVar.VarId, modeVar.VarIndex, modeVar.VarSubindex, modeVar.VarValue)
                                        );
                                }
                            }
                        }
                        // The percentage is now 80.
                        ProgressLoadToMotor = ProgressLoadToMotor + tc;

                        //ProgVars_Load ++++
                        ProgressInfoLoadProject_Text = "Laden 7/7...";
                        // Program list. Its stage text says "7/7", while the stages before it say
                        // "/6".
                        if (SelPjObj.ProgModeObj.ProgModeProgVars != null)
                        {
                            // Each entry goes through exactly one switch case, and each case ends
                            // with continue.
                            foreach (C509 modeVar in SelPjObj.ProgModeObj.ProgModeProgVars.ColModeVarsC509)
                            {
                                // The match is on VarName, exact and case-sensitive.
                                switch (modeVar.VarName) 
                                {
                                    // Stamp entries send the constant 1 instead of their VarValue.
                                    // The error text also reports 1.
                                    case "DateStamp":
                                            // The address still comes from the entry; only the
                                            // value is fixed.
                                            if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), 1, modeVar.VarTimeout))
                                                throw new Exception(  String.Format("ProgVar: Index=0x{0:X4}, Subindex={1}, Value={2}" , modeVar.VarIndex, modeVar.VarSubindex, 1 ) );
                                            // Moves on to the next entry once the write succeeds.
                                            continue;  // weiter zum nächsten Eintrag in der Schleife 

                                    // Handled the same way as "DateStamp": the value 1 is written
                                    // to the entry's index and subindex.
                                    case "TimeStamp":
                                            // A failure reports the fixed value 1 in the message.
                                            if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), 1, modeVar.VarTimeout))
                                                    throw new Exception( String.Format("ProgVar: Index=0x{0:X4}, Subindex={1}, Value={2}", modeVar.VarIndex, modeVar.VarSubindex,1 ));
                                    // Moves on to the next entry.
                                    continue;  // weiter zum nächsten Eintrag in der Schleife 

                                    // Every other name writes its stored VarValue with its own
                                    // timeout.
                                    default: // alle anderen Fälle         
                                        // Same write pattern as the other lists.
                                        if (false == WriteSdo(modeVar.VarIndex, System.Convert.ToInt16(modeVar.VarSubindex), modeVar.VarValue, modeVar.VarTimeout))
                                                throw new Exception(                                               String.Format("ProgVar: Index=0x{0:X4}, Subindex={1}, Value={2}" ,modeVar.VarIndex, modeVar.VarSubindex, modeVar.VarValue  ) );
                                        // Moves on to the next entry.
                                        continue;  // weiter zum nächsten Eintrag in der Schleife 

                                } // end switch (var.VarName) 
                            } // end foreach in Schleife 

                            // An empty but non-null program list writes 1 to subindexes 1 and 2 of
                            // 0x5103 instead, each with a timeout of 10. A null list skips both
                            // writes.
                            if (SelPjObj.ProgModeObj.ProgModeProgVars.ColModeVarsC509.Count < 1) {
                              // 2022-09-15
                              if (false == WriteSdo(0x5103, 0x1, 0x1, 10))
                              {
                                // Either fallback write can abort the load, with the usual ProgVar
                                // message text.
                                throw new Exception(string.Format("ProgVar: Index=0x{0:X4}, Subindex={1}, Value={2}", 0x5103, 0x1, 0x1));
                              }
                              // Sent only after subindex 1 succeeded.
                              if (false == WriteSdo(0x5103, 0x2, 0x1, 10))
                              {
                                // Same message format, showing subindex 2.
                                throw new Exception(string.Format("ProgVar: Index=0x{0:X4}, Subindex={1}, Value={2}", 0x5103, 0x2, 0x1));
                              }
                            }



                        } // End  if (SelPjObj.ProgModeObj.ProgModeProgVars != null)

                    }

                    // The store is reached either with every list written or with ProgModeObj
                    // null. Both store writes get a 15000 timeout, and subindex 1 is written
                    // before subindex 5.
                    ProgressLoadToMotor = 90;
                    // The same status text is kept for both store writes.
                    ProgressInfoLoadProject_Text = "Store EEPROM...";

                    // Save all parameter to EEPROM
                    if (false == WriteSdo(0x1010, 0x1, 0x65766173, 15000))
                    {
                        // Failure stops the load before the subindex 5 store and before any MPU
                        // start.
                        throw new Exception("Error: Store all parameter in EEPROM!");
                    }

                    // The percentage moves to 95 between the two stores.
                    ProgressLoadToMotor = 95;
                    // The text is unchanged from the previous store step.
                    ProgressInfoLoadProject_Text = "Store EEPROM...";

                    // Save all masterspecific parameter (Index 5) to EEPROM
                    if (false == WriteSdo(0x1010, 0x5, 0x65766173, 15000))
                    {
                        // Both store failures produce the same message text.
                        throw new Exception("Error: Store all parameter in EEPROM!");
                    }

                    // Wenn ein MPU-Programm vorhanden ist Start 
                    if ((SelPjObj.ProgModeObj != null)
                        && (SelPjObj.ProgModeObj.ProgModeMpuVars != null)
                        && (SelPjObj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509.Count > 0)
                        )
                    {
                        // Reached only when the MPU list holds at least one entry; otherwise the
                        // percentage stays at 95 and "Fertig" is not shown.
                        ProgressLoadToMotor = 99;
                        // Next comes a fixed order: autostart flag on subindex 1, then 0x80 with a
                        // 2000 timeout, then 0x02 on subindex 0. Each failure aborts.
                        ProgressInfoLoadProject_Text = "Fertig";

                        // MPU - AUTOSTART =1
                        if (false == WriteSdo(0x5000, 0x1, 0x00000001, 0xffff))
                        {
                            // Failing here leaves the store and start writes unsent.
                            throw new Exception("Error: MPU - Set AutoStart!");
                        }
                        // MPU - SAVE
                        if (false == WriteSdo(0x5000, 0x0, 0x00000080, 2000))
                        {
                            // The start write below is sent only after this write succeeded.
                            throw new Exception("Error: MPU - Save!");
                        }
                        // MPU - START
                        if (false == WriteSdo(0x5000, 0x0, 0x00000002, 0xffff))
                        {
                            // The last bus write of a successful load.
                            throw new Exception("Error: MPU - Start!");
                        }

                    }

                    // Success path: the same busy state is cleared as in the catch block, so the
                    // UI returns to idle either way.
                    SelPjObj.IsLoading = false;
                    // The loading flag is cleared together with the other busy flags.
                    IsProjectLoading = false;
                    // The bus-scan flag set at the start is cleared here too.
                    IsBusScanning = false;
                    // The button text goes back to its idle label.
                    ButtonLoadProject_Text = "Load[F5]";
                    // The cursor set to Wait at the start goes back to Arrow.
                    AppCursor = Cursors.Arrow;

                    // The result is shown after the UI state is reset.
                    Caption = "Load...";
                    // The message names the project from SelPjObj.Name.
                    Message = String.Format("Project '{0}' sucessfully loaded", SelPjObj.Name);
                    // The modal box holds the worker thread until it is closed, so the awaited
                    // task completes only after that.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    // Failure path: the message is the project name plus the text of the exception
                    // from the step that failed.
                    Caption = "Error";
                    // SelPjObj is read again here, so a null SelPjObj throws inside this catch as
                    // well.
                    Message = String.Format("Error by load project '{0}' \n", SelPjObj.Name);
                    // The step-specific text from the throw is appended after the first line.
                    Message += ex.Message;
                    // The error is shown before the busy state is reset, so the UI stays busy
                    // until the box is closed.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                    // Same reset as the success path, so the UI can start another load.
                    SelPjObj.IsLoading = false;
                    // The loading flag is cleared.
                    IsProjectLoading = false;
                    // The bus-scan flag is cleared.
                    IsBusScanning = false;
                    // The button text goes back to its idle label.
                    ButtonLoadProject_Text = "Load[F5]";
                    // The cursor goes back to Arrow.
                    AppCursor = Cursors.Arrow;
                }
            });
        }

        /// <summary>
        /// Passes the command string unchanged to ConnControl.PdoWr and returns its success flag.
        /// </summary>
        public bool WritePdo(string pdoString)
        {
            // The string is not parsed or checked here.
            return ConnControl.PdoWr(pdoString);
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button0Async()
        {
            // Subindex 1 and 2 of 0x511D both go to 1 for 8000 ms, then both go back to 0. If a
            // write fails, the catch runs at once and the later clearing writes are not sent.
            await Task.Run(() =>
            {
                //// set Output ----------------------
                try
                {
                    // Ausgang0 = 1
                    if (!WriteSdo(0x511D, 0x1, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 1
                    if (!WriteSdo(0x511D, 0x2, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // The wait is a busy loop checking the stopwatch, so a thread-pool thread
                    // stays fully occupied for the whole interval.
                    stopWatch.Start();
                    // Exits on the first check at or past 8000 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 8000);
                    // Stopping the watch has no effect on the writes that follow.
                    stopWatch.Stop();
                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Every failure shows the same message text, whichever of the four writes
                    // failed.
                    Caption = "Error";
                    // The method name is part of the fixed text.
                    Message = String.Format("Error by FCommand_Rollo_Button0Async.\n");
                    // The exception text is appended after the fixed line.
                    Message += ex.Message;
                    // The modal box blocks this worker thread until it is closed.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }




            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button1Async()
        {
            // Same as Button0, but with a 3000 ms hold: both outputs go to 1, then both go back to
            // 0.
            await Task.Run(() =>
            {
                // set Output ----------------------
                try
                {
                    // Ausgang0 = 1
                    if (!WriteSdo(0x511D, 0x1, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 1
                    if (!WriteSdo(0x511D, 0x2, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing, as in Button0.
                    stopWatch.Start();
                    // Ends at 3000 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 3000);
                    // The clearing writes follow.
                    stopWatch.Stop();
                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // The message is built the same way as in Button0.
                    Caption = "Error";
                    // A fixed line, then the exception text.
                    Message = String.Format("Error by  FCommand_Rollo_Button1Async.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button2Async()
        {
            // Subindex 1 goes to 1 and subindex 2 to 0 for 3000 ms, then both go to 0.
            await Task.Run(() =>
            {
                // set Output ----------------------
                try
                {

                    // Ausgang0 = 1
                    if (!WriteSdo(0x511D, 0x1, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 3000 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 3000);
                    // The clearing writes follow.
                    stopWatch.Stop();
                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Same error handling as the other Rollo commands.
                    Caption = "Error";
                    // A fixed line naming this method.
                    Message = String.Format("Error by  FCommand_Rollo_Button2Async .\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button3Async()
        {
            // The mirror of Button2: subindex 1 goes to 0 and subindex 2 to 1, held for only 500
            // ms.
            await Task.Run(() =>
            {
                // set Output ----------------------
                try
                {

                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 1
                    if (!WriteSdo(0x511D, 0x2, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 500 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 500);
                    // The clearing writes follow.
                    stopWatch.Stop();
                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Same error handling.
                    Caption = "Error";
                    // A fixed line naming this method.
                    Message = String.Format("Error by  FCommand_Rollo_Button3Async.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button4Async()
        {
            // Same output pattern as Button3 (subindex 1 at 0, subindex 2 at 1), but held for 3000
            // ms.
            await Task.Run(() =>
            {
                //// set Output ----------------------
                try
                {

                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 1
                    if (!WriteSdo(0x511D, 0x2, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 3000 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 3000);
                    // The clearing writes follow.
                    stopWatch.Stop();
                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Same error handling.
                    Caption = "Error";
                    // A fixed line naming this method.
                    Message = String.Format("Error by  FCommand_Rollo_Button4Async.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button5Async()
        {
            // Same output pattern as Button2 (subindex 1 at 1, subindex 2 at 0), but held for 500
            // ms.
            await Task.Run(() =>
            {
                // set Output ----------------------
                try
                {

                    // Ausgang0 = 1
                    if (!WriteSdo(0x511D, 0x1, 0x1, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 500 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 500);
                    // The clearing writes follow.
                    stopWatch.Stop();
                    // Ausgang0 = 0
                    if (!WriteSdo(0x511D, 0x1, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");
                    // Ausgang1 = 0
                    if (!WriteSdo(0x511D, 0x2, 0x0, 0xFFFF))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Same error handling.
                    Caption = "Error";
                    // A fixed line naming this method.
                    Message = String.Format("Error by  FCommand_Rollo_Button5Async .\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }


        // ####################################################################################
        private async void FCommand_Rollo_Button1Async_old()
        {
            // Writes one whole output word to 0x3150 subindex 0 instead of single subindexes. It
            // keeps every bit of the cached register except bits 1 and 2.
            await Task.Run(() =>
            {
                // Holds the word that is changed and written back twice.
                long fnDigitalOutputNEW = 0;

                // The starting value comes from the cached RegisterDigitalOutputs, not from a
                // fresh read of the device.
                try
                {
                    // A null SelectedDevice or DeviceDeviceInformation throws here before any
                    // write.
                    fnDigitalOutputNEW = SelectedDevice.DeviceDeviceInformation.RegisterDigitalOutputs;
                    // Example: a cached 0x9 becomes 0xB here and 0xF after the next line.
                    fnDigitalOutputNEW |= 0x2;  // Set Bit 1
                    // After the wait, both bits are cleared and the value returns to 0x9, so the
                    // other bits are written back unchanged.
                    fnDigitalOutputNEW |= 0x4;  // Set Bit 2
                                                    // Write fnDigitalOutputNEW to 0x3150, 0
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 3000 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 3000);
                    // The clearing write follows.
                    stopWatch.Stop();

                    // The ~0x2L mask is a long, so the upper bits of the long value are kept.
                    fnDigitalOutputNEW &= ~0x2L;  // Remove Bit 1
                    // With both bits cleared, the second write restores the other bits from the
                    // cached word.
                    fnDigitalOutputNEW &= ~0x4L;  // Remove Bit 2
                    // Sent only when the first write and the wait both completed.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Shows the error; the outputs are not changed back.
                    Caption = "Error";
                    // A fixed German line, then the exception text.
                    Message = String.Format("Ein Error beim FCommand_Rollo_Button1Async ist eingetretten.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);


                }



            });
        }


        // ####################################################################################
        private async void FCommand_Rollo_Button2Async_old()
        {
            // Same word-based scheme: bit 1 set and bit 2 cleared for 3000 ms, then both cleared.
            await Task.Run(() =>
            {
                // The word is built from the cached register below.
                long fnDigitalOutputNEW = 0;


                // set Output ----------------------
                try
                {

                    // Example: a cached 0xD becomes 0xF after setting bit 1.
                    fnDigitalOutputNEW = SelectedDevice.DeviceDeviceInformation.RegisterDigitalOutputs;
                    // Setting bit 1 leaves every other bit as it was.
                    fnDigitalOutputNEW |= 0x2;   // Set Bit 1
                    // Example: 0xF becomes 0xB once bit 2 is cleared.
                    fnDigitalOutputNEW &= ~0x4L;  // Remove Bit 2
                    // Writes the whole word, so every other output bit is written as well.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 3000 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 3000);
                    // The clearing write follows.
                    stopWatch.Stop();

                    // Example: 0xB becomes 0x9 after clearing bit 1.
                    fnDigitalOutputNEW &= ~0x2L;  // Remove Bit 1
                    // Bit 2 is already clear here, so this line changes nothing.
                    fnDigitalOutputNEW &= ~0x4L;  // Remove Bit 2
                    // Writes the word with both bits cleared.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Shows the error and leaves the outputs as they are.
                    Caption = "Error";
                    // A fixed line, then the exception text.
                    Message = String.Format("Ein Error beim FCommand_Rollo_Button1Async ist eingetretten.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button3Async_old()
        {
            // Bit 2 set and bit 1 cleared for 500 ms, then both cleared.
            await Task.Run(() =>
            {

                // The word is built from the cached register below.
                long fnDigitalOutputNEW = 0;


                // set Output ----------------------
                try
                {



                    // A null device chain throws here before any write.
                    fnDigitalOutputNEW = SelectedDevice.DeviceDeviceInformation.RegisterDigitalOutputs;
                    // Example: a cached 0x3 becomes 0x1 after clearing bit 1.
                    fnDigitalOutputNEW &= ~0x2L;  // Remove Bit 1
                    // Example: 0x1 becomes 0x5 after setting bit 2.
                    fnDigitalOutputNEW |= 0x4;   // Set Bit 2
                    // Writes the whole word.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 500 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 500);
                    // The clearing write follows.
                    stopWatch.Stop();

                    // Bit 1 is already clear, so this line changes nothing here.
                    fnDigitalOutputNEW &= ~0x2L;  // Remove Bit 1
                    // Example: 0x5 becomes 0x1 after clearing bit 2.
                    fnDigitalOutputNEW &= ~0x4L;  // Remove Bit 2
                    // Writes the word with both bits cleared.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Shows the error and leaves the outputs as they are.
                    Caption = "Error";
                    // A fixed line, then the exception text.
                    Message = String.Format("Ein Error beim FCommand_Rollo_Button1Async ist eingetretten.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button4Async_old()
        {
            // Same bit pattern as Button3_old (bit 2 set, bit 1 cleared), but held for 3000 ms.
            await Task.Run(() =>
            {
                // The word is built from the cached register below.
                long fnDigitalOutputNEW = 0;


                // set Output ----------------------
                try
                {

                    // The starting value comes from the cached register.
                    fnDigitalOutputNEW = SelectedDevice.DeviceDeviceInformation.RegisterDigitalOutputs;
                    // Bit 1 is cleared.
                    fnDigitalOutputNEW &= ~0x2L;  // Remove Bit 1
                    // Bit 2 is set.
                    fnDigitalOutputNEW |= 0x4;   // Set Bit 2
                    // Writes the whole word.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 3000 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 3000);
                    // The clearing write follows.
                    stopWatch.Stop();

                    // Clears bit 1.
                    fnDigitalOutputNEW &= ~0x2L;  // Remove Bit 1
                    // Clears bit 2.
                    fnDigitalOutputNEW &= ~0x4L;  // Remove Bit 2
                    // Writes the word with both bits cleared.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Shows the error and leaves the outputs as they are.
                    Caption = "Error";
                    // A fixed line, then the exception text.
                    Message = String.Format("Ein Error beim FCommand_Rollo_Button1Async ist eingetretten.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }



            });
        }

        // ####################################################################################
        private async void FCommand_Rollo_Button5Async_old()
        {
            // Same bit pattern as Button2_old (bit 1 set, bit 2 cleared), but held for 500 ms.
            await Task.Run(() =>
            {
                // The word is built from the cached register below.
                long fnDigitalOutputNEW = 0;


                // set Output ----------------------
                try
                {

                    // The starting value comes from the cached register.
                    fnDigitalOutputNEW = SelectedDevice.DeviceDeviceInformation.RegisterDigitalOutputs;
                    // Bit 1 is set.
                    fnDigitalOutputNEW |= 0x2;  // Set Bit 1
                    // Bit 2 is cleared.
                    fnDigitalOutputNEW &= ~0x4L;  // Remove Bit 2
                    // Writes the whole word.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                    // Wait
                    System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                    // Busy-wait timing.
                    stopWatch.Start();
                    // Ends at 500 ms.
                    do { } while (stopWatch.ElapsedMilliseconds < 500);
                    // The clearing write follows.
                    stopWatch.Stop();

                    // Clears bit 1.
                    fnDigitalOutputNEW &= ~0x2L;  // Remove Bit 1
                    // Clears bit 2.
                    fnDigitalOutputNEW &= ~0x4L;  // Remove Bit 2
                    // Writes the word with both bits cleared.
                    if (!WriteSdo(0x3150, 0x0, fnDigitalOutputNEW, 0xffff))
                        throw new Exception("Write Output Byte 0!");

                }
                catch (Exception ex)
                {
                    // Shows the error and leaves the outputs as they are.
                    Caption = "Error";
                    // A fixed line, then the exception text.
                    Message = String.Format("Ein Error beim FCommand_Rollo_Button5Async ist eingetretten.\n");
                    // The exception text is appended.
                    Message += ex.Message;
                    // The modal box blocks the worker thread.
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                }



            });
        }

    } // end class 
} // end namespace 
