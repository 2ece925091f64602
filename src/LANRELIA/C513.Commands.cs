/*
 * Command layer of the partial class C513: the FCommand_* and F55x handlers take command event
 * arguments and forward them to methods that manage a CAN connection through ConnControl and send
 * SDO reads and writes to device nodes. InitConnection has to run first, because it creates
 * ConnControl, fills the port and baud rate lists, opens the first real port and starts the
 * actual-value timer when connected; most later methods use ConnControl directly and depend on
 * that instance. Device commands address SelectedDevice, which GetConnectedDevices sets after each
 * bus scan to the first node found or to a "not found" device. Longer sequences run on
 * BackgroundWorkerRunCommand and BackgroundWorkerHandCommand, which the Run methods start or
 * cancel as toggles. Most methods report failure by setting the shared Caption and Message
 * properties, showing a message box and returning false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net.Mail;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using System.Windows.Threading;
using ProjectExplorer.FCP;



namespace ProjectExplorer.LANRELIA
{
    public partial class C513
    {
        /// <summary>
        /// Runs CalculatePI on a thread-pool thread and returns its result. CalculatePI returns
        /// true without doing any work, so the returned task always completes with true.
        /// </summary>
        async Task<bool> LoadPjToControllerAsync()
        {
            bool success = await Task.Run(() =>
            {
                return CalculatePI();
            });
            return success;
        }

        bool CalculatePI()
        {
            return true;
        }
        /// <summary>
        /// Passes C101.s1, C101.s2, the upper-cased argument, C101.s3 and C101.s4, joined in that
        /// order, to C101.P1 together with C101.s0. When that call returns false the application
        /// shuts down. Because of the upper-casing, the letter case of s does not change the joined
        /// string. A null s throws at ToUpper before the check is made.
        /// </summary>
        private void C513_(string s)
        {
            if (false == C101.P1(C101.s1 + C101.s2 + s.ToUpper() + C101.s3 + C101.s4, C101.s0))
                Application.Current.Shutdown();
        }
        /// <summary>
        /// Handles each .chm file in the Help folder under the current working directory. For each
        /// file it builds a CompoundStorage whose destination is the file's full path with "_files"
        /// appended and calls Save on it. It then removes that folder and its contents if the
        /// folder exists. Without a Help folder the method returns at once.
        /// </summary>
        void InitDsaParsCollectionFromChmFile()
        {
            string directoryPath = Path.Combine(Directory.GetCurrentDirectory(), "Help");
            if (false == Directory.Exists(directoryPath))
                return;



            var dir = new DirectoryInfo(directoryPath);
            FileInfo[] fileInfo = dir.GetFiles("*.chm");
            foreach (var fi in fileInfo)
            {
                string chmFilePath = fi.FullName;
                string destinationPath = chmFilePath + "_files";
                // The using block disposes the storage before the Directory.Delete below, so the
                // storage is closed when its destination folder is removed.
                using (ProjectExplorer.DEC.CompoundStorage storage = new ProjectExplorer.DEC.CompoundStorage(chmFilePath, destinationPath))
                {
                    storage.Save();
                }

                if (Directory.Exists(destinationPath))
                    Directory.Delete(destinationPath, recursive: true);
            }



            ObservableCollection<Par> hp = CollectionHelpDsaPars;
            int hpc = CollectionHelpDsaParsCounter;
            int helpDsaParId = 0;



        }

        #region On Connection Methods

        /// <summary>
        /// Es werden alle verbundenen COM-Ports ermittelt.
        /// Die werden von der Funktion in einer Liste zurückgeliefert und danach in der globalen variable 'ConnectedProviders' für die Weiterverarbeitung gespeichert.
        /// </summary>
        List<string> GetPorts()
        {
            // If ConnControl.GetPorts throws, the exception is shown in a box and swallowed. A
            // false result or a null list leaves res empty. In every case "Stop" is then inserted
            // at index 0, so the list is never empty. Example: ports COM3 and COM5 give ["Stop",
            // "COM3", "COM5"], and no ports give ["Stop"].
            var res = new List<string>();
            try
            {
                List<string> ports;
                if (ConnControl.GetPorts(1, out ports))
                {
                    if (ports != null)
                    {
                        res = ports;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error " + MethodBase.GetCurrentMethod().Name, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // Index 0 is reserved for "Stop". InitConnection treats index 1 as the first real
            // port, and ConnectionStart maps the "Stop" entry to ConnectionStop.
            res.Insert(0,"Stop");
            return res;
        }

        /// <summary>
        /// Liefert eine Liste mit allen Baudraten zurück
        /// </summary>
        /// <returns>
        /// Liste mit Baudraeten
        /// </returns>
        List<string> GetBaudrates()
        {
            // The values are kBaud as strings in ascending order. GetConnectedDevices compares
            // SelectedBaudrate against its own copies of these strings, so a rate added here must
            // also be added there before the all-rates scan will try it.
            var res = new List<string>();
            res.Add("20");
            res.Add("50");
            res.Add("100");
            res.Add("125");
            res.Add("250");
            res.Add("500");
            res.Add("800");
            res.Add("1000");
            return res;
        }

        /// <summary>
        /// Die verfügbaren Ports und Baudraten werden ermittelt und die Verbindung am ersten gefundenen Port gestartet.
        /// </summary>
        public void InitConnection()
        {
            try
            {
                // Every later ConnControl call goes through this instance. InitConnection must
                // therefore run before the command, connection and SDO methods.
                ConnControl = new ConnectionControl();

                var ports = new List<string>();
                ports = GetPorts();
                ConnectedProviders = new ObservableCollection<string>(ports);
                // Count > 1 means there is at least one real port besides "Stop", and index 1 is
                // the first such port. Otherwise "Stop" becomes the selected provider.
                if (ConnectedProviders.Count > 1)
                {
                    SelectedProvider = ConnectedProviders[1];
                }
                else
                {
                    SelectedProvider  = ConnectedProviders[0];
                }

                
                var baudrates = GetBaudrates();
                Baudrates = new ObservableCollection<string>(baudrates);                
                // The baud rate is chosen before ConnectionStart because ConnectionStart passes
                // SelectedBaudrate to the provider. An empty XmlConnBaud falls back to 125 kBaud.
                if (XmlConnBaud == string.Empty)
                {
                    SelectedBaudrate = "125";
                }
                else
                {
                    SelectedBaudrate = XmlConnBaud;
                }
                
                        // A connection is opened only when a real port exists. With only "Stop" in
                        // the list, the connection stays closed and the timer below is created but
                        // never started.
                        if (ConnectedProviders.Count > 1)
                        {
                            ConnectionStart(SelectedProvider);
                        }
                    
                
                // A DispatcherTimer raises Tick on the dispatcher of the thread that creates it,
                // so TimerReadActualValues_Tick runs on that thread. The timer starts only if
                // ConnectionStart left ConnectionStatus at Connected.
                TimerReadActualValues = new DispatcherTimer();
                TimerReadActualValues.Interval = TimeSpan.FromMilliseconds(TimerWatchInterval);
                TimerReadActualValues.Tick += TimerReadActualValues_Tick;
                if (ConnectionStatus == (int)FCP.ConnectionControl.ConnectionStatus.Connected)
                {
                    // ConnectionStart has already passed this same rate once; the rate is sent
                    // again here just before polling begins.
                    ConnectionChangeBaudrate(SelectedBaudrate);
                    TimerReadActualValues.Start();
                }
            }
            catch (Exception exc)
            {
                // An exception ends the sequence at the failing step, so later steps such as the
                // timer setup are skipped, and the error is only shown in a box.
                MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion

        #region On Functions

        /// <summary>
        /// The handlers below forward their event arguments to the matching method and ignore its
        /// return value, including the SdoRes returned by ReadSdo and WriteSdo.
        /// </summary>
        public void FCommand_SdoRead(object s, CommandReadArgs e)
        {
            ReadSdo(e.ReadRequest);
        }
        
        public void FCommand_SdoWrite(object s, CommandWriteArgs e)
        {
            WriteSdo(e.WriteRequest);
        }
        
        public void FCommand_ConnectionStart(object s, CommandConnectionStartArgs e)
        {
            ConnectionStart(e.Provider);
        }

        public void FCommand_ConnectionStop(object s, CommandConnectionStopArgs e)
        {
            ConnectionStop();
        }

        public void FCommand_ChangeBaudrate(object s, CommandChangeBaudrateArgs e)
        {
            ConnectionChangeBaudrate(e.Baudrate);
        }

        /// <summary>
        /// The scan runs with showMessageBox set to true, so the user sees one box for each baud
        /// rate tried.
        /// </summary>
        public void CScanBus(object s, CommandScanBusArgs e)
        {
            GetConnectedDevices(true);
        }


        public void FCommand_RefreshProjects(object s, CommandRefreshProjectsArgs e)
        {
            RefreshProjects();
        }

        /// <summary>
        /// Always throws a plain Exception. Nothing in this method catches it, so it reaches
        /// whoever raised the command.
        /// </summary>
        public void F554(object s, C654 e)
        {
            throw new Exception("Not used!!!");
        }

        /// <summary>
        /// Always throws NotImplementedException, with this method's name as the message.
        /// </summary>
        public void F555(object s, C655 e)
        {            
            throw new NotImplementedException(System.Reflection.MethodBase.GetCurrentMethod().Name);            
        }

        /// <summary>
        /// F556, F557 and F558 have empty bodies, so their commands have no effect here.
        /// </summary>
        public void F556(object s, C656 e)
        {
            
        }

        public void F557(object s, C657 e)
        {
            
        }

        public void F558(object s, C658 e)
        {
            
        }

        #endregion

        #region Menu Command Login

        public void FCommand_Debug(object s, CommandDebugArgs e)
        {
            // Flips IsDebug on each call, so two calls restore the earlier state.
            IsDebug = !IsDebug;
        }

        public void FCommand_Login(object s, CommandLoginArgs e)
        {
            Login();
        }

        #endregion

        public void FCommand_PlcCommandExec(object s, CommandPlcCommandExecArgs e)
        {
            PlcCommandExec();
        }

        public void FCommand_Window_Start(object s, CommandWindowArgs e)
        {
            // The serial number is trimmed in place, so the property keeps the trimmed value. If
            // fewer than five characters remain, the method stops with an error box before any
            // device write. Example: "  1234 " becomes "1234" (four characters) and is rejected.
            FensterSerialNumber = FensterSerialNumber.Trim();
            if (FensterSerialNumber.Length < 5)
            {
                Caption = "Error";
                Message = string.Format("Bitte die Fensterserialnummer eintragen!");
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // PowerOnClearError finishes before tracing is requested and before PlcCommandsRun
            // starts the worker. PlcCommandsRun is a toggle, so a Start while commands are already
            // running cancels them instead of restarting.
            PowerOnClearError();

            CallCommandTraceStart.Execute(null);
            PlcCommandsRun();
        }
        /// <summary>
        /// The three Rollo movement handlers write to 0x5116 sub 1 of the selected node: 3 for
        /// NachUnten, 4 for NachOben and 1 for Stop. The SDO result is not checked.
        /// PowerOnClearError returns early when no device is selected, but the request line still
        /// reads SelectedDevice.DeviceNodeId, so a selected device is required.
        /// </summary>
        public void FCommand_RolloNachUnten(object s, CommandWindowArgs e)
        {
            PowerOnClearError();

            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5116, 0x01, 3);
            var res = ConnControl.SdoWr(sdoReq);
        }
        public void FCommand_RolloNachOben(object s, CommandWindowArgs e)
        {
            PowerOnClearError();

            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5116, 0x01, 4);
            var res = ConnControl.SdoWr(sdoReq);
        }
        public void FCommand_RolloStop(object s, CommandWindowArgs e)
        {
            PowerOnClearError();

            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5116, 0x01, 1);
            var res = ConnControl.SdoWr(sdoReq);
        }
        /// <summary>
        /// Each Rollo_Button handler only calls its matching FCommand_Rollo_ButtonNAsync method and
        /// does not use what that method returns.
        /// </summary>
        public void FCommand_Rollo_Button0(object s, CommandWindowArgs e)
        {
            FCommand_Rollo_Button0Async();
        }
        public void FCommand_Rollo_Button1(object s, CommandWindowArgs e)
        {
            FCommand_Rollo_Button1Async();
        }
        public void FCommand_Rollo_Button2(object s, CommandWindowArgs e)
        {
            FCommand_Rollo_Button2Async();
        }
        public void FCommand_Rollo_Button3(object s, CommandWindowArgs e)
        {
            FCommand_Rollo_Button3Async();
        }
        public void FCommand_Rollo_Button4(object s, CommandWindowArgs e)
        {

            FCommand_Rollo_Button4Async();
        }       
        public void FCommand_Rollo_Button5(object s, CommandWindowArgs e)
        {
            FCommand_Rollo_Button5Async();
        }



        /// <summary>
        /// Same pattern as the Rollo handlers, but on object 0x5110 sub 1: 3 for NachUnten, 4 for
        /// NachOben, 1 for FensterStop and 2 for FensterHoming. The results are discarded here as
        /// well.
        /// </summary>
        public void FCommand_FensterNachUnten(object s, CommandWindowArgs e)
        {
            PowerOnClearError();
            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5110, 0x01, 3);
            var res = ConnControl.SdoWr(sdoReq);
        }
        public void FCommand_FensterNachOben(object s, CommandWindowArgs e)
        {
            PowerOnClearError();
            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5110, 0x01, 4);
            var res = ConnControl.SdoWr(sdoReq);
        }
        public void FCommand_FensterStop(object s, CommandWindowArgs e)
        {
            PowerOnClearError();
            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5110, 0x01, 1);
            var res = ConnControl.SdoWr(sdoReq);
        }
        public void FCommand_FensterHoming(object s, CommandWindowArgs e)
        {
            PowerOnClearError();
            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5110, 0x01, 2);
            var res = ConnControl.SdoWr(sdoReq);
        }

        /// <summary>
        /// Sequence before every move command: write 1 to 0x511F sub 2, wait 800 ms, write 1 to
        /// 0x3000 sub 0, wait 100 ms. The waits block the calling thread, so a UI-thread caller
        /// freezes for about 900 ms per command. The results of both writes are ignored, so a
        /// failed clear does not stop the following move. With no selected device it does nothing.
        /// </summary>
        public void PowerOnClearError()
        {
            if (SelectedDevice == null)
                return;
            var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x511F, 0x02, 1);
            var res = ConnControl.SdoWr(sdoReq);
            Thread.Sleep(800);
            // This second write is the same request DeviceResetErrorRegister sends. Here it goes
            // to the selected node, and its result is not checked.
            var sdoReq1 = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x3000, 0x00, 1);
            var res1 = ConnControl.SdoWr(sdoReq1);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Runde_Start and Runde_Pause drive the hand-command worker, while Window_Start and
        /// Window_Pause drive the PLC-command worker.
        /// </summary>
        public void FCommand_Window_Runde_Start(object s, CommandWindowArgs e)
        {
            HandCommandsRun();
        }

        public void FCommand_Window_Pause(object s, CommandWindowPauseArgs e)
        {
            PlcCommandsStop();
        }


        public void FCommand_Window_Runde_Pause(object s, CommandWindowPauseArgs e)
        {
            HandCommandsStop();
        }

        

        /// <summary>
        /// DeviceOff, DeviceResetPos and DeviceClearError act on e.NodeId rather than on
        /// SelectedDevice, so they can address any node on the bus.
        /// </summary>
        public void FCommand_DeviceOff(object s, CommandDeviceOffArgs e)
        {
            DeviceDisable(e.NodeId);
        }

        public void FCommand_DeviceResetPos(object s, CommandDeviceResetArgs e)
        {
            DeviceResetPosition(e.NodeId);
        }

        public void FCommand_DeviceClearError(object s, CommandDeviceResetArgs e)
        {
            DeviceResetErrorRegister(e.NodeId);
        }

        #region Command Functions

        /// <summary>
        /// The two request-object overloads pass straight to ConnControl and report nothing
        /// themselves, so callers must inspect the Error field of the SdoRes.
        /// </summary>
        public SdoRes ReadSdo(SdoRdReq r)
        {
            return ConnControl.SdoRd(r);     
        }

        public SdoRes WriteSdo(SdoWrReq r)
        {
            return ConnControl.SdoWr(r);
        }

        
        /// <summary>
        /// Es wird am gewünschten Port mit der vorher ausgewählten Baudrate versucht zu öffnen
        /// </summary>
        public bool ConnectionStart(string s)
        {
            // Selecting the "Stop" entry that GetPorts placed at index 0 closes the connection
            // instead of opening a port.
            string sStop = "Stop";
            if (s == sStop)
            {
                return ConnectionStop();
            }

            // The baud rate is sent and ConnectionStatus is copied even when Start fails.
            // ConnectionStatus is the value that InitConnection and GetConnectedDevices test
            // afterwards.
            bool result = ConnControl.Start(s);
            ConnectionChangeBaudrate(SelectedBaudrate);
            ConnectionStatus = ConnControl.ConnStatus;


            return result;
        }

        /// <summary>
        /// Es wird am gewünschten Port mit der vorher ausgewählten Baudrate versucht zu schliessen
        /// </summary>
        public bool ConnectionStop()
        {
            // With no ConnControl there is nothing to stop, and the result is false. When
            // connected, the string "-1" is passed to ChangeBaudrate before Stop. ConnectionStatus
            // is not updated here.
            if (ConnControl != null)
            {
                if (ConnectionStatus == (int)FCP.ConnectionControl.ConnectionStatus.Connected)
                {
                    ConnectionChangeBaudrate("-1");
                }
                
                return ConnControl.Stop();
            }
            return false;            
        }

        /// <summary>
        /// Die Methode gibt eine Baudrate an den Port-Provider weiter.
        /// </summary>
        /// <returns>
        /// true wenn geschaft.
        /// false wenn nicht geschaft.
        /// </returns>
        public bool ConnectionChangeBaudrate(string s)
        {                       
            // Short-circuits on a null ConnControl and returns false without calling the provider;
            // otherwise it returns the provider's own result.
            return ConnControl != null && ConnControl.ChangeBaudrate(s);
        }

        public bool GetConnectedDevices(bool showMessageBox)            
        {
            try
            {
                // Returns false without touching the busy flag or cursor when no ConnControl
                // exists. Otherwise it returns true even when no node answers, because a "not
                // found" device is then added as the result.
                if (ConnControl == null)
                    return false;
                IsBusScanning = true;
                AppCursor = Cursors.Wait;
                {
                    // The selected rate is tried first, followed by the other rates in the fixed
                    // order 125, 250, 500, 800, 1000, 100, 50, 20, skipping the selected one.
                    // Example: SelectedBaudrate "500" gives 500, 125, 250, 800, 1000, 100, 50, 20.
                    // A rate outside this set, such as "10", gives nine entries.
                    if (IsScanningAllBaudrates)
                    {
                        var baudratesList = new List<string>();
                        baudratesList.Add(SelectedBaudrate);
                        if (SelectedBaudrate != "125")
                            baudratesList.Add("125");
                        if (SelectedBaudrate != "250")
                            baudratesList.Add("250");
                        if (SelectedBaudrate != "500")
                            baudratesList.Add("500");
                        if (SelectedBaudrate != "800")
                            baudratesList.Add("800");
                        if (SelectedBaudrate != "1000")
                            baudratesList.Add("1000");
                        if (SelectedBaudrate != "100")
                            baudratesList.Add("100");
                        if (SelectedBaudrate != "50")
                            baudratesList.Add("50");
                        if (SelectedBaudrate != "20")
                            baudratesList.Add("20");
                        
                        foreach (string baudrate in baudratesList)
                        {
                            // The provider is switched to each rate only while connected. When not
                            // connected, SelectedBaudrate stays unchanged, so every pass's message
                            // shows the same rate.
                            if (ConnectionStatus == (int)FCP.ConnectionControl.ConnectionStatus.Connected)
                            {
                                SelectedBaudrate = baudrate;
                                ConnectionChangeBaudrate(SelectedBaudrate);
                            }

                            var nodes = new List<Device>();
                            // The boolean from ScanBus is not checked; only the returned node list
                            // decides the outcome. Devices is cleared on every pass, so it only
                            // holds the result of the latest rate tried.
                            bool res = ConnControl.ScanBus(out nodes);
                            Devices.Clear();
                            string foundNodeIds = "";
                            foreach (var m in nodes)
                            {
                                {
                                    Devices.Add(m);
                                    foundNodeIds += m.DeviceNodeId + ", ";
                                }
                            }

                            if (Devices.Count > 0)
                            {
                                if (showMessageBox == true)
                                {
                                    // foundNodeIds ends in ", " for each node; Remove drops the last two
                                    // characters. This is only reached when Devices.Count > 0, so
                                    // foundNodeIds is never empty here.
                                    MessageBox.Show("Baudrate " + SelectedBaudrate + "kBaud:\n" + "CAN-Geräte gefunden: [" + foundNodeIds.Remove(foundNodeIds.Length - 2, 2) + "].", "Info...", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                }
                                // The first node found becomes active and selected. The break
                                // leaves both the bus and SelectedBaudrate at the rate that
                                // produced devices.
                                Devices[0].IsDeviceActive = true;                                
                                SelectedDevice = Devices[0];
                                break;
                            }
                            else
                            {
                                if (showMessageBox == true)
                                {
                                    MessageBox.Show("Baudrate " + SelectedBaudrate + "kBaud:\n" + "Keine CAN-Geräte gefunden!", "Info...", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                }
                                // When a rate yields no nodes, a device is added and selected:
                                // node DeviceNodeIdForFirstTimeInit, text "not found" and an
                                // all-zero DeviceInformation. This way later commands still find a
                                // selected device. If every rate fails, only the device from the
                                // last pass remains.
                                int deviceNodeId = DeviceNodeIdForFirstTimeInit;
                                int defaultValue = 0;
                                DeviceInformation di
                                    = new DeviceInformation(defaultValue, defaultValue, "", defaultValue, defaultValue,
                                    defaultValue, defaultValue, defaultValue, defaultValue, defaultValue, defaultValue,
                                    defaultValue, defaultValue, defaultValue, defaultValue, defaultValue, defaultValue,
                                    defaultValue, defaultValue, defaultValue, defaultValue);

                                var mref = new Device(deviceNodeId, "", "", true, false, "not found", "",
                                    "", "", 0, 0, 0,
                                    null, di, false, false);
                                Devices.Add(mref);

                                SelectedDevice = Devices[0];
                            }
                        }
                    }
                    else
                    {
                        // Without IsScanningAllBaudrates, one scan runs at the current rate and
                        // the provider's baud rate is not changed. The outcome handling matches
                        // one pass of the loop above.
                        var nodes = new List<Device>();
                        bool res = ConnControl.ScanBus(out nodes);
                        Devices.Clear();
                        string foundNodeIds = "";
                        foreach (var m in nodes)
                        {
                            {
                                Devices.Add(m);
                                foundNodeIds += m.DeviceNodeId + ", ";
                            }
                        }

                        if (Devices.Count > 0)
                        {
                            if (showMessageBox == true)
                            {
                            MessageBox.Show("Baudrate " + SelectedBaudrate + "kBaud:\n" + "CAN-Geräte gefunden: [" + foundNodeIds.Remove(foundNodeIds.Length - 2, 2) + "].", "Info...", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                            Devices[0].IsDeviceActive = true;

                            SelectedDevice = Devices[0];
                        }
                        else
                        {
                        if (showMessageBox == true)
                        {
                            MessageBox.Show("Baudrate " + SelectedBaudrate + "kBaud:\n" + "Keine CAN-Geräte gefunden!", "Info...", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        int deviceNodeId = DeviceNodeIdForFirstTimeInit;
                            int defaultValue = 0;
                            DeviceInformation di
                                = new DeviceInformation(defaultValue, defaultValue, "", defaultValue, defaultValue,
                                defaultValue, defaultValue, defaultValue, defaultValue, defaultValue, defaultValue,
                                defaultValue, defaultValue, defaultValue, defaultValue, defaultValue, defaultValue,
                                defaultValue, defaultValue, defaultValue, defaultValue);

                            var m = new Device(deviceNodeId, "", "", true, false, "not found", "",
                                "", "", 0, 0, 0,
                                null, di, false, false);
                            Devices.Add(m);

                            SelectedDevice = Devices[0];
                        }
                    }
                }
                // Busy flag and wait cursor are reset here, and in the catch after an exception.
                IsBusScanning = false;
                AppCursor = Cursors.Arrow;
                // MustReadActualInfoProgMode is set both here and in the catch, so every scan,
                // whether it completes or fails, requests it.
                MustReadActualInfoProgMode = true;                                
                return true;
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                IsBusScanning = false;
                AppCursor = Cursors.Arrow;
                MustReadActualInfoProgMode = true;
                return false;
            }
        }

        /// <summary>
        /// Writes to the selected node, traces every attempt and shows a box on a nonzero SDO
        /// error. This overload and WriteSdo(nodeId, ...) differ by parameter types, so an int
        /// literal for subIndex selects the five-int-argument overload; watch casts when calling.
        /// </summary>
        public bool WriteSdo(int index, short subIndex, long value, int timeout)
        {
            // The node comes from SelectedDevice, so a device must be selected before calling this
            // method.
            var sdoRes = ConnControl.SdoWr(new SdoWrReq(SelectedDevice.DeviceNodeId, index, subIndex, value, timeout));
            // Caption and Message are shared properties. This overload overwrites them on every
            // call, including on success, to build the trace line.
            Caption = "Info " + MethodBase.GetCurrentMethod().Name;
            Message = string.Format("Error={0}: NodeId={1}, Index={2}, Subindex={3}, Value={4}", sdoRes.Error, SelectedDevice.DeviceNodeId, string.Format("0x{0:X4}", index), subIndex, value);
            Trace.WriteLine(string.Format("   --- {0}: {1}", Caption, Message));
            if (sdoRes.Error != 0)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = string.Format("Error {0}: NodeId={1}, Index={2}, Subindex={3}, Value={4}", sdoRes.Error, SelectedDevice.DeviceNodeId, string.Format("0x{0:X4}", index), subIndex, value);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }

        public bool WriteSdoWithNodeId(int nodeId, int index, short subIndex, long value, int timeout)
        {
            // Node IDs outside 1..127 fall back to the selected device's node ID. Example: nodeId = 0
            // or 200 uses SelectedDevice.DeviceNodeId.
            if (nodeId < 1 | nodeId > 127)
            {
                nodeId = SelectedDevice.DeviceNodeId;
            }
            // Apart from the node fallback and the method name in the caption, this matches the
            // four-argument WriteSdo that uses SelectedDevice.
            var sdoRes = ConnControl.SdoWr(new SdoWrReq(nodeId, index, subIndex, value, timeout));
            Caption = "Info " + MethodBase.GetCurrentMethod().Name;
            Message = string.Format("Error={0}: NodeId={1}, Index={2}, Subindex={3}, Value={4}", sdoRes.Error, nodeId, string.Format("0x{0:X4}", index), subIndex, value);
            Trace.WriteLine(string.Format("   --- {0}: {1}", Caption, Message));
            if (sdoRes.Error != 0)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = string.Format("Error {0}: NodeId={1}, Index={2}, Subindex={3}, Value={4}", sdoRes.Error, nodeId, string.Format("0x{0:X4}", index), subIndex, value);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }
        
        public bool WriteSdo(int nodeId, int index, short subIndex, long value, int timeout)
        {
            // Unlike the SelectedDevice overload, this one writes no trace line and sets Caption
            // and Message only on failure.
            var sdoRes = ConnControl.SdoWr(new SdoWrReq(nodeId, index, subIndex, value, timeout));
            
            
            if (sdoRes.Error != 0)
            {
                Caption = "Error Sdo-Write";
                Message = string.Format("Error {0}: NodeId={1}, Index={2}, Subindex={3}, Value={4}", sdoRes.Error, nodeId, string.Format("0x{0:X4}", index), subIndex, value);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// value receives the read value even when Error is nonzero, so callers must check the return
        /// value before using it.
        /// </summary>
        public bool ReadSdo(int nodeId, int index, short subIndex, int timeout, out long value)
        {
            // value is set to 0 first, as C# requires for an out parameter, and then overwritten
            // with sdoRes.Value.
            value=0;
            var sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subIndex, timeout));
            value = sdoRes.Value;
            if (sdoRes.Error != 0)
            {
                Caption = "Error Sdo-Read";
                // This message lists the timeout where the write methods list the value.
                Message = string.Format("Error {0}: NodeId={1}, Index={2}, Subindex={3}, Timeout={4}", sdoRes.Error, nodeId, string.Format("0x{0:X4}", index), subIndex, timeout);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }


        public bool RefreshProjects()
        {
            // Projects is rebuilt only when it already exists, so a null collection stays null. A
            // new collection replaces the old one rather than being refilled. The first file name,
            // or an empty string when there are none, becomes SelectedProject. The method always
            // returns true.
            if(Projects != null)
            {
                List<string> list = GetFileNames();
                Projects = new ObservableCollection<string>(list);
                if(Projects.Count > 0)
                {
                    SelectedProject = Projects[0];
                }
                else
                {
                    SelectedProject = "";
                }
                
            }
            
            return true;
        }


        public bool Login()
        {
            try
            {
                var tempUserPasswordCurrent = UserPassword;
                var textBoxUserCaptionHolder = UserPassword;


                // ShowDialog blocks until W501 closes, and UserPassword is read only after that.
                var loginWindow = new W501();
                loginWindow.ShowDialog();

                // Each variant compares UserPassword with its own fixed technician string. A match
                // gives Technician; an empty or any other value gives Operator. Any Variant other
                // than One and Four leaves UserLevel as it was.
                switch (Variant)
                {
                    case EnumVariant.One:
                        switch (UserPassword)
                        {
                            case "":
                                UserLevel = EnumUserLevel.Operator;
                                break;
                            case "<TECHNICIAN_PASSWORD>":
                                UserLevel = EnumUserLevel.Technician;
                                break;
                            
                            default:
                                UserLevel = EnumUserLevel.Operator;
                                break;
                        }
                        break;

                    case EnumVariant.Four:
                        switch (UserPassword)
                        {
                            case "":
                                UserLevel = EnumUserLevel.Operator;
                                break;
                            case "<TECHNICIAN_PASSWORD_VARIANT_FOUR>":
                                UserLevel = EnumUserLevel.Technician;
                                break;

                            default:
                                UserLevel = EnumUserLevel.Operator;
                                break;
                        }
                        break;
                }

                
                // The password is cleared once the level is decided, so the next Login starts from
                // an empty value.
                UserPassword = "";                

                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }


        public bool PlcCommandExec()
        {
            try
            {
       
                // If no entry in P25 has S1 equal to SelectedPlcCommand, mtype stays 0 and founded
                // stays false, and the method stops with an error box before any write.
                int mtype = 0;
                bool founded = false;
                // The loop does not break, so if several entries match SelectedPlcCommand the last one's S3 is
                // used.
                foreach (C502 m in P25)
                {
                    if(SelectedPlcCommand == m.S1)
                    {
                        mtype = m.S3;
                        founded = true;
                    }
                }

                if (founded == false)
                {
                    Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                    Message = string.Format("Error [P09] {0} not found!", SelectedPlcCommand);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // The command code mtype is written to the PlcCommandIndex and PlcCommandSubindex
                // object of the selected node, using PlcCommandTimeout. This error message prints
                // the index in decimal, while the other messages in this file use hex.
                var sdoReq = new SdoWrReq(SelectedDevice.DeviceNodeId, PlcCommandIndex, PlcCommandSubindex, mtype, PlcCommandTimeout);
                var resSdo = ConnControl.SdoWr(sdoReq);
                if (resSdo.Error != 0)
                {
                    Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                    Message = string.Format("Error {0}: NodeId={1}, Index={2}, Subindex={3}, Value={4}", resSdo.Error, SelectedDevice.DeviceNodeId, PlcCommandIndex, PlcCommandSubindex, mtype);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// Befehl ausführen
        /// </summary>
        public bool PlcCommandExec(string plcCommand)
        {
            try
            {
                // The try always throws, so every call ends in the catch, shows the
                // NotImplementedException message in a box and returns false.
                throw new NotImplementedException("public bool PlcCommandExec[F771](string plcCommand[s1])");
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }


        
        public bool PlcCommandsRun()
        {
            try
            {
                // The duration counter resets on both paths. When IsPlcCommandsRunning is false,
                // the method sets the flag and starts the worker; when it is true, it requests
                // cancellation and clears PlcCommandsRunWrLoop. The flag is not cleared in this
                // method, so while it stays true, further calls keep taking the cancel path.
                TestMovingModeAutoDurationActual = 0;
                if (!IsPlcCommandsRunning)
                {
                    IsPlcCommandsRunning = true;
                    // RunWorkerAsync throws InvalidOperationException if the worker is still busy.
                    // The catch below reports that in a box and returns false.
                    BackgroundWorkerRunCommand.RunWorkerAsync();
                }
                else
                {
                    // CancelAsync only requests cancellation, which the worker has to observe. It
                    // throws InvalidOperationException if the worker does not support
                    // cancellation, and that exception ends in the catch.
                    BackgroundWorkerRunCommand.CancelAsync();
                    PlcCommandsRunWrLoop.Clear();

                }
                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }
        
        

        public bool PlcCommandsStop()
        {
            try
            {
                // Only requests cancellation. Unlike the cancel path of PlcCommandsRun,
                // PlcCommandsRunWrLoop is left as it is.
                if (IsPlcCommandsRunning)
                {
                    BackgroundWorkerRunCommand.CancelAsync();
                }

                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        public bool HandCommandsRun()
        {
            try
            {
                TestMovingModeHandDurationActual = 0;

                // The check comes before the toggle, so a nonzero RegisterError also blocks the
                // cancel branch, although HandCommandsStop still cancels. With no selected device
                // the check is skipped.
                if ((SelectedDevice != null) && (SelectedDevice.DeviceDeviceInformation.RegisterError != 0))
                {
                    string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                    string Message = "Bitte den Error quittieren!";
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // Same toggle as PlcCommandsRun, but on BackgroundWorkerHandCommand,
                // IsHandCommandsRunning and HandCommandsRunWrLoop.
                if (!IsHandCommandsRunning)
                {
                    IsHandCommandsRunning = true;
                    BackgroundWorkerHandCommand.RunWorkerAsync();
                }
                else
                {
                    BackgroundWorkerHandCommand.CancelAsync();
                    HandCommandsRunWrLoop.Clear();
                }

                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        public bool HandCommandsStop()
        {
            try
            {
                // Only requests cancellation; HandCommandsRunWrLoop is not cleared here.
                if (IsHandCommandsRunning)
                {
                    BackgroundWorkerHandCommand.CancelAsync();
                }

                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// DSA Deaktivieren
        /// </summary>
        public bool DeviceDisable(int a)
        {
            try
            {
                // The trace flags are cleared and both workers are asked to cancel before the
                // disable write. Busy state is checked through IsBusy rather than the running
                // flags, and only the hand-command loop list is cleared.
                IsTraceStartRequested = false;
                IsTraceStarted = false;

                if ((BackgroundWorkerHandCommand != null ) && (BackgroundWorkerHandCommand.IsBusy))
                {
                    BackgroundWorkerHandCommand.CancelAsync();
                    HandCommandsRunWrLoop.Clear();
                }

                if (BackgroundWorkerRunCommand != null && BackgroundWorkerRunCommand.IsBusy)
                {
                    BackgroundWorkerRunCommand.CancelAsync();
                }

                int deviceNodeId = a;
                // Despite its name, index1018 holds 0x3004. The request writes 0 to sub 0 of node
                // a without a timeout argument, unlike the WriteSdo overloads.
                int index1018 = 0x3004;
                short subIndex00 = 0x00;
                int value0 = 0x00;
                var sdoReq1 = new SdoWrReq(deviceNodeId, index1018, subIndex00, value0);
                var res1 = ConnControl.SdoWr(sdoReq1);
                if (res1.Error != 0)
                {
                    Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                    Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", res1.Error, deviceNodeId, index1018, subIndex00, value0);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// Stelle eines DSAs auf Null
        /// </summary>
        public bool DeviceResetPosition(int a)
        {
            try
            {
                int deviceNodeId = a;
                // Writes 0 to 0x3762 sub 0 of node a. The local names are the same as in
                // DeviceDisable and do not match the index.
                int index1018 = 0x3762;
                short subIndex00 = 0x00;
                int value0 = 0x00;
                var sdoReq1 = new SdoWrReq(deviceNodeId, index1018, subIndex00, value0);
                var res1 = ConnControl.SdoWr(sdoReq1);
                if (res1.Error != 0)
                {
                    Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                    Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", res1.Error, deviceNodeId, index1018, subIndex00, value0);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// Fehler Quitieren
        /// </summary>
        public bool DeviceResetErrorRegister(int a)
        {
            try
            {
                int deviceNodeId = a;
                // Writes 1 to 0x3000 sub 0 of node a. This is the same request PowerOnClearError
                // sends to the selected node, but here a failure is reported and the method
                // returns false.
                int index1018 = 0x3000;
                short subIndex00 = 0x00;
                int value0 = 0x01;
                var sdoReq1 = new SdoWrReq(deviceNodeId, index1018, subIndex00, value0);
                var res1 = ConnControl.SdoWr(sdoReq1);
                if (res1.Error != 0)
                {
                    Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                    Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", res1.Error, deviceNodeId, index1018, subIndex00, value0);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        public bool DeviceSetOutputsByte(int a, int b)
        {
            try
            {
                int deviceNodeId = a;
                int index1018 = 0x3150;
                short subIndex00 = 0x00;
                // b is passed unchanged, with no range check in this method, so any int reaches
                // the provider; the error message shows it in decimal.
                int value0 = b;
                var sdoReq1 = new SdoWrReq(deviceNodeId, index1018, subIndex00, value0);
                var res1 = ConnControl.SdoWr(sdoReq1);
                if (res1.Error != 0)
                {
                    Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                    Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", res1.Error, deviceNodeId, index1018, subIndex00, value0);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                string Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                string Message = string.Format("{0}", exc.Message);
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }
        #endregion

    }
}
