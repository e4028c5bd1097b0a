/*
 * Finds a GPS device, feeds its data through a GeoFramework NMEA interpreter, and republishes
 * speed, altitude, position and satellite count as plain properties with change events. The
 * constructor subscribes to the static Devices detection events and the interpreter events, then
 * starts detection. Detection handlers keep the best candidate device, and on completion that
 * device is opened and handed to the interpreter. From then on, interpreter events update the
 * properties and raise this class's events. Each step is also written to draveDorGpsLogger.
 */
using System;
using GeoFramework.Gps.IO;
using GeoFramework;
using GeoFramework.Gps.Nmea;
using draveDor.Classes;

namespace draveDor.GPS
{
    public class draveDorGpsProvider
    {
        /// <summary>
        /// Shared instance; it is set by the constructor rather than by the Instance getter.
        /// </summary>
        private static draveDorGpsProvider instance;
        /// <summary>
        /// Becomes true once the Instance getter has built a provider, so later reads return the
        /// stored instance.
        /// </summary>
        private static bool isInstanciated = false;

        public static draveDorGpsProvider Instance
        {
            get
            {
                // On the first read, a provider is constructed; its constructor stores itself
                // through the private setter.
                if (!isInstanciated)
                {
                    // The result is discarded because the constructor has already assigned
                    // Instance = this.
                    new draveDorGpsProvider();
                    isInstanciated = true;
                }
                return draveDorGpsProvider.instance;
            }
            private set
            {
                draveDorGpsProvider.instance = value;
            }
        }
        /// <summary>
        /// Holds the last valid value reported by the interpreter, or the type default until one
        /// arrives.
        /// </summary>
        public double Speed { get; private set; }
        public double Altitude { get; private set; }
        public draveDorLocationPoint Position { get; private set; }
        public int NumberOfSatellites { get; private set; }

        /// <summary>
        /// Each event starts with an empty delegate, so the handlers below can raise it without a
        /// null check.
        /// </summary>
        public event EventHandler PositionChanged = delegate { };
        public event EventHandler SpeedChanged = delegate { };
        public event EventHandler AltitudeChanged = delegate { };
        public event EventHandler NumberOfSatellitesChanged = delegate { };

        /// <summary>
        /// Receives the selected device in Devices_DeviceDetectionCompleted, and only from then
        /// does it raise position, speed, altitude and satellite events.
        /// </summary>
        private NmeaInterpreter interpreter = new NmeaInterpreter();
        
        /// <summary>
        /// Any construction, not only the one done by Instance, replaces the shared instance and
        /// starts a new detection.
        /// </summary>
        public draveDorGpsProvider()
        {
            Instance = this;

            draveDorGpsLogger.Instance.Text = "Initializing Events...\r\n";
            // Detection continues past the first device found, so Devices_DeviceDetected can
            // compare several candidates.
            Devices.IsOnlyFirstDeviceDetected = false;
            this.InitializeEvents();

            // Called after InitializeEvents so the detection events reach the handlers attached
            // there.
            Devices.BeginDetection();
        }

        private void InitializeEvents()
        {
            Devices.DeviceDetectionStarted += new EventHandler(Devices_DeviceDetectionStarted);
            Devices.DeviceDetectionCompleted += new EventHandler(Devices_DeviceDetectionCompleted);
            Devices.DeviceDetected += new EventHandler<DeviceEventArgs>(Devices_DeviceDetected);
            Devices.DeviceDiscovered += new EventHandler<DeviceEventArgs>(Devices_DeviceDiscovered);
            Devices.DeviceDetectionAttempted += new EventHandler<DeviceEventArgs>(Devices_DeviceDetectionAttempted);
            Devices.DeviceDetectionAttemptFailed += new EventHandler<DeviceDetectionExceptionEventArgs>(Devices_DeviceDetectionAttemptFailed);

            this.interpreter.FixAcquired += new EventHandler(Interpreter_FixAcquired);
            this.interpreter.FixLost += new EventHandler(Interpreter_FixLost);
            this.interpreter.PositionChanged += new EventHandler<PositionEventArgs>(Interpreter_PositionChanged);
            this.interpreter.SpeedChanged += new EventHandler<SpeedEventArgs>(Interpreter_SpeedChanged);
            this.interpreter.AltitudeChanged += new EventHandler<DistanceEventArgs>(Interpreter_AltitudeChanged);
            this.interpreter.SatellitesChanged += new EventHandler<GeoFramework.Gps.SatelliteListEventArgs>(Interpreter_SatellitesChanged);
        }

        /// <summary>
        /// Speed and SpeedChanged change only for values that are not empty, infinite or invalid.
        /// </summary>
        private void Interpreter_SpeedChanged(object p_oSender, GeoFramework.SpeedEventArgs p_oEventArgs)
        {
            if (!p_oEventArgs.Speed.IsEmpty && !p_oEventArgs.Speed.IsInfinity && !p_oEventArgs.Speed.IsInvalid)
            {
                this.Speed = p_oEventArgs.Speed.Value;
                draveDorGpsLogger.Instance.Text = "New speed: " + p_oEventArgs.Speed.Value.ToString() + " Km/h\r\n";
                this.SpeedChanged(this, new EventArgs());
            }
        }

        private void Interpreter_SatellitesChanged(object p_oSender, GeoFramework.Gps.SatelliteListEventArgs p_oEventArgs)
        {
            // The count is rebuilt from zero on each update. For example, with three satellites
            // where two are both active and fixed, the count becomes 2, and no event fires if it
            // was already 2.
            int previousNumberOfSatellites = this.NumberOfSatellites;
            this.NumberOfSatellites = 0;
            foreach (GeoFramework.Gps.Satellite satellite in p_oEventArgs.Satellites)
            {
                if (satellite.IsActive && satellite.IsFixed)
                {
                    this.NumberOfSatellites += 1;
                }
            }
            if (previousNumberOfSatellites != this.NumberOfSatellites)
            {
                draveDorGpsLogger.Instance.Text = "New number of satellites: " + this.NumberOfSatellites + "\r\n";
                this.NumberOfSatellitesChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Converts the interpreter's position to decimal degrees and also refreshes Altitude from
        /// the interpreter's current altitude in meters.
        /// </summary>
        private void Interpreter_PositionChanged(object p_oSender, GeoFramework.PositionEventArgs p_oEventArgs)
        {
            if (!p_oEventArgs.Position.IsEmpty && !p_oEventArgs.Position.IsInvalid)
            {
                this.Position = new draveDorLocationPoint(p_oEventArgs.Position.Latitude.DecimalDegrees, p_oEventArgs.Position.Longitude.DecimalDegrees);
                draveDorGpsLogger.Instance.Text = "New position: " + p_oEventArgs.Position.Latitude.DecimalDegrees.ToString() + " ; " + p_oEventArgs.Position.Longitude.DecimalDegrees.ToString() + "\r\n";
                // AltitudeChanged fires here only when the meter value differs from the stored
                // one.
                if (this.Altitude != this.interpreter.Altitude.ToMeters().Value)
                {
                    this.Altitude = this.interpreter.Altitude.ToMeters().Value;
                    draveDorGpsLogger.Instance.Text = "New altitude: " + this.interpreter.Altitude.ToMeters().Value.ToString() + " m\r\n";
                    this.AltitudeChanged(this, new EventArgs());
                }
            }
            // Raised on every interpreter position update, including ones whose position failed
            // the checks above and left Position unchanged.
            this.PositionChanged(this, new EventArgs());
        }

        /// <summary>
        /// The stored value is updated only for usable distances, but the log line and
        /// AltitudeChanged run for every update.
        /// </summary>
        private void Interpreter_AltitudeChanged(object p_oSender, GeoFramework.DistanceEventArgs p_oEventArgs)
        {
            if (!p_oEventArgs.Distance.IsEmpty && !p_oEventArgs.Distance.IsInfinity && !p_oEventArgs.Distance.IsInvalid)
            {
                this.Altitude = p_oEventArgs.Distance.ToMeters().Value;
            }
            draveDorGpsLogger.Instance.Text = "New altitude: " + p_oEventArgs.Distance.ToMeters().Value.ToString() + " m\r\n";
            this.AltitudeChanged(this, new EventArgs());
        }

        /// <summary>
        /// Fix changes are only logged and do not change any property.
        /// </summary>
        private void Interpreter_FixLost(object p_oSender, EventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "Fix has been lost\r\n";
        }

        private void Interpreter_FixAcquired(object p_oSender, EventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "Fix is acquired\r\n";
        }

        private void Devices_DeviceDetectionAttemptFailed(object p_oSender, DeviceDetectionExceptionEventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "Device " + p_oEventArgs.Device.Name + " detection attempt failed\r\n";
        }

        private void Devices_DeviceDetectionAttempted(object p_oSender, DeviceEventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "Device " + p_oEventArgs.Device.Name + " detection attempt started\r\n";
        }

        private void Devices_DeviceDiscovered(object p_oSender, DeviceEventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "Device " + p_oEventArgs.Device.Name + " has been discovered\r\n";
        }

        /// <summary>
        /// Best candidate so far; it stays null until a device is detected and is used when
        /// detection completes.
        /// </summary>
        private GeoFramework.Gps.IO.Device device;
        /// <summary>
        /// A new device replaces the current one when its reliability value is higher, it is a GPS
        /// device, and its reliability is not empty. If there is no current device, or the current
        /// device's reliability is empty, the new device is taken without those checks.
        /// </summary>
        private void Devices_DeviceDetected(object p_oSender, DeviceEventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "Device " + p_oEventArgs.Device.Name + " has been detected\r\n";

            if (this.device != null && !this.device.Reliability.IsEmpty)
            {
                if (this.device.Reliability.Value < p_oEventArgs.Device.Reliability.Value && p_oEventArgs.Device.IsGpsDevice && !p_oEventArgs.Device.Reliability.IsEmpty)
                {
                    this.device = p_oEventArgs.Device;
                    draveDorGpsLogger.Instance.Text = "Device " + p_oEventArgs.Device.Name + " has been choosen\r\n";
                }
                
            }
            else
            {
                draveDorGpsLogger.Instance.Text = "Device " + p_oEventArgs.Device.Name + " has been choosen\r\n";
                this.device = p_oEventArgs.Device;
            }
        }

        /// <summary>
        /// When at least one device was detected, the chosen device is logged, opened if it is not
        /// already open, and then passed to the interpreter.
        /// </summary>
        private void Devices_DeviceDetectionCompleted(object p_oSender, EventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "Device detection has been completed\r\n";

            if (this.device != null)
            {
                draveDorGpsLogger.Instance.Text = "The selected device is " + this.device.Name + "\r\n";
                draveDorGpsLogger.Instance.Text = "\tReliability: " + this.device.Reliability.Value + "\r\n";
                draveDorGpsLogger.Instance.Text = "\tIsGpsDevice: " + this.device.IsGpsDevice + "\r\n";
                draveDorGpsLogger.Instance.Text = "\tIsOpen: " + this.device.IsOpen.ToString() + "\r\n";

                if (!this.device.IsOpen)
                {
                    draveDorGpsLogger.Instance.Text = "Opening the device...\r\n";
                    this.device.Open();
                }
                
                    draveDorGpsLogger.Instance.Text = "\tIsOpen: " + this.device.IsOpen + "\r\n";
                    // Runs whether or not the device was already open, so the interpreter starts
                    // after each completed detection that produced a device.
                    this.interpreter.Start(this.device);
                
            }
            else
            {
                draveDorGpsLogger.Instance.Text = "No device found\r\n";
            }
        }

        private void Devices_DeviceDetectionStarted(object p_oSender, EventArgs p_oEventArgs)
        {
            draveDorGpsLogger.Instance.Text = "The device detection has started\r\n";
        }
    }
}
