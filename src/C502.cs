/*
 * Holds one PLC command as three bindable values whose setters share one pattern: skip an equal
 * value, store it, raise PropertyChanged, then set the changed flag on C513.A unless the project
 * is initialising. BeginEdit, CancelEdit and EndEdit give a grid a one-level undo: BeginEdit keeps
 * a shallow snapshot made by Clone, and CancelEdit writes it back through CopyFrom.
 */
using System;
using System.ComponentModel;

namespace ProjectExplorer
{
    /// <summary>
    /// PLC command: S1 name, S2 description, S3 the value written to the command register.
    /// Setters notify only on change and mark the project changed outside initialisation.
    /// </summary>
    public class C502 : INotifyPropertyChanged, ICloneable, IEditableObject
    {
        /// <summary>
        /// Snapshot taken by BeginEdit; it is null while no edit is open.
        /// </summary>
        C502 copy;
        private string _s1 = "";
        private string _s2 = "";
        private int _s3;

        public string S1
        {
            get { return _s1; }
            set
            {
                // String inequality compares values, so assigning equal text neither notifies nor
                // marks the project changed.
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


        /// <summary>
        /// The fields start at "" and 0, so new C502("", "", 0) changes nothing, while new
        /// C502("Start", "", 0) marks the project changed unless it is initialising.
        /// </summary>
        public C502(string s1, string s2, int s3)
        {
            S1 = s1;
            S2 = s2;
            S3 = s3;
        }


        public void CopyFrom(C502 c502)
        {
            S1 = c502.S1;
            S2 = c502.S2;
            S3 = c502.S3;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate first keeps the null check and the call on the same subscriber
            // list.
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public object Clone()
        {
            return (C502)this.MemberwiseClone();
        }


        //IEditableObject
        public void BeginEdit()
        {
            if (copy == null)
                copy = (C502)this.Clone();
        }


        public void CancelEdit()
        {
            CopyFrom(copy);
            copy = null;
        }


        public void EndEdit()
        {
            copy = null;
        }
    }
}
