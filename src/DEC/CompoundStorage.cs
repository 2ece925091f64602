/*
 * Opens a compound file read-only and eagerly builds a tree that mirrors it: each sub-storage
 * becomes a child CompoundStorage and each stream becomes a CompoundStream, and every node gets a
 * directory path made of its parent's path plus its element name. Save walks that tree, recreating
 * the directory hierarchy and letting streams parse help pages into Par records kept in a shared
 * static list. Dispose releases the COM objects, children before their parent.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using ProjectExplorer.LANRELIA;
using System;
using System.Runtime.InteropServices;

namespace ProjectExplorer.DEC
{
    public class CompoundStorage : IDisposable
    {
        private IStorage _storage;
        private string _name;
        private string _path;
        private List<CompoundStorage> _storages = new List<CompoundStorage>();
        private List<CompoundStream> _streams = new List<CompoundStream>();
        /// <summary>
        /// name is the file that is opened; path is the root output directory that Save uses.
        /// </summary>
        public CompoundStorage(string name, string path)
        {
            _name = name;
            _path = path;
            Debug.WriteLine(System.IO.Path.GetFileName(_name));
            ITStorage itsto = (ITStorage)new ITStorageClass();
            _storage = itsto.StgOpenStorage(_name, IntPtr.Zero, STGM.DIRECT | STGM.READ | STGM.SHARE_DENY_WRITE, IntPtr.Zero, 0);
            Load();
        }
        /// <summary>
        /// Used only by Load, for child storages already opened from their parent.
        /// </summary>
        private CompoundStorage(string name, string path, IStorage storage)
        {
            _name = name;
            _path = path;
            _storage = storage;
            Load();
        }
        private void Load()
        {
            System.Runtime.InteropServices.ComTypes.STATSTG statstg;
            int fetched;
            IEnumSTATSTG enumSTATSTG;
            _storage.EnumElements(0, IntPtr.Zero, 0, out enumSTATSTG);
            enumSTATSTG.Reset();
            // Next returns 0 while it fetched an element. Type 1 is a storage and type 2 is a
            // stream; any other element type is skipped.
            while (enumSTATSTG.Next(1, out statstg, out fetched) == 0)
            {
                string name = statstg.pwcsName;
                if (statstg.type == 1)
                {
                    // Nested elements are opened with exclusive sharing. The child constructor
                    // calls Load, so the whole subtree is opened here. For example, root path
                    // C:\out with a child "sub" holding stream "p3a.htm" gives the path
                    // C:\out\sub\p3a.htm.
                    _storages.Add(new CompoundStorage(name, _path + '\\' + name, _storage.OpenStorage(name, IntPtr.Zero, STGM.READ | STGM.SHARE_EXCLUSIVE, IntPtr.Zero, 0)));
                }
                else if (statstg.type == 2)
                {
                    _streams.Add(new CompoundStream(name, _path + '\\' + name, _storage.OpenStream(name, IntPtr.Zero, STGM.READ | STGM.SHARE_EXCLUSIVE, 0)));
                }
            }
        }
        public List<CompoundStorage> Storages
        {
            get { return _storages; }
        }
        public List<CompoundStream> Streams
        {
            get { return _streams; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string Path
        {
            get { return _path; }
        }
        /// <summary>
        /// Deletes any existing directory at this path together with its contents, recreates it
        /// empty, then handles streams before descending into child storages. CompoundStream.Save
        /// writes no files, so only the directory tree is produced.
        /// </summary>
        public void Save()
        {
            if (Directory.Exists(_path))
            {
                Directory.Delete(_path, true);
            }
            Directory.CreateDirectory(_path);
            foreach (CompoundStream stream in _streams)
            {
                stream.Save();
            }
            foreach (CompoundStorage storage in _storages)
            {
                storage.Save();
            }
        }
        /// <summary>
        /// Child storages are disposed and streams closed (which commits and releases them) before
        /// this storage is released. The lists are cleared, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            foreach (CompoundStorage storage in _storages)
            {
                storage.Dispose();
            }
            _storages.Clear();
            foreach (CompoundStream cstream in _streams)
            {
                cstream.Close();
            }
            _streams.Clear();
            if (_storage != null)
            {
                Marshal.ReleaseComObject(_storage);
                _storage = null;
            }
        }
    }
    public class CompoundStream : ComStream
    {
        private string _name;
        private string _path;
        internal CompoundStream(string name, string path, IStream stream)
            : base(stream)
        {
            _name = name;
            _path = path;
        }
        public string Name
        {
            get { return _name; }
        }
        public string Path
        {
            get { return _path; }
        }
        /// <summary>
        /// Only streams whose file name starts with p3 and ends with .htm are parsed. The first
        /// read asks for the whole stream length, and the loop ends once Read returns 0.
        /// </summary>
        public void Save()
        {
            if (IStream == null)
            {
                throw new ObjectDisposedException("IStream");
            }

            if (System.IO.Path.GetFileName(_path).StartsWith("p3") && System.IO.Path.GetFileName(_path).EndsWith(".htm"))
            {
                long fileLen = Length;
                var buffer = new byte[fileLen];
                int readLen;
                while ((readLen = Read(buffer, 0, Convert.ToInt32(fileLen))) > 0)
                {
                    AddDsaParToClass(_path, buffer);
                }
            }
        }

        /// <summary>
        /// The record is added whenever parsing returns 0, including pages without a title, where
        /// only Html is set.
        /// </summary>
        public void AddDsaParToClass(string path, byte[] buffer)
        {
            // The page bytes are read in the system's ANSI code page.
            String html = System.Text.Encoding.Default.GetString(buffer);
            Par parInfo;
            int ret=0;
            parInfo = new Par();
            ret = GetParInfo(html, out parInfo);
            if (ret == 0)
            {
                LANRELIA.C513.A.CollectionHelpDsaPars.Add(parInfo);
                LANRELIA.C513.A.CollectionHelpDsaParsCounter++;
            }
        }

        /// <summary>
        /// For the title "1018.02h Vendor", posOfTitle is 7, p is "1018.02" and Designation is
        /// "Vendor". Index parses hex 1018 to 4120 and Subindex parses hex 02 to 2; the character
        /// at offset 4 is skipped.
        /// </summary>
        public int GetParInfo(string parHtml, out Par parInfo)
        {
            parInfo = new Par();
            try
            {
                const string titleTagOpen = "<title>";
                const string titleTagClose = "</title>";
                parInfo.Html = parHtml;
                int titleTagOpenOffset = parInfo.Html.IndexOf(titleTagOpen);
                int titleTagCloseOffset = parInfo.Html.IndexOf(titleTagClose);
                if (titleTagOpenOffset > -1 &&
                    titleTagCloseOffset > -1)
                {
                    parInfo.Title = parInfo.Html.Substring(titleTagOpenOffset + titleTagOpen.Length, titleTagCloseOffset - titleTagOpenOffset - titleTagOpen.Length).Trim();
                    int posOfTitle = parInfo.Title.IndexOf("h ");
                    string p = parInfo.Title.Substring(0, posOfTitle);
                    parInfo.Designation = parInfo.Title.Substring(posOfTitle + 2);
                    parInfo.Index = Int32.Parse(p.Substring(0, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                    parInfo.Subindex = Int32.Parse(p.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // A title without "h ", a prefix shorter than seven characters or non-hex digits
                // ends up here: the user sees a message box, and the caller gets -1 with parInfo
                // null.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                parInfo = null;
                return -1;
            }
        }
    }
}
