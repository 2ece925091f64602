/*
 * Exchanges text lines with a device on a serial port and turns its replies into result objects.
 * Each request method takes the instance lock and writes one command line. Apart from the PDO
 * write, it then reads lines and hands each to AnalyseCanMessage, which sorts it by keyword into
 * an SdoRes (OK, Error: or a bare number) or a PdoRes (MSG). Reading goes on until an SDO-type
 * line arrives, and in RequestSdo it must also carry the wanted sequence id. AnalyseCanMessage
 * also updates the shared Counter, Error and Response properties and stamps every line from
 * TimestampStart plus a stopwatch. The constructor opens the port, so it must succeed before any
 * request; Close and Dispose release it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;

namespace ProjectExplorer.FCP
{
    /// <summary>
    /// Event argument that carries one LogPrintItem in its Info property, set by the constructor.
    /// </summary>
    public class InfoMessageEventArgs : EventArgs
    {

        public LogPrintItem Info
        {
            get;
            set;
        }

        public InfoMessageEventArgs(LogPrintItem infoMessage)
        {
            Info = infoMessage;
        }
    }
}
namespace ProjectExplorer.FCP
{
	/// <summary>
	/// Holds one PDO line parsed by its constructor: the identifier goes in CobId and the payload
	/// bytes in Data, while the sequence id, error code, timestamp and counter are passed in by
	/// AnalyseCanMessage.
	/// </summary>
	public class PdoRes
	{
		private int pdoseqid;
		private int pdoerror;
		private int cobid;
		private byte[] data;
		private DateTime cantimestamp;
		private long cancounter;

		public int SeqId
		{
			get
			{
				return pdoseqid;
			}
		}

		public int Error
		{
			get
			{
				return pdoerror;
			}
		}

		public int CobId
		{
			get
			{
				return cobid;
			}
		}

		/// <summary>
		/// Byte count of Data; 0 when the frame had no payload, since the constructor leaves Data
		/// null for a zero length.
		/// </summary>
		public byte Length
		{
			get
			{
				if (Data != null)
					return Convert.ToByte(Data.Length);
				else
					return 0;
			}
		}

		public byte[] Data
		{
			get
			{
				return data;
			}
		}

		public DateTime TimeStamp
		{
			get
			{
				return cantimestamp;
			}
		}

		public long Counter
		{
			get
			{
				return cancounter;
			}
		}

		/// <summary>
		/// Expects space-separated tokens: a keyword, the identifier, a decimal byte count, then
		/// one token per byte. Example: 'MSG 0x0181 2 0x01 0xFF' gives CobId 0x181 = 385, Length 2
		/// and Data {1, 255}.
		/// </summary>
		public PdoRes(int pdoseqId, int pdoError, string pdoMessage, DateTime canTimestamp, long canCounter)
		{

			pdoseqid = pdoseqId;
			pdoerror = pdoError;
			cantimestamp = canTimestamp;
			cancounter = canCounter;

			// Lines of 57 characters or more are rejected before any parsing, so the caller gets
			// an ArgumentOutOfRangeException and no object.
			if (pdoMessage.Length < 57)
			{
				string[] sarr = pdoMessage.Split(new String[] { " " }, StringSplitOptions.RemoveEmptyEntries);
				// At least three tokens are needed for the keyword, identifier and byte count, and
				// fewer throws. Payload tokens are indexed directly, so a count larger than the
				// tokens present throws IndexOutOfRangeException.
				if (sarr.Length > 2)
				{

					// The first two characters of the identifier token are dropped before the hex
					// parse, because NumberStyles.HexNumber accepts no prefix; leading zeros are
					// then trimmed.
					string id = sarr[1].Remove(0, 2);
					id = id.TrimStart(new char[] { '0' });

					cobid = Int32.Parse(id, System.Globalization.NumberStyles.HexNumber);
					// The byte count is decimal, unlike the identifier and payload tokens, which
					// are parsed as hex.
					int sllength = Int32.Parse(sarr[2]);
					if (sllength != 0)
					{
						data = new byte[sllength];
						int i = 0;
						for (int s = 3; s < data.Length + 3; s++)
						{
							id = sarr[s].Remove(0, 2);

							// A token of '00' is kept as '0' because trimming zeros would leave an
							// empty string, which Int32.Parse rejects; values above 255 make
							// Convert.ToByte throw OverflowException.
							if (id == "00")
								id = "0";
							else
								id = id.TrimStart(new char[] { '0' });

							data[i] = Convert.ToByte(Int32.Parse(id, System.Globalization.NumberStyles.HexNumber));
							i++;

						}
					}
					else
					{
						data = null;
					}
				}
				else
				{
					throw new ArgumentOutOfRangeException("Length", "Pdo-Message is too short.");
				}



			}
			else
			{
				throw new ArgumentOutOfRangeException("Length", "Pdo-Message is too long.");
			}
		}
	}

}
namespace ProjectExplorer.FCP
{
	/// <summary>
	/// Result of one SDO-type reply. SeqId comes from the bracketed prefix of the line. Error is 0
	/// for success, the number after 'Error:', or -1 when a reply or request fails. Value is the
	/// number of a bare value reply, else 0.
	/// </summary>
	public class SdoRes
	{
		private int _seqid;
		private int _error;
		private long _value;
		private DateTime _timestamp;
		private long _counter;

		public int SeqId
		{
			get
			{
				return _seqid;
			}
		}

		public int Error
		{
			get
			{
				return _error;
			}
		}

		public long Value
		{
			get
			{
				return _value;
			}
		}

		public DateTime TimeStamp
		{
			get
			{
				return _timestamp;
			}
		}

		public long Counter
		{
			get
			{
				return _counter;
			}
		}

		public SdoRes(int seqId, int error, long value, DateTime timeStamp, long counter)
		{
			_seqid = seqId;
			_error = error;
			_value = value;
			_timestamp = timeStamp;
			_counter = counter;
		}

	}
}
namespace ProjectExplorer.FCP
{
    /// <summary>
    /// Parameters of an SDO read; when no sequence id is given, SeqId defaults to Index, and when
    /// no timeout is given, Timeout defaults to 65535.
    /// </summary>
    public class SdoRdReq
    {
        public int SeqId
        {
            get;
            set;
        }

        public int NodeId
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        public short SubIndex
        {
            get;
            set;
        }

        public int Timeout
        {
            get;
            set;
        }


        public SdoRdReq(int nodeId, int index, short subIndex)
        {
            NodeId = nodeId;
            Index = index;
            SubIndex = subIndex;
            Timeout = 65535;
            SeqId = index;

        }

        public SdoRdReq(int nodeId, int index, short subIndex, int timeout)
        {
            NodeId = nodeId;
            Index = index;
            SubIndex = subIndex;
            Timeout = timeout;
            SeqId = index;
        }

        public SdoRdReq(int nodeId, int index, short subIndex, int timeout, int seqId)
        {
            NodeId = nodeId;
            Index = index;
            SubIndex = subIndex;
            Timeout = timeout;
            SeqId = seqId;
        }

    }
}
namespace ProjectExplorer.FCP
{
	/// <summary>
	/// Parameters of an SDO write with the same defaults as SdoRdReq: SeqId falls back to Index and
	/// Timeout to 65535.
	/// </summary>
	public class SdoWrReq
	{
		public int SeqId
		{
			get;
			set;
		}


		public int NodeId
		{
			get;
			set;
		}


		public int Index
		{
			get;
			set;
		}


		public short SubIndex
		{
			get;
			set;
		}


		public long Value
		{
			get;
			set;
		}


		public int Timeout
		{
			get;
			set;
		}


		public SdoWrReq(int nodeId, int index, short subIndex, long value)
		{
			NodeId = nodeId;
			Index = index;
			SubIndex = subIndex;
			Value = value;
			Timeout = 65535;
			SeqId = index;
		}


		public SdoWrReq(int nodeId, int index, short subIndex, long value, int timeout)
		{
			NodeId = nodeId;
			Index = index;
			SubIndex = subIndex;
			Value = value;
			Timeout = timeout;
			SeqId = index;
		}


		public SdoWrReq(int nodeId, int index, short subIndex, long value, int timeout, int seqId)
		{
			NodeId = nodeId;
			Index = index;
			SubIndex = subIndex;
			Value = value;
			Timeout = timeout;
			SeqId = seqId;
		}
	}

}
namespace ProjectExplorer.FCP
{
    using System;
    using System.IO.Ports;
    using System.Threading;
    using System.Diagnostics;

    public class Connection_miCanStick_USB : IConnection, IDisposable
    {

        /// <summary>
        /// The port used by every request; Close disposes it but leaves the reference set, so later
        /// requests find IsOpen false rather than null.
        /// </summary>
        private SerialPort serialPort { get; set; }

        /// <summary>
        /// Runs from construction; its Elapsed time added to TimestampStart gives the timestamp of
        /// each analysed line.
        /// </summary>
        private Stopwatch StopwatchTimeelapsed;

        private string MessageType = "";
        private string Caption = "";
        /// <summary>
        /// Text of the last request failure, set by the request methods alongside their debug
        /// output.
        /// </summary>
        private string Message = "";

#pragma warning disable IDE0060 // Nicht verwendete Parameter entfernen
        /// <summary>
        /// The port is opened here with the SerialPort defaults apart from its name, so a missing
        /// or busy port makes the constructor throw and no instance is created.
        /// </summary>
        public Connection_miCanStick_USB(int netId, int deviceid, string name, string portname, object[] information)
#pragma warning restore IDE0060 // Nicht verwendete Parameter entfernen
        {
            Name = name;
            Error = 0;
            Status = EnumConnStatus.Disconnected;
            StopwatchTimeelapsed = new Stopwatch();
            // The stopwatch starts right after TimestampStart is taken, so start time plus Elapsed
            // follows wall-clock time without further DateTime.Now calls.
            TimestampStart = DateTime.Now;
            StopwatchTimeelapsed.Start();

            serialPort = new SerialPort(portname);
            serialPort.Open();

        }

        #region IConnection Members
        public EnumConnStatus Status { get; set; }

        public string Name { get; set; }

        public int Error { get; set; }

        public DateTime TimestampStart { get; set; }

        /// <summary>
        /// Number of lines passed to AnalyseCanMessage since construction or the last Close, which
        /// resets it to 0.
        /// </summary>
        public long Counter { get; set; }

        /// <summary>
        /// Last PDO line text without its bracketed prefix, as stored by AnalyseCanMessage.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        /// Closes and disposes the port and leaves Status Disconnected on both paths; on an
        /// exception it shows a message box, puts the exception text in response, sets Error to -1
        /// and returns false.
        /// </summary>
        public bool Close(out string response)
        {
            Error = 0;

            Counter = 0;
            try
            {
                if (serialPort != null)
                {
                    if (serialPort.IsOpen)
                    {
                        serialPort.Close();
                    }
                    serialPort.Dispose();
                }
                response = string.Format("{0} is closed.", Name);
                Error = 0;
                Status = EnumConnStatus.Disconnected;
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error Close()", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                response = ex.Message;
                Error = -1;
                Status = EnumConnStatus.Disconnected;
                return false;
            }
        }

        public SdoRes RequestCmd(string cmdRequest)
        {
            // The instance lock keeps request methods from interleaving writes and reads on the
            // shared port, since each reads the lines that follow its own write.
            lock (this)
            {
                int seqid = 0;
                int error = 0;
                long value = 0;
                string response = "";
                EnumCanMessageType messageType = EnumCanMessageType.SdoType;
                object canMessage = null;
                int id = 0;

                DateTime timestamp = DateTime.Now;
                long counter = 0;


                try
                {
                    if (serialPort != null)
                    {
                        if (serialPort.IsOpen)
                        {
                            // Fixed 100 ms timeouts: if no line arrives in time, ReadLine throws
                            // TimeoutException, which is caught below and gives error -1.
                            serialPort.ReadTimeout = 100;
                            serialPort.WriteTimeout = 100;

                            serialPort.WriteLine(cmdRequest + "\n");

                            bool resp = false;

                            // Lines are read until one classifies as SDO type; PDO lines arriving
                            // in between are parsed and dropped. Any SDO-type line ends the loop,
                            // whatever its sequence id.
                            while (!resp)
                            {

                                response = serialPort.ReadLine();
                                timestamp = DateTime.Now;

                                AnalyseCanMessage(response, timestamp, out messageType, out canMessage, out id);

                                if (messageType == EnumCanMessageType.SdoType)
                                {
                                    seqid = ((SdoRes)canMessage).SeqId;
                                    error = ((SdoRes)canMessage).Error;
                                    value = ((SdoRes)canMessage).Value;
                                    timestamp = ((SdoRes)canMessage).TimeStamp;
                                    counter = ((SdoRes)canMessage).Counter;
                                    resp = true;
                                }

                            }

                        }
                        else
                        {
                            error = -1;
                            Message = string.Format("{0} is open.", Name);
                            Debug.WriteLine(string.Format("   --- DEBUG RequestCmd(): Error {0}, {1}", error.ToString(), Message));
                        }

                    }
                    else
                    {
                        error = -1;
                        Message = string.Format("{0} is not connected.", Name);
                        Debug.WriteLine(string.Format("   --- DEBUG RequestCmd(): Error {0}, {1}", error.ToString(), Message));
                    }
                }
                catch (Exception ex)
                {
                    error = -1;
                    Message = ex.Message;
                    Debug.WriteLine(string.Format("   --- DEBUG RequestCmd(): Error {0}, {1}", error.ToString(), Message));
                }
                // Every failure path returns the zero defaults above with error -1, so callers
                // check Error instead of catching exceptions.
                SdoRes res = new SdoRes(seqid, error, value, timestamp, counter);
                return res;
            }
        }


        /// <summary>
        /// Works like RequestCmd, but with caller-chosen timeouts, each widened by 1000 ms, and it
        /// accepts only an SDO reply whose SeqId equals seqID. Example: seqID 5 ends on '[5] OK',
        /// while an unbracketed 'OK' has SeqId 0 and is skipped, so reading goes on until a match
        /// or a read timeout.
        /// </summary>
        public SdoRes RequestSdo(string cmdRequest, int readWriteTimeoutMilliSecond, int readTimeoutMilliSecond, int seqID)
        {
            lock (this)
            {
                int seqid = 0;
                int error = 0;
                long value = 0;
                string response = "";
                EnumCanMessageType messageType = EnumCanMessageType.SdoType;
                object canMessage = null;
                int id = 0;

                DateTime timestamp = DateTime.Now;
                long counter = 0;


                try
                {
                    if (serialPort != null)
                    {
                        if (serialPort.IsOpen)
                        {

                            serialPort.ReadTimeout = readTimeoutMilliSecond + 1000;
                            serialPort.WriteTimeout = readWriteTimeoutMilliSecond + 1000;

                            serialPort.WriteLine(cmdRequest + "\n");


                            bool resp = false;
                            while (!resp)
                            {
                                response = serialPort.ReadLine();
                                timestamp = DateTime.Now;

                                AnalyseCanMessage(response, timestamp, out messageType, out canMessage, out id);
                                if (messageType == EnumCanMessageType.SdoType && ((SdoRes)canMessage).SeqId == seqID)
                                {
                                    seqid = ((SdoRes)canMessage).SeqId;
                                    error = ((SdoRes)canMessage).Error;
                                    value = ((SdoRes)canMessage).Value;
                                    timestamp = ((SdoRes)canMessage).TimeStamp;
                                    counter = ((SdoRes)canMessage).Counter;
                                    resp = true;
                                }

                            }

                        }
                        else
                        {
                            error = -1;
                            Message = string.Format("{0} is open.", Name);
                            Debug.WriteLine(string.Format("   --- DEBUG RequestSdo(): Error {0}, {1}", error.ToString(), Message));
                        }

                    }
                    else
                    {
                        error = -1;
                        Message = string.Format("{0} is not connected.", Name);
                        Debug.WriteLine(string.Format("   --- DEBUG RequestSdo(): Error {0}, {1}", error.ToString(), Message));
                    }
                }
                catch (Exception ex)
                {
                    error = -1;
                    Message = ex.Message;
                    Debug.WriteLine(string.Format("   --- DEBUG RequestSdo(): Error {0}, {1}", error.ToString(), Message));
                }
                SdoRes res = new SdoRes(seqid, error, value, timestamp, counter);
                return res;
            }
        }

        /// <summary>
        /// Writes one line without reading a reply, so any lines the device sends back are left for
        /// a later read loop. Returns true once the write completes, and false when the port is
        /// missing or closed or the write throws.
        /// </summary>
        public bool RequestPdoWr(string pdoString)
        {
            lock (this)
            {
                try
                {
                    if (serialPort != null)
                    {
                        if (serialPort.IsOpen)
                        {
                            serialPort.ReadTimeout = 1000;
                            serialPort.WriteTimeout = 1000;

                            serialPort.WriteLine(pdoString + "\n");
                        }
                        else
                        {
                            int error = -1;
                            Message = string.Format("{0} is open.", Name);
                            Debug.WriteLine(string.Format("   --- DEBUG RequestSdo(): Error {0}, {1}", error.ToString(), Message));
                            return false;
                        }

                    }
                    else
                    {
                        int error = -1;
                        Message = string.Format("{0} is not connected.", Name);
                        Debug.WriteLine(string.Format("   --- DEBUG RequestSdo(): Error {0}, {1}", error.ToString(), Message));
                        return false;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    int error = -1;
                    Message = ex.Message;
                    Debug.WriteLine(string.Format("   --- DEBUG RequestSdo(): Error {0}, {1}", error.ToString(), Message));
                    return false;
                }
            }
        }

        /// <summary>
        /// Classifies one line read from the port and builds its result in o; if parsing throws, it
        /// returns false with o null and Error -1. A bracketed first token such as '[5]' becomes
        /// both the SdoRes sequence id and the PdoRes id, and the keyword is the token after it.
        /// </summary>
        public bool AnalyseCanMessage(string canMessage, DateTime canTimestamp, out EnumCanMessageType type, out object o, out int id)
        {
            string[] dataArray = new string[] { };
            string firstToken = "";
            string keyword = "";
            string valueToken = "";
            int _id = 0;
            int error = 0;
            type = EnumCanMessageType.PdoType;
            o = null;
            id = 0;

            // Replaces the passed-in time, so every result is stamped from the stopwatch rather
            // than from the caller's DateTime.Now.
            TimeSpan ts = StopwatchTimeelapsed.Elapsed;
            canTimestamp = TimestampStart.Add(ts);

            try
            {
                // Counter grows for every line analysed, including lines that then fail to parse,
                // and its value is copied into the result object.
                Counter = Counter + 1;
            }
            catch
            {
                Counter = 0;
            }
            bool id_global;
            char[] charArraySpace = new char[] { ' ' };
            char[] charArrayEnter = new char[] { '\r' };


            try
            {
                dataArray = canMessage.Split(charArraySpace);

                firstToken = dataArray[0];
                // id_global records whether the line began with a bracketed number, which shifts
                // the index of every later token by one.
                if (firstToken.StartsWith("[") & firstToken.EndsWith("]"))
                {
                    keyword = dataArray[1];
                    error = Convert.ToInt32(firstToken.Substring(1, firstToken.IndexOf("]") - 1));
                    _id = Convert.ToInt32(firstToken.Substring(1, firstToken.IndexOf("]") - 1));
                    id_global = true;
                }
                else
                {
                    keyword = dataArray[0];
                    error = 0;
                    _id = 0;
                    id_global = false;
                }

                if (keyword.StartsWith("OK"))
                {
                    type = EnumCanMessageType.SdoType;

                    // ReadLine strips only the port's NewLine, so a trailing '\r' is expected, and
                    // splitting on it must give the text and one empty string. Example: 'OK\r'
                    // gives {'OK', ''} and passes. A token without '\r' has no second element, so
                    // dataArray[1] throws and the outer catch returns false.
                    dataArray = keyword.Split(charArrayEnter);
                    if (dataArray.Length > 2 || dataArray[1] != "")
                    {
                        Debug.Write(string.Format("   --- ERROR {0} AnalyseCanMessage(OK): {1}", Name, "Error - wrong length!"));
                        Error = -1;
                        id = Error;
                        o = new SdoRes(error, Error, 0, canTimestamp, Counter);
                    }
                    else
                    {
                        Error = 0;
                        id = Error;
                        o = new SdoRes(error, Error, 0, canTimestamp, Counter);
                    }
                }
                else
                {
                    // For '[5] Error: 17\r' the value token is '17\r', giving an SdoRes with SeqId
                    // 5 and Error 17; the code must be a separate token after 'Error:'.
                    if (keyword.StartsWith("Error:"))
                    {
                        type = EnumCanMessageType.SdoType;

                        if (id_global == true)
                        {
                            valueToken = dataArray[2];
                        }
                        else
                        {
                            valueToken = dataArray[1];
                        }
                        dataArray = valueToken.Split(charArrayEnter);
                        if (dataArray.Length > 2 || dataArray[1] != "")
                        {
                            Debug.Write(string.Format("   --- ERROR {0} AnalyseCanMessage(Error:): {1}", Name, "Error - wrong length!"));
                            Error = -1;
                            id = Error;
                            o = new SdoRes(error, Error, 0, canTimestamp, Counter);
                        }
                        else
                        {
                            Error = Convert.ToInt32(dataArray[0]);
                            id = Error;
                            o = new SdoRes(error, Error, 0, canTimestamp, Counter);
                        }

                    }
                    else
                    {
                        if (keyword.StartsWith("MSG"))
                        {
                            type = EnumCanMessageType.PdoType;

                            if (id_global == true)
                            {
                                valueToken = dataArray[2];
                            }
                            else
                            {
                                valueToken = dataArray[1];
                            }
                            // Splits the whole line, not valueToken, because the full text is handed to
                            // PdoRes.
                            dataArray = canMessage.Split(charArrayEnter);
                            if (dataArray.Length > 2 || dataArray[1] != "")
                            {
                                Debug.Write(string.Format("   --- ERROR {0} AnalyseCanMessage(MSG:): {1}", Name, "Error - wrong length!"));
                                Error = -1;
                                id = Error;
                                o = null;
                            }
                            else
                            {
                                Error = 0;

                                // The whole line minus its bracketed prefix (everything up to the
                                // first space) goes into Response and PdoRes, so PdoRes sees the
                                // keyword first; the PdoRes id is the bracketed number, or 0
                                // without one.
                                string _response = dataArray[0];
                                if (id_global == true)
                                {
                                    int index = _response.IndexOf(" ", 0);
                                    _response = _response.Remove(0, index + 1);
                                }

                                Response = _response;
                                id = Error;
                                // A PdoRes constructor exception, such as for a line of 57 or more
                                // characters, reaches the outer catch and makes this call return
                                // false.
                                o = new PdoRes(_id, id, Response, canTimestamp, Counter);
                            }
                        }
                        else
                        {
                            // Any other keyword is read as a bare numeric reply. Example: '[5]
                            // 1234\r' gives SdoRes SeqId 5, Error 0, Value 1234; non-numeric text
                            // or a number outside the int range makes Convert.ToInt32 throw into
                            // the outer catch.
                            type = EnumCanMessageType.SdoType;

                            if (id_global == true)
                            {
                                valueToken = dataArray[1];
                            }
                            else
                            {
                                valueToken = dataArray[0];
                            }
                            dataArray = valueToken.Split(charArrayEnter);
                            if (dataArray.Length > 2 || dataArray[1] != "")
                            {
                                Debug.Write(string.Format("   --- ERROR {0} AnalyseCanMessage(Request SdoRd): {1}", Name, "Error - wrong length!"));
                                Error = -1;
                                id = Error;
                                o = new SdoRes(error, Error, 0, canTimestamp, Counter);
                            }
                            else
                            {
                                Error = 0;
                                id = Error;
                                o = new SdoRes(error, Error, Convert.ToInt32(dataArray[0]), canTimestamp, Counter);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("   --- {0} ERROR AnalyseCanMessage(): {1} ", Name, ex.Message));
                Error = -1;
                id = Error;
                o = null;
                return false;
            }

        }

        /// <summary>
        /// Runs Close whenever the port reference is set, which holds once the constructor has
        /// succeeded, so a close failure still shows its message box here; Status ends Disconnected
        /// either way.
        /// </summary>
        public void Dispose()
        {
            if (serialPort != null)
            {
                string response;
                Close(out response);
                Debug.WriteLine(string.Format("   --- {0} Dispose(): is disposed!", Name));
            }
            else
            {
                Debug.WriteLine(string.Format("   --- {0} Dispose(): was disposed!", Name));
            }
            Status = EnumConnStatus.Disconnected;
        }
        #endregion
    }
}
