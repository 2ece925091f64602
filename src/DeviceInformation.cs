/*
 * A bindable snapshot of one device's register values, built on ViewModelBase. Every property
 * follows one pattern: the setter compares the new value with its backing field and calls
 * NotifyPropertyChanged with the property's own name only when they differ. Assigning an equal
 * value is silent. The constructor fills every property through these setters instead of writing
 * fields, so each argument that differs from a field's starting value also goes through
 * NotifyPropertyChanged.
 */
using ProjectExplorer.LANRELIA;
using System.Runtime.CompilerServices;


namespace ProjectExplorer
{
	/// <summary>
	/// Model Class abstraction for holding RegisterStatus status information.
	/// </summary>
	public class DeviceInformation : ViewModelBase
	{
		/// <summary>
		/// Integer fields start at zero, so setting a property to 0 on a fresh instance raises no
		/// notification, while 7 raises one.
		/// </summary>
		int _registerStatus;
		int _registerError;
		int _registerAnalogInput0;
		int _registerAnalogInput1;
		int _registerDigitalInputs;
		int _registerDigitalOutputs;
		int _position;
		int _velocity;
		int _deviceInformationCurrent;
		int _electronicVoltage;
		int _powerVoltage;
		int _posWindowError;
		int _powerEnabled;
		int _temperature;
		int _deviceMode;
		//neu 29.01.2016 start
		int _hallStatus;
		int _encoderStatus;
		int _mpuError;
		int _mpuStatus;
		/// <summary>
		/// This field is public, unlike the others. Writing it directly changes the value without a
		/// notification; only the MpuPrgCount setter raises one.
		/// </summary>
		public int _mpuPrgCount;
		//neu 29.01.2016 stop
		string _errorName = "Ok";

		public int RegisterStatus
		{
			get { return _registerStatus; }
			// The string passed to NotifyPropertyChanged must match the property name exactly, or
			// bindings on that name never see the change. Renaming a property therefore means
			// renaming this literal as well.
			set { if (value != _registerStatus) { _registerStatus = value; NotifyPropertyChanged("RegisterStatus"); } }
		}
		public int RegisterError
		{
			get { return _registerError; }
			set { if (value != _registerError) { _registerError = value; NotifyPropertyChanged("RegisterError"); } }
		}
		public string ErrorName
		{
			get { return _errorName; }
			// String != compares contents, so assigning a new string equal to "Ok" is silent.
			// Assigning null differs from "Ok" and notifies.
			set { if (value != _errorName) { _errorName = value; NotifyPropertyChanged("ErrorName"); } }
		}
		public int RegisterAnalogInput0
		{
			get { return _registerAnalogInput0; }
			set { if (value != _registerAnalogInput0) { _registerAnalogInput0 = value; NotifyPropertyChanged("RegisterAnalogInput0"); } }
		}
		public int RegisterAnalogInput1
		{
			get { return _registerAnalogInput1; }
			set { if (value != _registerAnalogInput1) { _registerAnalogInput1 = value; NotifyPropertyChanged("RegisterAnalogInput1"); } }
		}
		public int RegisterDigitalInputs
		{
			get { return _registerDigitalInputs; }
			set { if (value != _registerDigitalInputs) { _registerDigitalInputs = value; NotifyPropertyChanged("RegisterDigitalInputs"); } }
		}
		public int RegisterDigitalOutputs
		{
			get { return _registerDigitalOutputs; }
			set { if (value != _registerDigitalOutputs) { _registerDigitalOutputs = value; NotifyPropertyChanged("RegisterDigitalOutputs"); } }
		}
		public int Position
		{
			get { return _position; }
			set { if (value != _position) { _position = value; NotifyPropertyChanged("Position"); } }
		}
		public int Velocity
		{
			get { return _velocity; }
			set { if (value != _velocity) { _velocity = value; NotifyPropertyChanged("Velocity"); } }
		}
		/// <summary>
		/// This property is filled from the constructor argument named current.
		/// </summary>
		public int DeviceInformationCurrent
		{
			get { return _deviceInformationCurrent; }
			set { if (value != _deviceInformationCurrent) { _deviceInformationCurrent = value; NotifyPropertyChanged("DeviceInformationCurrent"); } }
		}
		public int ElectronicVoltage
		{
			get { return _electronicVoltage; }
			set { if (value != _electronicVoltage) { _electronicVoltage = value; NotifyPropertyChanged("ElectronicVoltage"); } }
		}
		public int PowerVoltage
		{
			get { return _powerVoltage; }
			set { if (value != _powerVoltage) { _powerVoltage = value; NotifyPropertyChanged("PowerVoltage"); } }
		}
		public int PosWindowError
		{
			get { return _posWindowError; }
			set { if (value != _posWindowError) { _posWindowError = value; NotifyPropertyChanged("PosWindowError"); } }
		}
		public int PowerEnabled
		{
			get { return _powerEnabled; }
			set { if (value != _powerEnabled) { _powerEnabled = value; NotifyPropertyChanged("PowerEnabled"); } }
		}
		public int Temperature
		{
			get { return _temperature; }
			set { if (value != _temperature) { _temperature = value; NotifyPropertyChanged("Temperature"); } }
		}
		public int DeviceMode
		{
			get { return _deviceMode; }
			set { if (value != _deviceMode) { _deviceMode = value; NotifyPropertyChanged("DeviceMode"); } }
		}

		//neu 29.01.2016 start
		public int HallStatus
		{
			get { return _hallStatus; }
			set { if (value != _hallStatus) { _hallStatus = value; NotifyPropertyChanged("HallStatus"); } }
		}
		public int EncoderStatus
		{
			get { return _encoderStatus; }
			set { if (value != _encoderStatus) { _encoderStatus = value; NotifyPropertyChanged("EncoderStatus"); } }
		}
		public int MpuError
		{
			get { return _mpuError; }
			set { if (value != _mpuError) { _mpuError = value; NotifyPropertyChanged("MpuError"); } }
		}
		public int MpuStatus
		{
			get { return _mpuStatus; }
			set { if (value != _mpuStatus) { _mpuStatus = value; NotifyPropertyChanged("MpuStatus"); } }
		}
		public int MpuPrgCount
		{
			get { return _mpuPrgCount; }
			// Like the other setters, this compares against the public field, so a value already
			// written directly to the field will not notify again.
			set { if (value != _mpuPrgCount) { _mpuPrgCount = value; NotifyPropertyChanged("MpuPrgCount"); } }
		}
		//neu 29.01.2016 stop

		public DeviceInformation(int registerStatus, int registerError, string errorName, int registerAnalogInput0, int registerAnalogInput1, int registerDigitalInputs, int registerDigitalOutputs, int position, int velocity, int current, int electronicVoltage, int powerVoltage, int posWindowError, int powerEnabled, int temperature, int deviceMode, int hallStatus, int encoderStatus, int mpuError, int mpuStatus, int mpuPrgCount)
		{
			// Each assignment goes through its setter. ErrorName starts as "Ok", so passing "Ok"
			// raises nothing for it, and a registerStatus of 5 raises RegisterStatus once.
			RegisterStatus = registerStatus;
			RegisterError = registerError;
			ErrorName = errorName;
			RegisterAnalogInput0 = registerAnalogInput0;
			RegisterAnalogInput1 = registerAnalogInput1;
			RegisterDigitalInputs = registerDigitalInputs;
			RegisterDigitalOutputs = registerDigitalOutputs;
			Position = position;
			Velocity = velocity;
			// Name mismatch: the argument current lands in DeviceInformationCurrent.
			DeviceInformationCurrent = current;
			ElectronicVoltage = electronicVoltage;
			PowerVoltage = powerVoltage;
			PosWindowError = posWindowError;
			PowerEnabled = powerEnabled;
			Temperature = temperature;
			DeviceMode = deviceMode;
			HallStatus = hallStatus;
			EncoderStatus = encoderStatus;
			MpuError = mpuError;
			MpuStatus = mpuStatus;
			MpuPrgCount = mpuPrgCount;
		}
	}
}
