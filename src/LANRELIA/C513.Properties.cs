/*
 * Holds the bindable state of the C513 view model: command objects for window, device and project
 * actions, and properties for PLC command settings, item collections, connection strings, project,
 * licence and language fields, and selected tab indices. Every value property's setter but one
 * compares the incoming value with its backing field and only on a difference stores it and passes
 * the property's own name to the base class's NotifyPropertyChanged. GroupedAppVars notifies even
 * when the value is unchanged. SelectWebBrowser forwards a string to the subscribers of
 * OnSelectWebBrowser, and the static property A hands out one shared instance that is created
 * lazily under a lock.
 */
using Microsoft.Win32;
using ProjectExplorer.PELLAREN;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer.LANRELIA
{
	public partial class C513 : ViewModelBase
	{
		/// <summary>
		/// The CommandWindow, CommandWindowPause, CommandDeviceOff and CommandDeviceReset
		/// properties have public setters, so any caller can replace them. Replacing one raises no
		/// change notification, so a binding already attached to the old object keeps using it.
		/// </summary>
		public CommandWindow Command_Rollo_Button0 { get; set; }

		public CommandWindow Command_Rollo_Button1 { get; set; }

		public CommandWindow Command_Rollo_Button2 { get; set; }

		public CommandWindow Command_Rollo_Button3 { get; set; }

		public CommandWindow Command_Rollo_Button4 { get; set; }

		public CommandWindow Command_Rollo_Button5 { get; set; }

		public CommandWindow PDC572_FensterNachUnten { get; set; }

		public CommandWindow PDC572_FensterNachOben { get; set; }

		public CommandWindow PDC572_FensterStop { get; set; }

		public CommandWindow PDC572_FensterHoming { get; set; }

		public CommandWindow PDC572_1 { get; set; }

		public CommandWindowPause PDC573 { get; set; }

		public CommandWindowPause PDC573_1 { get; set; }

		public CommandDeviceOff PDC581 { get; set; }

		public CommandDeviceReset PDC582 { get; set; }

		public CommandDeviceReset PDC583 { get; set; }

		/// <summary>
		/// The RelayCommand properties have private setters, so only code in C513 itself can assign
		/// them. Like the command properties above, they raise no notification when assigned.
		/// </summary>
		public RelayCommand PDC584 { get; private set; }

		public RelayCommand PDC585 { get; private set; }

		public RelayCommand PDC586 { get; private set; }

		public int PlcCommandIndex
		{
			get
			{
				return this._plcCommandIndex;
			}
			set
			{
				// Value types are compared by value. For example, setting 5 when the field already
				// holds 5 neither stores nor notifies, while setting 6 stores it and raises the
				// notification once.
				if (value != this._plcCommandIndex)
				{
					this._plcCommandIndex = value;
					// The name string must match the property name exactly. A misspelt name would
					// raise a notification that no binding on this property reacts to.
					base.NotifyPropertyChanged("PlcCommandIndex");
				}
			}
		}

		/// <summary>
		/// The short type limits the subindex to -32768..32767. A caller holding an int must cast
		/// it, and an out-of-range int is truncated by that cast before it reaches this setter.
		/// </summary>
		public short PlcCommandSubindex
		{
			get
			{
				return this._plcCommandSubindex;
			}
			set
			{
				if (value != this._plcCommandSubindex)
				{
					this._plcCommandSubindex = value;
					base.NotifyPropertyChanged("PlcCommandSubindex");
				}
			}
		}

		public int P23
		{
			get
			{
				return this._p23;
			}
			set
			{
				if (value != this._p23)
				{
					this._p23 = value;
					base.NotifyPropertyChanged("P23");
				}
			}
		}

		public int PlcCommandTimeout
		{
			get
			{
				return this._plcCommandTimeout;
			}
			set
			{
				if (value != this._plcCommandTimeout)
				{
					this._plcCommandTimeout = value;
					base.NotifyPropertyChanged("PlcCommandTimeout");
				}
			}
		}

		/// <summary>
		/// A reference comparison decides whether to notify. Assigning a different collection
		/// instance notifies even when it holds the same items. Adding or removing items in the
		/// current collection never passes through this setter; those changes are reported by the
		/// collection's own change events.
		/// </summary>
		public ObservableCollection<C502> P25
		{
			get
			{
				return this._p25;
			}
			set
			{
				if (value != this._p25)
				{
					this._p25 = value;
					base.NotifyPropertyChanged("P25");
				}
			}
		}

		public ObservableCollection<Par> CollectionHelpDsaPars
		{
			get
			{
				return this._collectionHelpDsaPars;
			}
			set
			{
				if (value != this._collectionHelpDsaPars)
				{
					this._collectionHelpDsaPars = value;
					base.NotifyPropertyChanged("CollectionHelpDsaPars");
				}
			}
		}

		public int CollectionHelpDsaParsCounter
		{
			get
			{
				return this._collectionHelpDsaParsCounter;
			}
			set
			{
				if (value != this._collectionHelpDsaParsCounter)
				{
					this._collectionHelpDsaParsCounter = value;
					base.NotifyPropertyChanged("CollectionHelpDsaParsCounter");
				}
			}
		}

		/// <summary>
		/// The setter compares collection references, so clearing or refilling the current
		/// collection in place raises no property notification here. Only swapping in a new
		/// collection instance does.
		/// </summary>
		public ObservableCollection<C504> CollectionPlcCommandsToExecute
		{
			get
			{
				return this._collectionPlcCommandsToExecute;
			}
			set
			{
				if (value != this._collectionPlcCommandsToExecute)
				{
					this._collectionPlcCommandsToExecute = value;
					base.NotifyPropertyChanged("CollectionPlcCommandsToExecute");
				}
			}
		}

		public ObservableCollection<C507> P82
		{
			get
			{
				return this._p82;
			}
			set
			{
				if (value != this._p82)
				{
					this._p82 = value;
					base.NotifyPropertyChanged("P82");
				}
			}
		}

		public ObservableCollection<C507> P83
		{
			get
			{
				return this._p83;
			}
			set
			{
				if (value != this._p83)
				{
					this._p83 = value;
					base.NotifyPropertyChanged("P83");
				}
			}
		}

		public ObservableCollection<C506> P61
		{
			get
			{
				return this._p61;
			}
			set
			{
				if (value != this._p61)
				{
					this._p61 = value;
					base.NotifyPropertyChanged("P61");
				}
			}
		}

		/// <summary>
		/// Here the notification sits outside the if, so assigning the view that is already stored
		/// still raises the change notification. Every other setter in this class suppresses that
		/// case.
		/// </summary>
		public ICollectionView GroupedAppVars
		{
			get
			{
				return this._groupedAppVars;
			}
			set
			{
				if (value != this._groupedAppVars)
				{
					this._groupedAppVars = value;
				}
				base.NotifyPropertyChanged("GroupedAppVars");
			}
		}

		/// <summary>
		/// This setter keeps the usual pattern. Reassigning the same view stays silent, unlike
		/// GroupedAppVars just above.
		/// </summary>
		public ICollectionView GroupedDevVars
		{
			get
			{
				return this._groupedDevVars;
			}
			set
			{
				if (value != this._groupedDevVars)
				{
					this._groupedDevVars = value;
					base.NotifyPropertyChanged("GroupedDevVars");
				}
			}
		}

		public ObservableCollection<C506> P62
		{
			get
			{
				return this._p62;
			}
			set
			{
				if (value != this._p62)
				{
					this._p62 = value;
					base.NotifyPropertyChanged("P62");
				}
			}
		}

		public ObservableCollection<C506> P63
		{
			get
			{
				return this._p63;
			}
			set
			{
				if (value != this._p63)
				{
					this._p63 = value;
					base.NotifyPropertyChanged("P63");
				}
			}
		}

		public ObservableCollection<C503> P64
		{
			get
			{
				return this._p64;
			}
			set
			{
				if (value != this._p64)
				{
					this._p64 = value;
					base.NotifyPropertyChanged("P64");
				}
			}
		}

		/// <summary>
		/// For strings, != compares contents rather than references. Assigning a new string equal
		/// to "abc" when the field holds "abc" raises nothing. Going from null to "" or from "" to
		/// null counts as a change and notifies.
		/// </summary>
		public string P70
		{
			get
			{
				return this._p70;
			}
			set
			{
				if (value != this._p70)
				{
					this._p70 = value;
					base.NotifyPropertyChanged("P70");
				}
			}
		}

		public string P71
		{
			get
			{
				return this._p71;
			}
			set
			{
				if (value != this._p71)
				{
					this._p71 = value;
					base.NotifyPropertyChanged("P71");
				}
			}
		}

		public int P73
		{
			get
			{
				return this._p73;
			}
			set
			{
				if (value != this._p73)
				{
					this._p73 = value;
					base.NotifyPropertyChanged("P73");
				}
			}
		}

		public int P73_1
		{
			get
			{
				return this._p73_1;
			}
			set
			{
				if (value != this._p73_1)
				{
					this._p73_1 = value;
					base.NotifyPropertyChanged("P73_1");
				}
			}
		}

		public int P74
		{
			get
			{
				return this._p74;
			}
			set
			{
				if (value != this._p74)
				{
					this._p74 = value;
					base.NotifyPropertyChanged("P74");
				}
			}
		}

		/// <summary>
		/// DateTime.Compare looks only at the tick count and ignores Kind. A Utc value and a Local
		/// value with the same ticks count as equal here, so that assignment neither stores the new
		/// Kind nor notifies.
		/// </summary>
		public DateTime P75
		{
			get
			{
				return this._p75;
			}
			set
			{
				if (DateTime.Compare(value, this._p75) != 0)
				{
					this._p75 = value;
					base.NotifyPropertyChanged("P75");
				}
			}
		}

		public string XmlConnId
		{
			get
			{
				return this._xmlConnId;
			}
			set
			{
				if (value != this._xmlConnId)
				{
					this._xmlConnId = value;
					base.NotifyPropertyChanged("XmlConnId");
				}
			}
		}

		public string XmlConnProv
		{
			get
			{
				return this._xmlConnProv;
			}
			set
			{
				if (value != this._xmlConnProv)
				{
					this._xmlConnProv = value;
					base.NotifyPropertyChanged("XmlConnProv");
				}
			}
		}

		public string XmlConnPort
		{
			get
			{
				return this._xmlConnPort;
			}
			set
			{
				if (value != this._xmlConnPort)
				{
					this._xmlConnPort = value;
					base.NotifyPropertyChanged("XmlConnPort");
				}
			}
		}

		public string XmlConnBaud
		{
			get
			{
				return this._xmlConnBaud;
			}
			set
			{
				if (value != this._xmlConnBaud)
				{
					this._xmlConnBaud = value;
					base.NotifyPropertyChanged("XmlConnBaud");
				}
			}
		}

		public string HtmlToDisplay
		{
			get
			{
				return this._htmlToDisplay;
			}
			set
			{
				if (value != this._htmlToDisplay)
				{
					this._htmlToDisplay = value;
					base.NotifyPropertyChanged("HtmlToDisplay");
				}
			}
		}

		public string SelectedProjectDevVars
		{
			get
			{
				return this._selectedProjectDevVars;
			}
			set
			{
				if (value != this._selectedProjectDevVars)
				{
					this._selectedProjectDevVars = value;
					base.NotifyPropertyChanged("SelectedProjectDevVars");
				}
			}
		}

		public DateTime SelectedProjectDevVarsDate
		{
			get
			{
				return this._selectedProjectDevVarsDate;
			}
			set
			{
				// The same tick-only comparison applies. Swapping in a value that differs only in
				// Kind keeps the old value and raises nothing.
				if (DateTime.Compare(value, this._selectedProjectDevVarsDate) != 0)
				{
					this._selectedProjectDevVarsDate = value;
					base.NotifyPropertyChanged("SelectedProjectDevVarsDate");
				}
			}
		}

		public string SelectedComboBoxDevVars
		{
			get
			{
				return this._selectedComboBoxDevVars;
			}
			set
			{
				if (value != this._selectedComboBoxDevVars)
				{
					this._selectedComboBoxDevVars = value;
					base.NotifyPropertyChanged("SelectedComboBoxDevVars");
				}
			}
		}

		public ObservableCollection<string> CollectionSelectedComboBoxDevVars
		{
			get
			{
				return this._collectionSelectedComboBoxDevVars;
			}
			set
			{
				if (value != this._collectionSelectedComboBoxDevVars)
				{
					this._collectionSelectedComboBoxDevVars = value;
					base.NotifyPropertyChanged("CollectionSelectedComboBoxDevVars");
				}
			}
		}

		public int SelectedIndexDevVars
		{
			get
			{
				return this._selectedIndexDevVars;
			}
			set
			{
				if (value != this._selectedIndexDevVars)
				{
					this._selectedIndexDevVars = value;
					base.NotifyPropertyChanged("SelectedIndexDevVars");
				}
			}
		}

		public bool IsProjectInitialising
		{
			get
			{
				return this._isProjectInitialising;
			}
			set
			{
				if (value != this._isProjectInitialising)
				{
					this._isProjectInitialising = value;
					base.NotifyPropertyChanged("IsProjectInitialising");
				}
			}
		}

		public bool WasProjectChanged
		{
			get
			{
				return this._wasProjectChanged;
			}
			set
			{
				if (value != this._wasProjectChanged)
				{
					this._wasProjectChanged = value;
					base.NotifyPropertyChanged("WasProjectChanged");
				}
			}
		}

		public bool WasDriveChanged
		{
			get
			{
				return this._wasDriveChanged;
			}
			set
			{
				// The old value is copied into a local before the comparison. The outcome matches
				// the direct field comparison used by the other setters.
				bool flag = this._wasDriveChanged;
				if (value != flag)
				{
					this._wasDriveChanged = value;
					base.NotifyPropertyChanged("WasDriveChanged");
				}
			}
		}

		public double AngleVelocityRotate
		{
			get
			{
				return this._angleVelocityRotate;
			}
			set
			{
				// For doubles, NaN != NaN is true. Assigning NaN while the field already holds NaN
				// therefore stores it again and notifies on every assignment.
				if (value != this._angleVelocityRotate)
				{
					this._angleVelocityRotate = value;
					base.NotifyPropertyChanged("AngleVelocityRotate");
				}
			}
		}

		public RelayCommand CallPjNew { get; private set; }

		public RelayCommand CallPjOpen { get; private set; }

		public RelayCommand CallPjSave { get; private set; }

		public RelayCommand CallPjSaveAs { get; private set; }

		public RelayCommand CallPjDelete { get; private set; }

		/// <summary>
		/// The name goes through the same string comparison as the other text properties. Trailing
		/// spaces or a change of case count as a new value and notify.
		/// </summary>
		public string PjNameNew
		{
			get
			{
				return this._pjNameNew;
			}
			set
			{
				if (value != this._pjNameNew)
				{
					this._pjNameNew = value;
					base.NotifyPropertyChanged("PjNameNew");
				}
			}
		}

		public RelayCommand CallPjLoad { get; private set; }

		public RelayCommand CallExportDevVarsToPyFile { get; private set; }

		public RelayCommand CallConvertPyFileToDevVars { get; private set; }

		public RelayCommand CallCheckForProjectUpdate { get; private set; }

		public RelayCommand CallExportMonitorSeriesToTextFile { get; private set; }

		public RelayCommand CallExportMonitorSeriesToImageFile { get; private set; }

		public RelayCommand CallExportMonitorSeriesToChartBinFile { get; private set; }

		public RelayCommand CallExportMonitorSeriesToChartXmlFile { get; private set; }

		public RelayCommand CallLoadMonitorSeriesFromImageFile { get; private set; }

		public RelayCommand CallLoadMonitorSeriesFromChartBinFile { get; private set; }

		public RelayCommand CallLoadMonitorSeriesFromChartXmlFile { get; private set; }

		public RelayCommand CallCopyMonitorSeriesToClipbord { get; private set; }

		/// <summary>
		/// This hardware identifier is only stored and announced here. Nothing in this class reads
		/// or checks it.
		/// </summary>
		public string LicenceHardwareID
		{
			get
			{
				return this._licenceHardwareID;
			}
			set
			{
				if (value != this._licenceHardwareID)
				{
					this._licenceHardwareID = value;
					base.NotifyPropertyChanged("LicenceHardwareID");
				}
			}
		}

		public RelayCommand CallLicenceRequest { get; private set; }

		public string ActualLanguage
		{
			get
			{
				return this._actualLanguage;
			}
			set
			{
				if (value != this._actualLanguage)
				{
					this._actualLanguage = value;
					base.NotifyPropertyChanged("ActualLanguage");
				}
			}
		}

		public bool IsMpuInfoAddressFromProgMode
		{
			get
			{
				return this._isMpuInfoAddressFromProgMode;
			}
			set
			{
				// The old flag is read into a local first, as in WasDriveChanged. The comparison
				// result is the same as reading the field directly.
				bool flag = this._isMpuInfoAddressFromProgMode;
				if (value != flag)
				{
					this._isMpuInfoAddressFromProgMode = value;
					base.NotifyPropertyChanged("IsMpuInfoAddressFromProgMode");
				}
			}
		}

		public bool MustReadActualInfoProgMode
		{
			get
			{
				return this._mustReadActualInfoProgMode;
			}
			set
			{
				bool flag = this._mustReadActualInfoProgMode;
				if (value != flag)
				{
					this._mustReadActualInfoProgMode = value;
					base.NotifyPropertyChanged("MustReadActualInfoProgMode");
				}
			}
		}

		public int SelIndexTabControlActualValues
		{
			get
			{
				return this._selIndexTabControlActualValues;
			}
			set
			{
				if (value != this._selIndexTabControlActualValues)
				{
					this._selIndexTabControlActualValues = value;
					base.NotifyPropertyChanged("SelIndexTabControlActualValues");
				}
			}
		}

		public int SelIndexTabControlMode
		{
			get
			{
				return this._selIndexTabControlMode;
			}
			set
			{
				if (value != this._selIndexTabControlMode)
				{
					this._selIndexTabControlMode = value;
					base.NotifyPropertyChanged("SelIndexTabControlMode");
				}
			}
		}

		/// <summary>
		/// Called by CallSetLastSavedTab: selects the mode tab with the given index.
		/// </summary>
		public void SetLastSavedTab(int index)
		{
			// Assigning through the property rather than the field means the tab-change
			// notification fires only when the index actually differs. No range check is made, so
			// an index beyond the tab count is stored and passed on unchanged.
			SelIndexTabControlMode = index;
		}

		public int SelIndexTabControlMonitor
		{
			get
			{
				return this._selIndexTabControlMonitor;
			}
			set
			{
				if (value != this._selIndexTabControlMonitor)
				{
					this._selIndexTabControlMonitor = value;
					base.NotifyPropertyChanged("SelIndexTabControlMonitor");
				}
			}
		}

		public int SelIndexTabControlHelp
		{
			get
			{
				return this._selIndexTabControlHelp;
			}
			set
			{
				if (value != this._selIndexTabControlHelp)
				{
					this._selIndexTabControlHelp = value;
					base.NotifyPropertyChanged("SelIndexTabControlHelp");
				}
			}
		}

		/// <summary>
		/// Only code inside C513 can raise this event, and in this class that happens only through
		/// SelectWebBrowser.
		/// </summary>
		public event DelegateSelectWebBrowser OnSelectWebBrowser;

		public void SelectWebBrowser(string s)
		{
			// With no subscribers the event field is null, and the string is silently dropped
			// without an exception.
			if (this.OnSelectWebBrowser != null)
			{
				// Every attached handler runs synchronously on the calling thread in subscription
				// order. An exception thrown by one handler stops the remaining handlers and
				// propagates to the caller.
				this.OnSelectWebBrowser(s);
			}
		}

		/// <summary>
		/// Singleton accessor. Creation and return happen under a lock on _singletonStatic, so concurrent first
		/// calls from different threads get one shared instance. Every read takes the lock,
		/// including reads made after the instance already exists.
		/// </summary>
		public static C513 A
		{
			get
			{
				lock (C513._singletonStatic)
				{
					if (C513._singletonObj == null)
					{
						// The constructor runs while the lock is held. Other threads reading A
						// block until construction finishes and then receive this same object.
						C513._singletonObj = new C513();
					}
					return C513._singletonObj;
				}
			}
		}
	}
}
