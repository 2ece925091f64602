/*
 * Holds eight string values for one editable row, each raising PropertyChanged on a real change
 * and marking the shared project state in LANRELIA.C513.A as changed unless it reports
 * initialising. The constructors and CopyFrom both assign through the setters, so they raise the
 * same notifications and set the same flag. BeginEdit, CancelEdit and EndEdit implement
 * IEditableObject with a shallow clone as the snapshot. BeginEdit must come first; then CancelEdit
 * restores the snapshot through CopyFrom, or EndEdit drops it.
 */
using System;
using System.ComponentModel;

namespace ProjectExplorer
{
    public class C503 : INotifyPropertyChanged, ICloneable, IEditableObject
    {
        /// <summary>
        /// Snapshot held between BeginEdit and EndEdit or CancelEdit; null when no edit is open.
        /// </summary>
        C503 copy;

        private string _s1 = "";
        private string _s2 = "";
        private string _s3 = "0";
        private string _s4 = "0";
        private string _s5 = "0";
        /// <summary>
        /// This initial value differs from the "0" that the chained constructors pass for S6. So
        /// new C503() really changes S6 in its constructor and, outside initialising, sets
        /// WasProjectChanged.
        /// </summary>
        private string _s6 = "0xFFFF";
        private string _s7 = "0";
        private string _s8 = "0";

        public string S1
        {
            get { return _s1; }
            set
            {
                // Strings compare by value, so assigning an equal string does nothing, while
                // assigning null over "" counts as a change and is stored.
                if (value != _s1)
                {
                    _s1 = value;
                    NotifyPropertyChanged("S1");
                    // The same check appears in every setter below, so values written while the
                    // project is initialising never mark it changed.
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
        public string S4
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
        public string S5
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
        public string S6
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
        public string S7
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
        public string S8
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


        public C503()
            : this("")
        { }


        public C503(string s1)
            : this(s1, "")
        { }


        /// <summary>
        /// The parameterless and one-argument constructors end here, filling S3 to S8 with "0".
        /// </summary>
        public C503(string s1, string s2)
            : this(s1, s2, "0", "0", "0", "0", "0", "0")
        { }


        /// <summary>
        /// Assigns through the setters rather than the fields. Each value that differs from its
        /// field initializer takes the change path and may set WasProjectChanged; no
        /// PropertyChanged handler can be attached yet.
        /// </summary>
        public C503(string s1, string s2, string s3, string s4, string s5, string s6, string s7, string s8)
        {
            S1 = s1;
            S2 = s2;
            S3 = s3;
            S4 = s4;
            S5 = s5;
            S6 = s6;
            S7 = s7;
            S8 = s8;
        }


        /// <summary>
        /// Copies every value through the setters, so only values that actually differ raise
        /// PropertyChanged. A null argument throws NullReferenceException. CancelEdit relies on
        /// this to revert.
        /// </summary>
        public void CopyFrom(C503 c503)
        {
            S1 = c503.S1;
            S2 = c503.S2;
            S3 = c503.S3;
            S4 = c503.S4;
            S5 = c503.S5;
            S6 = c503.S6;
            S7 = c503.S7;
            S8 = c503.S8;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // Reading the event into a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public object Clone()
        {
            // MemberwiseClone is shallow: the strings are shared (they are immutable), and the
            // clone carries the same PropertyChanged delegate and the current copy field.
            C503 newC503 = (C503)this.MemberwiseClone();
            return newC503;
        }


        //IEditableObject
        public void BeginEdit()
        {
            // The snapshot is taken once per edit; a repeated BeginEdit keeps the first one.
            if (copy == null)
                copy = (C503)this.Clone();
        }


        public void CancelEdit()
        {
            // Needs a BeginEdit with no EndEdit or CancelEdit after it, otherwise copy is null and
            // this throws.
            CopyFrom(copy);
            // Clearing the snapshot lets the next BeginEdit take a fresh one.
            copy = null;
        }


        public void EndEdit()
        {
            // Keeps the edited values, which the setters already wrote; only the snapshot is
            // dropped.
            copy = null;
        }
    }
}
