/*
 * Builds the shared view model. The private constructor fills in defaults, wires the commands the
 * views bind to, prepares two background workers and configures the trace chart. Device commands
 * send a fixed sequence of SDO writes, or one PDO string, to the selected device, and stop at the
 * first checked write that returns false. Project commands treat SelPjObj as the one current
 * project: they offer to save changes flagged by WasProjectChanged, then create, open, save,
 * delete or replace it through UtiPj and file dialogs that start in the directory fields. Monitor
 * commands start and stop tracing through IsTraceStartRequested and IsTraceStarted, and export,
 * load or copy TestChart1, whose area and legend are set up last. Caption and Message are shared
 * scratch fields that the handlers refill before each message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics;

using System.Windows.Controls;
using Microsoft.Win32;

using System.Reflection;
using ProjectExplorer.PELLAREN;
using ProjectExplorer.FCP;
namespace ProjectExplorer.LANRELIA
{
    public partial class C513 : ViewModelBase
    {
        #region ALLGEMEIN

        #region VERZEICHNISSE

        /// <summary>
        /// Each directory is the process working directory at the moment the instance is created,
        /// combined with a fixed folder name; for example a working directory of C:\App gives
        /// C:\App\Projects for DirProjects. Later changes of the working directory do not update
        /// these fields. The dialogs below start in the A.Dir... values.
        /// </summary>
        public string DirDrives = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Drives");
        public string DirTuning = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Tuning");
        public string DirHand = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Hand");
        public string DirMonitor = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Monitor");
        public string DirAuto = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Auto");
        public string DirModules = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Modules");
        public string DirProjects = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Projects");

        #endregion

        private DateTime m_PreviousTime = System.DateTime.Now;

        /// <summary>
        /// Caption and Message are scratch fields shared by all handlers in the constructor. Each
        /// handler overwrites both just before calling MessageBox.Show, so their values between two
        /// dialogs carry no meaning and no handler may rely on what another left behind.
        /// </summary>
        private string MessageType = "";
        private string Caption = "";
        private string Message = "";

        #region DRIVE

        // timer watch interval 
        private int TimerWatchInterval = 400;

        /// <summary>
        /// Folder names and the project file extension. The handlers below also write "pex" as a
        /// literal and do not read _projectFileExtension, so changing this field alone does not
        /// change what they save or open.
        /// </summary>
        private string _dirNameProjects = "Projects";
        private string _projectFileExtension = "pex";
        private string _dirNameMotors = "Motors";
        private string _dirNameHelp = "Help";
        private ObservableCollection<C502> _p25 = new ObservableCollection<C502>();
        private ObservableCollection<C502> _p35 = new ObservableCollection<C502>();

        /// <summary>
        /// Both counters start at 1. The project handlers in the constructor increment
        /// A.CntrExportProject and A.CntrExportProjectSaveAs, not these two fields.
        /// </summary>
        public int CounterFileSaveAs = 1;
        public int CounterDriveExport = 1;

        /// <summary>
        /// StringCopy holds the same text as the literal that CallPjSaveAs searches for and inserts
        /// when it builds a copy name; the handler uses its own literal and does not read this
        /// field.
        /// </summary>
        public string StringDrive = "Drive";
        public string StringNoDriveFiles = "--- keine ---";
        public string StringCopy = "Kopie";

        #endregion

        #region MODULES
        #endregion

        #region HAND
        /// <summary>
        /// Default serial number text and test moving settings. Both moving modes start as OneWay
        /// and both durations start at 10; the constructor leaves all of them unchanged.
        /// </summary>
        private string _fensterSerialNumber = "L-0";
        private EnumTestMovingMode _testMovingModeHand = EnumTestMovingMode.OneWay;
        private EnumTestMovingMode _testMovingModeAuto = EnumTestMovingMode.OneWay;
        private int _testMovingModeHandDuration = 10;
        private int _testMovingModeAutoDuration = 10;
        /// <summary>
        /// Every select-all flag starts true, one flag for each data grid; the constructor does not
        /// change any of them.
        /// </summary>
        private bool _isCheckedDatatGridCheckBoxSelectAllMotor = true;
        private bool _isCheckedDatatGridCheckBoxSelectAllTuning = true;
        private bool _isCheckedDatatGridCheckBoxSelectAllHand = true;
        private bool _isCheckedDatatGridCheckBoxSelectAllMonitor = true;
        private bool _isCheckedDatatGridCheckBoxSelectAllAuto = true;
        private bool _isCheckedDatatGridCheckBoxSelectAllAnwender = true;
        private bool _isCheckedDatatGridCheckBoxSelectAllDiagnose = true;

        #endregion

        #region TUNING

        #endregion

        #region AUTO

        #endregion

        #region MONITOR

        private string _webUrl = "";

        // mon vars chart
        private System.Windows.Forms.DataVisualization.Charting.Chart _testChart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
        /// <summary>
        /// The chart, the legend and the four legend items are created by field initializers, so
        /// they already exist when the constructor body runs. The end of the constructor adds an
        /// area to the chart, styles the legend, names the items and adds all four items to the
        /// legend.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Legend _legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
        private System.Windows.Forms.DataVisualization.Charting.LegendItem _legendItem1 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
        private System.Windows.Forms.DataVisualization.Charting.LegendItem _legendItem2 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
        private System.Windows.Forms.DataVisualization.Charting.LegendItem _legendItem3 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
        private System.Windows.Forms.DataVisualization.Charting.LegendItem _legendItem4 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
        /// <summary>
        /// Starts at 1. CallCommandTraceClearChart sets it back to 1 when it removes the chart
        /// series.
        /// </summary>
        private int _tracePersistentCounter = 1;

        // trace interval
        private int _traceInterval = 880000;

        // trace delay
        private int _traceDelay = 150;

        // trace trigger
        private bool _isActiveTraceTrigger = true;

        // stop watch for charter x-axis
        private Stopwatch _stopWatchChart = new Stopwatch();

        // trace log
        private bool _isActiveTraceOnline = true;
        /// <summary>
        /// Empty until a log file name is assigned. CallCommandTraceStart empties it again, through
        /// ChartLogFileName, on every start or stop while IsActiveTraceLog is false.
        /// </summary>
        private string _chartLogFileName = string.Empty;

        #endregion

        #region ANWENDER

        /// <summary>
        /// Separate write and read request collections. Each one starts empty, and the constructor
        /// does not fill any of them.
        /// </summary>
        private ObservableCollection<SdoWrReq> _handCommandsRunWrLoop = new ObservableCollection<SdoWrReq>();

        private ObservableCollection<SdoWrReq> _plcCommandsRunWrLoop = new ObservableCollection<SdoWrReq>();

        private ObservableCollection<SdoWrReq> _reglerCommandsWrLoop = new ObservableCollection<SdoWrReq>();

        private ObservableCollection<SdoRdReq> _reglerCommandsRdLoop = new ObservableCollection<SdoRdReq>();

        private ObservableCollection<SdoWrReq> _mpuDevCommandsWrLoop = new ObservableCollection<SdoWrReq>();

        private ObservableCollection<SdoRdReq> _mpuDevCommandsRdLoop = new ObservableCollection<SdoRdReq>();

        // export commands
        private int _cntrExportProject = 1;
        /// <summary>
        /// Export counters that each start at 1. The constructor does not read or change any of
        /// them.
        /// </summary>
        private int _cntrExportProjectSaveAs = 1;
        private int _cntrExportProgMode = 1;
        private int _cntrExportDevVars = 1;
        private int _cntrExportMovVars = 1;
        private int _cntrExportParVars = 1;
        private int _cntrExportMonVars = 1;
        private int _cntrExportMpmVars = 1;

        #endregion

        #region PLTM ANALYZER

        /// <summary>
        /// The progress background brush starts as solid green.
        /// </summary>
        private SolidColorBrush _progressLoadToMotorBackground = new SolidColorBrush(Colors.Green);

        #endregion

        #region DIAGNOSE

        #endregion

        #region COLLECTIONS

        // Project Collection
        private ObservableCollection<string> _projects = new ObservableCollection<string> { };
        /// <summary>
        /// The backing collections start empty. The constructor then assigns new empty collections
        /// to Devices, Projects, ConnectedProviders and Baudrates through their properties and adds
        /// one placeholder device.
        /// </summary>
        private ObservableCollection<Device> _devices = new ObservableCollection<Device> { };
        private ObservableCollection<string> _connectedProviders = new ObservableCollection<string> { };
        private ObservableCollection<EnumProviderTypes> _connectedProviderTypes = new ObservableCollection<EnumProviderTypes> { };
        private ObservableCollection<string> _baudrates = new ObservableCollection<string> { };

        /// <summary>
        /// Log entries shown in the view. PDC514 empties them through InfoMessages.
        /// </summary>
        private ObservableCollection<LogPrintItem> _infoMessages = new ObservableCollection<LogPrintItem>();

        #endregion

        #region DATEN AUTHENTIFIZIERUNG

        private string _p10 = "-";
        /// <summary>
        /// Only a starting value. Every Variant branch in the constructor assigns UserLevel, so the
        /// level in use afterwards comes from that branch.
        /// </summary>
        private EnumUserLevel _userLevel = EnumUserLevel.Technician;

        #endregion

        #region Zusatz PDC551
        // wegen binding in XAML kein int? möglich
        private int _userRights = 2;
        #endregion

        /// <summary>
        /// Initial texts of the project load button and its progress label.
        /// </summary>
        private string _buttonLoadProject_Text = "Load[F5]";
        private string _progressInfoLoadProject_Text = "Laden";
        private string _pDC552_LabelText = "";

        private string _p13 = "-";


        #region Drive Variable Group Name

        /// <summary>
        /// Old and new group names shared with the W503 dialog. Both rename commands set the two
        /// fields to the clicked name before the dialog opens and read them back after it closes.
        /// </summary>
        private string _devVarGroupNameNew = string.Empty;
        private string _devVarGroupNameOld = string.Empty;

        #endregion

        #region Change Node Id

        /// <summary>
        /// Node ids shared with the W504 dialog. CallChangeNodeId first sets both fields to the
        /// selected device's id, so a dialog closed without edits leaves them equal and nothing is
        /// written to the device.
        /// </summary>
        private int _nodeIdOld = 1;
        private int _nodeIdNew = 1;

        #endregion

        #region Change Baudrate

        /// <summary>
        /// Baud rates shared with the W505 dialog. CallChangeBaudrate overwrites both with the
        /// parsed SelectedBaudrate before the dialog opens, so these starting values (125 and 1)
        /// are not the ones it compares.
        /// </summary>
        private int _baudrateOld = 125;
        private int _baudrateNew = 1;

        #endregion

        #region Daten von View-Elements

        #endregion

        private ObservableCollection<Par> _collectionHelpDsaPars = new ObservableCollection<Par>();
        private ObservableCollection<C504> _collectionPlcCommandsToExecute = new ObservableCollection<C504>();
        private ObservableCollection<C507> _p82 = new ObservableCollection<C507>();
        private ObservableCollection<C507> _p83 = new ObservableCollection<C507>();
        private ObservableCollection<C506> _p61 = new ObservableCollection<C506>();
        private ObservableCollection<C506> _p62 = new ObservableCollection<C506>();
        private ObservableCollection<C506> _p63 = new ObservableCollection<C506>();
        private ObservableCollection<C503> _p64 = new ObservableCollection<C503>();

        private string _p70 = "";
        private string _p71 = "";
        private DateTime _p75 = System.DateTime.Now;

        private string _xmlConnId = string.Empty;
        private string _xmlConnProv = string.Empty;
        private string _xmlConnPort = string.Empty;
        private string _xmlConnBaud = string.Empty;
        private string _htmlToDisplay = string.Empty;
        private string _selectedProjectDevVars = string.Empty;
        private DateTime _selectedProjectDevVarsDate = System.DateTime.Now;
        private string _selectedComboBoxDevVars = string.Empty;
        private ObservableCollection<string> _collectionSelectedComboBoxDevVars = new ObservableCollection<string>();
        private string _pjNameNew = string.Empty;
        private string _licenceHardwareID = string.Empty;
        /// <summary>
        /// Starts as "EN". CallLicenceRequest switches Lang.Instance to "DE" and does not update
        /// this field.
        /// </summary>
        private string _actualLanguage = "EN";
        /// <summary>
        /// The default of 127 is replaced with 1 by every Variant branch in the constructor before
        /// the placeholder device is built, so the placeholder device gets node id 1.
        /// </summary>
        private int DeviceNodeIdForFirstTimeInit = 127;
        private int LastNewProjectNumber = 1;

        private bool _mustReadActualInfoProgMode = true;
        /// <summary>
        /// Konstruktor
        /// </summary>
        private C513()
        {
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread and
            // creates one if that thread has none. Constructing the instance on a worker thread
            // would therefore store that thread's dispatcher instead of the UI thread's.
            DispatcherObject = Dispatcher.CurrentDispatcher;

            // Project Title Loaded
            string _title = "";
            // Load Title from AssemblyInfo
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            // The title stays empty when the assembly has no AssemblyTitleAttribute or when its
            // Title is an empty string. Only the first attribute returned is read.
            if (attributes.Length > 0)
            {
                AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                if (titleAttribute.Title != "")
                {
                    _title = titleAttribute.Title;
                }
            }

            // Set Title
            Title = _title;
            // Set Password
            UserPassword = "";
            // Variant
            Variant = EnumVariant.Null;

            //  konfigure anhand der Variante
            if (Variant == EnumVariant.Null)
            {
                // Every branch sets the first-time node id to 1; only the user level differs.
                // Variants One and Four get Operator, while Null and any other value get
                // Technician. Variant was set to Null just above, so the Null branch is the one
                // taken here.
                DeviceNodeIdForFirstTimeInit = 1;
                UserLevel = EnumUserLevel.Technician;
            }
            else if (Variant == EnumVariant.One)
            {
                DeviceNodeIdForFirstTimeInit = 1;
                UserLevel = EnumUserLevel.Operator;
            }
            else if (Variant == EnumVariant.Four)
            {
                DeviceNodeIdForFirstTimeInit = 1;
                UserLevel = EnumUserLevel.Operator;
            }
            else
            {
                DeviceNodeIdForFirstTimeInit = 1;
                UserLevel = EnumUserLevel.Technician;
            }

            // Devices is given a single placeholder entry before any bus scan runs. It is built
            // from node id 1, the text "not found" and a DeviceInformation whose numeric fields
            // are all 0, so views bound to the list have one entry from the start.
            Devices = new ObservableCollection<Device>();
            int _init = 0;
            DeviceInformation _deviceInformation = new DeviceInformation(_init, _init, "", _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init, _init);
            Device _device = new Device(DeviceNodeIdForFirstTimeInit, "", "", true, false, "not found", "", "", "", 0, 0, 0, null, _deviceInformation, false, false);
            Devices.Add(_device);

            // The project list, the provider list and the baud rate list are replaced with new
            // empty collections and start empty here.
            Projects = new ObservableCollection<string>();
            ConnectedProviders = new ObservableCollection<string>();
            Baudrates = new ObservableCollection<string>();


            // save device parameters
            PDC501 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // After confirmation, the handler writes the same value to index 0x1010 at
                    // subindices 1, 3 and 5, in that order. The first write that returns false
                    // ends the handler without any further box, so "Fertig." appears only when all
                    // three writes succeed.
                    Caption = "Speichern...";
                    Message = string.Format("{0}", "Sollen die Parameter im Gerät gespeichert werden?");
                    if (MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (WriteSdo(0x1010, 0x1, 0x65766173, 15000) == false)
                        {
                            return;
                        }
                        if (WriteSdo(0x1010, 0x3, 0x65766173, 15000) == false)
                        {
                            return;
                        }
                        if (WriteSdo(0x1010, 0x5, 0x65766173, 15000) == false)
                        {
                            return;
                        }
                        Caption = "Information...";
                        Message = string.Format("{0}", "Fertig.");
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                },
                CanExecuteHandler = x =>
                {
                    // The command is enabled only while a device is selected and that device
                    // reports IsDeviceConnected. With no selected device it is disabled; PDC502,
                    // PDC503 and PDC504 use the same rule.
                    if (SelectedDevice != null)
                    {
                        return SelectedDevice.IsDeviceConnected;
                    }
                    return false;
                },
            };

            // load default values
            PDC502 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // After confirmation, the handler makes one write of 0x82 to index 0x3000,
                    // subindex 0. If that write fails, the handler returns without the completion
                    // box.
                    Caption = "Defaultwerte...";
                    Message = string.Format("{0}", "Sollen die Parameter im Gerät auf Defaultwerte gesetzt werden?");
                    if (MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (WriteSdo(0x3000, 0x0, 0x82, 10000) == false)
                        {
                            return;
                        }

                        Caption = "Information...";
                        Message = string.Format("{0}", "Fertig.");
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                },
                CanExecuteHandler = x =>
                {
                    if (SelectedDevice != null)
                    {
                        return SelectedDevice.IsDeviceConnected;
                    }
                    return false;
                },
            };
            // reset MPU
            PDC503 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // Three writes run in a fixed order: 0x03 to 0x5000, then 0 to 0x3004, then
                    // 0x83 to 0x5000. Each write is sent only after the previous one returned
                    // true, so a failure leaves the later writes unsent and shows no completion
                    // box.
                    Caption = "MPU-Programm...";
                    Message = string.Format("{0}", "Sollen die MPU im Gerät auf Defaultwerte gesetzt und gespeichert werden?");
                    if (MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (WriteSdo(0x5000, 0x0, 0x03, 65535) == false)
                        {
                            return;
                        }

                        if (WriteSdo(0x3004, 0x0, 0x0, 65535) == false)
                        {
                            return;
                        }

                        if (WriteSdo(0x5000, 0x0, 0x83, 500) == false)
                        {
                            return;
                        }

                        Caption = "Information...";
                        Message = string.Format("{0}", "Fertig.");
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                },
                CanExecuteHandler = x =>
                {
                    if (SelectedDevice != null)
                    {
                        return SelectedDevice.IsDeviceConnected;
                    }
                    return false;
                },
            };
            // set all parameters to default values and store them
            PDC504 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    Caption = "Defaultwerte...";
                    Message = string.Format("{0}", "Sollen alle Parameter (3000h, DS402, Kommunikation und MPU) im Gerät auf Defaultwerte gesetzt und gespeichert werden?");

                    if (MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {

                        // The busy flags and the wait cursor are raised before the first write.
                        // SelPjObj is dereferenced here, so this command needs a current project
                        // as well as a connected device.
                        IsBusScanning = true;
                        SelPjObj.IsLoading = true;
                        IsProjectLoading = true;
                        AppCursor = Cursors.Wait;

                        // The result of this first write is not checked, so the sequence goes on
                        // to the 0x3004 write even if this one fails.
                        WriteSdo(0x5000, 0x0, 0x03, 2000);

                        // Each early return below restores the busy flags and the cursor; the
                        // failed write has already shown its error.
                        if (WriteSdo(0x3004, 0x0, 0x0, 65535) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        if (WriteSdo(0x5000, 0x0, 0x83, 2000) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        // These fourteen writes set subindex 0 of 0x1A00 to 0x1A06 and of 0x1600
                        // to 0x1606 to 0. Their results are ignored, so a failing write neither
                        // stops the sequence nor leads to a reset of the busy flags here.
                        WriteSdo(0x1A00, 0x0, 0x0, 65535);
                        WriteSdo(0x1A01, 0x0, 0x0, 65535);
                        WriteSdo(0x1A02, 0x0, 0x0, 65535);
                        WriteSdo(0x1A03, 0x0, 0x0, 65535);
                        WriteSdo(0x1A04, 0x0, 0x0, 65535);
                        WriteSdo(0x1A05, 0x0, 0x0, 65535);
                        WriteSdo(0x1A06, 0x0, 0x0, 65535);

                        WriteSdo(0x1600, 0x0, 0x0, 65535);
                        WriteSdo(0x1601, 0x0, 0x0, 65535);
                        WriteSdo(0x1602, 0x0, 0x0, 65535);
                        WriteSdo(0x1603, 0x0, 0x0, 65535);
                        WriteSdo(0x1604, 0x0, 0x0, 65535);
                        WriteSdo(0x1605, 0x0, 0x0, 65535);
                        WriteSdo(0x1606, 0x0, 0x0, 65535);

                        // From here on, every write is checked again. 0x1011 and 0x2011 at
                        // subindex 1 receive the same value, then 0x1010 at subindex 1 follows.
                        // Each has its own early exit.
                        if (WriteSdo(0x1011, 0x1, 0x64616F6C, 7000) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        if (WriteSdo(0x2011, 0x1, 0x64616F6C, 7000) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        if (WriteSdo(0x1010, 0x1, 0x65766173, 15000) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        // 0x2002 and 0x2000 are each written as a pair. Subindex 1 gets the same
                        // value in both, then a second subindex (2 for 0x2002, 4 for 0x2000) is
                        // written with 0. The last two 0x1010 writes, to subindices 3 and 5,
                        // repeat the ending of PDC501.
                        if (WriteSdo(0x2002, 0x1, 0x6E657277, 65535) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }
                        if (WriteSdo(0x2002, 0x2, 0, 500) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        if (WriteSdo(0x2000, 0x1, 0x6E657277, 65535) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }
                        if (WriteSdo(0x2000, 0x4, 0, 500) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        if (WriteSdo(0x1010, 0x3, 0x65766173, 15000) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        if (WriteSdo(0x1010, 0x5, 0x65766173, 15000) == false)
                        {
                            IsBusScanning = false;
                            SelPjObj.IsLoading = false;
                            IsProjectLoading = false;
                            AppCursor = Cursors.Arrow;
                            return;
                        }

                        // Every step succeeded.
                        IsBusScanning = false;
                        SelPjObj.IsLoading = false;
                        IsProjectLoading = false;
                        AppCursor = Cursors.Arrow;

                        // Completion is reported only after the busy flags and the cursor have
                        // been restored, so the final box never appears while the wait cursor is
                        // still shown.
                        Caption = "Information...";
                        Message = string.Format("{0}", "Fertig.");
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);

                    }
                },
                CanExecuteHandler = x =>
                {
                    // Same enable rule as the other parameter commands: a selected device that
                    // reports itself connected.
                    if (SelectedDevice != null)
                    {
                        return SelectedDevice.IsDeviceConnected;
                    }
                    return false;
                },
            };
            // Start device communication
            PDC501_1 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // The PDO string is sent as soon as the command runs. If WritePdo returns
                    // false, the handler ends without the completion box; otherwise Caption and
                    // Message are overwritten for the "Fertig." box.
                    Caption = "Start...";
                    Message = string.Format("{0}", "Soll die Prozesskommunikation im Gerät gestartet werden?");
                    if (WritePdo("w m 0x000 2 0x01 0x00") == false)
                    {
                        return;
                    }

                    Caption = "Information...";
                    Message = string.Format("{0}", "Fertig.");
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);

                },
                CanExecuteHandler = x =>
                {
                    // The command is enabled only while ConnectionStatus equals the Connected
                    // member of FCP.ConnectionControl.ConnectionStatus. The member is cast to int
                    // because it is compared with an integer property.
                    if (ConnectionStatus == (int)FCP.ConnectionControl.ConnectionStatus.Connected)
                    {
                        return true;
                    }
                    return false;
                },
            };
            // Stop device communication
            PDC501_2 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    Caption = "Start...";
                    Message = string.Format("{0}", "Soll die Prozesskommunikation im Gerät gestoppt werden?");
                    // Same flow as PDC501_1, with a PDO string that differs only in its fifth
                    // token: 0x80 here instead of 0x01.
                    if (WritePdo("w m 0x000 2 0x80 0x00") == false)
                    {
                        return;
                    }

                    Caption = "Information...";
                    Message = string.Format("{0}", "Fertig.");
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);

                },
                CanExecuteHandler = x =>
                {
                    if (ConnectionStatus == (int)FCP.ConnectionControl.ConnectionStatus.Connected)
                    {
                        return true;
                    }
                    return false;
                },
            };
            CallSetLastSavedTab =
                new RelayCommand
                {
                    ExecuteHandler = x =>
                    {
                        // The command parameter must turn into an integer string; for example a
                        // bound "3" passes 3 to SetLastSavedTab. A non-numeric value throws
                        // FormatException, and a null parameter throws NullReferenceException from
                        // ToString.
                        SetLastSavedTab(int.Parse(x.ToString()));
                    },
                    CanExecuteHandler = x =>
                    {
                        return true;
                    },
                };
            CallCommandTraceStart = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // If the monitor variable collection is empty, the handler shows a notice and
                    // returns before touching either trace flag, so nothing is started with no
                    // variables to record.
                    if (SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509.Count < 1)
                    {
                        Caption = "Information";
                        Message = "Monitor Collection is empty!";
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // The same command also stops. When a start is pending or a trace is running,
                    // both flags are cleared and the handler returns. The log file name is kept
                    // only while IsActiveTraceLog is set.
                    if (IsTraceStartRequested || IsTraceStarted) // bereits gestartet und möchte gestoppt werden
                    {
                        IsTraceStartRequested = false;
                        IsTraceStarted = false;

                        if (!IsActiveTraceLog)
                        {
                            ChartLogFileName = string.Empty;
                        }

                        return;
                    }
                    else
                    {
                        // With the trigger active, only the request flag is set and StartTrace is
                        // not called here. Without the trigger, the request flag is set and
                        // StartTrace runs at once. Both paths first empty ChartLogFileName unless
                        // logging is active.
                        if (IsActiveTraceTrigger)
                        {
                            if (!IsActiveTraceLog)
                            {
                                ChartLogFileName = string.Empty;
                            }
                            IsTraceStartRequested = true;
                        }
                        else
                        {
                            if (!IsActiveTraceLog)
                            {
                                ChartLogFileName = string.Empty;
                            }
                            IsTraceStartRequested = true;
                            StartTrace();
                        }
                    }

                },
                CanExecuteHandler = x =>
                {
                    // The command is enabled only while the monitor variable collection has at
                    // least one entry, the same condition the execute handler checks.
                    if (SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509.Count > 0)
                    {
                        return true;
                    }
                    return false;
                },
            };
            // clear chart
            CallCommandTraceClearChart = new RelayCommand
            {
                ExecuteHandler = x =>
                {

                    // Removes all series and forces a redraw with Invalidate. The chart area, the
                    // legend and its custom items configured in the constructor remain, and the
                    // persistent counter restarts at 1.
                    TestChart1.Series.Clear();
                    TestChart1.Invalidate();
                    TracePersistentCounter = 1;

                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            PDC584 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // PDC584, PDC585 and PDC586 each write one value to index 0x5108 through
                    // ConnControl.SdoWr and build their own error text from SdoRes.Error. For
                    // example, error 5 on node 1 gives "Error 5: NodeId=1, Index=0x5108,
                    // Subindex=2, Value=1". They read SelectedDevice without a null check while
                    // CanExecute returns true, so a device must be selected first.
                    SdoWrReq _wr = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5108, 0x02, 0x0001);
                    SdoRes wrRes = ConnControl.SdoWr(_wr);
                    if (wrRes.Error != 0)
                    {
                        Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                        Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", wrRes.Error, SelectedDevice.DeviceNodeId, 0x5108, 0x02, 0x0001);
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            PDC585 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // Same as PDC584, but writes 1 to subindex 1.
                    SdoWrReq _wr = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5108, 0x01, 0x0001);
                    SdoRes wrRes = ConnControl.SdoWr(_wr);
                    if (wrRes.Error != 0)
                    {
                        Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                        Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", wrRes.Error, SelectedDevice.DeviceNodeId, 0x5108, 0x01, 0x0001);
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            PDC586 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // Writes 0 to subindex 1, the value opposite to what PDC585 writes there.
                    SdoWrReq _wr = new SdoWrReq(SelectedDevice.DeviceNodeId, 0x5108, 0x01, 0x0000);
                    SdoRes wrRes = ConnControl.SdoWr(_wr);
                    if (wrRes.Error != 0)
                    {
                        Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                        Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}", wrRes.Error, SelectedDevice.DeviceNodeId, 0x5108, 0x01, 0x0000);
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            // delete messages
            PDC514 = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    // delete messages
                    InfoMessages.Clear();
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            // Each of these command objects receives a handler method of this class as its SEH
            // delegate. The constructor only creates the commands and runs none of the handlers.
            CallSdoRead = new CommandRead(new CommandRead.SEH(FCommand_SdoRead));
            CallSdoWrite = new CommandWrite(new CommandWrite.SEH(FCommand_SdoWrite));
            CallConnectionStart = new CommandConnectionStart(new CommandConnectionStart.SEH(FCommand_ConnectionStart));
            CallConnectionStop = new CommandConnectionStop(new CommandConnectionStop.SEH(FCommand_ConnectionStop));
            CallConnectionChangeBaudrate = new CommandChangeBaudrate(new CommandChangeBaudrate.SEH(FCommand_ChangeBaudrate));
            CallScanBus = new CommandScanBus(new CommandScanBus.SEH(CScanBus));

            // Project refresh, C554 to C558, debug, login and PLC command execution follow the
            // same pattern, each bound to its own F... or FCommand_... method.
            CallRefreshProjects = new CommandRefreshProjects(new CommandRefreshProjects.SEH(FCommand_RefreshProjects));
            PDC554 = new C554(new C554.SEH(F554));
            PDC555 = new C555(new C555.SEH(F555));
            PDC556 = new C556(new C556.SEH(F556));
            PDC557 = new C557(new C557.SEH(F557));
            PDC558 = new C558(new C558.SEH(F558));
            PDC561 = new CommandDebug(new CommandDebug.SEH(FCommand_Debug));
            PDC562 = new CommandLogin(new CommandLogin.SEH(FCommand_Login));
            PDC571 = new CommandPlcCommandExec(new CommandPlcCommandExec.SEH(FCommand_PlcCommandExec));
            // All commands of type CommandWindow share one type and differ only in the handler
            // they receive, for example FCommand_RolloStop or FCommand_FensterHoming.
            PDC572 = new CommandWindow(new CommandWindow.SEH(FCommand_Window_Start));
            PDC572_RolloNachUnten = new CommandWindow(new CommandWindow.SEH(FCommand_RolloNachUnten));
            PDC572_RolloNachOben = new CommandWindow(new CommandWindow.SEH(FCommand_RolloNachOben));
            PDC572_RolloStop = new CommandWindow(new CommandWindow.SEH(FCommand_RolloStop));
            Command_Rollo_Button0 = new CommandWindow(new CommandWindow.SEH(FCommand_Rollo_Button0));
            Command_Rollo_Button1 = new CommandWindow(new CommandWindow.SEH(FCommand_Rollo_Button1));
            Command_Rollo_Button2 = new CommandWindow(new CommandWindow.SEH(FCommand_Rollo_Button2));
            Command_Rollo_Button3 = new CommandWindow(new CommandWindow.SEH(FCommand_Rollo_Button3));
            Command_Rollo_Button4 = new CommandWindow(new CommandWindow.SEH(FCommand_Rollo_Button4));
            Command_Rollo_Button5 = new CommandWindow(new CommandWindow.SEH(FCommand_Rollo_Button5));
            PDC572_FensterNachUnten = new CommandWindow(new CommandWindow.SEH(FCommand_FensterNachUnten));
            PDC572_FensterNachOben = new CommandWindow(new CommandWindow.SEH(FCommand_FensterNachOben));
            PDC572_FensterStop = new CommandWindow(new CommandWindow.SEH(FCommand_FensterStop));
            PDC572_FensterHoming = new CommandWindow(new CommandWindow.SEH(FCommand_FensterHoming));

            PDC572_1 = new CommandWindow(new CommandWindow.SEH(FCommand_Window_Runde_Start));
            PDC573 = new CommandWindowPause(new CommandWindowPause.SEH(FCommand_Window_Pause));
            PDC573_1 = new CommandWindowPause(new CommandWindowPause.SEH(FCommand_Window_Runde_Pause));
            // Device off, reset position and clear error reuse CommandDeviceOff and
            // CommandDeviceReset; the two CommandDeviceReset instances differ only in their
            // handler.
            PDC581 = new CommandDeviceOff(new CommandDeviceOff.SEH(FCommand_DeviceOff));
            PDC582 = new CommandDeviceReset(new CommandDeviceReset.SEH(FCommand_DeviceResetPos));
            PDC583 = new CommandDeviceReset(new CommandDeviceReset.SEH(FCommand_DeviceClearError));
            CallChangeAppGroupName = new RelayCommand
            {
                ExecuteHandler = x =>
                {

                    // Both names start as the clicked group name taken from the command parameter.
                    // W503 then opens modally, and what it leaves in DevVarGroupNameOld and
                    // DevVarGroupNameNew decides what happens next.
                    DevVarGroupNameOld = x.ToString();
                    DevVarGroupNameNew = x.ToString();
                    W503 w = new W503();
                    w.ShowDialog();

                    // An empty old name after the dialog skips the rename. Otherwise the original
                    // parameter text, not DevVarGroupNameOld, is passed as the name to replace.
                    if (DevVarGroupNameOld.Length > 0)
                    {
                        ReplaceAppVarGroupNameInCollection(x.ToString(), DevVarGroupNameNew);
                    }


                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallChangeDevGroupName = new RelayCommand
            {
                ExecuteHandler = x =>
                {

                    DevVarGroupNameOld = x.ToString();
                    DevVarGroupNameNew = x.ToString();
                    W503 w = new W503();
                    w.ShowDialog();

                    // This handler returns only when both names are empty, and it trims both names
                    // before calling ReplaceDevVarGroupNameInCollection, so spaces around either
                    // name are dropped.
                    if ((DevVarGroupNameOld.Length == 0) && (DevVarGroupNameNew.Length == 0))
                    {
                        return;
                    }

                    ReplaceDevVarGroupNameInCollection(x.ToString().Trim(), DevVarGroupNameNew.Trim());


                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallInsertDevVarNew = new RelayCommand
            {
                ExecuteHandler = x =>
                {

                    // Appends a new row with index 0x3150 and the fixed numeric defaults shown,
                    // including int.MinValue and int.MaxValue. The parameter text goes into the
                    // same argument position that the Python converter fills with the group read
                    // from d.Group.
                    C509 _newObjectWithInit = new C509(true, string.Empty, string.Empty, 0x3150, 0, 0, 0, 65535, int.MinValue, int.MaxValue, x.ToString(), true, string.Empty, 0);
                    SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Add(_newObjectWithInit);

                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallInsertRowDevVar = new RelayCommand
            {
                ExecuteHandler = x =>
                {

                    // SelectedIndexDevVars is read once, before the row is built. With the third
                    // row selected (index 2), the new row becomes index 2 and the previously
                    // selected row moves to index 3.
                    int _index = SelectedIndexDevVars;
                    C509 _temp;
                    _temp = new C509(true, string.Empty, string.Empty, 0x3150, 0, 0, 0, 65535, int.MinValue, int.MaxValue, x.ToString(), true, string.Empty, 0);
                    // Insert places the new row before the selected one; with no row selected
                    // (index -1), as in an empty list, it goes first.
                    SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Insert(Math.Max(_index, 0), _temp);

                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallChangeNodeId = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    #region read node id

                    // Both ids start as the id of the device selected in the list view. After W504
                    // closes, a change is applied only when the old id is greater than 0 and
                    // differs from the new one.
                    NodeIdOld = SelectedActiveDeviceInListView.DeviceNodeId;
                    NodeIdNew = SelectedActiveDeviceInListView.DeviceNodeId;

                    W504 w = new W504();
                    w.ShowDialog();

                    if ((NodeIdOld > 0) && (NodeIdOld != NodeIdNew))
                    {
                        // The id change and the reset are both sent to NodeIdOld, the id the
                        // device had before the change. GetConnectedDevices(false) then rescans
                        // with IsScanningAllBaudrates cleared.
                        DeviceSetNewNodeId(NodeIdOld, NodeIdNew);
                        // call reset communication to activate changed data
                        DeviceReset(NodeIdOld);
                        IsScanningAllBaudrates = false;
                        GetConnectedDevices(false);
                    }
                    #endregion
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallChangeBaudrate = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    #region read baudrate

                    // int.TryParse sets its out value to 0 when it fails, so the explicit fallback
                    // restores 125. For example "250" gives 250, while an empty, null or
                    // non-numeric SelectedBaudrate gives 125.
                    int _tempBaud = 125;
                    if (false == int.TryParse(SelectedBaudrate, out _tempBaud))
                    {
                        _tempBaud = 125;
                    }
                    BaudrateOld = _tempBaud;
                    BaudrateNew = _tempBaud;

                    W505 w = new W505();
                    w.ShowDialog();
                    // The new rate is sent to the selected device's node only when the old value
                    // is positive and has changed. SelectedBaudrate itself is not updated here.
                    if ((BaudrateOld > 0) && (BaudrateOld != BaudrateNew))
                    {
                        DeviceSetNewBaudrate(SelectedDevice.DeviceNodeId, BaudrateNew);
                    }
                    #endregion
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallPjNew = new RelayCommand
            {
                // create new pex project
                ExecuteHandler = x =>
                {

                    #region FRAGE SAVE PROJEKT

                    // Before the current project is replaced, pending changes can be saved; the
                    // question appears only when a project exists and WasProjectChanged is true. A
                    // failed save is reported, but the handler still goes on to the new-project
                    // dialog.
                    if ( SelPjObj != null)
                    {
                        if (WasProjectChanged == true)
                        {
                            string _text = string.Format("Möchten Sie Ihre Änderungen an Project '{0}' speichern?", SelPjObj.Name);
                            MessageBoxResult messageBoxResult = MessageBox.Show(_text, "Information", MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                // save pex-Project
                                if (UtiPj.ProjectExportToXml(SelPjObj.Path, SelPjObj) == false)
                                {
                                    Caption = "Error";
                                    Message = string.Format("Ein Error beim Speichern des Projektes '{0}' ist eingetretten!", SelPjObj.Name);
                                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                    }

                    #endregion

                    #region NEUES PROJEKT

                    // perform the pex-project creation
                    string _fileExtension = "pex";
                    string _fileFilter = "Project files (*.pex)|*.pex";
                    // The default name is the localized empty-project phrase followed by the
                    // counter, so counter 3 gives "<phrase> 3". The counter rises only when the
                    // dialog is confirmed, so a cancelled dialog offers the same name next time.
                    string _fileName = string.Format("{0} {1}", Lang.Instance.Phrase_Empty_Project, A.CntrExportProject);
                    string _selectedFilePath = string.Empty;
                    bool _resultDlgOpenSave = UtiPj.ExportFileDialog("Create new project...", _fileExtension, _fileFilter, _fileName, A.DirProjects, out _selectedFilePath);

                    // Only the chosen file name, without folder or extension, reaches
                    // ProjectEmptyCreate. The new project becomes SelPjObj and is not written to
                    // the chosen file by this handler.
                    if (_resultDlgOpenSave == true)
                    {
                        // create a project with
                        SelPjObj = UtiPj.ProjectEmptyCreate(System.IO.Path.GetFileNameWithoutExtension(_selectedFilePath));

                        // increment counter;
                        A.CntrExportProject++;
                    }
                    #endregion


                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallPjOpen = new RelayCommand
            {
                // open project from xml-pex
                ExecuteHandler = x =>
                {
                    #region FRAGE SAVE PROJEKT

                    // The same save question as in CallPjNew. Declining it, or a failed save,
                    // still lets the open dialog follow.
                    if (SelPjObj != null)
                    {
                        if (WasProjectChanged == true)
                        {
                            string _text = string.Format("Möchten Sie Ihre Änderungen an Project '{0}' speichern?", SelPjObj.Name);
                            MessageBoxResult messageBoxResult = MessageBox.Show(_text, "Information", MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                // save pex-Project
                                if (UtiPj.ProjectExportToXml(SelPjObj.Path, SelPjObj) == false)
                                {
                                    Caption = "Error";
                                    Message = string.Format("Ein Error beim Speichern des Projektes '{0}' ist eingetretten!", SelPjObj.Name);
                                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                    }

                    #endregion

                    // The import dialog starts in A.DirProjects with no preset file name and
                    // filters for .pex files.
                    string _fileExtension = "pex";
                    string _fileFilter = "Project files (*.pex)|*.pex";
                    string _fileName = string.Empty;
                    string _selectedFilePath = string.Empty;
                    bool _resultDlgOpenSave = UtiPj.ImportFileDialog("Open project...", _fileExtension, _fileFilter, _fileName, A.DirProjects, out _selectedFilePath);

                    if (_resultDlgOpenSave == true)
                    {
                        Pj _pjObj = new Pj();
                        // SelPjObj is replaced only when ProjectLoadFromXml returns true. On
                        // failure the current project stays, and this handler shows no error box.
                        if (UtiPj.ProjectLoadFromXml(_selectedFilePath, out _pjObj) == true)
                        {
                            SelPjObj = _pjObj;
                        }
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallPjSave = new RelayCommand
            {
                // save project as pex-xml
                ExecuteHandler = x =>
                {
                    #region save project

                    if (SelPjObj != null)
                    {
                        // The project is written to its own Path. WasProjectChanged is cleared
                        // only after a successful export, so after a failed save the later
                        // commands still see the project as changed.
                        if (UtiPj.ProjectExportToXml(SelPjObj.Path, SelPjObj) == true)
                        {
                            WasProjectChanged = false;

                            Caption = "Information";
                            Message = string.Format("Das Projekt '{0}' wurde erfolgreich gespeichert.", SelPjObj.Name);
                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            Caption = "Error";
                            Message = string.Format("Ein Error beim Speichern des Projektes '{0}' ist eingetretten!", SelPjObj.Name);
                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                        Message = "Selected project is null!";
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    #endregion
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallPjSaveAs = new RelayCommand
            {
                // save project as pex-xml
                ExecuteHandler = x =>
                {
                    #region save as

                    if (SelPjObj != null)
                    {
                        string _fileExtension = "pex";
                        string _fileFilter = "Project files (*.pex)|*.pex";
                        string _fileName = SelPjObj.Name;
                        string _selectedFilePath = string.Empty;

                        // Builds the suggested copy name from the current name. Without the copy
                        // word, " Kopie <counter>" is appended. With it, everything from the first
                        // occurrence onward is cut off and the suffix is rebuilt with the current
                        // counter.
                        if (_fileName.Contains("Kopie") == false)
                        {
                            _fileName = string.Format("{0} {1} {2}", (_fileName), "Kopie", A.CntrExportProjectSaveAs);
                        }
                        else
                        {
                            // The expression reduces to the index of the copy word. For example,
                            // "Motor Kopie 3" has it at 6, Substring(0, 6) keeps "Motor ", and
                            // with counter 5 the suggested name becomes "Motor Kopie 5".
                            int result = _fileName.Length - (_fileName.Length - _fileName.IndexOf("Kopie"));
                            _fileName = _fileName.Substring(0, result);
                            _fileName = string.Format("{0} {1} {2}", (_fileName.Trim()), "Kopie", A.CntrExportProjectSaveAs);
                        }

                        bool _resultDlgOpenSave = UtiPj.ExportFileDialog("Save project as...", _fileExtension, _fileFilter, _fileName, A.DirProjects, out _selectedFilePath);
                        if (_resultDlgOpenSave == true)
                        {
                            // Path and Name are changed before the export runs, so after a failed
                            // write SelPjObj already points to the new file name.
                            SelPjObj.Path = _selectedFilePath;
                            SelPjObj.Name = System.IO.Path.GetFileNameWithoutExtension(_selectedFilePath);

                            if (UtiPj.ProjectExportToXml(SelPjObj.Path, SelPjObj) == true)
                            {
                                string _titleSaveAs = "";
                                // The window title is rebuilt as "<assembly title>: <project
                                // name>" and set on A.MainWindow when that is not null. If an
                                // exception occurs, the title falls back to an empty project name,
                                // and the save is still reported as successful.
                                try
                                {
                                    // Load Title from AssemblyInfo
                                    object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                                    if (attributes.Length > 0)
                                    {
                                        AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                                        if (titleAttribute.Title != "")
                                        {
                                            _titleSaveAs = titleAttribute.Title;
                                        }
                                    }
                                    A.Title = string.Format("{0}: {1}", _titleSaveAs, SelPjObj.Name);
                                    if (A.MainWindow != null)
                                    {
                                        ((System.Windows.Window)A.MainWindow).Title = A.Title;
                                    }
                                }
                                catch
                                {
                                    A.Title = string.Format("{0}: {1}", _titleSaveAs, "");
                                }
                                // Both the change flag and the copy counter are updated only after
                                // a successful write, so the next Save As suggests, for example,
                                // Kopie 6 after Kopie 5.
                                WasProjectChanged = false;
                                // increment counter
                                A.CntrExportProjectSaveAs++;
                                Caption = "Information";
                                Message = string.Format("Das Projekt '{0}' wurde erfolgreich gespeichert.", SelPjObj.Name);
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                Caption = "Error";
                                Message = string.Format("Ein Error beim Speichern des Projektes '{0}' ist eingetretten!", SelPjObj.Name);
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                        Message = "Selected project is null!";
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    #endregion
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallPjDelete = new RelayCommand
            {
                // delete project as pex-xml
                ExecuteHandler = x =>
                {
                    #region delete

                    if (SelPjObj != null)
                    {
                        string _fileName = SelPjObj.Name;
                        string _selectedFilePath = SelPjObj.Path;

                        Caption = "Information";
                        Message = string.Format("Das Projekt '{0}' wird gelöscht. \nSind Sie sicher?", _fileName);
                        MessageBoxResult messageBoxResult = MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Information);

                        if (messageBoxResult == MessageBoxResult.Yes)
                        {
                            // Delete a project
                            try
                            {
                                // The file is deleted first. SetListFiles is then called so that
                                // ListFilesPex is refreshed before it is read below.
                                File.Delete(_selectedFilePath);
                                SelPjObj.SetListFiles();

                                // With more than one entry, the entry at position 1 is loaded from
                                // A.DirProjects as "<entry>.pex"; for example, entries [a, b, c]
                                // load b.pex. With one or no entry, a new empty project named from
                                // the localized phrase and A.CntrExportProject takes its place.
                                if (SelPjObj.ListFilesPex.Count > 1)
                                {
                                    _selectedFilePath = string.Format(@"{0}\{1}.{2}", A.DirProjects, A.SelPjObj.ListFilesPex[1], "pex");
                                    Pj _pjObj = new Pj();
                                    if (UtiPj.ProjectLoadFromXml(_selectedFilePath, out _pjObj) == true)
                                    {
                                        SelPjObj = _pjObj;
                                    }
                                }
                                else
                                {
                                    // Here _selectedFilePath holds a bare name, not a path.
                                    // GetFileNameWithoutExtension passes it on unchanged as long
                                    // as the phrase contains no dot or path separator.
                                    _selectedFilePath = string.Format("{0} {1}", Lang.Instance.Phrase_Empty_Project, A.CntrExportProject);
                                    // create a project with
                                    SelPjObj = UtiPj.ProjectEmptyCreate(System.IO.Path.GetFileNameWithoutExtension(_selectedFilePath));
                                    // increment counter;
                                    A.CntrExportProject++;
                                }


                                Caption = "Information";
                                Message = string.Format("Das Projekt '{0}' wurde erfolgreich gelöscht.", _fileName);
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            catch (Exception ex)
                            {
                                // Any exception from deleting or reloading is reported with its
                                // message. The state may already have changed partly; for example,
                                // the file can be gone while no next project was loaded.
                                Caption = Lang.Instance.Word_Error + " " + MethodBase.GetCurrentMethod().Name;
                                Message = string.Format("Ein Error beim Löschen des Projektes '{0}' ist eingetretten!\n", _fileName);
                                Message += ex.Message;
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        Caption = Lang.Instance.Word_Error + " " + MethodBase.GetCurrentMethod().Name;
                        Message = "Selected project is null!";
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    #endregion
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallPjLoad = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    #region load

                    // Project selected, not null!!!
                    if (SelPjObj != null)
                    {
                        // A changed project is saved here without asking. LoadProjectToDeviceAsync
                        // still runs after a failed save; only a null project stops the load.
                        if (WasProjectChanged == true)
                        {
                            if (UtiPj.ProjectExportToXml(SelPjObj.Path, SelPjObj) == false)
                            {
                                Caption = "Error";
                                Message = string.Format("Ein Error beim Speichern des Projektes '{0}' ist eingetretten!", SelPjObj.Name);
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        Caption = "Error";
                        Message = string.Format("Das Projekt ist null!");
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    LoadProjectToDeviceAsync();

                    #endregion
                },
                CanExecuteHandler = x =>
                {
                    // Disabled while the current project reports IsLoading, so a second load
                    // cannot start during the first. With no project the command stays enabled,
                    // and the execute handler reports the null case.
                    bool CanExec = false;
                    if (SelPjObj != null)
                    {
                        CanExec = SelPjObj.IsLoading;
                    }
                    return !CanExec;
                },
            };
            CallExportDevVarsToPyFile = new RelayCommand
            {
                // create script file from variables
                ExecuteHandler = x =>
                {

                    try
                    {
                        string _fileExtension = "py";
                        string _fileFilter = "Python files (*.py)|*.py";
                        // The suggested file name is the Name of the drive variable set, and the
                        // dialog starts in A.DirDrives. If the user cancels, nothing is written
                        // and no message appears.
                        string _fileName = A.SelPjObj.ProgModeObj.ProgModeDevVars.Name;
                        string _selectedFilePath = string.Empty;

                        bool _resultDlgOpenSave = UtiPj.ExportFileDialog("Export Drive...", _fileExtension, _fileFilter, _fileName, A.DirDrives, out _selectedFilePath);
                        if (_resultDlgOpenSave == true)
                        {
                            // ExportToPyCollC509 receives the collection, the fixed tag "DevVars",
                            // the current time and the chosen file name without extension. Only a
                            // true result shows the success box; a false one stays silent.
                            bool _result = UtiPj.ExportToPyCollC509(_selectedFilePath, A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509, "DevVars", System.DateTime.Now, string.Empty, false, System.IO.Path.GetFileNameWithoutExtension(_selectedFilePath));

                            if (_result == true)
                            {
                                Caption = "Information";
                                Message = string.Format("Die Datei \"{0}\" wurde erfolgreich erstellt.", System.IO.Path.GetFileName(_selectedFilePath));
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                    }
                    catch (Exception vErr)
                    {
                        Caption = "Error";
                        Message = vErr.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallConvertPyFileToDevVars = new RelayCommand
            {
                // convert script to drive (xml) file
                ExecuteHandler = x =>
                {

                    try
                    {
                        // open dialog
                        string _fileExtension = "py";
                        string _fileFilter = "Python files (*.py)|*.py";
                        string _fileName = string.Empty;
                        string _selectedFilePath = string.Empty;

                        // Converts a Python script back into a drive file. Lines are read until
                        // the InitPars body ends, each recognised d.SdoWr call becomes one C509
                        // row, and the rows are exported as XML in the script's folder.
                        bool _resultDlgOpenSave = UtiPj.ImportFileDialog("Convert Python-file to drive-file...", _fileExtension, _fileFilter, _fileName, A.DirDrives, out _selectedFilePath);

                        if (_resultDlgOpenSave == true)
                        {
                            // declare collection its store script variables at save time
                            ObservableCollection<C509> _collCurrent = new ObservableCollection<C509>();

                            // read stream from file
                            using (StreamReader _sr = File.OpenText(_selectedFilePath))
                            {
                                // reset variable path file name with extension
                                _selectedFilePath = string.Format(@"{0}\{1}.{2}", System.IO.Path.GetDirectoryName(_selectedFilePath), System.IO.Path.GetFileNameWithoutExtension(_selectedFilePath), "drive");

                                // Parser state: the two section flags mark the InitPars body,
                                // _varName and _fileGroup keep the last d.Name and d.Group values
                                // seen, and the numeric fields hold the parts of the current
                                // d.SdoWr call.
                                string _strLine = "";
                                bool _isVariableSectionStart = false;
                                bool _isVariableSectionEnd = false;
                                string _temp = "";
                                string _varName = "";
                                string _fileGroup = "";
                                string _devVarName = "";

                                int _isBitMaskVisible = 0;
                                int _varIndex = 0;
                                int _varSubidx = 0;
                                int _varWrValue = 0;
                                int _varMask = 0;

                                string _scriptGroup = "";

                                // read lines
                                while ((_strLine = _sr.ReadLine()) != null)
                                {
                                    // get setting from
                                    if (_strLine.Contains("def InitPars") && _strLine.IndexOf("def InitPars") == 0)
                                    {
                                        // The section starts only on a line that begins at column
                                        // 0 with "def InitPars". That line itself is skipped.
                                        _isVariableSectionStart = true;
                                        continue;
                                    }

                                    // Inside the section, the first line of two or more characters
                                    // that does not start with a space ends reading entirely.
                                    // Shorter lines, such as blank ones, are passed over, and a
                                    // line indented with a tab also ends the section.
                                    if (_strLine.Length > 1 && _isVariableSectionStart == true &&
                                        _isVariableSectionEnd == false)
                                    {
                                        if (_strLine.Substring(0, 1) != " ")
                                        {
                                            _isVariableSectionEnd = true;
                                            break;
                                        }
                                    }

                                    // read variable name
                                    if (_isVariableSectionStart && _isVariableSectionEnd == false && _strLine.Contains("d.Name"))
                                    {
                                        // The text up to and including the token must trim to
                                        // exactly "d.Name", so only whitespace may come before it.
                                        // An indented d.Name("X") line passes; a line such as "#
                                        // d.Name(...)" does not.
                                        int _result = _strLine.IndexOf("d.Name");

                                        _temp = _strLine.Substring(0, _result + 6);
                                        if (_temp.Trim() == "d.Name")
                                        {
                                            // Splitting on the quote-and-parenthesis pairs leaves
                                            // the value as element 1; for example, an indented
                                            // d.Name("Axis1") line splits into the indented
                                            // "d.Name" part and "Axis1". The output then becomes
                                            // Axis1.drive in the script's folder, and a later
                                            // d.Name line replaces it again.
                                            string[] _splitList = _strLine.Split(new string[] { "(\"", "\")" }, StringSplitOptions.RemoveEmptyEntries);
                                            _varName = _splitList[1].Trim();

                                            _selectedFilePath = string.Format(@"{0}\{1}.{2}", System.IO.Path.GetDirectoryName(_selectedFilePath), _varName, "drive");
                                        }
                                    }

                                    // read group names
                                    if (_isVariableSectionStart && _isVariableSectionEnd == false && _strLine.Contains("d.Group"))
                                    {
                                        // Uses the same token check as d.Name. The group read here
                                        // is applied to every following d.SdoWr row until the next
                                        // d.Group line.
                                        int _result = _strLine.IndexOf("d.Group");

                                        _temp = _strLine.Substring(0, _result + 7);
                                        if (_temp.Trim() == "d.Group")
                                        {
                                            string[] _splitList = _strLine.Split(new string[] { "(\"", "\")" }, StringSplitOptions.RemoveEmptyEntries);
                                            _fileGroup = _splitList[1].Trim();
                                        }
                                    }


                                    if (_isVariableSectionStart && _isVariableSectionEnd == false && _strLine.Contains("d.SdoWr"))
                                    {
                                        int _result = _strLine.IndexOf("d.SdoWr");

                                        _temp = _strLine.Substring(0, _result + 7);
                                        if (_temp.Trim() == "d.SdoWr")
                                        {
                                            // The arguments are the text between the first "(" and
                                            // ")". For example, d.SdoWr(0x3150, 0x01, 100, 255)
                                            // yields "0x3150", "0x01", "100" and "255" after
                                            // splitting on commas.
                                            string[] _splitList = _strLine.Split(new string[] { "(", ")" }, StringSplitOptions.RemoveEmptyEntries);
                                            string _param = _splitList[1].Trim();
                                            string[] _parameters = _param.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                            // The index always loses its first two characters and
                                            // is parsed as hex, so it must carry a two-character
                                            // prefix such as 0x. "0x3150" gives 0x3150, while a
                                            // bare decimal index would be misread.
                                            _varIndex = int.Parse(_parameters[0].Trim().Remove(0, 2), NumberStyles.AllowHexSpecifier);

                                            // Subindex and value accept either form: text longer
                                            // than two characters that starts with 0x, in any
                                            // case, is parsed as hex, and anything else as
                                            // decimal. So "0x01" gives 1, "7" gives 7 and "100"
                                            // gives 100.
                                            if (_parameters[1].Trim().Length > 2)
                                            {
                                                if (_parameters[1].Trim().Substring(0, 2).ToUpper() == "0x".ToUpper())
                                                {
                                                    _varSubidx = int.Parse(_parameters[1].Trim().Remove(0, 2), NumberStyles.AllowHexSpecifier);
                                                }
                                                else
                                                {
                                                    _varSubidx = int.Parse(_parameters[1].Trim());
                                                }
                                            }
                                            else
                                            {
                                                _varSubidx = int.Parse(_parameters[1].Trim());
                                            }

                                            if (_parameters[2].Trim().Length > 2)
                                            {
                                                if (_parameters[2].Trim().Substring(0, 2).ToUpper() == "0x".ToUpper())
                                                {
                                                    _varWrValue = int.Parse(_parameters[2].Trim().Remove(0, 2), NumberStyles.AllowHexSpecifier);
                                                }
                                                else
                                                {
                                                    _varWrValue = int.Parse(_parameters[2].Trim());
                                                }
                                            }
                                            else
                                            {
                                                _varWrValue = int.Parse(_parameters[2].Trim());
                                            }

                                            // A fourth argument, when present, is the mask in
                                            // decimal; without one the mask is 65535. Any parse
                                            // failure throws, which skips the export, and the
                                            // catch below shows the message.
                                            if (_parameters.Length > 3)
                                            {
                                                _varMask = int.Parse(_parameters[3].Trim());
                                            }
                                            else
                                            {
                                                _varMask = 65535;
                                            }

                                            _scriptGroup = "";

                                            // Each accepted call adds one row with the current
                                            // group. The name and script-group arguments are empty
                                            // strings and _isBitMaskVisible is 0.
                                            C509 _dev = new C509(true, _devVarName, _scriptGroup, _varIndex, _varSubidx, _varWrValue, 0, _varMask, int.MinValue, int.MaxValue, _fileGroup, true, string.Empty, _isBitMaskVisible);
                                            _collCurrent.Add(_dev);
                                        }
                                    }
                                }
                            }

                            // load program mode object stream to file
                            bool _resultExport = UtiPj.ExportToXmlCollC509(_selectedFilePath, _collCurrent, "DevVars", System.DateTime.Now, string.Empty, false, System.IO.Path.GetFileNameWithoutExtension(_selectedFilePath));

                            // The export used the last path set: the file named after d.Name if
                            // one was read, otherwise the script's own name with the .drive
                            // extension.
                            if (_resultExport == true)
                            {
                                Caption = "Information";
                                Message = string.Format("Die Datei \"{0}\" wurde erfolgreich erstellt.", System.IO.Path.GetFileName(_selectedFilePath));
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                            }

                        }
                    }
                    catch (Exception vEx)
                    {
                        Caption = "Error";
                        Message = vEx.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            // Prüfe auf update
            CallCheckForProjectUpdate = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    #region read web-server parameters

                    // After the modal W508 dialog closes, UtilWeb.Instance.PjObj decides what
                    // happens. Null shows the not-found error; otherwise the web project is
                    // compared field by field with SelPjObj.
                    W508 _w508 = new W508();
                    _w508.ShowDialog();

                    // process data from web-server
                    if (UtilWeb.Instance.PjObj != null)
                    {
                        // The web project gets a path in A.DirProjects named after itself, so a
                        // later save of the adopted project writes "<name>.pex" there.
                        UtilWeb.Instance.PjObj.Path = string.Format("{0}\\{1}.{2}", A.DirProjects, UtilWeb.Instance.PjObj.Name, "pex");

                        #region webserver data

                        string _webName = UtilWeb.Instance.PjObj.Name;

                        // Each compared value is the VarValueWrite of the matching ProgModeObj
                        // entry, held as long, so the comparisons below are numeric.
                        long _webProgramId = UtilWeb.Instance.PjObj.ProgModeObj.ProgramId.VarValueWrite;
                        long _webVersion = UtilWeb.Instance.PjObj.ProgModeObj.ProgramVersion.VarValueWrite;
                        long _webRevision = UtilWeb.Instance.PjObj.ProgModeObj.SettingsId.VarValueWrite;
                        long _webDatum = UtilWeb.Instance.PjObj.ProgModeObj.ProgramDateStamp.VarValueWrite;
                        long _webZeit = UtilWeb.Instance.PjObj.ProgModeObj.ProgramTimeStamp.VarValueWrite;
                        long _webGenerator = UtilWeb.Instance.PjObj.ProgModeObj.GeneratorVersion.VarValueWrite;
                        DateTime _dtWeb = System.DateTime.Now;
                        // A date stamp above 999999 has at least seven digits. It is padded to
                        // eight, so the first two digits are the day, the next two the month and
                        // the last four the year. A stamp of 999999 or less leaves the time at
                        // DateTime.Now.
                        if (_webDatum > 999999)
                        {
                            string _datum = _webDatum.ToString().PadLeft(8, '0');

                            if (_webZeit > -1)
                            {
                                // The time is padded to six digits for hours, minutes and seconds;
                                // for example 93000 becomes "093000" and reads as 09:30:00.
                                string _zeit = _webZeit.ToString().PadLeft(6, '0');
                                try
                                {
                                    string _dtString = string.Format("{0}.{1}.{2} {3}:{4}:{5}", _datum.Substring(0, 2), _datum.Substring(2, 2), _datum.Substring(4, 4), _zeit.Substring(0, 2), _zeit.Substring(2, 2), _zeit.Substring(4, 2));
                                    // The dotted day.month.year form is read whatever the current
                                    // culture. If it is rejected, the exception is swallowed and
                                    // _dtWeb stays at DateTime.Now.
                                    _dtWeb = DateTime.ParseExact(_dtString, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);

                                }
                                catch (Exception)
                                {

                                }

                            }

                        }

                        string _newProjectVersion = string.Format("Web-Server Projektversion ist:{0}\n", "");
                        _newProjectVersion += string.Format("Name: '{0}'\n", _webName);
                        _newProjectVersion += string.Format("Program Id: {0}\n", _webProgramId);
                        _newProjectVersion += string.Format("Program Version: {0}\n", _webVersion);
                        _newProjectVersion += string.Format("Settings Id: {0}\n", _webRevision);
                        _newProjectVersion += string.Format("Time Stamp: {0}\n", _dtWeb.ToString());
                        _newProjectVersion += string.Format("Generator Version: {0}\n\n", _webGenerator);

                        #endregion

                        #region local data

                        // SelPjObj must be set here; the local values are read and turned into a
                        // time the same way as the web ones.
                        string _localName = SelPjObj.Name;

                        long _localProgramId = SelPjObj.ProgModeObj.ProgramId.VarValueWrite;
                        long _localVersion = SelPjObj.ProgModeObj.ProgramVersion.VarValueWrite;
                        long _localRevision = SelPjObj.ProgModeObj.SettingsId.VarValueWrite;
                        long _localDatum = SelPjObj.ProgModeObj.ProgramDateStamp.VarValueWrite;
                        long _localZeit = SelPjObj.ProgModeObj.ProgramTimeStamp.VarValueWrite;
                        long _localGenerator = SelPjObj.ProgModeObj.GeneratorVersion.VarValueWrite;
                        DateTime _dtLocal = System.DateTime.Now;
                        // The same decoding is used for the local stamp. When a side's stamp
                        // cannot be parsed, its time stays the moment it was read, and that moment
                        // takes part in the comparison below.
                        if (_localDatum > 999999)
                        {
                            string _datum = _localDatum.ToString().PadLeft(8, '0');

                            if (_localZeit > -1)
                            {
                                string _localZeitString = _localZeit.ToString().PadLeft(6, '0');
                                try
                                {
                                    string _dtString = string.Format("{0}.{1}.{2} {3}:{4}:{5}", _datum.Substring(0, 2), _datum.Substring(2, 2), _datum.Substring(4, 4), _localZeitString.Substring(0, 2), _localZeitString.Substring(2, 2), _localZeitString.Substring(4, 2));
                                    _dtLocal = DateTime.ParseExact(_dtString, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {

                                }
                            }

                        }
                        string _newProjectDetail = string.Format("Lokal Projektversion ist:{0}\n", "");
                        _newProjectDetail += string.Format("Name: '{0}'\n", _localName);
                        _newProjectDetail += string.Format("Program Id: {0}\n", _localProgramId);
                        _newProjectDetail += string.Format("Program Version: {0}\n", _localVersion);
                        _newProjectDetail += string.Format("Settings Id: {0}\n", _localRevision);
                        _newProjectDetail += string.Format("Time Stamp: {0}\n", _dtLocal.ToString());
                        _newProjectDetail += string.Format("Generator Version: {0}\n\n", _localGenerator);

                        #endregion

                        // Every differing field adds one line and clears _allEqual. Timestamps are
                        // compared through their ToString text, so they count as equal when they
                        // agree to the second in the current format.
                        string _differenceContainer = string.Empty;
                        bool _allEqual = true;
                        if (_localName != _webName)
                        {
                            _allEqual = false;
                            _differenceContainer += string.Format("Unterschied: Lokal Name '{0}' <> Web-Server Name '{1}'\n", _localName, _webName);
                        }
                        if (_localProgramId != _webProgramId)
                        {
                            _allEqual = false;
                            _differenceContainer += string.Format("Unterschied: Lokal Program Id '{0}' <> Web-Server Program Id '{1}'\n", _localProgramId, _webProgramId);
                        }
                        if (_localVersion != _webVersion)
                        {
                            _allEqual = false;
                            _differenceContainer += string.Format("Unterschied: Lokal Program Version '{0}' <> Web-Server Program Version '{1}'\n", _localVersion, _webVersion);
                        }
                        if (_localRevision != _webRevision)
                        {
                            _allEqual = false;
                            _differenceContainer += string.Format("Unterschied: Lokal Settings Id '{0}' <> Web-Server Settings Id '{1}'\n", _localRevision, _webRevision);
                        }
                        if (_dtLocal.ToString() != _dtWeb.ToString())
                        {
                            _allEqual = false;
                            _differenceContainer += string.Format("Unterschied: Lokal Zeitstempel '{0}' <> Web-Server Zeitstempel '{1}'\n", _dtLocal.ToString(), _dtWeb.ToString());
                        }
                        if (_localGenerator != _webGenerator)
                        {
                            _allEqual = false;
                            _differenceContainer += string.Format("Unterschied: Lokal Generator Version '{0}' <> Web-Server Generator Version '{1}'\n", _localGenerator, _webGenerator);
                        }
                        // The date order chooses the prompt. A local date earlier than the web
                        // date announces a newer web version. Equal dates ask about replacing only
                        // when another field differs. A later local date announces an older web
                        // version and also clears _allEqual.
                        int _differenceDT = System.DateTime.Compare(_dtLocal, _dtWeb);
                        if (_differenceDT < 0)
                        {
                            _allEqual = false;

                            _differenceContainer += string.Format("--------------------------------------------------------------\n");
                            _differenceContainer += string.Format("Eine neue Projektversion '{0}' von '{1}' ist im Web-Server vorhanden.\n", _webName, _dtWeb.ToString());
                            _differenceContainer += string.Format("--------------------------------------------------------------\n\nSoll diese neue Projektversion die aktuelle Version '{0}' - '{1}' ersetzen?\n", _localName, _dtLocal.ToString());
                        }
                        else
                        {
                            if (_differenceDT == 0)
                            {
                                if (_allEqual == false)
                                {
                                    _differenceContainer += string.Format("--------------------------------------------------------------\n");
                                    _differenceContainer += string.Format("Eine Projektversion '{0}' von '{1}' ist im Web-Server vorhanden.\n", _webName, _dtWeb.ToString());
                                    _differenceContainer += string.Format("--------------------------------------------------------------\n\nSoll diese Projektversion die aktuelle Version '{0}' - '{1}' ersetzen?\n", _localName, _dtLocal.ToString());
                                }
                            }
                            else
                            {
                                _allEqual = false;
                                _differenceContainer += string.Format("--------------------------------------------------------------\n");
                                _differenceContainer += string.Format("Eine altere Projektversion '{0}' von '{1}' ist im Web-Server vorhanden.\n", _webName, _dtWeb.ToString());
                                _differenceContainer += string.Format("--------------------------------------------------------------\n\nSoll diese altere Projektversion die aktulle Version '{0}' - '{1}' ersetzen?\n", _localName, _dtLocal.ToString());
                            }
                        }

                        Caption = "Information";
                        Message = "Ein Projekt wurde im Web-Server gefunden!\n\n";
                        Message += _newProjectVersion;
                        Message += _newProjectDetail;
                        Message += _differenceContainer;

                        // Identical projects end with an information box and no question.
                        // Otherwise a Yes answer makes the web project SelPjObj in memory only,
                        // and nothing is written to disk here.
                        if (_allEqual == true)
                        {
                            Message += "\n";
                            Message += "Die Projekte sind identisch.";
                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        MessageBoxResult _result = MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (_result == MessageBoxResult.Yes)
                        {
                            #region Project in-memory

                            SelPjObj = UtilWeb.Instance.PjObj;

                            #endregion

                        }

                    }
                    else
                    {
                        Caption = "Error ";
                        Message = "Eine neue Projektversion wurde im Web-Server nicht gefunden!";
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    #endregion

                },
                CanExecuteHandler = x =>
                {
                    // Enabled whenever the system reports that any network interface is available;
                    // this does not check whether the web server can be reached.
                    return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
                },
            };

            // Chart Trace in Textdatei exportieren
            CallExportMonitorSeriesToTextFile = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    try
                    {
                        // perform the txt export
                        string _fileExtension = "txt";
                        string _fileFilter = "Text files (*.txt)|*.txt";
                        // The suggested name combines the project name with a timestamp in
                        // yyyy-MM-dd HHmmss form, which avoids colons that Windows file names
                        // cannot contain.
                        string _fileName = string.Format("Chart-{0}-{1}.{2}", A.SelPjObj.Name, System.DateTime.Now.ToString("yyyy-MM-dd HHmmss", CultureInfo.CurrentCulture), "txt");
                        string _selectedFilePath = string.Empty;

                        bool _resultDlgOpenSave = UtiPj.ExportFileDialog("Export Chart...", _fileExtension, _fileFilter, _fileName, A.DirMonitor, out _selectedFilePath);
                        if (_resultDlgOpenSave == true)
                        {
                            // ExportMonitorToTextFile receives the chosen path and TestChart1. A
                            // false result shows nothing, and exceptions from the dialog or the
                            // write are shown by the catch.
                            bool _result = UtiPj.ExportMonitorToTextFile(_selectedFilePath, TestChart1, System.IO.Path.GetFileNameWithoutExtension(_selectedFilePath));

                            if (_result == true)
                            {
                                Caption = "Information";
                                Message = string.Format("Die Datei \"{0}\" wurde erfolgreich erstellt.", System.IO.Path.GetFileName(_selectedFilePath));
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                    }
                    catch (Exception vEx)
                    {
                        Caption = "Error";
                        Message = vEx.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            // Chart Trace als Bild exportieren
            CallExportMonitorSeriesToImageFile = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    try
                    {
                        Microsoft.Win32.SaveFileDialog _dlgSave = new Microsoft.Win32.SaveFileDialog();
                        _dlgSave.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
                        // FilterIndex is 1-based, so 2 preselects the JPEG entry of the six-entry
                        // filter.
                        _dlgSave.FilterIndex = 2;
                        _dlgSave.RestoreDirectory = true;
                        _dlgSave.FileName = A.SelPjObj.Name;
                        _dlgSave.InitialDirectory = A.DirMonitor;
                        if (_dlgSave.ShowDialog() == true)
                        {
                            // The format follows the end of the chosen file name. EndsWith is
                            // given no dot, so a name ending in "bmp" without one also counts as a
                            // bitmap, and any other ending keeps Bmp.
                            System.Windows.Forms.DataVisualization.Charting.ChartImageFormat _format = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Bmp;
                            // Extensions are matched in any case; an unknown one falls back to
                            // the Bmp default.
                            if (_dlgSave.FileName.EndsWith("bmp", StringComparison.OrdinalIgnoreCase))
                            {
                                _format = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Bmp;
                            }
                            else if (_dlgSave.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase))
                            {
                                _format = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Jpeg;
                            }
                            else if (_dlgSave.FileName.EndsWith("gif", StringComparison.OrdinalIgnoreCase))
                            {
                                _format = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Gif;
                            }
                            else if (_dlgSave.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase))
                            {
                                _format = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Png;
                            }
                            else if (_dlgSave.FileName.EndsWith("tif", StringComparison.OrdinalIgnoreCase))
                            {
                                _format = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Tiff;
                            }
                            else if (_dlgSave.FileName.EndsWith("emf", StringComparison.OrdinalIgnoreCase))
                            {
                                _format = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Emf;
                            }

                            TestChart1.SaveImage(_dlgSave.FileName, _format);
                        }
                    }
                    catch (Exception vEx)
                    {
                        Caption = "Error";
                        Message = vEx.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };

            // Chart Trace als chart exportieren
            CallExportMonitorSeriesToChartXmlFile = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    try
                    {
                        // Check directory and file is exists
                        string _pjMonitorChartDir = A.DirMonitor;
                        // The monitor folder is created when it is missing, so the save dialog can
                        // start inside it.
                        if (Directory.Exists(_pjMonitorChartDir) == false)
                        {
                            Directory.CreateDirectory(_pjMonitorChartDir);
                        }

                        Microsoft.Win32.SaveFileDialog _dlgSave = new Microsoft.Win32.SaveFileDialog();
                        _dlgSave.Filter = "Chart (*.chart)|*.chart";
                        _dlgSave.RestoreDirectory = true;
                        _dlgSave.FileName = A.SelPjObj.Name;
                        _dlgSave.InitialDirectory = _pjMonitorChartDir;
                        if (_dlgSave.ShowDialog() == true)
                        {
                            // SerializationContents.All makes the serializer store both appearance
                            // and data, so CallLoadMonitorSeriesFromChartXmlFile can restore the
                            // chart from the same file.
                            TestChart1.Serializer.Content = System.Windows.Forms.DataVisualization.Charting.SerializationContents.All;

                            System.IO.MemoryStream _fs = new System.IO.MemoryStream();
                            TestChart1.Serializer.Save(_dlgSave.FileName);
                        }

                    }
                    catch (Exception vEx)
                    {
                        Caption = "Error";
                        Message = vEx.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            CallLoadMonitorSeriesFromChartXmlFile = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    try
                    {
                        // Check directory and file is exists
                        string _chartImportFilePath = A.DirMonitor;
                        // Same folder check as the export. A cancelled dialog only empties
                        // _selPath and leaves the chart unchanged.
                        if (Directory.Exists(_chartImportFilePath) == false)
                        {
                            Directory.CreateDirectory(_chartImportFilePath);
                        }

                        // Set filter for file extension and default file extension 
                        string _defaultExt = "chart";
                        string _filter = "Chart files (*.chart)|*.chart";
                        string _fileName = string.Empty;
                        string _selPath = "";

                        // Create OpenFileDialog
                        Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                        // Set filter for file extension and default file extension 
                        dlg.DefaultExt = _defaultExt;
                        dlg.Filter = _filter;
                        dlg.AddExtension = true;
                        dlg.RestoreDirectory = true;
                        dlg.Title = "Import Chart...";
                        dlg.InitialDirectory = _chartImportFilePath;
                        dlg.FileName = _fileName;


                        // Display OpenFileDialog by calling ShowDialog method 
                        if (dlg.ShowDialog().Value == true)
                        {
                            // Open document 
                            _selPath = dlg.FileName;
                            // The serializer applies the file's content to TestChart1 in place; no
                            // new chart object is created.
                            TestChart1.Serializer.Load(_selPath);
                        }
                        else
                        {
                            _selPath = string.Empty;
                        }

                    }
                    catch (Exception vEx)
                    {
                        Caption = "Error";
                        Message = vEx.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };
            // Chart Trace in die Zwichenablage kopieren
            CallCopyMonitorSeriesToClipbord = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    try
                    {
                        // The chart is rendered as a bitmap into a memory stream, wrapped in a
                        // Bitmap and put on the clipboard. Failures from rendering or from
                        // clipboard access show the error box.
                        System.IO.MemoryStream _ms = new System.IO.MemoryStream();
                        TestChart1.SaveImage(_ms, System.Drawing.Imaging.ImageFormat.Bmp);
                        System.Drawing.Bitmap _myBit = new System.Drawing.Bitmap(_ms);
                        System.Windows.Clipboard.SetDataObject(_myBit);
                    }
                    catch (Exception vEx)
                    {
                        Caption = "Error";
                        Message = vEx.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };

            CallLicenceRequest = new RelayCommand
            {
                ExecuteHandler = x =>
                {
                    try
                    {
                        // The shared language is switched to DE before W509 opens, and
                        // _actualLanguage is left as it is. If no adapter reports an address,
                        // FirstOrDefault yields null for LicenceHardwareID.
                        Lang.Instance.SetLang("DE");
                        // The hardware ID is the physical address of the first network adapter
                        // that has one.
                        LicenceHardwareID = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                            .Select(n => n.GetPhysicalAddress().ToString().ToUpper()).FirstOrDefault(a => a.Length > 0);
                        // W509 opens modally. Exceptions from the address lookup or from the
                        // dialog are shown by the catch.
                        W509 _w509 = new W509();
                        _w509.ShowDialog();
                    }
                    catch (Exception vEx)
                    {
                        Caption = "Error";
                        Message = vEx.Message;
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
                CanExecuteHandler = x =>
                {
                    return true;
                },
            };

            // The PLC command list is replaced with a new empty collection before the workers are
            // set up.
            CollectionPlcCommandsToExecute = new ObservableCollection<C504>();

            // The worker reports progress and supports cancellation, and its DoWork,
            // ProgressChanged and RunWorkerCompleted handlers are attached here, but the
            // constructor does not start it. BackgroundWorker raises ProgressChanged and
            // RunWorkerCompleted through the synchronization context that is current when
            // RunWorkerAsync is called.
            BackgroundWorkerRunCommand = new BackgroundWorker();
            BackgroundWorkerRunCommand.WorkerReportsProgress = true;
            BackgroundWorkerRunCommand.WorkerSupportsCancellation = true;
            BackgroundWorkerRunCommand.DoWork += new DoWorkEventHandler(BackgroundWorkerRunCommand_DoWork);
            BackgroundWorkerRunCommand.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorkerRunCommand_ProgressChanged);
            BackgroundWorkerRunCommand.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerRunCommand_RunWorkerCompleted);

            // Same setup for the hand-command worker, with its own three handlers.
            BackgroundWorkerHandCommand = new BackgroundWorker();
            BackgroundWorkerHandCommand.WorkerReportsProgress = true;
            BackgroundWorkerHandCommand.WorkerSupportsCancellation = true;
            BackgroundWorkerHandCommand.DoWork += new DoWorkEventHandler(BackgroundWorkerHandCommand_DoWork);
            BackgroundWorkerHandCommand.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorkerHandCommand_ProgressChanged);
            BackgroundWorkerHandCommand.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerHandCommand_RunWorkerCompleted);

            #region chart

            // 
            // ChartTrace
            // 
            TestChart1.Name = "ChartTrace";
            // Chart frame: a light blue to white top-to-bottom gradient, a dark solid border one
            // pixel wide and an embossed skin. Location and TabIndex matter only when the chart is
            // hosted as a control.
            TestChart1.BackColor = System.Drawing.Color.FromArgb(((byte)(211)), ((byte)(223)), ((byte)(240)));
            TestChart1.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            TestChart1.BackSecondaryColor = System.Drawing.Color.White;
            TestChart1.BorderlineColor = System.Drawing.Color.FromArgb(((byte)(26)), ((byte)(59)), ((byte)(105)));
            TestChart1.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            TestChart1.BorderlineWidth = 1;
            TestChart1.BorderSkin.SkinStyle = System.Windows.Forms.DataVisualization.Charting.BorderSkinStyle.Emboss;
            TestChart1.Location = new System.Drawing.Point(0, 0);
            TestChart1.TabIndex = 0;
            // The single chart area is named ChartArea_Input. Its Area3DStyle values are stored
            // but have no effect unless 3D is enabled for the area, which stays off by default.
            System.Windows.Forms.DataVisualization.Charting.ChartArea _ChartArea_Input = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            _ChartArea_Input.Name = "ChartArea_Input";
            _ChartArea_Input.Area3DStyle.Inclination = 15;
            _ChartArea_Input.Area3DStyle.IsClustered = true;
            _ChartArea_Input.Area3DStyle.IsRightAngleAxes = false;
            _ChartArea_Input.Area3DStyle.Perspective = 10;
            _ChartArea_Input.Area3DStyle.Rotation = 10;
            _ChartArea_Input.Area3DStyle.WallWidth = 0;
            _ChartArea_Input.AxisX.IsLabelAutoFit = true;
            _ChartArea_Input.AxisX.IsStartedFromZero = true;
            _ChartArea_Input.AxisX.LineColor = System.Drawing.Color.LightPink;
            _ChartArea_Input.AxisX.MajorGrid.Enabled = true;
            _ChartArea_Input.AxisX.MajorTickMark.Enabled = true;
            _ChartArea_Input.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            // Vertical grid lines are drawn every 100 X-axis units. The axis starts at zero and
            // has no margin, so the first point sits on the left edge.
            _ChartArea_Input.AxisX.MajorGrid.Interval = 100;
            _ChartArea_Input.AxisX.ScrollBar.LineColor = System.Drawing.Color.FromArgb(((byte)(64)), ((byte)(64)), ((byte)(64)));
            _ChartArea_Input.AxisX.IsMarginVisible = false;
            // Zooming on X works by dragging a selection with the cursor; the scroll bar then
            // moves the zoomed view, and AutoScroll follows the cursor to the view's edge.
            _ChartArea_Input.AxisX.ScaleView.Zoomable = true;
            _ChartArea_Input.AxisX.ScrollBar.Enabled = true;
            _ChartArea_Input.CursorX.AutoScroll = true;
            _ChartArea_Input.CursorX.IsUserEnabled = true;
            _ChartArea_Input.CursorX.IsUserSelectionEnabled = true;
            _ChartArea_Input.CursorX.SelectionColor = System.Drawing.Color.PaleGoldenrod;
            // Y labels use a fixed bold font without auto-fit, and the axis does not force zero,
            // so its range follows the traced values. Y gets the same zoom, scroll and selection
            // setup as X.
            _ChartArea_Input.AxisY.IsLabelAutoFit = false;
            _ChartArea_Input.AxisY.IsStartedFromZero = false;
            _ChartArea_Input.AxisY.LabelStyle.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
            _ChartArea_Input.AxisY.LineColor = System.Drawing.Color.FromArgb(((byte)(30)), ((byte)(30)), ((byte)(30)), ((byte)(30)));
            _ChartArea_Input.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(((byte)(64)), ((byte)(64)), ((byte)(64)), ((byte)(64)));
            _ChartArea_Input.AxisY.ScrollBar.LineColor = System.Drawing.Color.FromArgb(((byte)(64)), ((byte)(64)), ((byte)(64)));
            _ChartArea_Input.AxisY.MajorTickMark.Enabled = true;
            _ChartArea_Input.AxisY.MinorTickMark.Enabled = true;
            // The first byte of the four-argument FromArgb is alpha, so 64 makes the area
            // background and border partly transparent over the chart's own gradient.
            _ChartArea_Input.BackColor = System.Drawing.Color.FromArgb(((byte)(64)), ((byte)(165)), ((byte)(191)), ((byte)(228)));
            _ChartArea_Input.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            _ChartArea_Input.BackSecondaryColor = System.Drawing.Color.White;
            _ChartArea_Input.BorderColor = System.Drawing.Color.FromArgb(((byte)(64)), ((byte)(64)), ((byte)(64)), ((byte)(64)));
            _ChartArea_Input.ShadowColor = System.Drawing.Color.Transparent;
            _ChartArea_Input.AxisY.ScaleView.Zoomable = true;
            _ChartArea_Input.AxisY.ScrollBar.Enabled = true;
            _ChartArea_Input.CursorY.AutoScroll = true;
            _ChartArea_Input.CursorY.IsUserEnabled = true;
            _ChartArea_Input.CursorY.IsUserSelectionEnabled = true;
            _ChartArea_Input.CursorY.SelectionColor = System.Drawing.Color.PaleGoldenrod;
            TestChart1.ChartAreas.Add(_ChartArea_Input);
            //
            // legend
            //
            Legend1.Name = "Legend1";
            // Legend without automatic layout. Position values are percentages of the chart, so X
            // 0, Y 0, width 100 and height 12 make a strip across the top 12% of the chart, with
            // entries in one row.
            Legend1.BackColor = System.Drawing.Color.Transparent;
            Legend1.Enabled = true;
            Legend1.LegendStyle = System.Windows.Forms.DataVisualization.Charting.LegendStyle.Row;
            Legend1.Position.Auto = false;
            Legend1.Position.Height = 12F;
            Legend1.Position.Width = 100F;
            Legend1.Position.X = 0F;
            Legend1.Position.Y = 0F;
            Legend1.Font = new System.Drawing.Font("Trebuchet MS", 6F, System.Drawing.FontStyle.Regular);
            TestChart1.Legends.Add(Legend1);

            //
            // legend item 1
            //
            _legendItem1.Color = System.Drawing.Color.RoyalBlue;
            // The custom items carry fixed labels. Items 2 and 4 have empty names, and item 4 is
            // transparent.
            _legendItem1.Name = "Fenster Nr.";
            //
            // legend item 2
            //
            _legendItem2.Color = System.Drawing.Color.RoyalBlue;
            _legendItem2.Name = "";
            //
            // legend item 3
            //
            _legendItem3.Color = System.Drawing.Color.Yellow;
            _legendItem3.Name = "Protokoll:";
            //
            // legend item 4
            //
            _legendItem4.Color = System.Drawing.Color.Transparent;
            _legendItem4.Name = "";
            // The custom items are added in the order 2, 1, 3, 4, which is the order in which they
            // follow each other in the legend row.
            Legend1.CustomItems.Add(LegendItem2);
            Legend1.CustomItems.Add(LegendItem1);
            Legend1.CustomItems.Add(LegendItem3);
            Legend1.CustomItems.Add(LegendItem4);
            #endregion

        }

        #endregion
    }
}
