/*
 * Holds the view models and helpers of a project editor: an editable variable record, a GUI
 * control descriptor, a singleton of German or English menu and status texts, a container of mode
 * variables, a file-listing helper and a singleton web downloader. In C509, every setter except
 * VarValue's marks the shared project as changed through C513.A, unless
 * C513.A.IsProjectInitialising is true. UtilWeb.LoadWebUrl starts a download on the shared
 * WebClient. Client_DownloadDataCompleted decodes the bytes as UTF-8, parses them with
 * UtiPj.ProjectLoadFromXmlString, names the project after ProjectUrl and passes it through
 * ProjectDownloaded to OnProjectDownloaded subscribers. On cancellation, error or a failed parse
 * it passes null instead. Lang and UtilWeb are created lazily, under a lock, on the first read of
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Markup.Localizer;
using ProjectExplorer.LANRELIA;
using System.Net;
using System.Diagnostics;

namespace ProjectExplorer
{
  //--------------------
  public class C509 : ViewModelBase, ICloneable, IEditableObject
  //--------------------
  {
    /// <summary>
    /// Restore point for IEditableObject. BeginEdit sets it and it stays until EndEdit or
    /// CancelEdit clears it; it is null whenever no edit is in progress.
    /// </summary>
    C509 copy;

    private bool _varIsActive = true;
    public bool VarIsActive
    {
      get
      {
        return _varIsActive;
      }
      set
      {
        // Equal values are ignored, so assigning the same value raises no notification and does
        // not mark the project as changed.
        if (value != _varIsActive)
        {
          _varIsActive = value;
          this.NotifyPropertyChanged("VarIsActive");
          // While the project is initialising, changes are not counted as edits, so loading values
          // into the record leaves WasProjectChanged as it was.
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private string _varName = "";
    public string VarName
    {
      get
      {
        return _varName;
      }
      set
      {
        if (value != _varName)
        {
          _varName = value;
          this.NotifyPropertyChanged("VarName");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private string _varDescr = "";
    public string VarDescr
    {
      get
      {
        return _varDescr;
      }
      set
      {
        if (value != _varDescr)
        {
          _varDescr = value;
          this.NotifyPropertyChanged("VarDescr");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    /// <summary>
    /// The shortest constructors pass this same number in, so a record built without an index keeps
    /// it and raises no change for it.
    /// </summary>
    private int _varIndex = 12576;
    public int VarIndex
    {
      get
      {
        return _varIndex;
      }
      set
      {
        if (value != _varIndex)
        {
          _varIndex = value;
          this.NotifyPropertyChanged("VarIndex");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private int _varSubindex = 0;
    public int VarSubindex
    {
      get
      {
        return _varSubindex;
      }
      set
      {
        if (value != _varSubindex)
        {
          _varSubindex = value;
          this.NotifyPropertyChanged("VarSubindex");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private long _varValue = 0;
    public long VarValue
    {
      get
      {
        return _varValue;
      }
      set
      {
        // Unlike the other setters, this one never sets WasProjectChanged, so updating the current
        // value alone does not mark the project as modified; VarValueWrite does.
        if (value != _varValue)
        {
          _varValue = value;
          this.NotifyPropertyChanged("VarValue");
        }
      }
    }

    private long _varValueWrite = 0;
    public long VarValueWrite
    {
      get
      {
        return _varValueWrite;
      }
      set
      {
        if (value != _varValueWrite)
        {
          _varValueWrite = value;
          this.NotifyPropertyChanged("VarValueWrite");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    /// <summary>
    /// The three-argument constructor passes this same default, so the timeout stays unchanged
    /// unless the full constructor is given another value.
    /// </summary>
    private int _varTimeout = 65535;
    public int VarTimeout
    {
      get
      {
        return _varTimeout;
      }
      set
      {
        if (value != _varTimeout)
        {
          _varTimeout = value;
          this.NotifyPropertyChanged("VarTimeout");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private int _varMin = 0;
    public int VarMin
    {
      get
      {
        return _varMin;
      }
      set
      {
        if (value != _varMin)
        {
          _varMin = value;
          this.NotifyPropertyChanged("VarMin");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private int _varMax = 0;
    public int VarMax
    {
      get
      {
        return _varMax;
      }
      set
      {
        if (value != _varMax)
        {
          _varMax = value;
          this.NotifyPropertyChanged("VarMax");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private string _varGroup = string.Empty;
    public string VarGroup
    {
      get
      {
        return _varGroup;
      }
      set
      {
        if (value != _varGroup)
        {
          _varGroup = value;
          this.NotifyPropertyChanged("VarGroup");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private bool _varVisible = true;
    public bool VarVisible
    {
      get
      {
        return _varVisible;
      }
      set
      {
        if (value != _varVisible)
        {
          _varVisible = value;
          this.NotifyPropertyChanged("VarVisible");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private string _varType = string.Empty;
    public string VarType
    {
      get
      {
        return _varType;
      }
      set
      {
        if (value != _varType)
        {
          _varType = value;
          this.NotifyPropertyChanged("VarType");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    private int _varId = 0;
    public int VarId
    {
      get
      {
        return _varId;
      }
      set
      {
        if (value != _varId)
        {
          _varId = value;
          this.NotifyPropertyChanged("VarId");
          if (C513.A.IsProjectInitialising == false)
            C513.A.WasProjectChanged = true;
        }
      }
    }

    /// <summary>
    /// Each shorter constructor chains down to the full one. The defaults it passes equal the field
    /// initialisers; string.Empty equals "".
    /// </summary>
    public C509() : this("") { }

    public C509(string name) : this(name, "") { }

    public C509(string name, string descr) : this(true, name, descr, 12576, 0, 0, 0, 65535, 0, 0, string.Empty, true, string.Empty, 0) { }

    /// <summary>
    /// Every value goes through its setter, so only values that differ from the field defaults
    /// raise notifications. For example, new C509("Speed") while the project is not initialising
    /// changes VarName from "" to "Speed", which sets WasProjectChanged to true; the other
    /// arguments equal the defaults and have no effect.
    /// </summary>
    public C509
    (
      bool varIsActive, string varName, string varDescr, int varIndex, int varSubindex,
      long varValue, long varValueWrite, int varTimeout, int varMin, int varMax, string varGroup,
      bool varVisible, string varType, int varId
    )
    {
      this.VarIsActive = varIsActive;
      this.VarName = varName;
      this.VarDescr = varDescr;
      this.VarIndex = varIndex;
      this.VarSubindex = varSubindex;
      this.VarValue = varValue;
      this.VarValueWrite = varValueWrite;
      this.VarTimeout = varTimeout;
      this.VarMin = varMin;
      this.VarMax = varMax;
      this.VarGroup = varGroup;
      this.VarVisible = varVisible;
      this.VarType = varType;
      this.VarId = varId;
    }

    /// <summary>
    /// Copies through the setters, so each field that differs raises its notification and may mark
    /// the project as changed. The copy field is not transferred, so any edit in progress on this
    /// object stays open. A null argument throws on the first read.
    /// </summary>
    public void CopyFrom(C509 c509)
    {
      this.VarIsActive = c509.VarIsActive;
      this.VarName = c509.VarName;
      this.VarDescr = c509.VarDescr;
      this.VarIndex = c509.VarIndex;
      this.VarSubindex = c509.VarSubindex;
      this.VarValue = c509.VarValue;
      this.VarValueWrite = c509.VarValueWrite;
      this.VarTimeout = c509.VarTimeout;
      this.VarMin = c509.VarMin;
      this.VarMax = c509.VarMax;
      this.VarGroup = c509.VarGroup;
      this.VarVisible = c509.VarVisible;
      this.VarType = c509.VarType;
      this.VarId = c509.VarId;
    }

    // ICloneable
    public object Clone()
    {
      // MemberwiseClone makes a shallow copy, which also copies the copy field. BeginEdit only
      // clones while copy is null, so the snapshot never holds a snapshot of its own.
      C509 clone = (C509)this.MemberwiseClone();
      return clone;
    }

    /// <summary>
    /// The snapshot is a clone of the state at the first call; calling BeginEdit again in the
    /// middle of an edit keeps that restore point.
    /// </summary>
    public void BeginEdit()
    {
      if (copy == null)
        copy = (C509)this.Clone();
    }

    /// <summary>
    /// This requires a prior BeginEdit without an EndEdit or CancelEdit after it. Otherwise copy
    /// is null and CopyFrom throws. Restoring goes through the setters, so it can mark the project
    /// as changed.
    /// </summary>
    public void CancelEdit()
    {
      CopyFrom(copy);
      // Clearing the snapshot after restoring lets the next BeginEdit take a fresh restore point.
      copy = null;
    }

    public void EndEdit()
    {
      // Keeps the current values and drops the restore point. Calling it without BeginEdit only
      // sets an already null field.
      copy = null;
    }  // IEditableObject



  } // End class C509

  //--------------------
  public class GuiControl : ViewModelBase
  //--------------------
  {
    private string _name = string.Empty;
    /// <summary>
    /// The setter compares references, so adding or changing entries in this dictionary raises no
    /// PropertyChanged; only assigning a different dictionary does.
    /// </summary>
    private Dictionary<string, string> _props = new Dictionary<string, string>();

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        if (value != _name)
        {
          _name = value;
          this.NotifyPropertyChanged("Name");
        }
      }
    }

    public Dictionary<string, string> Props
    {
      get
      {
        return _props;
      }
      set
      {
        if (value != _props)
        {
          _props = value;
          this.NotifyPropertyChanged("Props");
        }
      }
    }


    /// <summary>
    /// Assigns through the setters. A null props replaces the default empty dictionary with null.
    /// </summary>
    public GuiControl(string name, Dictionary<string, string> props)
    // Konstruktor der Klasse
    {
      Name = name;
      Props = props;
    }

  } // End class GuiControl

  //--------------------
  class Lang : ViewModelBase
  //--------------------
  {
    /// <summary>
    /// Guards the lazy creation in Instance, so reads from several threads cannot build two Lang
    /// objects.
    /// </summary>
    static readonly object objLock = new object();
    static Lang _lang = null;

    // Properties
    private string _menu_File = "";
    /// <summary>
    /// Each text stays empty until SetLang is called on the instance.
    /// </summary>
    private string _menu_Project = "";
    private string _menu_Devices = "";
    private string _menu_Monitor = "";
    private string _menu_View = "";
    private string _menu_Options = "";
    private string _menu_Help = "";


    private string _word_Error = "";
    private string _word_Help = "";
    private string _word_Information = "";
    private string _word_Project = "";
    private string _word_Status_Connected = "";
    private string _word_Status_Not_Connected = "";
    private string _word_Status_Programming = "";

    private string _phrase_HelpFileDoesNotExist = "";
    private string _phrase_Empty_Project = "";


    /// <summary>
    /// Every text property follows the set-if-changed pattern, so a repeated SetLang with the same
    /// language raises no notifications.
    /// </summary>
    public string Menu_File { get { return _menu_File; } set { if (value != _menu_File) { _menu_File = value; this.NotifyPropertyChanged("Menu_File"); } } }
    public string Menu_Project { get { return _menu_Project; } set { if (value != _menu_Project) { _menu_Project = value; this.NotifyPropertyChanged("Menu_Project"); } } }
    public string Menu_Devices { get { return _menu_Devices; } set { if (value != _menu_Devices) { _menu_Devices = value; this.NotifyPropertyChanged("Menu_Devices"); } } }
    public string Menu_Monitor { get { return _menu_Monitor; } set { if (value != _menu_Monitor) { _menu_Monitor = value; this.NotifyPropertyChanged("Menu_Monitor"); } } }
    public string Menu_View { get { return _menu_View; } set { if (value != _menu_View) { _menu_View = value; this.NotifyPropertyChanged("Menu_View"); } } }
    public string Menu_Options { get { return _menu_Options; } set { if (value != _menu_Options) { _menu_Options = value; this.NotifyPropertyChanged("Menu_Options"); } } }
    public string Menu_Help { get { return _menu_Help; } set { if (value != _menu_Help) { _menu_Help = value; this.NotifyPropertyChanged("Menu_Help"); } } }

    public string Word_Error { get { return _word_Error; } set { if (value != _word_Error) { _word_Error = value; this.NotifyPropertyChanged("Word_Error"); } } }
    public string Word_Help { get { return _word_Help; } set { if (value != _word_Help) { _word_Help = value; this.NotifyPropertyChanged("Word_Help"); } } }
    public string Word_Information { get { return _word_Information; } set { if (value != _word_Information) { _word_Information = value; this.NotifyPropertyChanged("Word_Information"); } } }
    public string Word_Project { get { return _word_Project; } set { if (value != _word_Project) { _word_Project = value; this.NotifyPropertyChanged("Word_Project"); } } }
    public string Word_Status_Connected { get { return _word_Status_Connected; } set { if (value != _word_Status_Connected) { _word_Status_Connected = value; this.NotifyPropertyChanged("Word_Status_Connected"); } } }
    public string Word_Status_Not_Connected { get { return _word_Status_Not_Connected; } set { if (value != _word_Status_Not_Connected) { _word_Status_Not_Connected = value; this.NotifyPropertyChanged("Word_Status_Not_Connected"); } } }
    public string Word_Status_Programming { get { return _word_Status_Programming; } set { if (value != _word_Status_Programming) { _word_Status_Programming = value; this.NotifyPropertyChanged("Word_Status_Programming"); } } }

    public string Phrase_HelpFileDoesNotExist { get { return _phrase_HelpFileDoesNotExist; } set { if (value != _phrase_HelpFileDoesNotExist) { _phrase_HelpFileDoesNotExist = value; this.NotifyPropertyChanged("Phrase_HelpFileDoesNotExist"); } } }
    public string Phrase_Empty_Project { get { return _phrase_Empty_Project; } set { if (value != _phrase_Empty_Project) { _phrase_Empty_Project = value; this.NotifyPropertyChanged("Phrase_Empty_Project"); } } }


    /// <summary>
    /// The private constructor leaves this getter as the only way to get a Lang, and all callers
    /// share the same object.
    /// </summary>
    public static Lang Instance
    {
      get
      {
        lock (objLock)
        {
          if (_lang == null)
            _lang = new Lang();
          return _lang;
        }
      }
    }


    /// <summary>
    /// These public fields are plain fields, not properties. SetLang does not touch them and
    /// writing them raises no notification.
    /// </summary>
    public string MessageType = "";
    public string Caption = "";
    public string Message = "";

    private Lang()
    { }

    /// <summary>
    /// Only the exact string "DE" selects German. The comparison is case-sensitive, so "de", "EN",
    /// null or any other code all fall through to English.
    /// </summary>
    public void SetLang(string langTwoLetter)
    {
      if (langTwoLetter == "DE")
      {
        // The leading underscore marks the access key of a WPF menu header. For example, "_Datei"
        // shows as "Datei" and can be opened with Alt+D.
        this.Menu_File = "_Datei";
        this.Menu_Project = "_Projekt";
        this.Menu_Devices = "_Geräte";
        this.Menu_Monitor = "_Monitor";
        this.Menu_View = "_Ansicht";
        this.Menu_Options = "_Extras";
        this.Menu_Help = "_Hilfe";

        this.Word_Error = "Fehler";
        this.Word_Help = "Hilfe";
        this.Word_Information = "Information";
        this.Word_Project = "Projekt";
        this.Word_Status_Connected = "Verbunden";
        this.Word_Status_Not_Connected = "Keine Verbindung";
        this.Word_Status_Programming = "Programmierung läuft";

        this.Phrase_Empty_Project = "Leeres Projekt";
        this.Phrase_HelpFileDoesNotExist = "Die Hilfe-Datei ist nicht vorhanden!";

        // Returning here stops the English block below from overwriting the German texts just set.
        return;
      }


      this.Menu_File = "_File";
      this.Menu_Project = "_Project";
      this.Menu_Devices = "_Devices";
      this.Menu_Monitor = "_Monitor";
      this.Menu_View = "_View";
      this.Menu_Options = "_Options";
      this.Menu_Help = "_Help";

      this.Word_Error = "Error";
      this.Word_Help = "Help";
      this.Word_Information = "Information";
      this.Word_Project = "Project";
      this.Word_Status_Connected = "Connected";
      this.Word_Status_Not_Connected = "Not Connected";
      this.Word_Status_Programming = "Programming";

      this.Phrase_Empty_Project = "Empty Project";
      this.Phrase_HelpFileDoesNotExist = "The Help-File doesn't exist!";
    }

  }  // End class Lang

  //--------------------
  public class ModeVarsC508 : ViewModelBase, IModeVarsC508, IModeVars
  //--------------------
  {
    private string _name = string.Empty;
    /// <summary>
    /// Set to the construction time; it changes only when Changed is assigned.
    /// </summary>
    private DateTime _changed = DateTime.Now;
    private string _info = string.Empty;
    private ObservableCollection<C508> _colModeVarsC508 = new ObservableCollection<C508>();

    /// <summary>
    /// Starts at the enum's default value, because no initialiser or constructor sets it.
    /// </summary>
    private EnumMovMode _moveMode;
    private bool _locked;


    public EnumMovMode MoveMode
    {
      get
      {
        return this._moveMode;
      }
      set
      {
        if (value != this._moveMode)
        {
          this._moveMode = value;
          this.NotifyPropertyChanged("MoveMode");
        }
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        if (value != _name)
        {
          _name = value;
          this.NotifyPropertyChanged("Name");
        }
      }
    }

    public DateTime Changed
    {
      get
      {
        return _changed;
      }
      set
      {
        if (value != _changed)
        {
          _changed = value;
          this.NotifyPropertyChanged("Changed");
        }
      }
    }

    public string Info
    {
      get
      {
        return _info;
      }
      set
      {
        if (value != _info)
        {
          _info = value;
          this.NotifyPropertyChanged("Info");
        }
      }
    }


    public bool Locked
    {
      get
      {
        return this._locked;
      }
      set
      {
        if (value != this._locked)
        {
          this._locked = value;
          this.NotifyPropertyChanged("Locked");
        }
      }
    }

    /// <summary>
    /// Replacing the whole collection raises PropertyChanged. Adding or removing items raises only
    /// the collection's own CollectionChanged.
    /// </summary>
    public ObservableCollection<C508> ColModeVarsC508
    {
      get
      {
        return _colModeVarsC508;
      }
      set
      {
        if (value != _colModeVarsC508)
        {
          _colModeVarsC508 = value;
          this.NotifyPropertyChanged("ColModeVarsC508");
        }
      }
    }

    public ModeVarsC508()
    {
    }
  
  }  // End class ModeVarsC508

  //--------------------
  static class Util
  //--------------------
  {
    /// <summary>
    /// Returns true even when dir does not exist; names is then empty. When the directory exists,
    /// names starts with the placeholder "--- keine ---", followed by each matching file name
    /// without its extension. For example, a folder holding a.xml and b.xml with ext "xml" gives
    /// ["--- keine ---", "a", "b"]. Any exception returns false, and names may already hold the
    /// placeholder.
    /// </summary>
    public static bool GetFilesByExt(string dir, string ext, out List<string> names)
    {
      names = new List<string>();
      try
      {
        if (Directory.Exists(dir))
        {
          string[] files = Directory.GetFiles(dir, "*." + ext);

          // Leereintrag durch ersten Eintrag ersetzen
          names.Add("--- keine ---");

          foreach (string file in files)
          {
            names.Add(Path.GetFileNameWithoutExtension(file));
          }

        }
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

  }  // End class Util

  //--------------------
  #region Web

  //--------------------
  public class ProjectDownloadedEventHandlerArgs : EventArgs
  //--------------------
  {
    /// <summary>
    /// Set once in the constructor and exposed read-only; it may be null when the download or parse
    /// failed.
    /// </summary>
    Pj pj;

    // getter only
    public Pj PjObject { get { return pj; } }

    public ProjectDownloadedEventHandlerArgs(Pj pjObject)
    {
      pj = pjObject;
    }
  }  // ProjectDownloadedEventHandlerArgs : EventArgs


  //--------------------
  public class UtilWeb : ViewModelBase
  //--------------------
  {
    static readonly object objLock = new object();
    static UtilWeb _instance = null;

    /// <summary>
    /// The constructor hooks the completion handler onto the WebClient it assigns here. Any other
    /// client assigned to this public field later would not report downloads to subscribers.
    /// </summary>
    public WebClient Client = new WebClient();

    private string _projectUrl = string.Empty;
    private bool _existProjectUrl = false;

    private Pj _pjObj;

    private UtilWeb()
    {
      Client = new WebClient();

      Client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(Client_DownloadDataCompleted);
    }

    public event DelegProjectDownloaded OnProjectDownloaded;

    /// <summary>
    /// Without subscribers, nothing is raised and PjObj is not updated. The method returns true in
    /// every case.
    /// </summary>
    public bool ProjectDownloaded(Pj pjObject)
    {
      if (OnProjectDownloaded != null)
      {
        // PjObj is set before the event fires, so handlers can read the same project from
        // UtilWeb.Instance.PjObj as from the event args.
        this.PjObj = pjObject;
        ProjectDownloadedEventHandlerArgs e = new ProjectDownloadedEventHandlerArgs(pjObject);
        // Event auslösen
        OnProjectDownloaded(this, e);
      }

      return true;
    }

    /// <summary>
    /// The completion handler names the loaded project from this property, not from the url given
    /// to LoadWebUrl, so callers need to set it to the same address.
    /// </summary>
    public string ProjectUrl
    {
      get
      {
        return _projectUrl;
      }
      set
      {
        if (value != _projectUrl)
        {
          _projectUrl = value;
          this.NotifyPropertyChanged("ProjectUrl");
        }
      }
    }

    public bool ExistProjectUrl
    {
      get
      {
        return _existProjectUrl;
      }
      set
      {
        if (value != _existProjectUrl)
        {
          _existProjectUrl = value;
          this.NotifyPropertyChanged("ExistProjectUrl");
        }
      }
    }

    public Pj PjObj
    {
      get
      {
        return _pjObj;
      }
      set
      {
        if (value != _pjObj)
        {
          _pjObj = value;
          this.NotifyPropertyChanged("PjObj");
        }
      }
    }

    public static UtilWeb Instance
    {
      get
      {
        lock (objLock)
        {
          if (_instance == null)
            _instance = new UtilWeb();
          return _instance;
        }
      }
    }

    

    /// <summary>
    /// Does nothing when no download is running. A cancelled download still ends in
    /// Client_DownloadDataCompleted with e.Cancelled set, which reports a null project.
    /// </summary>
    public void CancelLoadWebUrl()
    {
      if (this.Client.IsBusy)
      {
        this.Client.CancelAsync();
      }
    }

    /// <summary>
    /// The downloaded bytes are not used here. The result is handled in
    /// Client_DownloadDataCompleted. Exceptions from starting or awaiting the download, such as a
    /// malformed url or a cancellation, are caught, so callers of this async void method never see
    /// them; a malformed url, which starts no download, reaches subscribers as a null project.
    /// </summary>
    public async void LoadWebUrl(string url)
    {
      try
      {
        // The await keeps this method waiting until the download finishes. WebClient runs one
        // operation at a time, so starting a download while it is busy throws
        // NotSupportedException, which the general catch below swallows.
        var dataCsv = await this.Client.DownloadDataTaskAsync(new Uri(url));
      }
      catch (UriFormatException)
      {
        // new Uri throws before any download starts, so no completion event follows. This is
        // therefore the only place where subscribers hear of a malformed url.
        ProjectDownloaded(null);
      }
      catch (Exception)
      {
      
      }
    }

    private void Client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
    {
      string s;
      string xml;
      // The initial empty Pj is replaced either by the parser's output or by null on each failure
      // path, so it never reaches subscribers as it is.
      Pj pjObj = new Pj();

      try
      { 
        if (e.Cancelled == true)
        {
          s = string.Format("--- client_DownloadDataCompleted: Download data canceled!\n");
          Debug.WriteLine(s);
          pjObj = null;
        }

        else if (e.Error != null)
        {
          s = string.Format("--- client_DownloadDataCompleted: e.Error.Message={0}\n", e.Error.Message);
          Debug.WriteLine(s);
          pjObj = null;
        }
        else
        {
          s = string.Format("--- client_DownloadDataCompleted: No error.\n");
          Debug.WriteLine(s);
          if (e.Result != null)
          {
            // The response body is treated as UTF-8 text. Content in any other encoding would
            // reach the parser garbled.
            xml = System.Text.Encoding.UTF8.GetString(e.Result);

            s = string.Format("--- client_DownloadDataCompleted: e.Result={0}\n", xml);
            Debug.WriteLine(s);

            // The out parameter overwrites pjObj whatever the result is. The false branch below
            // then sets it to null, so a partly parsed project is never passed on.
            bool result = UtiPj.ProjectLoadFromXmlString(xml, out pjObj);
            //
            if (result)
            {
              s = string.Format("--- client_DownloadDataCompleted: Ok - UtiPj.ProjectLoadFromXmlString()\n");
              Debug.WriteLine(s);
              // Takes the last path segment without its extension. For example, a ProjectUrl
              // ending in "/demo.xml" gives the name "demo".
              String name = Path.GetFileNameWithoutExtension(this.ProjectUrl);
              pjObj.Name = name;
            }
            else
            {
              s = string.Format("--- client_DownloadDataCompleted: Error in UtiPj.ProjectLoadFromXmlString()!\n");
              Debug.WriteLine(s);
              pjObj = null;
            }
          }
          else
          {
            s = string.Format("--- client_DownloadDataCompleted: e.Result is null.\n");
            Debug.WriteLine(s);
            pjObj = null;
          }
        }

        // Event auslösen
        ProjectDownloaded(pjObj);
      }
      catch (Exception)
      {
        // Also reached when a subscriber throws during the first ProjectDownloaded call. In that
        // case subscribers are notified a second time, now with null.
        pjObj = null;
        // Event auslösen
        ProjectDownloaded(pjObj);
      }

    }  // End void Client_DownloadDataCompleted

  } // End class UtilWeb

  #endregion // Web
  //--------------------

} // End namespace ProjectExplorer
