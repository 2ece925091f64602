/*
 * Holds the state of one loaded project as bindable properties and fills its .pex file list. Every
 * setter compares the new value with the stored one and raises PropertyChanged through
 * ViewModelBase only when they differ. Strings compare by content; the lists compare by reference.
 * The file lists and the nested ProgMode, CanMode and PjGui objects are created with the instance,
 * so none starts null. SetListFiles is the only method with logic: it rebuilds ListFilesPex and
 * reports errors in a message box instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;

namespace ProjectExplorer.LANRELIA
{
    public class Pj : ViewModelBase
    {
        /// <summary>
        /// Starts as an empty string rather than null, so anything bound to it sees a string before
        /// a project is loaded.
        /// </summary>
        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            set
            {
                // String inequality compares contents, so assigning an equal name raises no event.
                if (value != _name)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        private string _path = string.Empty;
        public string Path
        {
            get { return _path; }
            set
            {
                if (value != _path)
                {
                    _path = value;
                    NotifyPropertyChanged("Path");
                }
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (value != _isLoading)
                {
                    _isLoading = value;
                    NotifyPropertyChanged("IsLoading");
                }
            }
        }
        private bool _wasClosed;
        public bool WasClosed
        {
            get { return _wasClosed; }
            set
            {
                if (value != _wasClosed)
                {
                    _wasClosed = value;
                    NotifyPropertyChanged("WasClosed");
                }
            }
        }
        private bool _wasChanged;
        public bool WasChanged
        {
            get { return _wasChanged; }
            set
            {
                if (value != _wasChanged)
                {
                    _wasChanged = value;
                    NotifyPropertyChanged("WasChanged");
                }
            }
        }

        /// <summary>
        /// Compared by reference: adding or removing entries in the existing list raises no
        /// PropertyChanged. Only assigning a different list object does.
        /// </summary>
        private List<string> _listFilesPex = new List<string>();
        public List<string> ListFilesPex
        {
            get { return _listFilesPex; }
            set
            {
                if (value != _listFilesPex)
                {
                    _listFilesPex = value;
                    NotifyPropertyChanged("ListFilesPex");
                }
            }
        }

        private List<string> _listFilesPmode = new List<string>();
        public List<string> ListFilesPmode
        {
            get { return _listFilesPmode; }
            set
            {
                if (value != _listFilesPmode)
                {
                    _listFilesPmode = value;
                    NotifyPropertyChanged("ListFilesPmode");
                }
            }
        }

        private List<string> _listFilesAutom = new List<string>();
        public List<string> ListFilesAutom
        {
            get { return _listFilesAutom; }
            set
            {
                if (value != _listFilesAutom)
                {
                    _listFilesAutom = value;
                    NotifyPropertyChanged("ListFilesAutom");
                }
            }
        }

        private List<string> _listFilesDrive = new List<string>();
        public List<string> ListFilesDrive
        {
            get { return _listFilesDrive; }
            set
            {
                if (value != _listFilesDrive)
                {
                    _listFilesDrive = value;
                    NotifyPropertyChanged("ListFilesDrive");
                }
            }
        }

        private List<string> _listFilesHand = new List<string>();
        public List<string> ListFilesHand
        {
            get { return _listFilesHand; }
            set
            {
                if (value != _listFilesHand)
                {
                    _listFilesHand = value;
                    NotifyPropertyChanged("ListFilesHand");
                }
            }
        }

        private List<string> _listFilesPars = new List<string>();
        public List<string> ListFilesPars
        {
            get { return _listFilesPars; }
            set
            {
                if (value != _listFilesPars)
                {
                    _listFilesPars = value;
                    NotifyPropertyChanged("ListFilesPars");
                }
            }
        }

        private List<string> _listFilesMon = new List<string>();
        public List<string> ListFilesMon
        {
            get { return _listFilesMon; }
            set
            {
                if (value != _listFilesMon)
                {
                    _listFilesMon = value;
                    NotifyPropertyChanged("ListFilesMon");
                }
            }
        }



        /// <summary>
        /// Each Pj gets its own ProgMode at construction. ProgMode.Clear resets that object in
        /// place, whereas assigning a new one here swaps the object that listeners of ProgModeObj
        /// follow.
        /// </summary>
        private ProgMode _progModeObj = new ProgMode();
        public ProgMode ProgModeObj
        {
            get { return _progModeObj; }
            set
            {
                if (value != _progModeObj)
                {
                    _progModeObj = value;
                    NotifyPropertyChanged("ProgModeObj");
                }
            }
        }


        private CanMode _canModeObj = new CanMode();
        public CanMode CanModeObj
        {
            get { return _canModeObj; }
            set
            {
                if (value != _canModeObj)
                {
                    _canModeObj = value;
                    NotifyPropertyChanged("CanModeObj");
                }
            }
        }

        private PjGui _pjGuiObj = new PjGui();
        public PjGui PjGuiObj
        {
            get { return _pjGuiObj; }
            set
            {
                if (value != _pjGuiObj)
                {
                    _pjGuiObj = value;
                    NotifyPropertyChanged("PjGuiObj");
                }
            }
        }



        /// <summary>
        /// Scratch fields for the error dialog; each caught exception overwrites Caption and
        /// Message.
        /// </summary>
        string MessageType = "";
        string Caption = "";
        string Message = "";

        /// <summary>
        /// Field initializers have already created every list and nested object by the time this
        /// body runs, so it needs no code.
        /// </summary>
        public Pj()
        {
        }

        /// <summary>
        /// Returns true whenever no exception occurs, even if no files were found. Returns false
        /// only after an exception has been shown in a message box.
        /// </summary>
        public bool SetListFiles()
        {
            try
            {

                // Only a placeholder for the out argument, which GetFilesByExt must assign before
                // it returns.
                List<string> fileList = new List<string>();

                // Reset first, so a lookup that returns false leaves an empty list rather than the
                // previous files. A new list is a different reference, so this always raises
                // PropertyChanged.
                ListFilesPex = new List<string>();
                if (Util.GetFilesByExt(C513.A.DirProjects, "pex", out fileList))
                {
                    // Copies the result into a new list, so later changes to fileList do not reach
                    // ListFilesPex. On success two notifications fire: one for the empty list and
                    // one for this copy.
                    ListFilesPex = (new List<string>(fileList));
                }

                return true;
            }
            catch (Exception e)
            {
                // GetCurrentMethod names the running method, which gives the caption "Error
                // SetListFiles".
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = e.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
    }
}
