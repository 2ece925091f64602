using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;


namespace ProjectExplorer.DEC
{
    /// <summary>
    /// Values are passed to native code, so the numbers must stay 0 and 1.
    /// </summary>
    public enum ECompactionLev
    {
        COMPACT_DATA = 0,			// Compact everything except the path
        COMPACT_DATA_AND_PATH = 1	// Compact everything including the path
    }

    
    /// <summary>
    /// The GUID and IUnknown layout must match the COM IEnumSTATSTG definition exactly; changing
    /// the GUID, method order or signatures breaks the vtable binding.
    /// </summary>
    [Guid("0000000D-0000-0000-C000-000000000046")]
    [ComImport]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumSTATSTG
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as the int instead of throwing, so callers must check it
        /// themselves; S_FALSE means fewer than celt items were fetched.
        /// </summary>
        [PreserveSig()]
        int Next(
        int celt,
        out System.Runtime.InteropServices.ComTypes.STATSTG rgVar,	// out STATSTG buffer
        out int pceltFetched
        );

        [PreserveSig()]
        int Skip(
        int celt
        );

        [PreserveSig()]
        int Reset();

        /// <summary>
        /// Without PreserveSig a failing HRESULT is thrown as an exception, unlike the three
        /// methods above.
        /// </summary>
        int Clone(out IEnumSTATSTG newEnum);
    }	//end IenumStatStg

    /// <summary>
    /// Field order and int size define the layout; reordering changes what native code reads.
    /// </summary>
    public struct ITS_Control_Data
    {
        int cdwControlData;	// count of entries in the rgControlData
        int adwControlData;	// pointer to control data array
    };
}
