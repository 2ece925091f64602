using ProjectExplorer.LANRELIA;
using System.Runtime.CompilerServices;


namespace ProjectExplorer
{
	/// <summary>
	/// Model Class abstraction for holding RegisterStatus status information.
	/// </summary>
	public class DeviceInformation : ViewModelBase
	{
		int _i01;
		int _i02;
		int _i03;
		int _i03_1;
		int _i04;
		int _i05;
		int _i06;
		int _i07;
		int _i08;
		int _i09;
		int _i10;
		int _i11;
		int _i12;
		int _i13;
		int _i14;
		//neu 29.01.2016 start
		int _hallStatus;
		int _encoderStatus;
		int _mpuError;
		int _mpuStatus;
		/// <summary>
		/// This field is public, so writing it directly bypasses MpuPrgCount and sends no change
		/// notification.
		/// </summary>
		public int _mpuPrgCount;
		//neu 29.01.2016 stop
		string _i02_1 = "Ok";

		public int RegisterStatus
		{
			get { return _i01; }
			set { if (value != _i01) { _i01 = value; NotifyPropertyChanged("RegisterStatus"); } }
		}
		public int RegisterError
		{
			get { return _i02; }
			set { if (value != _i02) { _i02 = value; NotifyPropertyChanged("RegisterError"); } }
		}
		public string ErrorName
		{
			get { return _i02_1; }
			set { if (value != _i02_1) { _i02_1 = value; NotifyPropertyChanged("ErrorName"); } }
		}
		public int RegisterAnalogInput0
		{
			get { return _i03; }
			set { if (value != _i03) { _i03 = value; NotifyPropertyChanged("RegisterAnalogInput0"); } }
		}
		public int RegisterAnalogInput1
		{
			get { return _i03_1; }
			set { if (value != _i03_1) { _i03_1 = value; NotifyPropertyChanged("RegisterAnalogInput1"); } }
		}
		public int RegisterDigitalInputs
		{
			get { return _i04; }
			set { if (value != _i04) { _i04 = value; NotifyPropertyChanged("RegisterDigitalInputs"); } }
		}
		public int RegisterDigitalOutputs
		{
			get { return _i05; }
			set { if (value != _i05) { _i05 = value; NotifyPropertyChanged("RegisterDigitalOutputs"); } }
		}
		public int Position
		{
			get { return _i06; }
			set { if (value != _i06) { _i06 = value; NotifyPropertyChanged("Position"); } }
		}
		public int Velocity
		{
			get { return _i07; }
			set { if (value != _i07) { _i07 = value; NotifyPropertyChanged("Velocity"); } }
		}
		public int DeviceInformationCurrent
		{
			get { return _i08; }
			set { if (value != _i08) { _i08 = value; NotifyPropertyChanged("DeviceInformationCurrent"); } }
		}
		public int ElectronicVoltage
		{
			get { return _i09; }
			set { if (value != _i09) { _i09 = value; NotifyPropertyChanged("ElectronicVoltage"); } }
		}
		public int PowerVoltage
		{
			get { return _i10; }
			set { if (value != _i10) { _i10 = value; NotifyPropertyChanged("PowerVoltage"); } }
		}
		public int PosWindowError
		{
			get { return _i11; }
			set { if (value != _i11) { _i11 = value; NotifyPropertyChanged("PosWindowError"); } }
		}
		public int PowerEnabled
		{
			get { return _i12; }
			set { if (value != _i12) { _i12 = value; NotifyPropertyChanged("PowerEnabled"); } }
		}
		public int Temperature
		{
			get { return _i13; }
			set { if (value != _i13) { _i13 = value; NotifyPropertyChanged("Temperature"); } }
		}
		public int DeviceMode
		{
			get { return _i14; }
			set { if (value != _i14) { _i14 = value; NotifyPropertyChanged("DeviceMode"); } }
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
			set { if (value != _mpuPrgCount) { _mpuPrgCount = value; NotifyPropertyChanged("MpuPrgCount"); } }
		}
		//neu 29.01.2016 stop

		public DeviceInformation(int registerStatus, int registerError, string errorName, int registerAnalogInput0, int registerAnalogInput1, int registerDigitalInputs, int registerDigitalOutputs, int position, int velocity, int current, int electronicVoltage, int powerVoltage, int posWindowError, int powerEnabled, int temperature, int deviceMode, int hallStatus, int encoderStatus, int mpuError, int mpuStatus, int mpuPrgCount)
		{
			RegisterStatus = registerStatus;
			RegisterError = registerError;
			// Unlike the int properties, ErrorName can be set to null, replacing the "Ok" default.
			ErrorName = errorName;
			RegisterAnalogInput0 = registerAnalogInput0;
			RegisterAnalogInput1 = registerAnalogInput1;
			RegisterDigitalInputs = registerDigitalInputs;
			RegisterDigitalOutputs = registerDigitalOutputs;
			Position = position;
			Velocity = velocity;
			// The current parameter maps to DeviceInformationCurrent, not to a property named
			// Current.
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
