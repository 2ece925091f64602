/*
 * Groups the variables and header values of one program mode as bindable properties. Variable
 * collections live in ModeVarsC509, ModeVarsC502, ModeVarsC504 and ModeVarsString holders, while
 * single header values are C509 objects built from fixed constructor arguments. Each setter raises
 * PropertyChanged via ViewModelBase only when the new value differs under !=. Clear resets the
 * instance in place. It copies header values from a newly built ProgMode, swaps in new variable
 * holders and then rebuilds the grouped view over the new application variables. Failures are
 * reported in a message box rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace ProjectExplorer.LANRELIA
{
    public class ProgMode : ViewModelBase
    {
        
        /// <summary>
        /// Clear sets this back to false; nothing else in this class changes it.
        /// </summary>
        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Bool compares by value, so setting the current state again raises no event.
                if (value != _isActive)
                {
                    _isActive = value;
                    NotifyPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Clear does not touch this, so its text survives a reset.
        /// </summary>
        private string _docVar01 = string.Empty;
        public string DocVar01
        {
            get { return _docVar01; }
            set
            {
                if (value != _docVar01)
                {
                    _docVar01 = value;
                    NotifyPropertyChanged("DocVar01");
                }
            }
        }

        /// <summary>
        /// Each holder starts as its own separate instance. Clear recreates every holder except
        /// ProgModeDevVars.
        /// </summary>
        private ModeVarsC509 _progModeProgVars = new ModeVarsC509();
        public ModeVarsC509 ProgModeProgVars
        {
            get { return _progModeProgVars; }
            set
            {
                if (value != _progModeProgVars)
                {
                    _progModeProgVars = value;
                    NotifyPropertyChanged("ProgModeProgVars");
                }
            }
        }

        /// <summary>
        /// The six ModeVarsC502 holders share one type but are separate instances, so filling one
        /// does not affect the others.
        /// </summary>
        private ModeVarsC502 _progModeCmdVars = new ModeVarsC502();
        public ModeVarsC502 ProgModeCmdVars
        {
            get { return _progModeCmdVars; }
            set
            {
                if (value != _progModeCmdVars)
                {
                    _progModeCmdVars = value;
                    NotifyPropertyChanged("ProgModeCmdVars");
                }
            }
        }

        private ModeVarsC502 _progModeStaVars = new ModeVarsC502();
        public ModeVarsC502 ProgModeStaVars
        {
            get { return _progModeStaVars; }
            set
            {
                if (value != _progModeStaVars)
                {
                    _progModeStaVars = value;
                    NotifyPropertyChanged("ProgModeStaVars");
                }
            }
        }

        private ModeVarsC502 _progModeModeVars = new ModeVarsC502();
        public ModeVarsC502 ProgModeModeVars
        {
            get { return _progModeModeVars; }
            set
            {
                if (value != _progModeModeVars)
                {
                    _progModeModeVars = value;
                    NotifyPropertyChanged("ProgModeModeVars");
                }
            }
        }

        private ModeVarsC502 _progModeStopModeVars = new ModeVarsC502();
        public ModeVarsC502 ProgModeStopModeVars
        {
            get { return _progModeStopModeVars; }
            set
            {
                if (value != _progModeStopModeVars)
                {
                    _progModeStopModeVars = value;
                    NotifyPropertyChanged("ProgModeStopModeVars");
                }
            }
        }

        private ModeVarsC502 _progModeDinVars = new ModeVarsC502();
        public ModeVarsC502 ProgModeDinVars
        {
            get { return _progModeDinVars; }
            set
            {
                if (value != _progModeDinVars)
                {
                    _progModeDinVars = value;
                    NotifyPropertyChanged("ProgModeDinVars");
                }
            }
        }

        private ModeVarsC502 _progModeDoutVars = new ModeVarsC502();
        public ModeVarsC502 ProgModeDoutVars
        {
            get { return _progModeDoutVars; }
            set
            {
                if (value != _progModeDoutVars)
                {
                    _progModeDoutVars = value;
                    NotifyPropertyChanged("ProgModeDoutVars");
                }
            }
        }

        /// <summary>
        /// Int, Inp, App, Dev, Mpu and Mul holders use the same type as ProgModeProgVars.
        /// </summary>
        private ModeVarsC509 _progModeIntVars = new ModeVarsC509();
        public ModeVarsC509 ProgModeIntVars
        {
            get { return _progModeIntVars; }
            set
            {
                if (value != _progModeIntVars)
                {
                    _progModeIntVars = value;
                    NotifyPropertyChanged("ProgModeIntVars");
                }
            }
        }

        private ModeVarsC509 _progModeInpVars = new ModeVarsC509();
        public ModeVarsC509 ProgModeInpVars
        {
            get { return _progModeInpVars; }
            set
            {
                if (value != _progModeInpVars)
                {
                    _progModeInpVars = value;
                    NotifyPropertyChanged("ProgModeInpVars");
                }
            }
        }

        private ModeVarsC509 _progModeAppVars = new ModeVarsC509();
        public ModeVarsC509 ProgModeAppVars
        {
            get { return _progModeAppVars; }
            set
            {
                if (value != _progModeAppVars)
                {
                    _progModeAppVars = value;
                    NotifyPropertyChanged("ProgModeAppVars");
                }
            }
        }

        /// <summary>
        /// Clear does not replace this holder, so its contents survive a reset, and no grouped view
        /// is rebuilt for it.
        /// </summary>
        private ModeVarsC509 _progModeDevVars = new ModeVarsC509();
        public ModeVarsC509 ProgModeDevVars
        {
            get { return _progModeDevVars; }
            set
            {
                if (value != _progModeDevVars)
                {
                    _progModeDevVars = value;
                    NotifyPropertyChanged("ProgModeDevVars");
                }
            }
        }

        private ModeVarsC509 _progModeMpuVars = new ModeVarsC509();
        public ModeVarsC509 ProgModeMpuVars
        {
            get { return _progModeMpuVars; }
            set
            {
                if (value != _progModeMpuVars)
                {
                    _progModeMpuVars = value;
                    NotifyPropertyChanged("ProgModeMpuVars");
                }
            }
        }

        private ModeVarsC509 _progModeMulVars = new ModeVarsC509();
        public ModeVarsC509 ProgModeMulVars
        {
            get { return _progModeMulVars; }
            set
            {
                if (value != _progModeMulVars)
                {
                    _progModeMulVars = value;
                    NotifyPropertyChanged("ProgModeMulVars");
                }
            }
        }

        /// <summary>
        /// The only holder of type ModeVarsC504; Clear replaces it like the others.
        /// </summary>
        private ModeVarsC504 _progModeMpmVars = new ModeVarsC504();
        public ModeVarsC504 ProgModeMpmVars
        {
            get { return _progModeMpmVars; }
            set
            {
                if (value != _progModeMpmVars)
                {
                    _progModeMpmVars = value;
                    NotifyPropertyChanged("ProgModeMpmVars");
                }
            }
        }

        /// <summary>
        /// The only holder of type ModeVarsString.
        /// </summary>
        private ModeVarsString _progModeDocVars = new ModeVarsString();
        public ModeVarsString ProgModeDocVars
        {
            get { return _progModeDocVars; }
            set
            {
                if (value != _progModeDocVars)
                {
                    _progModeDocVars = value;
                    NotifyPropertyChanged("ProgModeDocVars");
                }
            }
        }


        /// <summary>
        /// Null until Clear or outside code assigns it. Clear builds it over
        /// ProgModeAppVars.ColModeVarsC509, so whenever ProgModeAppVars is replaced elsewhere it
        /// has to be rebuilt, or it keeps showing the old collection.
        /// </summary>
        private System.ComponentModel.ICollectionView _appVarsGrouped;
        public System.ComponentModel.ICollectionView AppVarsGrouped
        {
            get { return _appVarsGrouped; }
            set
            {
                if (value != _appVarsGrouped)
                {
                    _appVarsGrouped = value;
                    NotifyPropertyChanged("AppVarsGrouped");
                }
            }
        }


        /// <summary>
        /// Starts null and is never assigned within this class, Clear included.
        /// </summary>
        private System.ComponentModel.ICollectionView _devVarsGrouped;
        public System.ComponentModel.ICollectionView DevVarsGrouped
        {
            get { return _devVarsGrouped; }
            set
            {
                if (value != _devVarsGrouped)
                {
                    _devVarsGrouped = value;
                    NotifyPropertyChanged("DevVarsGrouped");
                }
            }
        }



        /// <summary>
        /// Scratch fields for the error dialog in Clear; each caught exception overwrites Caption
        /// and Message.
        /// </summary>
        string MessageType = "";
        string Caption = "";
        string Message = "";

        /// <summary>
        /// Returns true when every reset step ran and false after an exception has been shown.
        /// Properties set before the exception keep their new values, so a false result can leave a
        /// partly reset object.
        /// </summary>
        public bool Clear()
        {
            try
            {
                // A throwaway instance whose field initializers supply the starting header values.
                // Only the C509 properties copied below are taken from it.
                ProgMode progModeObj = new ProgMode();

                // A fixed placeholder replaces the empty string that a new instance starts with,
                // so after Clear ProgramName differs from a fresh ProgMode.
                ProgramName = "--- keine ---";
                // Twenty-four header values are copied from the fresh instance. MpuInit, MpuHomed
                // and MpuStateStep are not among them and keep their current values.
                ProgramId = progModeObj.ProgramId;
                ProgramVersion = progModeObj.ProgramVersion;
                SettingsId = progModeObj.SettingsId;
                ProgramDateStamp = progModeObj.ProgramDateStamp;
                ProgramTimeStamp = progModeObj.ProgramTimeStamp;
                GeneratorVersion = progModeObj.GeneratorVersion;
                BreakPointActive = progModeObj.BreakPointActive;
                BreakPointGoNext = progModeObj.BreakPointGoNext;
                BreakPointNumber = progModeObj.BreakPointNumber;
                BreakPointDelay = progModeObj.BreakPointDelay;
                MyCmd = progModeObj.MyCmd;
                MyStatus = progModeObj.MyStatus;
                ProgramName01 = progModeObj.ProgramName01;
                ProgramName02 = progModeObj.ProgramName02;
                ProgramName03 = progModeObj.ProgramName03;
                ProgramName04 = progModeObj.ProgramName04;
                ProgramName05 = progModeObj.ProgramName05;
                ProgramName06 = progModeObj.ProgramName06;
                ProgramName07 = progModeObj.ProgramName07;
                ProgramName08 = progModeObj.ProgramName08;
                ProgramName09 = progModeObj.ProgramName09;
                ProgramName10 = progModeObj.ProgramName10;
                ProgramName11 = progModeObj.ProgramName11;
                ProgramName12 = progModeObj.ProgramName12;

                IsActive = false;
                // Set to true on every call that reaches this step, whether or not any value
                // actually changed.
                C513.A.WasProjectChanged = true;


                // New holders replace the old ones rather than emptying them, so code still
                // holding a reference to an old holder keeps seeing its old contents.
                ProgModeProgVars = new ModeVarsC509();
                ProgModeCmdVars = new ModeVarsC502();
                ProgModeStaVars = new ModeVarsC502();
                ProgModeModeVars = new ModeVarsC502();
                ProgModeStopModeVars = new ModeVarsC502();
                ProgModeDinVars = new ModeVarsC502();
                ProgModeDoutVars = new ModeVarsC502();
                ProgModeIntVars = new ModeVarsC509();
                ProgModeInpVars = new ModeVarsC509();
                ProgModeAppVars = new ModeVarsC509();
                ProgModeMpuVars = new ModeVarsC509();
                ProgModeMulVars = new ModeVarsC509();
                ProgModeMpmVars = new ModeVarsC504();
                ProgModeDocVars = new ModeVarsString();

                // Must follow the replacement of ProgModeAppVars above; created earlier, it would
                // wrap the collection of the discarded holder. ListCollectionView is a WPF
                // DispatcherObject tied to the thread that runs Clear. Assigning a new view raises
                // PropertyChanged, so bindings switch to it.
                AppVarsGrouped = new ListCollectionView(ProgModeAppVars.ColModeVarsC509);
                // Items are grouped by the value of their VarGroup property. For example, three
                // items with values X, X and Y give two groups: X with two items and Y with one.
                AppVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));


                return true;
            }
            catch (Exception e)
            {
                // For this method the caption becomes "Error Clear".
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = e.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }




        /// <summary>
        /// Taken from the clock when the instance is created, not when a program loads, and Clear
        /// leaves it unchanged. DateTime compares by value, so setting the same time raises no
        /// event.
        /// </summary>
        DateTime _programChanged = DateTime.Now;
        public DateTime ProgramChanged
        {
            get { return _programChanged; }
            set
            {
                if (value != _programChanged)
                {
                    _programChanged = value;
                    NotifyPropertyChanged("ProgramChanged");
                }
            }
        }

        /// <summary>
        /// Follows the same rules as ProgramChanged but is tracked separately.
        /// </summary>
        DateTime _mpuProgramChanged = DateTime.Now;
        public DateTime MpuProgramChanged
        {
            get { return _mpuProgramChanged; }
            set
            {
                if (value != _mpuProgramChanged)
                {
                    _mpuProgramChanged = value;
                    NotifyPropertyChanged("MpuProgramChanged");
                }
            }
        }

        /// <summary>
        /// Plain text name, separate from ProgramName01 to ProgramName12, which are C509 objects. A
        /// new instance has an empty string here, and Clear sets a placeholder.
        /// </summary>
        private string _programName = string.Empty;
        public string ProgramName
        {
            get { return _programName; }
            set
            {
                if (value != _programName)
                {
                    _programName = value;
                    NotifyPropertyChanged("ProgramName");
                }
            }
        }
        /// <summary>
        /// Every C509 header value in this class passes the same arguments except the internal
        /// name, the label and the two leading numbers. Each first number is used by at most two
        /// fields, which take 1 and 2 as the second: here 20737 with 1, and ProgramVersion 20737
        /// with 2. No pair of leading numbers appears twice.
        /// </summary>
        private C509 _programId = new C509(true, "ProgramId", "Program Id", 20737, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramId
        {
            get { return _programId; }
            set
            {
                if (value != _programId)
                {
                    _programId = value;
                    NotifyPropertyChanged("ProgramId");
                }
            }
        }
        /// <summary>
        /// Shares 20737 with ProgramId and uses 2 as its second number.
        /// </summary>
        private C509 _programVersion = new C509(true, "ProgramVersion", "Program Version", 20737, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramVersion
        {
            get { return _programVersion; }
            set
            {
                if (value != _programVersion)
                {
                    _programVersion = value;
                    NotifyPropertyChanged("ProgramVersion");
                }
            }
        }
        /// <summary>
        /// Pairs with GeneratorVersion under 20738, not with ProgramId or ProgramVersion.
        /// </summary>
        private C509 _settingsId = new C509(true, "SettingsId", "Settings Id", 20738, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 SettingsId
        {
            get { return _settingsId; }
            set
            {
                if (value != _settingsId)
                {
                    _settingsId = value;
                    NotifyPropertyChanged("SettingsId");
                }
            }
        }
        /// <summary>
        /// The date and time stamps share 20739, with 1 and 2 respectively.
        /// </summary>
        private C509 _programDateStamp = new C509(true, "ProgramDateStamp", "Program Date Stamp", 20739, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramDateStamp
        {
            get { return _programDateStamp; }
            set
            {
                if (value != _programDateStamp)
                {
                    _programDateStamp = value;
                    NotifyPropertyChanged("ProgramDateStamp");
                }
            }
        }
        private C509 _programTimeStamp = new C509(true, "ProgramTimeStamp", "Program Time Stamp", 20739, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramTimeStamp
        {
            get { return _programTimeStamp; }
            set
            {
                if (value != _programTimeStamp)
                {
                    _programTimeStamp = value;
                    NotifyPropertyChanged("ProgramTimeStamp");
                }
            }
        }
        /// <summary>
        /// Declared after the stamps but pairs with SettingsId under 20738, so the declaration
        /// order does not follow the numbers.
        /// </summary>
        private C509 _generatorVersion = new C509(true, "GeneratorVersion", "Generator Version", 20738, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 GeneratorVersion
        {
            get { return _generatorVersion; }
            set
            {
                if (value != _generatorVersion)
                {
                    _generatorVersion = value;
                    NotifyPropertyChanged("GeneratorVersion");
                }
            }
        }
        /// <summary>
        /// The four break point values use 20744 and 20745, two fields per number.
        /// </summary>
        private C509 _breakPointActive = new C509(true, "BreakPointActive", "Break Point Active", 20744, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 BreakPointActive
        {
            get { return _breakPointActive; }
            set
            {
                if (value != _breakPointActive)
                {
                    _breakPointActive = value;
                    NotifyPropertyChanged("BreakPointActive");
                }
            }
        }
        private C509 _breakPointGoNext = new C509(true, "BreakPointGoNext", "Break Point Go Next", 20744, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 BreakPointGoNext
        {
            get { return _breakPointGoNext; }
            set
            {
                if (value != _breakPointGoNext)
                {
                    _breakPointGoNext = value;
                    NotifyPropertyChanged("BreakPointGoNext");
                }
            }
        }
        private C509 _breakPointNumber = new C509(true, "BreakPointNumber", "Break Point Number", 20745, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 BreakPointNumber
        {
            get { return _breakPointNumber; }
            set
            {
                if (value != _breakPointNumber)
                {
                    _breakPointNumber = value;
                    NotifyPropertyChanged("BreakPointNumber");
                }
            }
        }
        private C509 _breakPointDelay = new C509(true, "BreakPointDelay", "Break Point Delay", 20745, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 BreakPointDelay
        {
            get { return _breakPointDelay; }
            set
            {
                if (value != _breakPointDelay)
                {
                    _breakPointDelay = value;
                    NotifyPropertyChanged("BreakPointDelay");
                }
            }
        }
        /// <summary>
        /// ProgramName01 to ProgramName12 use 20746 to 20751. Odd-numbered names take 1 and
        /// even-numbered ones take 2, so ProgramName12 ends at 20751 with 2.
        /// </summary>
        private C509 _programName01 = new C509(true, "ProgramName01", "Program Name 01", 20746, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName01
        {
            get { return _programName01; }
            set
            {
                if (value != _programName01)
                {
                    _programName01 = value;
                    NotifyPropertyChanged("ProgramName01");
                }
            }
        }
        private C509 _programName02 = new C509(true, "ProgramName02", "Program Name 02", 20746, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName02
        {
            get { return _programName02; }
            set
            {
                if (value != _programName02)
                {
                    _programName02 = value;
                    NotifyPropertyChanged("ProgramName02");
                }
            }
        }
        private C509 _programName03 = new C509(true, "ProgramName03", "Program Name 03", 20747, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName03
        {
            get { return _programName03; }
            set
            {
                if (value != _programName03)
                {
                    _programName03 = value;
                    NotifyPropertyChanged("ProgramName03");
                }
            }
        }
        private C509 _programName04 = new C509(true, "ProgramName04", "Program Name 04", 20747, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName04
        {
            get { return _programName04; }
            set
            {
                if (value != _programName04)
                {
                    _programName04 = value;
                    NotifyPropertyChanged("ProgramName04");
                }
            }
        }
        private C509 _programName05 = new C509(true, "ProgramName05", "Program Name 05", 20748, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName05
        {
            get { return _programName05; }
            set
            {
                if (value != _programName05)
                {
                    _programName05 = value;
                    NotifyPropertyChanged("ProgramName05");
                }
            }
        }
        private C509 _programName06 = new C509(true, "ProgramName06", "Program Name 06", 20748, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName06
        {
            get { return _programName06; }
            set
            {
                if (value != _programName06)
                {
                    _programName06 = value;
                    NotifyPropertyChanged("ProgramName06");
                }
            }
        }
        private C509 _programName07 = new C509(true, "ProgramName07", "Program Name 07", 20749, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName07
        {
            get { return _programName07; }
            set
            {
                if (value != _programName07)
                {
                    _programName07 = value;
                    NotifyPropertyChanged("ProgramName07");
                }
            }
        }
        private C509 _programName08 = new C509(true, "ProgramName08", "Program Name 08", 20749, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName08
        {
            get { return _programName08; }
            set
            {
                if (value != _programName08)
                {
                    _programName08 = value;
                    NotifyPropertyChanged("ProgramName08");
                }
            }
        }
        private C509 _programName09 = new C509(true, "ProgramName09", "Program Name 09", 20750, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName09
        {
            get { return _programName09; }
            set
            {
                if (value != _programName09)
                {
                    _programName09 = value;
                    NotifyPropertyChanged("ProgramName09");
                }
            }
        }
        private C509 _programName10 = new C509(true, "ProgramName10 ", "Program Name 10 ", 20750, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName10
        {
            get { return _programName10; }
            set
            {
                if (value != _programName10)
                {
                    _programName10 = value;
                    NotifyPropertyChanged("ProgramName10");
                }
            }
        }
        private C509 _programName11 = new C509(true, "ProgramName11", "Program Name 11", 20751, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName11
        {
            get { return _programName11; }
            set
            {
                if (value != _programName11)
                {
                    _programName11 = value;
                    NotifyPropertyChanged("ProgramName11");
                }
            }
        }
        private C509 _programName12 = new C509(true, "ProgramName12", "Program Name 12", 20751, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 ProgramName12
        {
            get { return _programName12; }
            set
            {
                if (value != _programName12)
                {
                    _programName12 = value;
                    NotifyPropertyChanged("ProgramName12");
                }
            }
        }
        /// <summary>
        /// MyCmd and MyStatus share 20752, and Clear resets both with the other header values.
        /// </summary>
        private C509 _myCmd = new C509(true, "MyCmd", "My Command", 20752, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 MyCmd
        {
            get { return _myCmd; }
            set
            {
                if (value != _myCmd)
                {
                    _myCmd = value;
                    NotifyPropertyChanged("MyCmd");
                }
            }
        }
        private C509 _myStatus = new C509(true, "MyStatus", "My Status", 20752, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 MyStatus
        {
            get { return _myStatus; }
            set
            {
                if (value != _myStatus)
                {
                    _myStatus = value;
                    NotifyPropertyChanged("MyStatus");
                }
            }
        }
        /// <summary>
        /// MpuInit, MpuHomed and MpuStateStep are not copied by Clear, so a reset keeps whatever
        /// they hold.
        /// </summary>
        private C509 _mpuInit = new C509(true, "MpuInit", "Init", 20753, 1, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 MpuInit
        {
            get { return _mpuInit; }
            set
            {
                if (value != _mpuInit)
                {
                    _mpuInit = value;
                    NotifyPropertyChanged("MpuInit");
                }
            }
        }
        private C509 _mpuHomed = new C509(true, "MpuHomed", "Homed", 20753, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 MpuHomed
        {
            get { return _mpuHomed; }
            set
            {
                if (value != _mpuHomed)
                {
                    _mpuHomed = value;
                    NotifyPropertyChanged("MpuHomed");
                }
            }
        }
        /// <summary>
        /// The only field under 20755. Its internal name and label are "StateStep", while the
        /// property and its change notification use MpuStateStep.
        /// </summary>
        private C509 _mpuStateStep = new C509(true, "StateStep", "StateStep", 20755, 2, 0, 0, 65535, Int32.MinValue, Int32.MaxValue, string.Empty, true, "", 0);
        public C509 MpuStateStep
        {
            get { return _mpuStateStep; }
            set
            {
                if (value != _mpuStateStep)
                {
                    _mpuStateStep = value;
                    NotifyPropertyChanged("MpuStateStep");
                }
            }
        }
    }
}
