/*
 * Sends SDO write sequences through ConnControl to change a node's ID or baud rate or to reset it,
 * flips one digital-output bit of the selected device, and runs the periodic poll that keeps the
 * Devices collection and the program-mode display in step with the bus. The three device commands
 * follow one pattern: a fixed value goes to subindex 1 of an index, then the payload goes to
 * subindex 2, and the first error shows a message box and returns false. The tick handler stops
 * TimerReadActualValues and checks the connection. For each active device it then scans vendor
 * info once, reads actual values, writes them to the Device and to SelPjObj.ProgModeObj, and
 * drains the queued hand, PLC, Regler and MPU SDO requests before it restarts the timer. When the
 * connection is lost or the status is not Connected, every device is reset to placeholder values
 * and MustReadActualInfoProgMode is set, so the project parameters are read again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Threading;

namespace ProjectExplorer.LANRELIA
{
    public partial class C513 : ViewModelBase
    {
        //Methoden
        public bool DeviceSetNewNodeId(int nodeId, int newNodeId)
        {
            // Any exception thrown while building or sending either request ends in the catch
            // below, which shows it and returns false, so callers see true or false and nothing is
            // thrown to them.
            try
            {
                int node = nodeId;
                // The error format {2:X4} shows this index as 0x2000; both writes of this method
                // go to it, subindex 1 first and then subindex 2.
                int index = 8192;
                short subindex = 1;
                // Subindex 1 receives this fixed value before the payload; if the device refuses
                // this write, the new node ID is never sent.
                int value = 0x6E657277;
                FCP.SdoWrReq wrReqBasics = new FCP.SdoWrReq(node, index, subindex, value);
                // The request goes to the node's present ID, and any nonzero Error in the response
                // counts as a failure.
                FCP.SdoRes resBasics = ConnControl.SdoWr(wrReqBasics);
                if (resBasics.Error != 0)
                {
                    // The error text is stored in the view model's Caption and Message properties,
                    // so it stays there after the box closes; the catch handler uses locals
                    // instead.
                    Caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                    Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", resBasics.Error, node, index, subindex, value);
                    System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                subindex = 2;
                // newNodeId is sent as given; nothing here checks its range, so any int reaches
                // the device.
                value = newNodeId; 
                // The extra 2000 sits in the position that the queue loops in the tick handler
                // fill with req.Timeout.
                wrReqBasics = new FCP.SdoWrReq(node, index, subindex, value, 2000);
                resBasics = ConnControl.SdoWr(wrReqBasics);
                if (resBasics.Error != 0)
                {
                    Caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                    Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", resBasics.Error, node, index, subindex, value);
                    System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // true means both responses came back with Error 0.
                return true;
            }
            catch (System.Exception exp)
            {
                // GetCurrentMethod inside the catch still names this method, so the caption reads
                // "Error DeviceSetNewNodeId".
                string caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                string message = exp.Message;
                System.Windows.MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }


        /// <summary>
        /// Uses the same two-step write on index 8192 as the node-ID change, but subindex 2 gets a
        /// code from the table below instead of the raw rate.
        /// </summary>
        public bool DeviceSetNewBaudrate(int nodeId, int baudrate)
        {
            try
            {
                int node = nodeId; 
                int index = 8192;
                short subindex = 1;
                // The same fixed value goes to subindex 1 first; a refusal returns false before
                // any rate code is sent.
                int value = 0x6E657277;
                FCP.SdoWrReq wrReqBasics = new FCP.SdoWrReq(node, index, subindex, value);
                FCP.SdoRes resBasics = ConnControl.SdoWr(wrReqBasics);
                if (resBasics.Error != 0)
                {
                    Caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                    Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", resBasics.Error, node, index, subindex, value);
                    System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                subindex = 2;
                // baudrate must match a listed rate exactly: for example 250 sends code 3 and 1000
                // sends 0, so faster rates get smaller codes, from 8 for 10 down to 0 for 1000.
                switch (baudrate)
                {
                    case 10: value = 8;  break;
                    case 20: value = 7;  break;
                    case 50: value = 6;  break;
                    case 100: value = 5; break;
                    case 125: value = 4; break;
                    case 250: value = 3; break;
                    case 500: value = 2; break;
                    case 800: value = 1; break;
                    case 1000: value = 0; break;
                    // Any unlisted rate, such as 300 or 0, lands here and sends code 4, the same
                    // as 125, so the caller still gets true if the device accepts the write.
                    default: value = 4; break;      //125kBaud
                }
                // Unlike the node-ID write, this request is built without the fifth argument.
                wrReqBasics = new FCP.SdoWrReq(node, index, subindex, value);
                resBasics = ConnControl.SdoWr(wrReqBasics);
                if (resBasics.Error != 0)
                {
                    Caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                    Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", resBasics.Error, node, index, subindex, value);
                    System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                // true only after both writes returned Error 0.
                return true;
            }
            catch (System.Exception exp)
            {
                string caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                string message = exp.Message;
                System.Windows.MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes index 8201 (shown as 0x2009 in the error text) in the same order: the fixed value
        /// to subindex 1, then 0x9999 to subindex 2 with 3000 in the request's fifth position.
        /// </summary>
        public bool DeviceReset(int nodeId)
        {
            try
            {
                int node = nodeId;
                int index = 8201;
                short subindex = 1;
                int value = 0x6E657277;
                FCP.SdoWrReq wrReqBasics = new FCP.SdoWrReq(node, index, subindex, value);
                FCP.SdoRes resBasics = ConnControl.SdoWr(wrReqBasics);
                // A failed first write is the only device response that leads to false in this
                // method.
                if (resBasics.Error != 0)
                {
                    Caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                    Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", resBasics.Error, node, index, subindex, value);
                    System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                subindex = 2;
                value = 0x9999;
                wrReqBasics = new FCP.SdoWrReq(node, index, subindex, value, 3000);
                // The response to this second write is not inspected, so the method returns true
                // once the call comes back without an exception.
                resBasics = ConnControl.SdoWr(wrReqBasics);

                return true;
            }
            catch (System.Exception exp)
            {
                string caption = "Error " + System.Reflection.MethodInfo.GetCurrentMethod().Name;
                string message = exp.Message;
                System.Windows.MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Flips one bit of the digital-output register cached by the last poll and sends the whole
        /// register back to the selected device.
        /// </summary>
        private bool ToggleDigitalOutput(int bitNumber)
        {
            try
            {
                // The register is the value stored by the latest poll. If SelectedDevice or its
                // DeviceDeviceInformation is null, which the tick handler sets whenever it clears
                // a device, this access throws and the catch shows the message and returns false.
                int reg = SelectedDevice.DeviceDeviceInformation.RegisterDigitalOutputs;
                // XOR with a one-bit mask flips only that bit: reg 5 (binary 101) with bitNumber 1
                // gives 7, and with bitNumber 0 gives 4. C# masks an int shift count to its low
                // five bits, so a bitNumber of 33 acts like 1.
                reg ^= 1 << bitNumber;    //einstellen.
                // The node ID also comes from SelectedDevice, so the register and the target node
                // belong to the same selected device.
                bool ret = DeviceSetOutputsByte(SelectedDevice.DeviceNodeId, reg);
                // The method returns what DeviceSetOutputsByte returned, and false when an
                // exception is caught.
                return ret;
            }
            catch (System.Exception exp)
            {
                // MethodBase here and MethodInfo in the other handlers both give the name of the
                // running method for the caption.
                Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                Message = exp.Message;
                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Each tick runs in this order: connection check, one-time delay, trace check, timer stop,
        /// status update, per-device scan and read, queue draining, then timer restart. The SDO
        /// calls and the modal message boxes all run synchronously inside the handler, so each one
        /// holds up the rest of the pass until it returns.
        /// </summary>
        private void TimerReadActualValues_Tick(object sender, EventArgs e)
        {
            //Falls Verbindung verloren:
            if (A.ConnectionStatus != (int)FCP.ConnectionControl.ConnectionStatus.Connected)
            {
                // Reached when A.ConnectionStatus is anything but Connected; with no Devices yet
                // there is nothing to reset and only the flag below is set.
                if (Devices != null)    //Falls es schon Geräte gibt, zu den Geräten gehen und abarbeiten, ansonsten unten.
                {
                    foreach (Device device in Devices)      //STRC
                    {
                        //Klasse
                        device.IsDeviceScanned = false;
                        // Version texts become "-" and I/O counts become 0, so the view shows an
                        // unknown device; DeviceName is kept, unlike the lost-device branches
                        // further down that overwrite it.
                        device.DeviceHwVersion = "-";
                        device.DeviceDsaVersion = "-";
                        device.DeviceCanVersion = "-";
                        device.DeviceSpecialInfo = "-";
                        device.DeviceNumberAnalogInput = 0;
                        device.DeviceNumberDigitalInputs = 0;
                        device.DeviceNumberDigitalOutputs = 0;
                        device.DeviceImage = null;
                        // A null DeviceDeviceInformation makes ToggleDigitalOutput fail with its
                        // error box until a later poll stores new values.
                        device.DeviceDeviceInformation = null;
                        device.IsDeviceConnected = false;
                        device.IsDeviceEnabled = false;
                    }
                }
                //Nach Wiederanlauf von C513.exe muss u.a. Pj.CanMode-Parameter erneut von MCU gelesen werden.
                MustReadActualInfoProgMode = true;
                // This return comes before Stop is called, so the timer is still running and the
                // next tick checks the connection again.
                return;        //Timer-Sub komplett beenden.    
            }
            else        //Meldung ConnectionStatus kommt von C513.exe->FCP.ConnectionControl->C502.exe. D.h. C502! ist online und C513.exe ist online.
            {
                // While IsBootInitDone is false, the 300 ms Sleep holds up this tick once; setting
                // the flag afterwards keeps later ticks from waiting.
                if (IsBootInitDone == false)        //Delay, bis Clients online sind beim 1.Mal nach Start!
                {
                    System.Threading.Thread.Sleep(300);
                    IsBootInitDone = true;
                }

                // While a trace start is requested or a trace runs, the handler returns with no
                // SDO traffic and without stopping the timer, so polling resumes on the first tick
                // after both flags are false.
                if (IsTraceStartRequested || IsTraceStarted)      //Fall Starten von Messung und Laufende Trace-Messung
                {
                    //Nichts mehr tun.     
                    return;
                }
                else
                {
                    // Stopping here keeps the timer from raising another tick while the slow SDO
                    // calls below run; the Start after the try/catch turns it on again, also when
                    // an exception was caught.
                    TimerReadActualValues.Stop(); //Aktive Abfrage.
                    try
                    {
                        //Variablen ermitteln und UI aktualisieren.
                        if (ConnControl != null)
                        {
                            // Once ConnectionStatus holds ConnectedProgModeBlocked,
                            // ConnControl.ConnStatus is no longer copied here, so this method
                            // never leaves that state by itself, and every such tick takes the
                            // reset branch at the end.
                            if (ConnectionStatus != (int)FCP.ConnectionControl.ConnectionStatus.ConnectedProgModeBlocked)
                                ConnectionStatus = ConnControl.ConnStatus;                //Wenn Programmieren-Schreib => ist schon geschrieben. ConnStatus bleibt, sonst wird's hier überschrieben.
                        }
                        else            //Sollte eigentlich nicht passieren.
                        {
                            // Without ConnControl the status is forced to 0 and
                            // MustReadActualInfoProgMode is raised, so the project parameters are
                            // read again later.
                            ConnectionStatus = 0;
                            MustReadActualInfoProgMode = true;
                        }
                                               
                        // Only an exact Connected status leads into the device loop; any other
                        // value, including ConnectedProgModeBlocked, goes to the branch that
                        // resets every device.
                        if (ConnectionStatus == (int) FCP.ConnectionControl.ConnectionStatus.Connected )
                        {
                            if (Devices != null)    //Falls es schon Geräte gibt, zu den Geräten gehen und abarbeiten.
                            {
                                // While a project is loading, devices are neither scanned nor
                                // read; the else branch below only clears their I/O counts and
                                // device information.
                                if (IsProjectLoading == false)
                                {
                                    foreach (Device device in Devices)      //STRC
                                    {

                                        //Falls Device aktiv, aber noch nicht von CAN-Bus gescannt, dann Parameter von Node-ID lesen (Scan).
                                        ConnectionState deviceState = ConnectionState.Broken;
                                        // A device scanned on an earlier tick starts as Connecting
                                        // and goes straight to the value read; an unscanned one
                                        // starts as Broken and gets its state from GetVendorInfo.
                                        if (device.IsDeviceScanned) deviceState = ConnectionState.Connecting; else deviceState = ConnectionState.Broken;
                                        // These locals are the fallback values: devName stays ""
                                        // unless GetVendorInfo runs on this tick, and that value
                                        // is what the lost-device branches write into DeviceName.
                                        string devName = "";
                                        string devDesc = "";
                                        string devHwVer = "";
                                        string devDsaVer = "";
                                        string devCanVer = "";
                                        string devSpc = device.DeviceSpecialInfo;
                                        int devAnalogIn = 0;
                                        int devDigitalIn = 0;
                                        int devDigitalOut = 0;
                                        Image devImage = null;

                                        // IsDeviceActive decides whether the device is polled at
                                        // all; inactive devices go to the last branch of this loop
                                        // and are cleared without any bus traffic.
                                        if (device.IsDeviceActive )             //Device is activated in Neuron-Project.
                                        {
                                            if (device.IsDeviceScanned == false)        //Falls Device noch nicht gescannt wurde.
                                            {
                                                // The deviceState output, not the returned bool,
                                                // decides what happens next; the vendor fields are
                                                // copied to the device whatever the outcome.
                                                bool ret = GetVendorInfo(device.DeviceNodeId, out deviceState, out devName, out devDesc, 
                                                    out devHwVer, out devDsaVer, out devCanVer, out devSpc, 
                                                    out devAnalogIn, out devDigitalIn, out devDigitalOut, out devImage );
                                                device.DeviceName = devName;
                                                device.DeviceDescription = devDesc;
                                                device.DeviceHwVersion = devHwVer;
                                                device.DeviceDsaVersion = devDsaVer;
                                                device.DeviceCanVersion = devCanVer;
                                                device.DeviceNumberAnalogInput = devAnalogIn;
                                                device.DeviceNumberDigitalInputs = devDigitalIn;
                                                device.DeviceNumberDigitalOutputs = devDigitalOut;
                                                device.DeviceImage = devImage;
                                                // IsDeviceScanned is set even when the scan reported
                                                // a state other than Connecting; the branch for that
                                                // case clears it again, so the next tick repeats the
                                                // scan.
                                                device.IsDeviceScanned = true;
                                            }
                                            // Connecting here means either a device scanned on an
                                            // earlier tick or a scan that just succeeded; every
                                            // other state goes to the reset branch that also stops
                                            // hand commands.
                                            if (deviceState == ConnectionState.Connecting)
                                            {
                                                // Each flag starts at 0, GetActualValues overwrites
                                                // them through its out parameters, and they are used
                                                // only when it reports Connecting again.
                                                int pe = 0;                         //Power enabled flag.
                                                int el = 0;                         //Error latches of endstage.
                                                int ai = 0;                         //Analog In module
                                                int cs = 0;                         //Overload-Modul erweitert.
                                                int ei = 0;                         //Encoder In module. (old flag)
                                                int ei2 = 0;                        //Encoder In module. (new flag)
                                                int hs = 0;                         //Home Sensor state.
                                                int rl = 0;                         //Rotate left state.
                                                int rr = 0;                         //Rotate right state.
                                                int err = 0;                        //Error register.
                                                int ps1 = 0;                        //Sensor-Status am Anfang von Scoring: No sensor, Sensor free, Sensor interrupted.
                                                int dii = 0;                        //Digital inputs.
                                                int doo = 0;                        //Digital outputs.
                                                int romPosition = 0;                //reg_so8_rom_position
                                                int incEnc = 0;                     //reg_so8_incenc_position
                                                int mpuReg1 = 0;
                                                int mpuReg2 = 0;
                                                int mpuReg3 = 0;
                                                int st_main = 0;                    //Status PLC-Funktion in Main() = RUN, HALT, NOT_EXIST, STEP
                                                int counter = 0;                    //PLC-Counter.
                                                int liveZero1 = 0;                  //Status Livezero 1 = In Hysteres, outside Hysteresis, Live zero error
                                                int liveZero2 = 0;                  //Status Livezero 2 = In Hysteres, outside Hysteresis, Live zero error
                                                int digFilter1 = 0;                 //Status Digital-Filter 1 = Flankensignal, not connected, kein Flankensignal

                                                // These have no initial value; C# requires the
                                                // callee to assign out parameters, so all of them
                                                // are set once GetActualValues returns.
                                                string programVersion;
                                                int programID;
                                                int programVersion1;
                                                int settingsId;
                                                int generatorVersion;
                                                DateTime mpuProgramChanged;
                                                int mpuStateStep;
                                                int mpuStateStops;
                                                int mpuSdoNumber;
                                                int mpuStateStop;
                                                int mpuInit;
                                                int mpuHomed;


                                                // GetActualValues replaces deviceState; if the state
                                                // is no longer Connecting afterwards, the device is
                                                // cleared but, unlike the scan-failure branch, the
                                                // hand commands keep running.
                                                bool ret = GetActualValues(device.DeviceNodeId, out deviceState,
                                                    out pe, out el, out ai, out cs, out ei, out ei2, out hs, out rl, out rr,
                                                    out err, out ps1, out dii, out doo, out romPosition, out incEnc,
                                                    out mpuReg1, out mpuReg2, out mpuReg3,
                                                    out programVersion, out programID, out programVersion1, out settingsId, out generatorVersion,
                                                    out mpuProgramChanged, out mpuStateStep, out mpuStateStops, out mpuSdoNumber, out mpuStateStop,
                                                    out mpuInit, out mpuHomed, out liveZero1, out liveZero2, out digFilter1,
                                                    out st_main, out counter
                                                );

                                                if (deviceState == ConnectionState.Connecting)
                                                {
                                                    //For PRG-mode.
                                                    SelPjObj.ProgModeObj.ProgramVersion.VarName = programVersion;
                                                    // The program-mode values are written to the one
                                                    // project object on every connected device's pass,
                                                    // so with several devices the last one read in this
                                                    // loop wins.
                                                    SelPjObj.ProgModeObj.ProgramId.VarValue = programID;
                                                    SelPjObj.ProgModeObj.ProgramVersion.VarValue = programVersion1;
                                                    SelPjObj.ProgModeObj.SettingsId.VarValue = settingsId;
                                                    SelPjObj.ProgModeObj.GeneratorVersion.VarValue = generatorVersion;

                                                    SelPjObj.ProgModeObj.MpuProgramChanged = mpuProgramChanged;
                                                    // The date and time texts come from
                                                    // mpuProgramChanged using the current culture's long
                                                    // date and long time patterns.
                                                    SelPjObj.ProgModeObj.ProgramDateStamp.VarName = mpuProgramChanged.ToLongDateString();
                                                    SelPjObj.ProgModeObj.ProgramTimeStamp.VarName = mpuProgramChanged.ToLongTimeString();
                                                    SelPjObj.ProgModeObj.MpuStateStep.VarValue = mpuStateStep;
                                                    SelPjObj.ProgModeObj.BreakPointNumber.VarValue = mpuStateStops;
                                                    SelPjObj.ProgModeObj.MpuInit.VarValue = mpuInit;
                                                    SelPjObj.ProgModeObj.MpuHomed.VarValue = mpuHomed;

                                                    //Klasse.DevInfo parallel für C502-Karte (falls es eine werden sollte. 
                                                    string errorText = "Ok";
                                                    // The "Ok" default is replaced by
                                                    // GetErrorDescription, called with the error latches
                                                    // el and the code "DE".
                                                    errorText = GetErrorDescription(el, "DE");

                                                    // A new DeviceInformation is built on each pass and
                                                    // replaces the old one, so anything holding the
                                                    // previous object keeps the older values.
                                                    DeviceInformation devinfo = new DeviceInformation(pe, el, errorText, ai, cs, ei, ei2, hs, rl, rr,
                                                                                       err, ps1, dii, doo, romPosition, incEnc, st_main, counter, liveZero1, liveZero2, digFilter1);
                                                    device.DeviceDeviceInformation = devinfo;
                                                    // Worked trace: at 3,999,999,990 the test fails and
                                                    // 30 is added, giving 4,000,000,020; on the next
                                                    // pass the test resets it to 0 before 30 is added or
                                                    // taken away.
                                                    if (AngleVelocityRotate > 4000000000.0) AngleVelocityRotate = 0.0;       //Verhindern, dass Winkel über max. heraus und Overflow-Fehler.
                                                    // An rl above 0 raises the value by 30 per pass and
                                                    // any other rl lowers it by 30; it is a shared
                                                    // property, so it changes once for every connected
                                                    // device on each tick.
                                                    if (rl > 0) AngleVelocityRotate += 30.0; else AngleVelocityRotate -= 30.0;

                                                    device.IsDeviceConnected = true;
                                                    // IsDeviceEnabled follows the power-enabled flag: 0
                                                    // gives false and any other value gives true.
                                                    if (device.DeviceDeviceInformation.PowerEnabled == 0) device.IsDeviceEnabled = false; else device.IsDeviceEnabled = true;
                                                    

                                                    //Falls gerade ein Device angewählt ist      (SelDevice-Stack)
                                                    if (SelectedDevice != null)
                                                    {
                                                        // The PLC status is read only for the device whose
                                                        // node ID matches the selected device, and only on a
                                                        // pass where that device read as Connecting.
                                                        if (device.DeviceNodeId == SelectedDevice.DeviceNodeId)
                                                        {
                                                            ReadPlcStatus(device.DeviceNodeId);
                                                        }
                                                    }

                                                    //CAN-Bus-Mode: Read monitoring and parameter variables from Coll.
                                                    bool ret1 = ReadActualCollVarsC509(SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509);

                                                    //read all SDOs from the "writes loop" and execute
                                                    if (HandCommandsRunWrLoop.Count > 0)
                                                    {
                                                        // Each queued request is copied into a new SdoWrReq
                                                        // with the same node, index, subindex, value and
                                                        // timeout, and goes to the node it names, not to the
                                                        // device of this pass, so the first connected device
                                                        // of a tick empties the queue.
                                                        foreach (FCP.SdoWrReq req in HandCommandsRunWrLoop)
                                                        {
                                                            FCP.SdoRes res = ConnControl.SdoWr(new FCP.SdoWrReq(req.NodeId, req.Index, req.SubIndex, req.Value, req.Timeout));  //"Braucht" sehr lange!
                                                            // A failed write stops the hand commands and shows
                                                            // the error, but the loop goes on with the remaining
                                                            // requests, and the list is still cleared
                                                            // afterwards.
                                                            if (res.Error != 0)
                                                            {
                                                                HandCommandsStop();
                                                                Caption = "Error Write Hand Commands Loop...";
                                                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", res.Error, req.NodeId, req.Index, req.SubIndex, req.Value);
                                                                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                                            }
                                                        }
                                                        // Because the list is cleared after one pass, each
                                                        // queued request is sent once; a repeated write has
                                                        // to be queued again.
                                                        HandCommandsRunWrLoop.Clear();
                                                    }
                                                    // PLC requests follow the same pattern: an error
                                                    // calls PlcCommandsStop, and the message leaves out
                                                    // the value.
                                                    if (PlcCommandsRunWrLoop != null)
                                                    {
                                                        foreach (FCP.SdoWrReq req in PlcCommandsRunWrLoop)
                                                        {
                                                            FCP.SdoRes res = ConnControl.SdoWr(new FCP.SdoWrReq(req.NodeId, req.Index, req.SubIndex, req.Value, req.Timeout));  //"Braucht" sehr lange!
                                                            if (res.Error != 0)
                                                            {
                                                                PlcCommandsStop();
                                                                Caption = "Error Write PLC Commands Loop...";
                                                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", res.Error, req.NodeId, req.Index, req.SubIndex);
                                                                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                                            }
                                                        }
                                                        PlcCommandsRunWrLoop.Clear();
                                                    }
                                                    if (PlcCommandsRunWrLoop != null)
                                                    {
                                                        foreach (FCP.SdoWrReq req in PlcCommandsRunWrLoop)
                                                        {
                                                            FCP.SdoRes res = ConnControl.SdoWr(new FCP.SdoWrReq(req.NodeId, req.Index, req.SubIndex, req.Value, req.Timeout));  //"Braucht" sehr lange!
                                                            if (res.Error != 0)
                                                            {
                                                                PlcCommandsStop();
                                                                Caption = "Error Write PLC Commands Loop...";
                                                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", res.Error, req.NodeId, req.Index, req.SubIndex);
                                                                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                                            }
                                                        }
                                                        PlcCommandsRunWrLoop.Clear();
                                                    }
                                                    // Regler write errors are shown but stop nothing,
                                                    // and the list is still cleared after the loop.
                                                    if (ReglerCommandsWrLoop != null)
                                                    {
                                                        foreach (FCP.SdoWrReq req in ReglerCommandsWrLoop)
                                                        {
                                                            FCP.SdoRes res = ConnControl.SdoWr(new FCP.SdoWrReq(req.NodeId, req.Index, req.SubIndex, req.Value, req.Timeout));  //"Braucht" sehr lange!
                                                            if (res.Error != 0)
                                                            {
                                                                string supplementaly = "";
                                                                // Error -541 is the one code that gets the extra
                                                                // German hint, which says the parameter cannot be
                                                                // written while the output stage is switched on; for
                                                                // other codes the last field of the message stays
                                                                // empty.
                                                                if (res.Error == -541)
                                                                {
                                                                    supplementaly = "Der Parameter kann nicht beschrieben werden - Ursachen: \n";
                                                                    supplementaly += "1. Die Endstufe ist eingeschaltet -> Endstufe ausschalten!";
                                                                }

                                                                Caption = "Error Write Regler Commands Loop...";
                                                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, {4}", res.Error, req.NodeId, req.Index, req.SubIndex, supplementaly);
                                                                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                                            }
                                                        }
                                                        ReglerCommandsWrLoop.Clear();
                                                    }

                                                    if (ReglerCommandsRdLoop != null)
                                                    {
                                                        foreach (FCP.SdoRdReq req in ReglerCommandsRdLoop)
                                                        {
                                                            // Reads pass the request's SeqId along; a failed
                                                            // read only shows a message and changes nothing in
                                                            // P82.
                                                            FCP.SdoRes res = ConnControl.SdoRd(new FCP.SdoRdReq(req.NodeId, req.Index, req.SubIndex, req.Timeout, req.SeqId));  //"Braucht" sehr lange!
                                                            if (res.Error != 0)
                                                            {
                                                                Caption = "Error Read Regler Commands Loop...";
                                                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", res.Error, req.NodeId, req.Index, req.SubIndex);
                                                                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                                            }
                                                            else
                                                            {
                                                                foreach (C507 vc507 in P82)
                                                                {
                                                                    // Each element of P82 whose S4 equals the request's
                                                                    // index and whose S5 equals its subindex gets the
                                                                    // read value in S6; with no match the value is
                                                                    // dropped, and with several matches all of them get
                                                                    // it.
                                                                    if (req.Index == vc507.S4 && req.SubIndex == vc507.S5)
                                                                    {
                                                                        vc507.S6 = res.Value;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        ReglerCommandsRdLoop.Clear();
                                                    }
                                                    // MPU device write errors are shown but stop
                                                    // nothing, and the list is cleared afterwards.
                                                    if (MpuDevCommandsWrLoop != null)
                                                    {
                                                        foreach (FCP.SdoWrReq req in MpuDevCommandsWrLoop)
                                                        {
                                                            FCP.SdoRes res = ConnControl.SdoWr(new FCP.SdoWrReq(req.NodeId, req.Index, req.SubIndex, req.Value, req.Timeout));  //"Braucht" sehr lange!
                                                            if (res.Error != 0)
                                                            {
                                                                Caption = "Error Write MPU Dev Commands Loop...";
                                                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", res.Error, req.NodeId, req.Index, req.SubIndex);
                                                                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                                            }
                                                        }
                                                        MpuDevCommandsWrLoop.Clear();
                                                    }
                                                    //Nach Wiederanlauf von C513.exe muss u.a. Pj.CanMode-Parameter erneut von MCU gelesen werden.
                                                    ReadActualCollVarsC509(SelPjObj.CanModeObj.CanModeParVars.ColModeVarsC509);    //Read >> Clients.
                                                    if (SelPjObj.ProgModeObj.IsActive)
                                                        ReadActualCollVarsC509(SelPjObj.ProgModeObj.ProgModeIntVars.ColModeVarsC509);    //Read MPU - Clients. Read prog-flag from client.

                                                    // Tab index 1 reads the monitoring variables a
                                                    // second time on the same pass; every other index
                                                    // adds nothing.
                                                    switch (SelIndexTabControlMonitor)
                                                    {
                                                        case 1:
                                                            ReadActualCollVarsC509(SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509);
                                                            break;

                                                        default: break;
                                                    }
                                                }
                                                else        //if deviceState == Connecting
                                                {
                                                    // The value read did not return Connecting, so the
                                                    // device is marked for a new scan and reset;
                                                    // DeviceName gets devName, which is "" for a device
                                                    // scanned on an earlier tick and the vendor name if
                                                    // the scan ran on this one.
                                                    device.IsDeviceScanned = false;
                                                    device.DeviceName = devName;
                                                    device.DeviceHwVersion = "-";
                                                    device.DeviceDsaVersion = "-";
                                                    device.DeviceCanVersion = "-";
                                                    device.DeviceSpecialInfo = "-";
                                                    device.DeviceNumberAnalogInput = 0;
                                                    device.DeviceNumberDigitalInputs = 0;
                                                    device.DeviceNumberDigitalOutputs = 0;
                                                    device.DeviceImage = null;
                                                    device.DeviceDeviceInformation = null;
                                                    device.IsDeviceConnected = false;
                                                    device.IsDeviceEnabled = false;

                                                    // Before the program-mode display is reset to "not
                                                    // connected" and zeros, SelPjObj and ProgModeObj are
                                                    // checked for null.
                                                    if (SelPjObj != null && SelPjObj.ProgModeObj != null)
                                                    {
                                                        SelPjObj.ProgModeObj.ProgramVersion.VarName = "not connected";
                                                        SelPjObj.ProgModeObj.ProgramId.VarValue = 0;
                                                        SelPjObj.ProgModeObj.ProgramVersion.VarValue = 0;
                                                        SelPjObj.ProgModeObj.SettingsId.VarValue = 0;
                                                        SelPjObj.ProgModeObj.GeneratorVersion.VarValue = 0;

                                                        // MpuProgramChanged gets the current time rather
                                                        // than a device value, while the date and time texts
                                                        // are cleared.
                                                        SelPjObj.ProgModeObj.MpuProgramChanged = DateTime.Now;
                                                        SelPjObj.ProgModeObj.ProgramDateStamp.VarName = "";
                                                        SelPjObj.ProgModeObj.ProgramTimeStamp.VarName = "";
                                                        SelPjObj.ProgModeObj.MpuStateStep.VarValue = 0;
                                                        SelPjObj.ProgModeObj.BreakPointNumber.VarValue = 0;
                                                        SelPjObj.ProgModeObj.MpuInit.VarValue = 0;
                                                        SelPjObj.ProgModeObj.MpuHomed.VarValue = 0;
                                                    }


                                                }
                                            }
                                            else    //ConnectionState = Broken. D.h. es gibts kein Device mit gespecifizierte Id.
                                            {
                                                // This branch always follows a GetVendorInfo call on
                                                // this tick, since a device scanned earlier starts
                                                // as Connecting; DeviceName therefore takes the name
                                                // that call returned.
                                                device.IsDeviceScanned = false;
                                                device.DeviceName = devName;
                                                device.DeviceHwVersion = "-";
                                                device.DeviceDsaVersion = "-";
                                                device.DeviceCanVersion = "-";
                                                device.DeviceSpecialInfo = "-";
                                                device.DeviceNumberAnalogInput = 0;
                                                device.DeviceNumberDigitalInputs = 0;
                                                device.DeviceNumberDigitalOutputs = 0;
                                                device.DeviceImage = null;
                                                device.DeviceDeviceInformation = null;
                                                device.IsDeviceConnected = false;
                                                device.IsDeviceEnabled = false;

                                                if (SelPjObj != null && SelPjObj.ProgModeObj != null)
                                                {
                                                    SelPjObj.ProgModeObj.ProgramVersion.VarName = "not connected";
                                                    SelPjObj.ProgModeObj.ProgramId.VarValue = 0;
                                                    SelPjObj.ProgModeObj.ProgramVersion.VarValue = 0;
                                                    SelPjObj.ProgModeObj.SettingsId.VarValue = 0;
                                                    SelPjObj.ProgModeObj.GeneratorVersion.VarValue = 0;

                                                    SelPjObj.ProgModeObj.MpuProgramChanged = DateTime.Now;
                                                    SelPjObj.ProgModeObj.ProgramDateStamp.VarName = "";
                                                    SelPjObj.ProgModeObj.ProgramTimeStamp.VarName = "";
                                                    SelPjObj.ProgModeObj.MpuStateStep.VarValue = 0;
                                                    SelPjObj.ProgModeObj.BreakPointNumber.VarValue = 0;
                                                    SelPjObj.ProgModeObj.MpuInit.VarValue = 0;
                                                    SelPjObj.ProgModeObj.MpuHomed.VarValue = 0;

                                                }

                                                // Of all the branches in this handler that clear a
                                                // device, only this one stops the hand commands.
                                                HandCommandsStop();
                                            }
                                        }
                                        else        //Device is not activated in Neuron-Project.     (Device no Connected from ConnControl)
                                        {
                                            // Inactive devices are cleared on every tick, and
                                            // DeviceName is left as it is.
                                            device.IsDeviceScanned = false;
                                            device.DeviceHwVersion = "-";
                                            device.DeviceDsaVersion = "-";
                                            device.DeviceCanVersion = "-";
                                            device.DeviceSpecialInfo = "-";
                                            device.DeviceNumberAnalogInput = 0;
                                            device.DeviceNumberDigitalInputs = 0;
                                            device.DeviceNumberDigitalOutputs = 0;
                                            device.DeviceImage = null;
                                            device.DeviceDeviceInformation = null;
                                            device.IsDeviceConnected = false;
                                            device.IsDeviceEnabled = false;
                                        }
                                    }
                                }

                                
                                else        //IsProjectLoading = true;
                                {
                                    // During project loading only the I/O counts and the device
                                    // information are cleared; names, versions and IsDeviceScanned
                                    // stay, so a device scanned earlier goes straight to the value
                                    // read once loading ends.
                                    foreach (Device device in Devices)      
                                    {
                                        device.DeviceNumberAnalogInput = 0;
                                        device.DeviceNumberDigitalInputs = 0;
                                        device.DeviceNumberDigitalOutputs = 0;
                                        device.DeviceDeviceInformation = null;
                                    }
                                }       //End if (IsProjectLoading == false)
                            }
                        }
                        else     //ConnStatus ist nicht Okay aber wir sind online (connected).
                        {
                            // Reached when A reports Connected but ConnectionStatus is something
                            // else, such as ConnectedProgModeBlocked; clearing IsDeviceScanned on
                            // every device means all of them are scanned again once the status
                            // returns to Connected.
                            if (Devices != null)    //Falls es schon Geräte gibt, zu den Geräten gehen und abarbeiten.
                            {
                                foreach (Device device in Devices)      //nimm STRC
                                {
                                    //Mode != STRC; z.B. Mode = GAST
                                    {
                                        device.IsDeviceScanned = false;
                                        device.DeviceHwVersion = "-";
                                        device.DeviceDsaVersion = "-";
                                        device.DeviceCanVersion = "-";
                                        device.DeviceSpecialInfo = "-";
                                        device.DeviceNumberAnalogInput = 0;
                                        device.DeviceNumberDigitalInputs = 0;
                                        device.DeviceNumberDigitalOutputs = 0;
                                        device.DeviceImage = null;
                                        device.DeviceDeviceInformation = null;
                                        device.IsDeviceConnected = false;
                                        device.IsDeviceEnabled = false;
                                    }
                                }
                            }
                            //Nach Wiederanlauf von C513.exe muss u.a. Pj.CanMode-Parameter erneut von MCU gelesen werden.
                            MustReadActualInfoProgMode = true;
                        
                        }   //End if (ConnectionStatus == Connected)

                    }
                    catch (System.Exception exp)
                    {
                        // An exception from the status update, the device loop or a queue ends the
                        // pass here; later devices of this tick are skipped, and a queue whose
                        // loop was cut off keeps all its requests, including those already sent.
                        System.Windows.MessageBox.Show(exp.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        //Nach Wiederanlauf von C513.exe muss u.a. Pj.CanMode-Parameter erneut von MCU gelesen werden.
                        MustReadActualInfoProgMode = true;
                    }
                }
            }
            // Restarts the timer after every pass that stopped it, whether the pass finished
            // normally or through the catch.
            TimerReadActualValues.Start();             //3rd
        }
    }
}
