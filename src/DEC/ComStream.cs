using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ProjectExplorer.DEC
{
    /// <summary>
    /// Represents managed COM structured storage stream.
    /// </summary>
    public class ComStream : Stream
    {
        private IStream _stream = null;

        /// <summary>
        /// Initializes a new instance of the ComStream class from the specified COM IStream.
        /// </summary>
        public ComStream(IStream stream)
        {
            _stream = stream;
            if (_stream == null)
            {
                throw new ArgumentNullException("IStream");
            }
        }
        /// <summary>
        /// Destructor.
        /// </summary>
        ~ComStream()
        {
            Close();            //because IDispose may not being called
        }
        /// <summary>
        /// Gets the underlying COM IStream.
        /// </summary>
        protected IStream IStream
        {
            get { return _stream; }
        }
        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            // Turns false once Close has released the COM stream.
            get { return (_stream != null); }
        }
        /// <summary>
        /// Gets a value indicating whether the current stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return true; }
        }
        /// <summary>
        /// Gets a value indicating whether the current stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get { return true; }
        }
        /// <summary>
        /// Gets the length in bytes of the stream.
        /// </summary>
        public override long Length
        {
            get
            {
                if (_stream == null)
                {
                    throw new ObjectDisposedException("IStream");
                }
                System.Runtime.InteropServices.ComTypes.STATSTG stat;
                // STATFLAG_NONAME skips allocating the element name, since only the size is
                // needed.
                _stream.Stat(out stat, (int)STATFLAG.STATFLAG_NONAME);
                return stat.cbSize;
            }
        }
        /// <summary>
        /// Sets the length of the current stream.
        /// </summary>
        public override void SetLength(long Value)
        {
            if (_stream == null)
            {
                throw new ObjectDisposedException("IStream");
            }
            _stream.SetSize(Value);
        }
        /// <summary>
        /// Gets or sets the position within the current stream.
        /// </summary>
        public override long Position
        {
            get
            {
                // Reading the position is a zero-length seek from the current point, so it calls
                // into the COM stream every time.
                return Seek(0, SeekOrigin.Current);
            }
            set
            {
                Seek(value, SeekOrigin.Begin);
            }
        }
        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (_stream == null)
            {
                throw new ObjectDisposedException("IStream");
            }
            Int64 result = 0;
            // The COM call writes the new position through a pointer. A boxed Int64 is pinned as
            // the target and unboxed after the call to pick up the value.
            object result2 = result;
            // Starts as a default handle, so the finally block frees only a handle that Alloc
            // actually produced.
            GCHandle position = new GCHandle();
            try
            {
                position = GCHandle.Alloc(result2, GCHandleType.Pinned);
                IntPtr pInt = position.AddrOfPinnedObject();
                _stream.Seek(offset, (int)origin, pInt);
                result = (Int64)result2;
            }
            finally
            {
                if (position.IsAllocated)
                {
                    position.Free();
                }
            }
            return result;
        }
        /// <summary>
        /// Reads a sequence of bytes from the current stream and advances 
        /// the position within the stream by the number of bytes read.
        /// </summary>
        public override Int32 Read(byte[] buffer, Int32 offset, Int32 count)
        {
            if (_stream == null)
            {
                throw new ObjectDisposedException("IStream");
            }
            Int32 result = 0;
            // Same pinned-box scheme as Seek: the COM call stores the number of bytes actually
            // read, which can be fewer than count and is 0 at the end.
            object result2 = result;
            GCHandle position = new GCHandle();
            try
            {
                position = GCHandle.Alloc(result2, GCHandleType.Pinned);
                IntPtr pInt = position.AddrOfPinnedObject();
                // COM Read fills the array from its start. A nonzero offset therefore reads into a
                // temporary array and copies only the bytes read. With offset 10 and 3 bytes read,
                // they land in buffer[10] to buffer[12].
                if (offset != 0)
                {
                    byte[] intBuffer = new byte[count];
                    _stream.Read(intBuffer, count, pInt);
                    result = (int)result2;
                    Array.Copy(intBuffer, 0, buffer, offset, result);
                    return result;
                }
                else
                {
                    _stream.Read(buffer, count, pInt);
                    result = (int)result2;
                }
            }
            finally
            {
                if (position.IsAllocated)
                {
                    position.Free();
                }
            }
            return result;
        }
        /// <summary>
        /// Writes a sequence of bytes to the current stream and advances the current
        /// position within this stream by the number of bytes written.
        /// </summary>
        public override void Write(byte[] buffer, Int32 offset, Int32 count)
        {
            if (_stream == null)
            {
                throw new ObjectDisposedException("IStream");
            }
            if (offset == 0)
            {
                // The written-byte count is not requested, because the pointer argument is null.
                _stream.Write(buffer, count, IntPtr.Zero);
            }
            else
            {
                // COM Write reads from the start of the array, so the slice beginning at offset is
                // copied into a new array first.
                Int32 intLength = count;
                byte[] intBuffer = new byte[intLength];
                Array.Copy(buffer, offset, intBuffer, 0, intLength);
                _stream.Write(intBuffer, intLength, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Closes the current stream and releases any resources (such as sockets and
        /// file handles) associated with the current stream.
        /// </summary>
        public override void Close()
        {
            // Commits, then releases the COM object. Clearing the field makes later members throw
            // ObjectDisposedException and makes a second Close do nothing. The finalizer is then
            // suppressed because nothing is left to release.
            if (_stream != null)
            {
                _stream.Commit(0);
                Marshal.ReleaseComObject(_stream);
                _stream = null;
                GC.SuppressFinalize(this);
            }
        }
        /// <summary> 
        /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush()
        {
            if (_stream == null)
            {
                throw new ObjectDisposedException("IStream");
            }
            _stream.Commit(0);
        }
    }
}
