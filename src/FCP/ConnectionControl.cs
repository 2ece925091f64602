/*
 * Drives a bus connection held in one IConnection object, and probes the PC's serial ports for a
 * stick that answers "OK". Start builds a Connection_miCanStick_USB and marks ConnStatus
 * Connected. SdoRd and SdoWr then lock the instance and check that status. When needed they send
 * an sdo_timeout command through SendCmd, then pass a text request line to SendRequest. ScanBus
 * reads from every node address and ChangeBaudrate sends an init command. ConnObj, ConnStatus and
 * NeedNewTimeoutSdo are shared by these calls, so Start must succeed before any bus call, and
 * after Stop every SdoRd or SdoWr returns Error -1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using ProjectExplorer.LANRELIA;

namespace ProjectExplorer.FCP
{
    using System.Runtime.CompilerServices;
    using System.Threading;

    /// <summary>
    /// Failures are reported in two ways. Start, Stop and ChangeBaudrate show a message box when
    /// they catch an exception and return false, and GetPorts does the same unless the failure
    /// belongs to a single port. The SDO methods instead return an SdoRes whose Error is -1.
    /// </summary>
    public class ConnectionControl : Component
    {
    #region Variables

        /// <summary>
        /// Values of ConnStatus as C513 compares them: 0 none or stopped, 1 connected, 2 connected
        /// but blocked by a program download.
        /// </summary>
        public enum ConnectionStatus { Disconnected, Connected, ConnectedProgModeBlocked }

        // The error every failure result below carries.
        private int Error = -1;

    #endregion

        #region Properties

        /// <summary>
        /// Holds a ConnectionStatus value as an int and starts at 0 (Disconnected). SdoRd and SdoWr
        /// act only when it equals Connected, so a caller that sets it to ConnectedProgModeBlocked
        /// makes every SDO call return Error -1 without touching the bus.
        /// </summary>
        public int ConnStatus { get; set; }

        /// <summary>
        /// The one bus connection: Start replaces it and Stop closes and disposes it, but the
        /// reference stays set afterwards, so ConnStatus rather than a null check tells whether it
        /// is in use.
        /// </summary>
        private IConnection ConnObj { get; set; }

        private string MessageType = "";
        /// <summary>
        /// Caption and Message keep the text of the last error or info produced by the methods
        /// below; most of these are also shown in a message box.
        /// </summary>
        private string Caption = "";
        private string Message = "";

        /// <summary>
        /// True while the stick may hold an sdo_timeout other than the 200 ms default. It starts
        /// true so the first default request sends 200. A request with its own timeout sets it
        /// again, and a default request whose 200 ms command succeeds clears it, so a run of
        /// default requests skips the extra command.
        /// </summary>
        private bool NeedNewTimeoutSdo = true;

        #endregion

        #region Methods

        /// <summary>
        /// Leaves ConnObj null and ConnStatus 0 (Disconnected), so SDO calls fail with Error -1
        /// until Start succeeds.
        /// </summary>
        public ConnectionControl()
        {
        }

        /// <summary>
        /// Returns true with ConnStatus Connected, or shows the exception and returns false with
        /// ConnStatus Disconnected; on both paths MustReadActualInfoProgMode is set to true.
        /// </summary>
        public bool Start(string provider)
        {
            try
            {
                // A previous connection is closed, with a 100 ms pause, before the field is
                // replaced.
                if (ConnObj != null)
                {
                    ConnObj.Close(out string tmp);
                    Thread.Sleep(100);
                }

                // Network 1, device 1 and an empty address are passed along with the caller's
                // provider; an exception from the constructor skips the status change below and
                // lands in the catch.
                int nNetNum    = 1;
                int nDevNum    = 1;
                string sIpAddr = "";
                ConnObj        = new Connection_miCanStick_USB(nNetNum, nDevNum, sIpAddr, provider, null);

                ConnStatus = (int)ConnectionStatus.Connected;

                LANRELIA.C513.A.MustReadActualInfoProgMode = true;

                return true;
            }

            catch (Exception ex)
            {
                // GetCurrentMethod().Name yields "Start" here, so the caption reads "Error Start".
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);

                LANRELIA.C513.A.MustReadActualInfoProgMode = true;

                ConnStatus = (int)ConnectionStatus.Disconnected;
                return false;
            }
        }

        /// <summary>
        /// Closes and disposes the connection and sets ConnStatus to Disconnected; with no
        /// connection it still returns true.
        /// </summary>
        public bool Stop()
        {
            try
            {
                if (ConnObj != null)
                {
                    ConnObj.Close(out string tmp);
                    Thread.Sleep(100);

                    // Dispose follows Close and the 100 ms pause. ConnObj keeps pointing at the
                    // disposed object; the Disconnected status set next is what makes SdoRd, SdoWr
                    // and ChangeBaudrate refuse to use it.
                    ConnObj.Dispose();
                }

                ConnStatus = (int)ConnectionStatus.Disconnected;
                return true;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                // Even on failure the status becomes Disconnected, so SDO calls stop using the
                // connection.
                ConnStatus = (int)ConnectionStatus.Disconnected;
                return false;
            }
        }

        /// <summary>
        /// Function changes actual baudrate for reading devices on the BUS.
        /// </summary>
        public bool ChangeBaudrate(string baudrate)
        {
            try
            {
                // Checks run in this order, and each failing check returns false: no connection
                // gives an info box, a status other than Connected gives an error box, a null
                // baudrate only sets Caption and Message, and text of one character or less gives
                // an error box.
                if (ConnObj != null)
                {
                    if (ConnStatus == (int)ConnectionStatus.Connected)
                    {
                        if (baudrate != null)
                        {
                            if (baudrate.Length > 1)
                            {
                                string s    = "";
                                string sNew = "";

                                sNew = baudrate;

                                // For baudrate "500" the command is "[1] init 500", sent with
                                // sequence number 1 through SendCmd; any nonzero Error returns
                                // false without a message box.
                                s = "[1] init " + sNew;
                                SdoRes res = SendCmd(s);
                                if (res.Error == 0)
                                {
                                    // After a successful init the method waits 100 ms before
                                    // returning true.
                                    Thread.Sleep(100);
                                    s = "" + (char)27;
                                    if (res.Error == 0) return true;
                                    else return false;
                                }
                                else return false;
                            }
                            else
                            {
                                Caption = "Error ";
                                Message = "S.Lenght <= 1 !";
                                System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
                            }
                        }
                        else
                        {
                            Caption = "Error ";
                            Message = "S is null!";
                            return false;
                        }
                    }
                    else
                    {
                        Caption = "Error ";
                        Message = "Bus is not connected!";
                        System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                else
                {
                    Caption = "Info ";
                    Message = "There is no connected device!";
                    System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }

            catch
            {
                // An exception thrown by SendCmd ends here with a generic error box.
                Caption = "Error ";
                Message = "Error ";
                System.Windows.MessageBox.Show( Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Function scans devices on the BUS.
        /// </summary>
        internal bool ScanBus(out List<Device> nodeIds)
        {
            // Always returns true. The list holds one Device per node that answered, and is empty
            // when the bus is not Connected, because every SdoRd then returns Error -1.
            nodeIds = new List<Device>();

            int integer = 0;
            // One DeviceInformation with every number 0 and an empty string is built once, and
            // that same instance is given to every Device added below.
            DeviceInformation deviceInformation = new DeviceInformation(integer, integer, "", integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer, integer);

            // Node addresses 1 to 127 are read one after another, so a scan costs up to 127
            // request round trips. Each node gets one SdoRd built from 0x3020, 0 and 10, and only
            // an Error of 0 counts as a device present.
            for (int nodeId = 1; nodeId <= 127; nodeId++)
            {
                SdoRes res = SdoRd(new SdoRdReq(nodeId, 0x3020, 0, 10));
                if (res.Error == 0)
                {
                    // Only the node number comes from the bus; every other argument is a fixed
                    // empty or default value.
                    Device deviceInfo = new Device(nodeId, "", "", false, false, "", "", "", "", 0, 0, 0, null, deviceInformation, true, false);
                    nodeIds.Add(deviceInfo);
                }
            }

            return true;
        }

        /// <summary>
        /// Function scans serial com ports on the PC -> list is used for connection with miCAN-Stick.
        /// </summary>
        public bool GetPorts(int mode, out List<string> ports)
        {
            // Mode 0 returns true with ports null; any mode other than 1 leaves ports null as well.
            ports = null;

            try
            {
                if (mode == 0) { }
                else if (mode == 1)
                {
                    // In mode 1 the list is created before probing. If no port answers, the method
                    // returns true with an empty list; an exception outside the per-port probe
                    // returns false with ports null.
                    ports = new List<string>();
                    try
                    {
                        bool b = false;
                        string[] portNames = SerialPort.GetPortNames();
                        // Sorting by length and then by text puts COM2 before COM10: {COM10, COM3,
                        // COM2} becomes COM2, COM3, COM10, which sets both the probing order and
                        // the order of the result list.
                        var comPortNames = portNames.OrderBy(v => v.Length)
                                                .ThenBy(v => v);

                            string unsortedDebugComNames = "";
                            foreach (string str in comPortNames)
                            {
                                unsortedDebugComNames = unsortedDebugComNames + str + "\n";
                            }

                            Debug.WriteLine(String.Format("   --- DEBUG GetPorts[F800](): Available serial Com Port:\n{0}", unsortedDebugComNames));

                            // The pattern matches "OK" anywhere in a line and is case-sensitive,
                            // so "init OK" counts and "ok" does not.
                            Regex okRegex = new Regex("OK");

                            foreach (string p in comPortNames)
                        {
                            SerialPort sp = null;
                            try
                            {
                                // The 100 ms timeouts make each ReadLine or Write throw a
                                // TimeoutException instead of blocking when a port does not
                                // answer.
                                sp = new SerialPort()
                                {
                                    PortName = p,
                                    ReadTimeout = 100,
                                    WriteTimeout = 100,
                                };

                                // The handler only logs, and it is attached to each probed port.
                                sp.ErrorReceived += SerialPort_ErrorReceived;

                                try
                                {
                                    if(sp.IsOpen)
                                    {
                                        sp.Close();
                                        Thread.Sleep(100);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} - Com Port Closing Error: {1}",
                                                                  sp.PortName,
                                                                  ex.Message));
                                }

                                // Open throws when, for example, another program holds the port;
                                // the catch below logs it and moves on to the next port.
                                sp.Open();

                                Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} was open.", sp.PortName));

                                // Stale bytes in both directions are discarded, so the lines read
                                // below answer this probe.
                                sp.DiscardInBuffer();
                                sp.DiscardOutBuffer();

                                // The probe sends "init -1" and then a line holding the ESC
                                // character (27); a device that answers with a line containing
                                // "OK" is taken as the stick.
                                sp.Write("init -1\n");

                                Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): 1. Com Port: {0} w.Write():[{1}]", sp.PortName, "init -1"));

                                string s = "" + (char)27 + "\n";
                                sp.Write(s);

                                Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} w.Write():[{1}]", sp.PortName, "001B"));

                                string reply = "";
                                bool probeDone = false;
                                // Lines are read until one contains "OK", a read times out or a
                                // second has passed; a timeout yields an empty string, which ends
                                // the loop, and a port that ends it without "OK" is rejected.
                                Stopwatch probeTime = Stopwatch.StartNew();
                                while (!probeDone && probeTime.ElapsedMilliseconds < 1000)
                                {
                                    try
                                    {
                                        Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} w.ReadLine() execiting...",
                                                                      sp.PortName));

                                        // ReadLine returns the text up to the port's NewLine, "\n"
                                        // by default, without the newline itself.
                                        reply = sp.ReadLine();

                                        Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} 1.w.ReadLine() executed reply=[{1}]",
                                                                      sp.PortName,
                                                                      reply));
                                    }
                                    catch (Exception ex)
                                    {
                                        // A timeout or any other read error counts as an empty
                                        // reply, which ends the probe for this port.
                                        reply = "";
                                        Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} - Error4: {1}",
                                                                      sp.PortName,
                                                                      ex.Message));
                                    }

                                    if (reply != "")
                                    {
                                        Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} 1.executed reply=[{1}]", sp.PortName, reply));

                                        // A non-empty line without "OK" does not end the loop; the
                                        // next line is read, until the one-second limit.
                                        if (okRegex.IsMatch(reply))
                                        {
                                            b = true;
                                            probeDone = true;

                                            Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} add als miCan-Stick - Ok.", sp.PortName));
                                            // The port is added at most once, since probeDone
                                            // stops the loop after the first match.
                                            ports.Add(p);
                                        }
                                    }

                                    else
                                    {
                                        Debug.WriteLine(String.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} done reply=[{1}]", sp.PortName, reply));
                                        probeDone = true;
                                    }
                                }

                                Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Com Port: {0} was closed 1.", sp.PortName));
                                // An exception before this point skips to the next port without
                                // adding it; the catch below closes the port.
                                sp.Close();
                                sp = null;
                            }

                            catch (Exception ex)
                            {
                                Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Error3: {0}", ex.Message));
                                // sp is null here only when the constructor failed; otherwise the
                                // port is closed before the next one is probed.
                                sp?.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Error2: {0}", ex.Message));
                        System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        // A failure outside the per-port probe, such as one from GetPortNames,
                        // discards any ports found so far.
                        ports = null;
                        return false;
                    }
                }

                // Also reached when a mode 1 scan finishes, whether or not any port answered.
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("   --- DEBUG GetPorts[F800](): Error1: {0}", ex.Message));
                System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Runs on a SerialPort thread rather than the UI thread, and only writes the error type to
        /// the debug output.
        /// </summary>
        void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            Debug.WriteLine(String.Format("   --- DEBUG SerialPort_ErrorReceived(): SerialErrorReceivedEventArgs: {0}", e.ToString()));
        }

        /// <summary>
        /// Function sends SDO read request to BUS.
        /// </summary>
        public SdoRes SdoRd(SdoRdReq sdordrequest)  //portnumber,messId,index,subindexRd0,timeOut
        {
            // Locking this instance keeps each sdo_timeout command together with its request, and
            // keeps NeedNewTimeoutSdo consistent when SdoRd and SdoWr are called from several
            // threads.
            lock (this)
            {
                // The default result carries the request's SeqId with Error -1, and is returned
                // unchanged when the status is anything but Connected.
                SdoRes res = new SdoRes(sdordrequest.SeqId, -1, 0, DateTime.Now, 0);

                if (ConnStatus == (int)ConnectionStatus.Connected)
                {
                    res = SdoRdRequest(sdordrequest);
                }

                return res;
            }
        }

        /// <summary>
        /// Function sends SDO write request to BUS.
        /// </summary>
        public SdoRes SdoWr(SdoWrReq sdowrrequest)  //portnumber,messId,index,subindex,timeOut,valueWr
        {
            lock (this)
            {
                // Same pattern as SdoRd.
                SdoRes res = new SdoRes(sdowrrequest.SeqId, -1, 0, DateTime.Now, 0);

                if (ConnStatus == (int)ConnectionStatus.Connected)
                {
                    res = SdoWrRequest(sdowrrequest);
                }
                return res;

            }
        }

        /// <summary>
        /// Function sends SDO read request.
        /// </summary>
        private SdoRes SdoRdRequest(SdoRdReq sdordrequest)  //portnumber,messId,index,subindexRd0,timeOut
        {
            string s = "";
            SdoRes res = new SdoRes(sdordrequest.SeqId, -1, 0, DateTime.Now, 0);
            string nformat = "i32";
            // The index is written as four lowercase hex digits: 0x1A gives "0x001a", and 0x3020
            // gives "0x3020".
            string sindex = string.Format("0x{0:x4}", sdordrequest.Index);
            try
            {
                try
                {
                    // A Timeout of 65535 means the default, and 200 ms is then used for the
                    // request. Any other value is sent as an sdo_timeout command before every such
                    // request and sets NeedNewTimeoutSdo, so the next default request restores 200
                    // first.
                    if (sdordrequest.Timeout != 65535)
                    {
                        s = "[" + sdordrequest.SeqId.ToString() + "] set sdo_timeout " + sdordrequest.Timeout.ToString();
                        res = SendCmd(s);
                        if (res.Error == 0)
                        {
                            NeedNewTimeoutSdo = true;
                        }
                        else
                        {
                            // If the timeout command fails, the read stops before the request is
                            // sent; the result keeps the SeqId with Error -1.
                            res = new SdoRes(sdordrequest.SeqId, Error, 0, DateTime.Now, 0);
                            return res;
                        }
                    }
                    else if (NeedNewTimeoutSdo)
                    {
                        // On the default path the 200 ms command is sent only while
                        // NeedNewTimeoutSdo is set, and clears the flag once accepted; otherwise
                        // the stick is taken to hold 200 already.
                        s = "[" + sdordrequest.SeqId.ToString() + "] set sdo_timeout " + "200";
                        res = SendCmd(s);
                        if (res.Error == 0)
                        {
                            NeedNewTimeoutSdo = false;
                        }
                        else
                        {
                            res = new SdoRes(sdordrequest.SeqId, Error, 0, DateTime.Now, 0);
                            return res;
                        }
                    }
                }

                catch (Exception write_err)
                {
                    res = new SdoRes(sdordrequest.SeqId, Error, 0, DateTime.Now, 0);
                    return res;
                }

                try
                {
                    // Traced for SeqId 5, NodeId 3, Index 0x1018, SubIndex 1, Timeout 65535 and
                    // the flag set: "[5] set sdo_timeout 200" is sent first. Then "[5] 1 3 r
                    // 0x1018 1 i32" goes to SendRequest with 200 ms for writing and for reading.
                    int subindexRd = 1;
                    // Request line format: "[seq] 1 <node> r <index> <subindex> i32"; values are
                    // always exchanged as 32-bit integers.
                    s = "[" + sdordrequest.SeqId.ToString() + "] " + subindexRd.ToString() + " " + sdordrequest.NodeId.ToString() + " r " + sindex + " " + sdordrequest.SubIndex.ToString() + " " + nformat;

                    if (sdordrequest.Timeout == 65535)
                    {
                        res = SendRequest(s, 200, 200, sdordrequest.SeqId);
                    }
                    else
                    {
                        res = SendRequest(s, sdordrequest.Timeout, sdordrequest.Timeout, sdordrequest.SeqId);
                    }
                }
                catch (Exception read_err)
                {
                    // An exception from SendRequest, such as one thrown by the connection object,
                    // becomes Error -1 with the request's SeqId.
                    res = new SdoRes(sdordrequest.SeqId, Error, 0, DateTime.Now, 0);
                    return res;
                }

                return res;

            }
            catch (Exception ex)
            {
                // This outer handler returns SeqId 0 rather than the request's SeqId, unlike the
                // failures above.
                res = new SdoRes(0, -1, 0, DateTime.Now, 0);
                return res;
            }
        }

        /// <summary>
        /// Function sends SDO write request.
        /// </summary>
        private SdoRes SdoWrRequest(SdoWrReq sdowrrequest)    //portnumber,messId,index,subindex,timeOut,valueWr
        {
            string s = "";
            SdoRes res = new SdoRes(sdowrrequest.SeqId, -1, 0, DateTime.Now, 0);
            string nformat = "i32";
            string sindex = string.Format("0x{0:x4}", sdowrrequest.Index);
            try
            {
                try
                {
                    // A timeout of 65535 selects the 200 ms default, the same rule as reads.
                    if (sdowrrequest.Timeout != 65535)
                    {
                        s = "[" + sdowrrequest.SeqId.ToString() + "] set sdo_timeout " + sdowrrequest.Timeout.ToString();
                        res = SendCmd(s);
                        if (res.Error == 0)
                        {
                            NeedNewTimeoutSdo = true;
                        }
                        else
                        {
                            res = new SdoRes(sdowrrequest.SeqId, Error, 0, DateTime.Now, 0);
                            return res;
                        }
                    }
                    else if (NeedNewTimeoutSdo)
                    {
                        s = "[" + sdowrrequest.SeqId.ToString() + "] set sdo_timeout " + "200";
                        res = SendCmd(s);
                        if (res.Error == 0)
                        {
                            NeedNewTimeoutSdo = false;
                        }
                        else
                        {
                            res = new SdoRes(sdowrrequest.SeqId, Error, 0, DateTime.Now, 0);
                            return res;
                        }
                    }
                }

                catch (Exception write_err)
                {
                    res = new SdoRes(sdowrrequest.SeqId, Error, 0, DateTime.Now, 0);
                    return res;
                }

                try
                {
                    // Traced for SeqId 7, NodeId 2, Index 0x2000, SubIndex 3, Value 42 and a
                    // default timeout: "[7] 1 2 w 0x2000 3 i32 42" is sent with 200 ms limits. The
                    // value goes out through its ToString, so its text form is what the stick
                    // receives.
                    int subindexRd = 1;
                    // The value to write is appended after the i32 format as the last token.
                    s = "[" + sdowrrequest.SeqId.ToString() + "] " + subindexRd.ToString() + " " + sdowrrequest.NodeId.ToString() + " w " + sindex + " " + sdowrrequest.SubIndex.ToString() + " " + nformat + " " + sdowrrequest.Value.ToString();

                    if (sdowrrequest.Timeout == 65535)
                    {
                        res = SendRequest(s, 200, 200, sdowrrequest.SeqId);
                    }
                    else
                    {
                        res = SendRequest(s, sdowrrequest.Timeout, sdowrrequest.Timeout, sdowrrequest.SeqId);
                    }
                }
                catch (Exception read_err)
                {
                    res = new SdoRes(sdowrrequest.SeqId, Error, 0, DateTime.Now, 0);

                    return res;
                }

                return res;

            }

            catch (Exception ex)
            {

                // As in reads, this outer failure carries SeqId 0.
                res = new SdoRes(0, -1, 0, DateTime.Now, 0);
                return res;
            }
        }

        /// <summary>
        /// Function for sending reqeust to the BUS.
        /// </summary>
        private SdoRes SendRequest(string command, int timeOutWrite, int timeOutRead, int seqId)
        {
            // Passes the line and both limits straight to the connection. Callers reach this only
            // while ConnStatus is Connected, which Start sets after ConnObj is assigned, and any
            // exception propagates to the caller's catch.
            SdoRes res = ConnObj.RequestSdo(command, timeOutWrite, timeOutRead, seqId);

            return res;

        }

        /// <summary>
        /// Function sends command to BUS.
        /// </summary>
        private SdoRes SendCmd(string s)
        {
            // Used for the sdo_timeout and init commands. It has no handler of its own, so
            // ChangeBaudrate and the SDO methods catch what it throws.
            SdoRes res = ConnObj.RequestCmd(s);
            return res;

        }

        /// <summary>
        /// Function sends PDO write request to BUS.
        /// </summary>
        public bool PdoWr(string pdoString)
        {
            // Unlike SdoRd and SdoWr, this neither takes the lock nor checks ConnStatus. With
            // ConnObj null the call throws a NullReferenceException to the caller, so Start must
            // have succeeded first.
            return ConnObj.RequestPdoWr(pdoString);
        }

        #endregion

    }
}
