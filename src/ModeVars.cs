/*
 * Defines the observable containers that keep a named saved set of values: a base with the
 * descriptive fields and, for each element type, a subclass that adds one ObservableCollection.
 * Every property follows one pattern: compare with the stored value, store it, and notify through
 * the base class's NotifyPropertyChanged. None of these setters marks the project changed, and no
 * setter updates Changed, so the code that edits a set must keep it current.
 */
using System;
using System.Collections.ObjectModel;
using ProjectExplorer.LANRELIA;

namespace ProjectExplorer
{
  //--------------------
  /// <summary>
  /// Name, Changed, Info and Locked of a saved set, shared by the typed sets below; each raises
  /// a notification only when the value actually changes. ModeVarsC508 holds the same on its own.
  /// </summary>
  public class ModeVars : ViewModelBase, IModeVars
  //--------------------
  {
    private string _name = string.Empty;
    /// <summary>
    /// Starts at construction time, so a new set carries the moment it was created until a caller
    /// assigns Changed.
    /// </summary>
    private DateTime _changed = DateTime.Now;
    private string _info = string.Empty;
    private bool _locked;

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // String inequality is by value, so assigning equal text raises nothing.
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
        // DateTime equality compares ticks only, so a value that differs only in Kind counts as
        // unchanged and raises nothing.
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
        return _locked;
      }
      set
      {
        if (value != _locked)
        {
          _locked = value;
          this.NotifyPropertyChanged("Locked");
        }
      }
    }
  }  // End class ModeVars

  //--------------------
  public class ModeVarsC502 : ModeVars, IModeVarsC502
  //--------------------
  {
    private ObservableCollection<C502> _colModeVarsC502 = new ObservableCollection<C502>();

    public ObservableCollection<C502> ColModeVarsC502
    {
      get
      {
        return _colModeVarsC502;
      }
      set
      {
        // The comparison is by reference: assigning a new collection notifies even if it holds the
        // same items, while adding to or removing from the current collection is reported only by
        // that collection's own CollectionChanged.
        if (value != _colModeVarsC502)
        {
          _colModeVarsC502 = value;
          this.NotifyPropertyChanged("ColModeVarsC502");
        }
      }
    }
  }  // End class ModeVarsC502

  //--------------------
  public class ModeVarsC504 : ModeVars, IModeVarsC504
  //--------------------
  {
    private ObservableCollection<C504> _colModeVarsC504 = new ObservableCollection<C504>();

    public ObservableCollection<C504> ColModeVarsC504
    {
      get
      {
        return _colModeVarsC504;
      }
      set
      {
        if (value != _colModeVarsC504)
        {
          _colModeVarsC504 = value;
          this.NotifyPropertyChanged("ColModeVarsC504");
        }
      }
    }
  }  // End class ModeVarsC504

  //--------------------
  public class ModeVarsC509 : ModeVars, IModeVarsC509
  //--------------------
  {
    private ObservableCollection<C509> _colModeVarsC509 = new ObservableCollection<C509>();

    public ObservableCollection<C509> ColModeVarsC509
    {
      get
      {
        return _colModeVarsC509;
      }
      set
      {
        if (value != _colModeVarsC509)
        {
          _colModeVarsC509 = value;
          this.NotifyPropertyChanged("ColModeVarsC509");
        }
      }
    }
  }  // End class ModeVarsC509

  //--------------------
  public class ModeVarsString : ModeVars, IModeVarsString
  //--------------------
  {
    private ObservableCollection<string> _colModeVarsString = new ObservableCollection<string>();

    public ObservableCollection<string> ColModeVarsString
    {
      get
      {
        return _colModeVarsString;
      }
      set
      {
        // Null is accepted and notified like any other new reference, and readers of
        // ColModeVarsString then get null.
        if (value != _colModeVarsString)
        {
          _colModeVarsString = value;
          this.NotifyPropertyChanged("ColModeVarsString");
        }
      }
    }
  }  // End class ModeVarsString

  //--------------------
  /// <summary>
  /// The project's own controls, read from the project file's Gui section.
  /// </summary>
  public class PjGui : ModeVars
  //--------------------
  {
    private ObservableCollection<GuiControl> _controls = new ObservableCollection<GuiControl>();

    public ObservableCollection<GuiControl> Controls
    {
      get
      {
        return _controls;
      }
      set
      {
        if (value != _controls)
        {
          _controls = value;
          this.NotifyPropertyChanged("Controls");
        }
      }
    }
  }  // End class PjGui
}
