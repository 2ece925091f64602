namespace ProjectExplorer.LANRELIA
{
    using System.Drawing;

    /// <summary>
    /// The device class.
    /// </summary>
    public class Device : ViewModelBase
    {
        #region Properties

        private int _deviceNodeId;

        private bool _isDeviceActive;

        private bool _isDeviceScanned;

        private int _deviceNumberAnalogInput;

        private int _deviceNumberDigitalInputs;

        private int _deviceNumberDigitalOutputs;

        private Image _deviceImage;

        private DeviceInformation _deviceDeviceInformation;

        private bool _isDeviceConnected;

        private bool _isDeviceEnabled;

        /// <summary>
        /// Gets or sets the device node id.
        /// </summary>
        public int DeviceNodeId
        {
            get
            {
                return this._deviceNodeId;
            }

            set
            {
                // The check makes repeated assignments of the same number silent. Two-way bindings
                // writing back an unchanged value therefore cause no refresh loop.
                if (value != this._deviceNodeId)
                {
                    this._deviceNodeId = value;
                    // The string passed must match the property name exactly, or bound views will
                    // not refresh. Renaming a property without updating its string breaks its
                    // binding silently.
                    this.NotifyPropertyChanged("DeviceNodeId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this._deviceName;
            }

            set
            {
                // The comparison uses string value equality, so assigning equal text from a
                // different instance raises no notification. Null and "" count as different: this
                // field starts as "", so assigning null stores null and announces the change.
                if (value != this._deviceName)
                {
                    this._deviceName = value;
                    this.NotifyPropertyChanged("DeviceName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device description.
        /// </summary>
        public string DeviceDescription
        {
            get
            {
                return this._deviceDescription;
            }

            set
            {
                if (value != this._deviceDescription)
                {
                    this._deviceDescription = value;
                    this.NotifyPropertyChanged("DeviceDescription");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is device active.
        /// </summary>
        public bool IsDeviceActive
        {
            get
            {
                return this._isDeviceActive;
            }

            set
            {
                // Only a real flip of the flag raises a notification, so setting true on an
                // already active device announces nothing.
                if (value != this._isDeviceActive)
                {
                    this._isDeviceActive = value;
                    this.NotifyPropertyChanged("IsDeviceActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is device scanned.
        /// </summary>
        public bool IsDeviceScanned
        {
            get
            {
                return this._isDeviceScanned;
            }

            set
            {
                if (value != this._isDeviceScanned)
                {
                    this._isDeviceScanned = value;
                    this.NotifyPropertyChanged("IsDeviceScanned");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device hw version.
        /// </summary>
        public string DeviceHwVersion
        {
            get
            {
                return this._deviceHwVersion;
            }

            set
            {
                if (value != this._deviceHwVersion)
                {
                    this._deviceHwVersion = value;
                    this.NotifyPropertyChanged("DeviceHwVersion");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device dsa version.
        /// </summary>
        public string DeviceDsaVersion
        {
            get
            {
                return this._deviceDsaVersion;
            }

            set
            {
                if (value != this._deviceDsaVersion)
                {
                    this._deviceDsaVersion = value;
                    this.NotifyPropertyChanged("DeviceDsaVersion");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device can version.
        /// </summary>
        public string DeviceCanVersion
        {
            get
            {
                return this._deviceCanVersion;
            }

            set
            {
                if (value != this._deviceCanVersion)
                {
                    this._deviceCanVersion = value;
                    this.NotifyPropertyChanged("DeviceCanVersion");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device special information.
        /// </summary>
        public string DeviceSpecialInfo
        {
            get
            {
                return this._deviceSpecialInfo;
            }

            set
            {
                if (value != this._deviceSpecialInfo)
                {
                    this._deviceSpecialInfo = value;
                    this.NotifyPropertyChanged("DeviceSpecialInfo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device number analog input.
        /// </summary>
        public int DeviceNumberAnalogInput
        {
            get
            {
                return this._deviceNumberAnalogInput;
            }

            set
            {
                // Counts are taken as plain ints with no lower or upper bound. A negative or zero
                // count is stored and announced like any other value.
                if (value != this._deviceNumberAnalogInput)
                {
                    this._deviceNumberAnalogInput = value;
                    this.NotifyPropertyChanged("DeviceNumberAnalogInput");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device number of digital inputs.
        /// </summary>
        public int DeviceNumberDigitalInputs
        {
            get
            {
                return this._deviceNumberDigitalInputs;
            }

            set
            {
                if (value != this._deviceNumberDigitalInputs)
                {
                    this._deviceNumberDigitalInputs = value;
                    this.NotifyPropertyChanged("DeviceNumberDigitalInputs");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device number digital outputs.
        /// </summary>
        public int DeviceNumberDigitalOutputs
        {
            get
            {
                return this._deviceNumberDigitalOutputs;
            }

            set
            {
                if (value != this._deviceNumberDigitalOutputs)
                {
                    this._deviceNumberDigitalOutputs = value;
                    this.NotifyPropertyChanged("DeviceNumberDigitalOutputs");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device image.
        /// </summary>
        public Image DeviceImage
        {
            get
            {
                return this._deviceImage;
            }

            set
            {
                // System.Drawing.Image does not overload the equality operators, so this compares
                // references. A different Image object with identical pixels still counts as a
                // change and is announced. Changing the picture inside the same object is not
                // detected here.
                if (value != this._deviceImage)
                {
                    // Null is accepted here too, and the field starts as null when the constructor
                    // gets no image.
                    this._deviceImage = value;
                    this.NotifyPropertyChanged("DeviceImage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the device device information.
        /// </summary>
        public DeviceInformation DeviceDeviceInformation
        {
            get
            {
                return this._deviceDeviceInformation;
            }

            set
            {
                // Whether this is a reference or value comparison depends on DeviceInformation.
                // Edits made inside the object already held here do not pass through this setter
                // and raise no notification for this property.
                if (value != this._deviceDeviceInformation)
                {
                    // Assigning null is allowed and raises a notification if a value was held
                    // before. Views reading this property must cope with null.
                    this._deviceDeviceInformation = value;
                    this.NotifyPropertyChanged("DeviceDeviceInformation");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is device connected.
        /// </summary>
        public bool IsDeviceConnected
        {
            get
            {
                return this._isDeviceConnected;
            }

            set
            {
                // The connected flag has its own field and is not tied to the active or enabled
                // flags by anything in this class. Each is raised only for its own change.
                if (value != this._isDeviceConnected)
                {
                    this._isDeviceConnected = value;
                    this.NotifyPropertyChanged("IsDeviceConnected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is device enabled.
        /// </summary>
        public bool IsDeviceEnabled
        {
            get
            {
                return this._isDeviceEnabled;
            }

            set
            {
                // As with the other flags, listeners hear about this only when the stored value
                // actually changes.
                if (value != this._isDeviceEnabled)
                {
                    this._isDeviceEnabled = value;
                    this.NotifyPropertyChanged("IsDeviceEnabled");
                }
            }
        }

        private string _deviceName = "";

        private string _deviceDescription = "";

        private string _deviceHwVersion = "";

        private string _deviceDsaVersion = "";

        private string _deviceCanVersion = "";

        private string _deviceSpecialInfo = "";

        #endregion

        /// <summary>
        /// To initialize a new instance.
        /// </summary>
        /// <param name="nodeId">
        /// The node id.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <param name="isActive">
        /// The is active.
        /// </param>
        /// <param name="isScanned">
        /// The is scanned.
        /// </param>
        /// <param name="hwVersion">
        /// The hw version.
        /// </param>
        /// <param name="dsaVersion">
        /// The dsa version.
        /// </param>
        /// <param name="canVersion">
        /// The can version.
        /// </param>
        /// <param name="specialInfo">
        /// The special info.
        /// </param>
        /// <param name="numberOfAnalogInputs">
        /// The number of analog inputs.
        /// </param>
        /// <param name="numberOfDigitalInputs">
        /// The number of digital inputs.
        /// </param>
        /// <param name="numberOfDigitalOutputs">
        /// The number of digital outputs.
        /// </param>
        /// <param name="deviceImage">
        /// The device image.
        /// </param>
        /// <param name="deviceInfo">
        /// The device info.
        /// </param>
        /// <param name="deviceConnected">
        /// The device Connected.
        /// </param>
        /// <param name="deviceEnabled">
        /// The device Enabled.
        /// </param>
        public Device(int nodeId, string name, string description, bool isActive, bool isScanned, string hwVersion,string dsaVersion, string canVersion, string specialInfo, int numberOfAnalogInputs, int numberOfDigitalInputs, int numberOfDigitalOutputs, Image deviceImage, DeviceInformation deviceInfo,bool deviceConnected, bool deviceEnabled)
        {
            // Each assignment goes through the property setter rather than the field, so the same
            // change check and notification apply during construction. A value equal to the
            // field's starting value raises nothing: 0, false, "" for the six string fields, and
            // null for the image and information. Nothing here checks the arguments, so negative
            // counts and null strings are stored as given.
            this.DeviceNodeId = nodeId;
            this.DeviceName = name;
            this.DeviceDescription = description;
            this.IsDeviceActive = isActive;
            this.IsDeviceScanned = isScanned;
            this.DeviceHwVersion = hwVersion;
            this.DeviceDsaVersion = dsaVersion;
            this.DeviceCanVersion = canVersion;
            this.DeviceSpecialInfo = specialInfo;
            this.DeviceNumberAnalogInput = numberOfAnalogInputs;
            this.DeviceNumberDigitalInputs = numberOfDigitalInputs;
            this.DeviceNumberDigitalOutputs = numberOfDigitalOutputs;
            // The constructor stores the caller's image object itself rather than a copy. Later
            // changes or disposal of that image by the caller affect this device's picture.
            this.DeviceImage = deviceImage;
            this.DeviceDeviceInformation = deviceInfo;
            this.IsDeviceConnected = deviceConnected;
            this.IsDeviceEnabled = deviceEnabled;
        }
    }
}
