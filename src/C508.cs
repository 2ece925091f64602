/*
 * Holds thirteen values of an editable move row: a flag, VarId, nine further integers and two
 * strings. Each is exposed through a setter that notifies only on a real change and flags the
 * shared project state. The default constructor supplies a description text and passes it to the
 * string constructor. That one adds fixed integer defaults and chains to the full constructor,
 * which assigns through the setters. Editing follows IEditableObject: BeginEdit snapshots a
 * shallow clone, CancelEdit restores it through CopyFrom, and EndEdit drops it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer
{
    /// <summary>
    /// Editable move record. Every setter raises PropertyChanged only on a real change and sets
    /// WasProjectChanged unless LANRELIA.C513.A reports initialising.
    /// </summary>
    public class C508 : INotifyPropertyChanged, ICloneable, IEditableObject
    {
        /// <summary>
        /// Snapshot of the row while an edit is open, otherwise null.
        /// </summary>
        C508 copy;
        private bool _s1 = true;
        /// <summary>
        /// The integer fields other than _varId have no initializer and start at 0. The shorter
        /// constructors overwrite all of them with non-zero values.
        /// </summary>
        private int _varId = 0;
        private int _s2;
        private int _s3;
        private int _s4;
        private int _s5;
        private int _s6;
        private int _s7;
        private int _s8;
        private int _s9;
        private string _s10 = "";
        private string _s11 = string.Empty;
        private int _s12;

        public bool S1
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
        public int VarId
        {
            get { return _varId; }
            set
            {
                // As in every setter here, equal values are ignored, so the constructors' VarId of
                // 0 raises nothing.
                if (value != _varId)
                {
                    _varId = value;
                    NotifyPropertyChanged("VarId");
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
        public int S3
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
        public int S4
        {
            get { return _s4; }
            set
            {
                if (value != _s4)
                {
                    _s4 = value;
                    NotifyPropertyChanged("S4");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int S5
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
        public int S6
        {
            get { return _s6; }
            set
            {
                if (value != _s6)
                {
                    _s6 = value;
                    NotifyPropertyChanged("S6");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int S7
        {
            get { return _s7; }
            set
            {
                if (value != _s7)
                {
                    _s7 = value;
                    NotifyPropertyChanged("S7");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int S8
        {
            get { return _s8; }
            set
            {
                if (value != _s8)
                {
                    _s8 = value;
                    NotifyPropertyChanged("S8");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int S9
        {
            get { return _s9; }
            set
            {
                if (value != _s9)
                {
                    _s9 = value;
                    NotifyPropertyChanged("S9");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public string S10
        {
            get { return _s10; }
            set
            {
                // Strings compare by value; assigning null over "" counts as a change and stores
                // null.
                if (value != _s10)
                {
                    _s10 = value;
                    NotifyPropertyChanged("S10");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public string S11
        {
            get { return _s11; }
            set
            {
                if (value != _s11)
                {
                    _s11 = value;
                    NotifyPropertyChanged("S11");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int S12
        {
            get { return _s12; }
            set
            {
                if (value != _s12)
                {
                    _s12 = value;
                    NotifyPropertyChanged("S12");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }


        /// <summary>
        /// Example: new C508() passes "new move description" on and yields S1 true, VarId 0, S2
        /// 1000, S3 300, S4 500, S5 500, S6 3500, S7 1500, S8 65535, S9 32, S11 "" and S12 1000.
        /// </summary>
        public C508() :
            this("new move description")
        { }


        /// <summary>
        /// Supplies the fixed integer defaults. Every value except S1, VarId, S11 and possibly S10
        /// differs from its field initializer, so building a row through here sets
        /// WasProjectChanged unless the project is initialising.
        /// </summary>
        public C508(string s10) :
            this(true, 0, 1000, 300, 500, 500, 3500, 1500, 65535, 32, s10, "",1000)
        {}


        /// <summary>
        /// Assigns in declaration order through the setters. No handler can be attached yet, so the
        /// only effect beyond storing the values is the project flag.
        /// </summary>
        public C508(bool s1, int varId, int s2, int s3, int s4, int s5, int s6, int s7, int s8, int s9, string s10, string s11, int s12)
        {
            S1 = s1;
            VarId = varId;
            S2 = s2;
            S3 = s3;
            S4 = s4;
            S5 = s5;
            S6 = s6;
            S7 = s7;
            S8 = s8;
            S9 = s9;
            S10 = s10;
            S11 = s11;
            S12 = s12;
        }


        /// <summary>
        /// Copies each value through its setter, so only differing values notify and flag the
        /// project. Passing null throws NullReferenceException.
        /// </summary>
        public void CopyFrom(C508 c508)
        {
            S1 = c508.S1;
            VarId = c508.VarId;
            S2 = c508.S2;
            S3 = c508.S3;
            S4 = c508.S4;
            S5 = c508.S5;
            S6 = c508.S6;
            S7 = c508.S7;
            S8 = c508.S8;
            S9 = c508.S9;
            S10 = c508.S10;
            S11 = c508.S11;
            S12 = c508.S12;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // handler list.
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public object Clone()
        {
            // Shallow copy: the clone shares the string references and the PropertyChanged
            // subscribers. Its copy field is whatever this one holds, which is null when BeginEdit
            // calls this.
            C508 newC508 = (C508)this.MemberwiseClone();
            return newC508;
        }


        //IEditableObject
        public void BeginEdit()
        {
            // The snapshot is taken once per edit; a repeated BeginEdit keeps the first one.
            if (copy == null)
                copy = (C508)this.Clone();
        }


        public void CancelEdit()
        {
            // Needs a BeginEdit with no EndEdit or CancelEdit after it, otherwise copy is null and
            // this throws.
            // Reverting raises PropertyChanged for each restored field.
            CopyFrom(copy);
            // Reset so the next BeginEdit takes a new snapshot.
            copy = null;
        }


        public void EndEdit()
        {
            // The edited values stay; only the snapshot goes.
            copy = null;
        }
    }
}
