using System;

namespace ProjectExplorer.FCP
{
    public enum EnumConnStatus
    {
        Disconnected,
        Connected,
    }

    /// <summary>
    /// defines functions to manage a connection to a controller
    /// </summary>
    public interface IConnection : IDisposable
    {
        /// <summary>
        /// Status, Error, Counter and Response are settable so the connection object can record the
        /// state of its last exchange.
        /// </summary>
        EnumConnStatus Status    { get; set; }
        string Name              { get; set; }
        int    Error             { get; set; }
        DateTime TimestampStart  { get; set; }
        long Counter             { get; set; }
        string      Response     { get; set; }

        bool Close(out string response);

        /// <summary>
        /// must be thread-save, upon the returns the response
        /// </summary>
        /// <param name="command">one of {WR16, RD16, WR32, RD32}; RD storage_address ['?']; WR storage_address value ['.']; WT time_in_ms ['!']</param>
        SdoRes RequestCmd(string command);
        
        /// <summary>
        /// must be thread-save, upon the returns the response
        /// </summary>
        /// <param name="command">idx:subidx datatype_in_hex_4n [r/w] [value]</param>
        /// <param name="timeOutWrite">timeout time in ms</param>
        /// <param name="timeOutRead">timeout time in ms</param>
        SdoRes RequestSdo(string command, int timeOutWrite, int timeOutRead, int seqId);

        /// <summary>
        /// Returns whether the text was a CAN message; the out values are only meaningful when it
        /// returns true, with type choosing how canmessage is cast.
        /// </summary>
        bool AnalyseCanMessage(string response, DateTime cantimestamp, out EnumCanMessageType type, out System.Object canmessage, out int canerror);

        bool RequestPdoWr(string pdoString);
    }

    /// <summary>
    /// Order matters if values are stored or compared numerically.
    /// </summary>
    public enum EnumCanMessageType { PdoType, SdoType }
}
