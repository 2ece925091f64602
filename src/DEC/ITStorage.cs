using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace ProjectExplorer.DEC
{
    /// <summary>
    /// Storage access modes passed to native code; the values are those of the Windows STGM flags.
    /// </summary>
    [Flags]
    public enum STGM
    {
        DIRECT = 0x00000000,
        READ = 0x00000000,
        SHARE_EXCLUSIVE = 0x00000010,
        SHARE_DENY_WRITE = 0x00000020,
    }

    public enum STATFLAG
    {
        STATFLAG_NONAME = 1,
    }

    /// <summary>
    /// The Windows structured storage interface. The methods keep their vtable order; the ones
    /// before EnumElements that are not called only hold their slots.
    /// </summary>
    [Guid("0000000B-0000-0000-C000-000000000046")]
    [ComImport]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorage
    {
        IStream CreateStream(string pwcsName, STGM grfMode, int reserved1, int reserved2);

        IStream OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, STGM grfMode, int reserved2);

        IStorage CreateStorage(string pwcsName, STGM grfMode, int reserved1, int reserved2);

        IStorage OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr pstgPriority, STGM grfMode, IntPtr snbExclude, int reserved);

        void CopyTo(int ciidExclude, IntPtr rgiidExclude, IntPtr snbExclude, IStorage pstgDest);

        void MoveElementTo(string pwcsName, IStorage pstgDest, string pwcsNewName, int grfFlags);

        void Commit(int grfCommitFlags);

        void Revert();

        void EnumElements(int reserved1, IntPtr reserved2, int reserved3, out IEnumSTATSTG ppenum);
    }

    /// <summary>
    /// The HTML-Help storage interface of itss.dll; StgOpenStorage opens a help file as an IStorage.
    /// The four methods before it only hold their vtable slots.
    /// </summary>
    [Guid("88CC31DE-27AB-11D0-9DF9-00A0C922E6EC")]
    [ComImport]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITStorage
    {
        IStorage StgCreateDocfile(string pwcsName, STGM grfMode, int reserved);

        IStorage StgCreateDocfileOnILockBytes(IntPtr plkbyt, STGM grfMode, int reserved);

        [PreserveSig]
        int StgIsStorageFile(string pwcsName);

        [PreserveSig]
        int StgIsStorageILockBytes(IntPtr plkbyt);

        IStorage StgOpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr pstgPriority, STGM grfMode, IntPtr snbExclude, int reserved);
    }

    /// <summary>
    /// The itss.dll class that implements ITStorage.
    /// </summary>
    [Guid("5D02926A-212E-11D0-9DF9-00A0C922E6EC")]
    [ComImport]
    public class ITStorageClass
    {
    }
}
