/*
 * Holds the bindable state of a WPF view model derived from ViewModelBase. It covers the
 * connection, bus scan, project and device selection, trace chart, hand and PLC command loops,
 * export counters and label texts, along with the command objects the view binds to. Nearly every
 * property uses one setter pattern: compare the new value with the backing field, store it, and
 * call NotifyPropertyChanged only when it differs, so bindings refresh only on real changes. Two
 * areas have side effects. The two move-started flags stop TimerReadActualValues while a move runs
 * and start it again when cleared, so the timer must exist before either flag changes. Assigning
 * SelPjObj rebuilds the window title and reloads the PLC command settings through
 * SetPlcCommandsFromProgMode.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Data;
using System.Windows.Threading;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using System.Collections.ObjectModel;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Input;


namespace ProjectExplorer.LANRELIA
{
    public partial class C513 : ViewModelBase
    {


        /// <summary>
        /// Starts false. Because it is private, only members of C513 can change it, and no binding
        /// is told when they do.
        /// </summary>
        private bool IsBootInitDone = false;

        /// <summary>
        /// Public field without change notification, so reassigning it updates no binding. Any
        /// holder of the view model can replace the W500 instance.
        /// </summary>
        public W500 w500;
        /// <summary>
        /// Plain public field that raises no PropertyChanged. Code that needs a specific context
        /// must assign it itself.
        /// </summary>
        public SynchronizationContext m_SynchronizationContext;
        /// <summary>
        /// Virtual with a protected setter. Only C513 or a derived class can assign it, and a
        /// derived class may override the getter.
        /// </summary>
        public virtual Dispatcher DispatcherObject { get; protected set; }
        private long _fensterErrorRegister;
        /// <summary>
        /// Error register kept as a long. Like every property here, it only announces a value that
        /// differs from the stored one.
        /// </summary>
        public long FensterErrorRegister
        {
            get
            {
                return _fensterErrorRegister;
            }
            set
            {
                // Core of the setter pattern. Setting 5 when 5 is already stored does nothing.
                // Setting 7 stores it and raises exactly one notification, so repeated polling of
                // an unchanged register causes no binding churn.
                if (value != _fensterErrorRegister)
                {
                    _fensterErrorRegister = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Compares collection references. Adding or removing items in the same
        /// ObservableCollection raises no notification for this property, but the collection raises
        /// its own CollectionChanged for that.
        /// </summary>
        public ObservableCollection<LogPrintItem> InfoMessages
        {
            get
            {
                return _infoMessages;
            }
            set
            {
                if (value != _infoMessages)
                {
                    _infoMessages = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Typed as object and not announced on change, so any caller that needs it as a window
        /// must cast it.
        /// </summary>
        public object MainWindow;
        /// <summary>
        /// Internal, so only code in the same assembly can create, start or cancel this worker or
        /// attach handlers to it.
        /// </summary>
        internal System.ComponentModel.BackgroundWorker BackgroundWorkerRunCommand;
        /// <summary>
        /// Second worker, separate from the run-command worker above. The two can be busy at the
        /// same time because neither field refers to the other.
        /// </summary>
        internal System.ComponentModel.BackgroundWorker BackgroundWorkerHandCommand;
        /// <summary>
        /// String != compares contents, not instances. An equal serial number built as a new string
        /// raises nothing, while a change from null to an empty string counts as a change and
        /// notifies.
        /// </summary>
        public string FensterSerialNumber
        {
            get
            {
                return _fensterSerialNumber;
            }
            set
            {
                if (value != _fensterSerialNumber)
                {
                    _fensterSerialNumber = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isProjectLoading;
        /// <summary>
        /// Raises a notification only when the loading state actually flips. Setting true twice in
        /// a row announces once.
        /// </summary>
        public bool IsProjectLoading
        {
            get
            {
                return _isProjectLoading;
            }
            set
            {
                if (value != _isProjectLoading)
                {
                    _isProjectLoading = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isBusScanning;
        /// <summary>
        /// Bus-scan flag. The setter only stores and announces it and starts or stops nothing on
        /// its own.
        /// </summary>
        public bool IsBusScanning
        {
            get
            {
                return _isBusScanning;
            }
            set
            {
                if (value != _isBusScanning)
                {
                    _isBusScanning = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isDebug;
        /// <summary>
        /// Stored and announced like the other flags. Toggling it has no side effect inside the
        /// setter.
        /// </summary>
        public bool IsDebug
        {
            get
            {
                return _isDebug;
            }
            set
            {
                if (value != _isDebug)
                {
                    _isDebug = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _p07;
        private System.Windows.Data.XmlDataProvider _p08;

        /// <summary>
        /// Public field without notification. Reassigning the connection object does not update
        /// bindings that read from it.
        /// </summary>
        public ProjectExplorer.FCP.ConnectionControl ConnControl;

        /// <summary>
        /// DispatcherTimer raises Tick on its dispatcher's thread. Both move-started setters call
        /// Stop and Start on this field, so it must be assigned before either flag changes value,
        /// or those setters throw after the flag is already stored and announced.
        /// </summary>
        public DispatcherTimer TimerReadActualValues;
        private int _plcCommandIndex;
        /// <summary>
        /// Kept as a short to match the Int16 conversion done in SetPlcCommandsFromProgMode before
        /// the subindex is set.
        /// </summary>
        private short _plcCommandSubindex;
        private int _p23;
        private int _plcCommandTimeout;
        private int _p31;
        private short _p32;
        private int _p33;
        private int _p34;
        private EnumVariant _variant;
        /// <summary>
        /// Enum compared by underlying value, so assigning the same member again raises no
        /// notification.
        /// </summary>
        public EnumVariant Variant
        {
            get
            {
                return _variant;
            }
            set
            {
                if (value != _variant)
                {
                    _variant = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private bool _isScanningAllBaudrates;
        /// <summary>
        /// Only records and announces the scan-all request. The setter itself starts no scan.
        /// </summary>
        public bool IsScanningAllBaudrates
        {
            get
            {
                return _isScanningAllBaudrates;
            }
            set
            {
                if (value != _isScanningAllBaudrates)
                {
                    _isScanningAllBaudrates = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Enum mode for hand moves. It is stored apart from TestMovingModeAuto, and changing one
        /// never touches the other.
        /// </summary>
        public EnumTestMovingMode TestMovingModeHand
        {
            get
            {
                return _testMovingModeHand;
            }
            set
            {
                if (value != _testMovingModeHand)
                {
                    _testMovingModeHand = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public EnumTestMovingMode TestMovingModeAuto
        {
            get
            {
                return _testMovingModeAuto;
            }
            set
            {
                if (value != _testMovingModeAuto)
                {
                    _testMovingModeAuto = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// No range check. Zero or negative durations are stored and announced as given.
        /// </summary>
        public int TestMovingModeHandDuration
        {
            get
            {
                return _testMovingModeHandDuration;
            }
            set
            {
                if (value != _testMovingModeHandDuration)
                {
                    _testMovingModeHandDuration = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Auto-mode counterpart of the hand duration, with the same lack of range checking.
        /// </summary>
        public int TestMovingModeAutoDuration
        {
            get
            {
                return _testMovingModeAutoDuration;
            }
            set
            {
                if (value != _testMovingModeAutoDuration)
                {
                    _testMovingModeAutoDuration = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _testMovingModeHandDurationActual;
        /// <summary>
        /// Separate from TestMovingModeHandDuration. Writing the actual value never changes the
        /// configured one.
        /// </summary>
        public int TestMovingModeHandDurationActual
        {
            get
            {
                return _testMovingModeHandDurationActual;
            }
            set
            {
                if (value != _testMovingModeHandDurationActual)
                {
                    _testMovingModeHandDurationActual = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _testMovingModeAutoDurationActual;
        /// <summary>
        /// Same pattern as the hand actual value. Nothing here compares it against
        /// TestMovingModeAutoDuration.
        /// </summary>
        public int TestMovingModeAutoDurationActual
        {
            get
            {
                return _testMovingModeAutoDurationActual;
            }
            set
            {
                if (value != _testMovingModeAutoDurationActual)
                {
                    _testMovingModeAutoDurationActual = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Stores and announces the checkbox state only. Setting it does not itself check or
        /// uncheck any rows.
        /// </summary>
        public bool IsCheckedDatatGridCheckBoxSelectAllMotor
        {
            get
            {
                return _isCheckedDatatGridCheckBoxSelectAllMotor;
            }
            set
            {
                if (value != _isCheckedDatatGridCheckBoxSelectAllMotor)
                {
                    _isCheckedDatatGridCheckBoxSelectAllMotor = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same select-all pattern as the motor grid. The setter changes no row state itself.
        /// </summary>
        public bool IsCheckedDatatGridCheckBoxSelectAllTuning
        {
            get
            {
                return _isCheckedDatatGridCheckBoxSelectAllTuning;
            }
            set
            {
                if (value != _isCheckedDatatGridCheckBoxSelectAllTuning)
                {
                    _isCheckedDatatGridCheckBoxSelectAllTuning = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same select-all pattern, holding only the checkbox's own state.
        /// </summary>
        public bool IsCheckedDatatGridCheckBoxSelectAllHand
        {
            get
            {
                return _isCheckedDatatGridCheckBoxSelectAllHand;
            }
            set
            {
                if (value != _isCheckedDatatGridCheckBoxSelectAllHand)
                {
                    _isCheckedDatatGridCheckBoxSelectAllHand = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same select-all pattern, holding only the checkbox's own state.
        /// </summary>
        public bool IsCheckedDatatGridCheckBoxSelectAllMonitor
        {
            get
            {
                return _isCheckedDatatGridCheckBoxSelectAllMonitor;
            }
            set
            {
                if (value != _isCheckedDatatGridCheckBoxSelectAllMonitor)
                {
                    _isCheckedDatatGridCheckBoxSelectAllMonitor = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same select-all pattern, holding only the checkbox's own state.
        /// </summary>
        public bool IsCheckedDatatGridCheckBoxSelectAllAuto
        {
            get
            {
                return _isCheckedDatatGridCheckBoxSelectAllAuto;
            }
            set
            {
                if (value != _isCheckedDatatGridCheckBoxSelectAllAuto)
                {
                    _isCheckedDatatGridCheckBoxSelectAllAuto = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same select-all pattern, holding only the checkbox's own state.
        /// </summary>
        public bool IsCheckedDatatGridCheckBoxSelectAllAnwender
        {
            get
            {
                return _isCheckedDatatGridCheckBoxSelectAllAnwender;
            }
            set
            {
                if (value != _isCheckedDatatGridCheckBoxSelectAllAnwender)
                {
                    _isCheckedDatatGridCheckBoxSelectAllAnwender = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same select-all pattern, holding only the checkbox's own state.
        /// </summary>
        public bool IsCheckedDatatGridCheckBoxSelectAllDiagnose
        {
            get
            {
                return _isCheckedDatatGridCheckBoxSelectAllDiagnose;
            }
            set
            {
                if (value != _isCheckedDatatGridCheckBoxSelectAllDiagnose)
                {
                    _isCheckedDatatGridCheckBoxSelectAllDiagnose = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Compared by string contents. The URL is stored as given without any format check.
        /// </summary>
        public string WebUrl
        {
            get
            {
                return _webUrl;
            }
            set
            {
                if (value != _webUrl)
                {
                    _webUrl = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string _selectedPlcCommand;
        private string _userPassword;
        /// <summary>
        /// WinForms Chart held by a WPF view model. It is compared by reference, so only assigning
        /// a different Chart object notifies, not changes made to the existing one.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.Chart TestChart1
        {
            get
            {
                return _testChart1;
            }
            set
            {
                if (value != _testChart1)
                {
                    _testChart1 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Compared by reference like the chart. Editing the existing legend raises no notification
        /// for this property.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.Legend Legend1
        {
            get
            {
                return _legend1;
            }
            set
            {
                if (value != _legend1)
                {
                    _legend1 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Each legend item is its own property with its own backing field. Replacing one leaves
        /// the other three untouched.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.LegendItem LegendItem1
        {
            get
            {
                return _legendItem1;
            }
            set
            {
                if (value != _legendItem1)
                {
                    _legendItem1 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public System.Windows.Forms.DataVisualization.Charting.LegendItem LegendItem2
        {
            get
            {
                return _legendItem2;
            }
            set
            {
                if (value != _legendItem2)
                {
                    _legendItem2 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public System.Windows.Forms.DataVisualization.Charting.LegendItem LegendItem3
        {
            get
            {
                return _legendItem3;
            }
            set
            {
                if (value != _legendItem3)
                {
                    _legendItem3 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public System.Windows.Forms.DataVisualization.Charting.LegendItem LegendItem4
        {
            get
            {
                return _legendItem4;
            }
            set
            {
                if (value != _legendItem4)
                {
                    _legendItem4 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Explicitly starts false, so a new view model reports that no trace is running.
        /// </summary>
        private bool _isTraceStarted = false;
        public bool IsTraceStarted
        {
            get
            {
                return _isTraceStarted;
            }
            set
            {
                if (value != _isTraceStarted)
                {
                    _isTraceStarted = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Kept apart from IsTraceStarted, so a start can be requested while the started flag is
        /// still false. Setting one does not set the other.
        /// </summary>
        private bool _isTraceStartRequested = false;
        public bool IsTraceStartRequested
        {
            get
            {
                return _isTraceStartRequested;
            }
            set
            {
                if (value != _isTraceStartRequested)
                {
                    _isTraceStartRequested = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// No clamping against TracePersistentMax. The counter may be set above the maximum or
        /// below zero and is stored as given.
        /// </summary>
        public int TracePersistentCounter
        {
            get
            {
                return _tracePersistentCounter;
            }
            set
            {
                if (value != _tracePersistentCounter)
                {
                    _tracePersistentCounter = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _tracePersistentMax;
        /// <summary>
        /// Setting a new maximum does not adjust TracePersistentCounter, even when the counter
        /// already exceeds it.
        /// </summary>
        public int TracePersistentMax
        {
            get
            {
                return _tracePersistentMax;
            }
            set
            {
                if (value != _tracePersistentMax)
                {
                    _tracePersistentMax = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// No validation. Zero or negative intervals are stored and announced unchanged.
        /// </summary>
        public int TraceInterval
        {
            get
            {
                return _traceInterval;
            }
            set
            {
                if (value != _traceInterval)
                {
                    _traceInterval = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Stored as given, like TraceInterval, without any range check.
        /// </summary>
        public int TraceDelay
        {
            get
            {
                return _traceDelay;
            }
            set
            {
                if (value != _traceDelay)
                {
                    _traceDelay = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Trigger flag. The setter only stores and announces it.
        /// </summary>
        public bool IsActiveTraceTrigger
        {
            get
            {
                return _isActiveTraceTrigger;
            }
            set
            {
                if (value != _isActiveTraceTrigger)
                {
                    _isActiveTraceTrigger = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Compared by reference. Replacing the Stopwatch notifies, but starting, stopping or
        /// resetting the same instance does not.
        /// </summary>
        public Stopwatch StopWatchChart
        {
            get
            {
                return _stopWatchChart;
            }
            set
            {
                if (value != _stopWatchChart)
                {
                    _stopWatchChart = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Online-trace flag. It is independent of IsActiveTraceLog, so both can be true at once.
        /// </summary>
        public bool IsActiveTraceOnline
        {
            get
            {
                return _isActiveTraceOnline;
            }
            set
            {
                if (value != _isActiveTraceOnline)
                {
                    _isActiveTraceOnline = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isActiveTraceLog;
        /// <summary>
        /// Log flag stored independently of the online flag. The setter opens no file.
        /// </summary>
        public bool IsActiveTraceLog
        {
            get
            {
                return _isActiveTraceLog;
            }
            set
            {
                if (value != _isActiveTraceLog)
                {
                    _isActiveTraceLog = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// File name stored as given. Nothing in the setter checks the path or whether the file
        /// exists.
        /// </summary>
        public string ChartLogFileName
        {
            get
            {
                return _chartLogFileName;
            }
            set
            {
                if (value != _chartLogFileName)
                {
                    _chartLogFileName = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isMoveHandStarted;
        /// <summary>
        /// While a hand move runs, the periodic read of actual values is paused, and it resumes
        /// when the flag clears.
        /// </summary>
        public bool IsMoveHandStarted
        {
            get
            {
                return _isMoveHandStarted;
            }
            set
            {
                if (value != _isMoveHandStarted)
                {
                    _isMoveHandStarted = value;
                    NotifyPropertyChanged();
                    // Runs only on a real change, after the flag is stored and announced. Setting
                    // true twice stops the timer once.
                    if(value)
                    {
                        // Stopping on true keeps the timer's reads from running during the hand
                        // move.
                        TimerReadActualValues.Stop();
                    }
                    else
                    {
                        // Restarts on false. This does not check IsMovePlcStarted, so with both
                        // flags true, clearing this one alone already starts the timer again.
                        TimerReadActualValues.Start();
                    }
                }
            }
        }
        private bool _isMovePlcStarted;
        /// <summary>
        /// Mirrors IsMoveHandStarted for PLC moves and shares the same TimerReadActualValues.
        /// </summary>
        public bool IsMovePlcStarted
        {
            get
            {
                return _isMovePlcStarted;
            }
            set
            {
                if (value != _isMovePlcStarted)
                {
                    _isMovePlcStarted = value;
                    NotifyPropertyChanged();
                    // Only a change of value reaches this branch, so repeated sets to the same
                    // state leave the timer alone.
                    if (value)
                    {
                        // Pauses actual-value reads while the PLC move runs.
                        TimerReadActualValues.Stop();
                    }
                    else
                    {
                        // Restarts the timer regardless of IsMoveHandStarted. The two move flags
                        // never consult each other.
                        TimerReadActualValues.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Write requests for the hand loop. Like the other loop collections, only replacing the
        /// collection notifies here, and item edits rely on CollectionChanged.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.FCP.SdoWrReq> HandCommandsRunWrLoop
        {
            get
            {
                return _handCommandsRunWrLoop;
            }
            set
            {
                if (value != _handCommandsRunWrLoop)
                {
                    _handCommandsRunWrLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Write requests for the PLC loop, held apart from the hand loop collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.FCP.SdoWrReq> PlcCommandsRunWrLoop
        {
            get
            {
                return _plcCommandsRunWrLoop;
            }
            set
            {
                if (value != _plcCommandsRunWrLoop)
                {
                    _plcCommandsRunWrLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Write-side collection. It holds SdoWrReq while its sibling ReglerCommandsRdLoop holds
        /// SdoRdReq.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.FCP.SdoWrReq> ReglerCommandsWrLoop
        {
            get
            {
                return _reglerCommandsWrLoop;
            }
            set
            {
                if (value != _reglerCommandsWrLoop)
                {
                    _reglerCommandsWrLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Read-request counterpart of ReglerCommandsWrLoop, replaced and announced independently
        /// of it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.FCP.SdoRdReq> ReglerCommandsRdLoop
        {
            get
            {
                return _reglerCommandsRdLoop;
            }
            set
            {
                if (value != _reglerCommandsRdLoop)
                {
                    _reglerCommandsRdLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Write requests of this group, separate from the read collection below.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.FCP.SdoWrReq> MpuDevCommandsWrLoop
        {
            get
            {
                return _mpuDevCommandsWrLoop;
            }
            set
            {
                if (value != _mpuDevCommandsWrLoop)
                {
                    _mpuDevCommandsWrLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Read requests of this group. Replacing it does not touch MpuDevCommandsWrLoop.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.FCP.SdoRdReq> MpuDevCommandsRdLoop
        {
            get
            {
                return _mpuDevCommandsRdLoop;
            }
            set
            {
                if (value != _mpuDevCommandsRdLoop)
                {
                    _mpuDevCommandsRdLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isPlcCommandsRunning;
        /// <summary>
        /// Running state and CanPlcCommandsLoop are separate flags, and neither setter updates the
        /// other.
        /// </summary>
        public bool IsPlcCommandsRunning
        {
            get
            {
                return _isPlcCommandsRunning;
            }
            set
            {
                if (value != _isPlcCommandsRunning)
                {
                    _isPlcCommandsRunning = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _canPlcCommandsLoop;
        /// <summary>
        /// Loop permission flag. The setter only stores and announces it and starts or stops
        /// nothing.
        /// </summary>
        public bool CanPlcCommandsLoop
        {
            get
            {
                return _canPlcCommandsLoop;
            }
            set
            {
                if (value != _canPlcCommandsLoop)
                {
                    _canPlcCommandsLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isHandCommandsRunning;
        /// <summary>
        /// Running state of the hand commands, independent of CanHandCommandsLoop.
        /// </summary>
        public bool IsHandCommandsRunning
        {
            get
            {
                return _isHandCommandsRunning;
            }
            set
            {
                if (value != _isHandCommandsRunning)
                {
                    _isHandCommandsRunning = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _canHandCommandsLoop;
        /// <summary>
        /// Loop permission for hand commands. Setting it false does not stop anything by itself.
        /// </summary>
        public bool CanHandCommandsLoop
        {
            get
            {
                return _canHandCommandsLoop;
            }
            set
            {
                if (value != _canHandCommandsLoop)
                {
                    _canHandCommandsLoop = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Plain int counter with no range check. Each export counter below has its own backing
        /// field and notifies only when its own value changes.
        /// </summary>
        public int CntrExportProject
        {
            get
            {
                return _cntrExportProject;
            }
            set
            {
                if (value != _cntrExportProject)
                {
                    _cntrExportProject = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Independent of CntrExportProject, so counting a save-as does not change the plain export
        /// count.
        /// </summary>
        public int CntrExportProjectSaveAs
        {
            get
            {
                return _cntrExportProjectSaveAs;
            }
            set
            {
                if (value != _cntrExportProjectSaveAs)
                {
                    _cntrExportProjectSaveAs = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same counter pattern, with no link to the other export counters.
        /// </summary>
        public int CntrExportProgMode
        {
            get
            {
                return _cntrExportProgMode;
            }
            set
            {
                if (value != _cntrExportProgMode)
                {
                    _cntrExportProgMode = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same counter pattern, with no link to the other export counters.
        /// </summary>
        public int CntrExportDevVars
        {
            get
            {
                return _cntrExportDevVars;
            }
            set
            {
                if (value != _cntrExportDevVars)
                {
                    _cntrExportDevVars = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same counter pattern, with no link to the other export counters.
        /// </summary>
        public int CntrExportMovVars
        {
            get
            {
                return _cntrExportMovVars;
            }
            set
            {
                if (value != _cntrExportMovVars)
                {
                    _cntrExportMovVars = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same counter pattern, with no link to the other export counters.
        /// </summary>
        public int CntrExportParVars
        {
            get
            {
                return _cntrExportParVars;
            }
            set
            {
                if (value != _cntrExportParVars)
                {
                    _cntrExportParVars = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same counter pattern, with no link to the other export counters.
        /// </summary>
        public int CntrExportMonVars
        {
            get
            {
                return _cntrExportMonVars;
            }
            set
            {
                if (value != _cntrExportMonVars)
                {
                    _cntrExportMonVars = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same counter pattern, with no link to the other export counters.
        /// </summary>
        public int CntrExportMpmVars
        {
            get
            {
                return _cntrExportMpmVars;
            }
            set
            {
                if (value != _cntrExportMpmVars)
                {
                    _cntrExportMpmVars = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _progressLoadToMotor;
        /// <summary>
        /// Not clamped. Values below zero or above a progress bar's maximum are stored and
        /// announced as given.
        /// </summary>
        public int ProgressLoadToMotor
        {
            get
            {
                return _progressLoadToMotor;
            }
            set
            {
                if (value != _progressLoadToMotor)
                {
                    _progressLoadToMotor = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Brushes compare by reference. A new SolidColorBrush with the same color still counts as
        /// a change and notifies.
        /// </summary>
        public System.Windows.Media.SolidColorBrush ProgressLoadToMotorBackground
        {
            get
            {
                return _progressLoadToMotorBackground;
            }
            set
            {
                if (value != _progressLoadToMotorBackground)
                {
                    _progressLoadToMotorBackground = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isVisibleColumnNodeId;
        /// <summary>
        /// Column visibility flag. It changes no column itself and only tells bound views the new
        /// value.
        /// </summary>
        public bool IsVisibleColumnNodeId
        {
            get
            {
                return _isVisibleColumnNodeId;
            }
            set
            {
                if (value != _isVisibleColumnNodeId)
                {
                    _isVisibleColumnNodeId = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Command name as a string, compared by contents. Selecting it runs no command.
        /// </summary>
        public string SelectedPlcCommand
        {
            get
            {
                return _selectedPlcCommand;
            }
            set
            {
                if (value != _selectedPlcCommand)
                {
                    _selectedPlcCommand = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string P10
        {
            get
            {
                return _p10;
            }
            set
            {
                if (value != _p10)
                {
                    _p10 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        //ComboBox Projects befüllen.
        public System.Collections.ObjectModel.ObservableCollection<string> Projects
        {
            // Returns the backing collection itself, not a copy, so callers that edit it change
            // what the ComboBox shows.
            get
            {

                return _projects;
            }
            set
            {
                if (value != _projects)
                {
                    _projects = value;
                    NotifyPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Hands out the live collection. Edits made through the getter reach the bound list
        /// through CollectionChanged, not through this property's notification.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Device> Devices
        {
            get
            {

                return _devices;

            }
            set
            {
                if (value != _devices)
                {
                    _devices = value;
                    NotifyPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Provider names as strings, compared by reference when the whole collection is swapped.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> ConnectedProviders
        {
            get
            {
                return _connectedProviders;
            }
            set
            {
                if (value != _connectedProviders)
                {
                    _connectedProviders = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Separate collection of enum values. Replacing it does not replace ConnectedProviders.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<EnumProviderTypes> ConnectedProviderTypes
        {
            get
            {
                return _connectedProviderTypes;
            }
            set
            {
                if (value != _connectedProviderTypes)
                {
                    _connectedProviderTypes = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Baud rates held as strings, unlike BaudrateOld and BaudrateNew, which are ints.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Baudrates
        {
            get
            {
                return _baudrates;
            }
            set
            {
                if (value != _baudrates)
                {
                    _baudrates = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Enum compared by value. Setting the level does not update UserRights.
        /// </summary>
        public EnumUserLevel UserLevel
        {
            get
            {
                return _userLevel;
            }
            set
            {
                if (value != _userLevel)
                {
                    _userLevel = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Rights held as a plain int, independent of UserLevel. Each must be set on its own.
        /// </summary>
        public int UserRights
        {
            get
            {
                return _userRights;
            }
            set
            {
                if (value != _userRights)
                {
                    _userRights = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Held as an ordinary managed string and announced through PropertyChanged like any other
        /// property.
        /// </summary>
        public string UserPassword
        {
            get
            {
                return _userPassword;
            }
            set
            {
                if (value != _userPassword)
                {
                    _userPassword = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Button text held here so the view can bind to it. Only a different string notifies.
        /// </summary>
        public string ButtonLoadProject_Text
        {
            get
            {
                return _buttonLoadProject_Text;
            }
            set
            {
                if (value != _buttonLoadProject_Text)
                {
                    _buttonLoadProject_Text = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Progress text for project loading. It is compared by contents like the other label
        /// strings.
        /// </summary>
        public string ProgressInfoLoadProject_Text
        {
            get
            {
                return _progressInfoLoadProject_Text;
            }
            set
            {
                if (value != _progressInfoLoadProject_Text)
                {
                    _progressInfoLoadProject_Text = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Label text compared by string contents. An equal string raises nothing.
        /// </summary>
        public string PDC552_LabelText
        {
            get
            {
                return _pDC552_LabelText;
            }
            set
            {
                if (value != _pDC552_LabelText)
                {
                    _pDC552_LabelText = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string P13
        {
            get
            {
                return _p13;
            }
            set
            {
                if (value != _p13)
                {
                    _p13 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private C502 _actualPlcCommand;
        /// <summary>
        /// C502 values compared with !=, so whatever equality C502 defines decides when this
        /// notifies.
        /// </summary>
        public C502 ActualPlcCommand
        {
            get
            {
                return _actualPlcCommand;
            }
            set
            {
                if (value != _actualPlcCommand)
                {
                    _actualPlcCommand = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private C502 _actualPlcStatus;
        /// <summary>
        /// Status is held apart from ActualPlcCommand. Setting one never changes the other.
        /// </summary>
        public C502 ActualPlcStatus
        {
            get
            {
                return _actualPlcStatus;
            }
            set
            {
                if (value != _actualPlcStatus)
                {
                    _actualPlcStatus = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private System.Windows.Input.Cursor _appCursor;
        /// <summary>
        /// Cursor exposed for binding. Only assigning a different cursor notifies.
        /// </summary>
        public System.Windows.Input.Cursor AppCursor
        {
            get
            {
                return _appCursor;
            }
            set
            {
                if (value != _appCursor)
                {
                    _appCursor = value;
                    NotifyPropertyChanged();
                }
            }
        }

        Device _selectedDevice;
        /// <summary>
        /// Setting this does not change SelectedActiveDeviceInListView. The two selections are
        /// tracked separately.
        /// </summary>
        public Device SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                if (value != _selectedDevice)
                {
                    _selectedDevice = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private Device _selectedActiveDeviceInListView = null;
        /// <summary>
        /// Starts null, meaning no device is active in the list view until one is assigned.
        /// </summary>
        public Device SelectedActiveDeviceInListView
        {
            get
            {
                return _selectedActiveDeviceInListView;
            }
            set
            {
                if (value != _selectedActiveDeviceInListView)
                {
                    _selectedActiveDeviceInListView = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string _selectedProject;
        /// <summary>
        /// Holds only the project name. Setting it does not assign SelPjObj or touch the title.
        /// </summary>
        public string SelectedProject
        {
            get
            {
                return _selectedProject;
            }
            set
            {
                if (value != _selectedProject)
                {
                    _selectedProject = value;
                    NotifyPropertyChanged();
                }
            }
        }
        Pj _selPjObj;
        /// <summary>
        /// Unlike the other setters, this one has no equality check. Every assignment, even of the
        /// same object, reruns the title and command work and raises a notification.
        /// </summary>
        public Pj SelPjObj
        {
            get
            {
                return _selPjObj;
            }
            set
            {

                // Stored before the try, so the new project is kept even when building the title
                // fails.
                _selPjObj = value;
                // Stays empty when the assembly has no title attribute or its title is empty,
                // which gives a title starting with ": ".
                var t = "";
                try
                {
                    // Reads the title attribute of the assembly that contains this code. Passing
                    // false skips inherited attributes.
                    Object[] attrs = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                    if (attrs.Length > 0)
                    {
                        System.Reflection.AssemblyTitleAttribute attr = (System.Reflection.AssemblyTitleAttribute)attrs[0];
                        // An empty title keeps t empty. For example, a title "X" with project
                        // "Demo" gives "X: Demo".
                        if (attr.Title != "")
                            t = attr.Title;
                    }

                    // Assigning null makes value.Name throw, which jumps to the catch block before
                    // the window title is copied.
                    A.Title = string.Format("{0}: {1}", t, value.Name);
                    
                    // The window title is only copied when MainWindow has been set. MainWindow is cast to a
                    // WPF Window, so any other object type throws and ends up in the catch block.
                    if (A.MainWindow != null)
                    {
                        ((System.Windows.Window)A.MainWindow).Title = A.Title;

                    }
                }
                catch
                {
                    // Fallback keeps the assembly-title part and drops the project name. With
                    // assembly title "X" the result is "X: ".
                    A.Title = string.Format("{0}: {1}", t, "");
                }

                // The Info tab's command list (PDC571) takes the project's PLC commands.
                if (value != null)
                {
                    // Runs outside the try, so a project whose ProgModeObj is null throws out of
                    // the setter here.
                    SetPlcCommandsFromProgMode(value.ProgModeObj);
                }

                // Raised after the title and command settings are updated, so listeners see the
                // new project with its command data already in place.
                NotifyPropertyChanged();

            }
        }
        /// <summary>
        /// Points the Info tab's command list (PDC571) at the module's PLC commands and the register
        /// the auto loop writes them to. Called when a project is selected and when its module is
        /// imported or removed.
        /// </summary>
        public void SetPlcCommandsFromProgMode(ProgMode progMode)
        {
            // Assignment order matters. If a later line throws, the command collection and any
            // values assigned before it are already replaced.
            P25 = progMode.ProgModeCmdVars.ColModeVarsC502;
            PlcCommandIndex = progMode.MyCmd.VarIndex;
            // Convert.ToInt16 throws OverflowException outside -32768..32767. A subindex of 40000
            // would stop the method here after the collection and index were already set, leaving
            // the timeout unchanged.
            PlcCommandSubindex = System.Convert.ToInt16(progMode.MyCmd.VarSubindex);
            // Last step. The timeout is only copied once the subindex conversion has succeeded.
            PlcCommandTimeout = progMode.MyCmd.VarTimeout;
        }
        private string _selectedProvider;
        /// <summary>
        /// Provider name as a string. Selecting it opens no connection.
        /// </summary>
        public string SelectedProvider
        {
            get
            {
                return _selectedProvider;
            }
            set
            {
                if (value != _selectedProvider)
                {
                    _selectedProvider = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string _selectedBaudrate;
        /// <summary>
        /// Kept as a string, matching the Baudrates list, and stored without parsing.
        /// </summary>
        public string SelectedBaudrate
        {
            get
            {
                return _selectedBaudrate;
            }
            set
            {
                if (value != _selectedBaudrate)
                {
                    _selectedBaudrate = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _connectionStatus;
        /// <summary>
        /// Status held as a plain int and announced only when the number changes.
        /// </summary>
        public int ConnectionStatus
        {
            get
            {
                return _connectionStatus;
            }
            set
            {
                if (value != _connectionStatus)
                {
                    _connectionStatus = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string _title;
        /// <summary>
        /// Same compare-and-notify pattern as the other label strings.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (value != _title)
                {
                    _title = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Public fields, not properties, so replacing either view raises no change notification.
        /// </summary>
        public ICollectionView _groupedAppVars;
        public ICollectionView _groupedDevVars;
        /// <summary>
        /// Private counters and selection index. None of them are announced to bindings when they
        /// change.
        /// </summary>
        private int _collectionHelpDsaParsCounter;
        private int _p73;
        private int _p73_1;
        private int _p74;
        private int _selectedIndexDevVars;
        /// <summary>
        /// Both change flags start false along with the initialising flag, so a new view model
        /// reports no pending changes.
        /// </summary>
        private bool _isProjectInitialising = false;
        private bool _wasProjectChanged = false;
        private bool _wasDriveChanged = false;
        /// <summary>
        /// Starts at zero. As a private double it is never announced through PropertyChanged.
        /// </summary>
        private double _angleVelocityRotate = 0;
        private bool _isMpuInfoAddressFromProgMode;
        /// <summary>
        /// Command properties with private setters, so only members of C513 can assign or replace
        /// them.
        /// </summary>
        public ProjectExplorer.PELLAREN.RelayCommand PDC501 { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand PDC501_1 { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand PDC501_2 { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand PDC502 { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand PDC503 { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand PDC504 { get; private set; }

        public ProjectExplorer.PELLAREN.RelayCommand CallChangeAppGroupName { get; private set; }

        public ProjectExplorer.PELLAREN.RelayCommand CallInsertDevVarNew { get; private set; }

        public ProjectExplorer.PELLAREN.RelayCommand CallChangeDevGroupName { get; private set; }

        public ProjectExplorer.PELLAREN.RelayCommand CallInsertRowDevVar { get; private set; }

        public ProjectExplorer.PELLAREN.RelayCommand CallDeleteRowDevVar { get; private set; }
        /// <summary>
        /// New and old group names are separate properties. Setting either one does not rename
        /// anything.
        /// </summary>
        public string DevVarGroupNameNew
        {
            get
            {
                return _devVarGroupNameNew;
            }
            set
            {
                if (value != _devVarGroupNameNew)
                {
                    _devVarGroupNameNew = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string DevVarGroupNameOld
        {
            get
            {
                return _devVarGroupNameOld;
            }
            set
            {
                if (value != _devVarGroupNameOld)
                {
                    _devVarGroupNameOld = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Private setter, like the other RelayCommand properties, so the command object is fixed
        /// from inside C513.
        /// </summary>
        public ProjectExplorer.PELLAREN.RelayCommand CallChangeNodeId { get; private set; }

        /// <summary>
        /// No validation ties NodeIdOld to NodeIdNew. Equal, negative or out-of-range ids are
        /// stored as given.
        /// </summary>
        public int NodeIdOld
        {
            get
            {
                return _nodeIdOld;
            }
            set
            {
                if (value != _nodeIdOld)
                {
                    _nodeIdOld = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Stored independently of NodeIdOld. Nothing in the setter applies the new id.
        /// </summary>
        public int NodeIdNew
        {
            get
            {
                return _nodeIdNew;
            }
            set
            {
                if (value != _nodeIdNew)
                {
                    _nodeIdNew = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Command object for the baud-rate change, assigned only from within C513.
        /// </summary>
        public ProjectExplorer.PELLAREN.RelayCommand CallChangeBaudrate { get; private set; }

        /// <summary>
        /// Held as an int, while Baudrates and SelectedBaudrate hold strings.
        /// </summary>
        public int BaudrateOld
        {
            get
            {
                return _baudrateOld;
            }
            set
            {
                if (value != _baudrateOld)
                {
                    _baudrateOld = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// No range check, and no link to BaudrateOld or SelectedBaudrate.
        /// </summary>
        public int BaudrateNew
        {
            get
            {
                return _baudrateNew;
            }
            set
            {
                if (value != _baudrateNew)
                {
                    _baudrateNew = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Plain private indices. Changing them raises no notification.
        /// </summary>
        private int _selIndexTabControlActualValues;
        private int _selIndexTabControlMode;
        private int _selIndexTabControlMonitor;
        private int _selIndexTabControlHelp;
        /// <summary>
        /// Private setters like the other RelayCommand properties.
        /// </summary>
        public ProjectExplorer.PELLAREN.RelayCommand CallSetLastSavedTab { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand CallCommandTraceStart { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand CallCommandTraceClearChart { get; private set; }

        public ProjectExplorer.PELLAREN.RelayCommand PDC514 { get; private set; }
        public ProjectExplorer.PELLAREN.RelayCommand PDC515 { get; private set; }
        /// <summary>
        /// Unlike the RelayCommand properties, these have public setters, so outside code may
        /// replace the command objects at any time.
        /// </summary>
        public CommandRead CallSdoRead { get; set; }
        public CommandWrite CallSdoWrite { get; set; }

        public CommandConnectionStart CallConnectionStart { get; set; }
        public CommandConnectionStop CallConnectionStop { get; set; }
        public CommandChangeBaudrate CallConnectionChangeBaudrate { get; set; }
       
        public CommandScanBus CallScanBus { get; set; }
        
        public CommandRefreshProjects CallRefreshProjects { get; set; }
        /// <summary>
        /// Public auto-properties without change notification. Replacing one does not refresh
        /// bindings that already hold the old object.
        /// </summary>
        public C554 PDC554 { get; set; }
        public C555 PDC555 { get; set; }
        public C556 PDC556 { get; set; }
        public C557 PDC557 { get; set; }
        public C558 PDC558 { get; set; }
        /// <summary>
        /// Public setters with no notification, like the other command properties above.
        /// </summary>
        public CommandDebug PDC561 { get; set; }
        public CommandLogin PDC562 { get; set; }
        public CommandPlcCommandExec PDC571 { get; set; }
        /// <summary>
        /// Four properties of the same CommandWindow type, each with its own instance slot.
        /// Assigning one leaves the others unchanged.
        /// </summary>
        public CommandWindow PDC572 { get; set; }
        public CommandWindow PDC572_RolloNachUnten { get; set; }
        public CommandWindow PDC572_RolloNachOben { get; set; }
        public CommandWindow PDC572_RolloStop { get; set; }
    }
}
