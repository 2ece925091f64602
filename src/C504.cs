/*
 * Holds one auto step as six bindable values; every setter skips an unchanged value, stores it and
 * raises PropertyChanged, and the editable ones also set the changed flag on C513.A unless the
 * project is initialising. Clone makes a shallow copy, which is enough here because the fields are
 * strings, ints and bools. BeginEdit, CancelEdit and EndEdit use that copy as a one-level undo for
 * grid editing.
 */
using System;
using System.ComponentModel;

namespace ProjectExplorer
{
    /// <summary>
    /// Auto step: S1 designation (a PLC command's S2), S2 delay in ms, S3 text, S4 running flag,
    /// S5 active, VarId the node (1-127, else the selected device). S4 is set by the auto loop and
    /// does not mark the project changed.
    /// </summary>
    public class C504 : INotifyPropertyChanged, ICloneable, IEditableObject
    {
        C504 copy;
        private string _s1 = "";
        private int _s2;
        private string _s3 = "";
        private bool _s4;
        private bool _s5;
        private int _varId;

        public string S1
        {
            get { return _s1; }
            set
            {
                if (value != _s1)
                {
                    _s1 = value;
                    NotifyPropertyChanged("S1");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int S2
        {
            get { return _s2; }
            set
            {
                if (value != _s2)
                {
                    _s2 = value;
                    NotifyPropertyChanged("S2");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public string S3
        {
            get { return _s3; }
            set
            {
                if (value != _s3)
                {
                    _s3 = value;
                    NotifyPropertyChanged("S3");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public bool S4
        {
            get { return _s4; }
            set
            {
                if (value != _s4)
                {
                    _s4 = value;
                    NotifyPropertyChanged("S4");
                }
            }
        }
        public bool S5
        {
            get { return _s5; }
            set
            {
                if (value != _s5)
                {
                    _s5 = value;
                    NotifyPropertyChanged("S5");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int VarId
        {
            get { return _varId; }
            set
            {
                // No range is checked here; a value outside 1-127 is stored as given.
                if (value != _varId)
                {
                    _varId = value;
                    NotifyPropertyChanged("VarId");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }


        /// <summary>
        /// Values equal to the field defaults ("", 0, false) are skipped by the setters, and any
        /// other value marks the project changed unless C513.A reports initialisation, S4 excepted.
        /// </summary>
        public C504(string s1, int s2, string s3, bool s4, bool s5, int varId)
        {
            S1 = s1;
            S2 = s2;
            S3 = s3;
            S4 = s4;
            S5 = s5;
            VarId = varId;
        }


        /// <summary>
        /// Each value goes through its setter, so the target notifies once for each value that
        /// differs, S4 included, and the source is left untouched.
        /// </summary>
        public void CopyFrom(C504 c504)
        {
            S1 = c504.S1;
            S2 = c504.S2;
            S3 = c504.S3;
            S4 = c504.S4;
            S5 = c504.S5;
            VarId = c504.VarId;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public object Clone()
        {
            // MemberwiseClone also copies the PropertyChanged delegate, so the clone shares this
            // object's subscribers.
            return (C504)this.MemberwiseClone();
        }


        //IEditableObject
        public void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so repeated calls before EndEdit or
            // CancelEdit keep the state from when editing began.
            if (copy == null)
                copy = (C504)this.Clone();
        }


        public void CancelEdit()
        {
            // Writing back through the setters means each undone change raises its notification
            // and sets the changed flag once more.
            CopyFrom(copy);
            copy = null;
        }


        public void EndEdit()
        {
            // Dropping the snapshot keeps the edited values, and the next BeginEdit takes a fresh
            // one.
            copy = null;
        }
    }
}
