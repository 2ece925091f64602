/*
 * Holds eleven typed values for one editable row (a flag, strings, ints, a short and a long) and
 * tracks project changes through the shared LANRELIA.C513.A state. The constructors chain down to
 * the eleven-argument form, which assigns through the setters. Building an instance therefore
 * already follows the change path and may mark the project changed. The IEditableObject methods
 * take a shallow clone at BeginEdit, restore it through CopyFrom on CancelEdit, and discard it on
 * EndEdit.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace ProjectExplorer
{
    /// <summary>
    /// Editable record for grid editing. Every setter except S6's raises PropertyChanged only when
    /// the value differs, and sets WasProjectChanged unless LANRELIA.C513.A reports initialising.
    /// </summary>
    public class C507 : INotifyPropertyChanged, ICloneable, IEditableObject
    {
        /// <summary>
        /// Snapshot for the open edit; null before BeginEdit and after EndEdit or CancelEdit.
        /// </summary>
        C507 copy;
        private bool _s1 = true;
        private string _s2 = "";
        private string _s3 = "";
        /// <summary>
        /// _s4 and _s7 start at 0, but the shorter constructors pass 12576 and 65535. Both of these
        /// setters therefore take the change path during new C507() or new C507(s2, s3).
        /// </summary>
        private int _s4;
        private short _s5 = 0;
        private long _s6 = 0;
        private int _s7;
        private int _s8 = 0;
        private int _s9 = 0;
        private string _s10 = string.Empty;
        private int _s11 = 0;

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
        public string S2
        {
            get { return _s2; }
            set
            {
                // Strings compare by value; null replacing "" counts as a change and is stored.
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
        public short S5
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
        public long S6
        {
            get { return _s6; }
            set
            {
                if (value != _s6)
                {
                    _s6 = value;
                    // As a result, a CopyFrom or CancelEdit that changes only S6 raises
                    // PropertyChanged but leaves the project flag as it was.
                    NotifyPropertyChanged("S6");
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
                if (value != _s10)
                {
                    _s10 = value;
                    NotifyPropertyChanged("S10");
                    if (!LANRELIA.C513.A.IsProjectInitialising)
                        LANRELIA.C513.A.WasProjectChanged = true;
                }
            }
        }
        public int S11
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


        public C507()
            : this("")
        {
        }


        public C507(string s2)
            : this(s2, "")
        {
        }


        /// <summary>
        /// Both shorter constructors end here, with S1 true, S5 and S6 at 0 and S10 empty. Example:
        /// new C507("a") gives S2 "a", S3 "", S4 12576 and S7 65535.
        /// </summary>
        public C507(string s2, string s3)
            : this(true, s2, s3, 12576, 0, 0, 65535, 0, 0, string.Empty, 0)
        {
        }


        /// <summary>
        /// Each argument goes through its setter in declaration order. No handler can be attached
        /// yet, but WasProjectChanged is set as soon as any argument except S6 differs from its
        /// field initializer, unless the project is initialising.
        /// </summary>
        public C507(bool s1, string s2, string s3, int s4, short s5, long s6, int s7, int s8, int s9, string s10, int s11)
        {
            S1 = s1;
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
        }


        /// <summary>
        /// Reassigns each value through its setter. Unchanged values are skipped silently; changed
        /// ones notify and, except for S6, may flag the project. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public void CopyFrom(C507 c507)
        {
            S1 = c507.S1;
            S2 = c507.S2;
            S3 = c507.S3;
            S4 = c507.S4;
            S5 = c507.S5;
            S6 = c507.S6;
            S7 = c507.S7;
            S8 = c507.S8;
            S9 = c507.S9;
            S10 = c507.S10;
            S11 = c507.S11;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // The local copy guards against the handler list becoming null between the check and
            // the call.
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public object Clone()
        {
            // Shallow copy: value fields are duplicated, while strings and the PropertyChanged
            // delegate are shared references. The copy field is copied too, and it is null when
            // BeginEdit calls this.
            C507 newC507 = (C507)this.MemberwiseClone();
            return newC507;
        }


        //IEditableObject
        public void BeginEdit()
        {
            // The snapshot is taken once per edit; a repeated BeginEdit keeps the first one.
            if (copy == null)
                copy = (C507)this.Clone();
        }


        public void CancelEdit()
        {
            // Needs a BeginEdit with no EndEdit or CancelEdit after it, otherwise copy is null and
            // this throws.
            // Reverting raises PropertyChanged for each restored field.
            CopyFrom(copy);
            // Clearing the snapshot lets a later BeginEdit take a new one.
            copy = null;
        }


        public void EndEdit()
        {
            // Commits by dropping the snapshot; the edited values are already in place because the
            // setters wrote them directly.
            copy = null;
        }
    }
}
