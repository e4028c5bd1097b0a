// Replacement for GeoFramework (an outside GPS library): finds GPS devices, reads their NMEA sentences
// (GGA, RMC, GSA, GSV) and raises the position, altitude, speed, satellite and fix events.
// Devices are the path in the GPS_DEVICE environment variable (a serial port, a pipe fed by the receiver
// stand-in in stubs/gpsreceiver, or a file of sentences) and the serial ports /dev/ttyUSB*, /dev/ttyACM*,
// /dev/rfcomm*.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GeoFramework
{
    public struct Latitude
    {
        public Latitude(double decimalDegrees) : this() { DecimalDegrees = decimalDegrees; }
        public double DecimalDegrees { get; private set; }
    }

    public struct Longitude
    {
        public Longitude(double decimalDegrees) : this() { DecimalDegrees = decimalDegrees; }
        public double DecimalDegrees { get; private set; }
    }

    public class Position
    {
        public Position(Latitude latitude, Longitude longitude) { Latitude = latitude; Longitude = longitude; }
        public Latitude Latitude { get; private set; }
        public Longitude Longitude { get; private set; }
        public bool IsEmpty { get { return Latitude.DecimalDegrees == 0 && Longitude.DecimalDegrees == 0; } }
        public bool IsInvalid { get { return double.IsNaN(Latitude.DecimalDegrees) || double.IsNaN(Longitude.DecimalDegrees); } }
    }

    /// <summary>
    /// A distance, held in meters.
    /// </summary>
    public struct Distance
    {
        /// <summary>
        /// Takes a bare number that is always read as meters, while GeoFramework's Distance also
        /// carries a unit, given when it is made, and its Value is in that unit.
        /// </summary>
        public Distance(double meters) : this() { Value = meters; }
        public double Value { get; private set; }
        public bool IsEmpty { get { return Value == 0; } }
        public bool IsInfinity { get { return double.IsInfinity(Value); } }
        public bool IsInvalid { get { return double.IsNaN(Value); } }
        /// <summary>
        /// Gives the same value back, since this stub only ever holds meters, while in GeoFramework
        /// ToMeters converts the distance from its own unit.
        /// </summary>
        public Distance ToMeters() { return this; }
    }

    /// <summary>
    /// A speed, held in kilometers per hour.
    /// </summary>
    public struct Speed
    {
        /// <summary>
        /// Takes a bare number that is always read as kilometers per hour, while GeoFramework's
        /// Speed also carries a unit, given when it is made, and its Value is in that unit.
        /// </summary>
        public Speed(double kilometersPerHour) : this() { Value = kilometersPerHour; }
        public double Value { get; private set; }
        public bool IsEmpty { get { return Value == 0; } }
        public bool IsInfinity { get { return double.IsInfinity(Value); } }
        public bool IsInvalid { get { return double.IsNaN(Value); } }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position) { Position = position; }
        public Position Position { get; private set; }
    }

    public class DistanceEventArgs : EventArgs
    {
        public DistanceEventArgs(Distance distance) { Distance = distance; }
        public Distance Distance { get; private set; }
    }

    public class SpeedEventArgs : EventArgs
    {
        public SpeedEventArgs(Speed speed) { Speed = speed; }
        public Speed Speed { get; private set; }
    }
}

namespace GeoFramework.Gps
{
    public class Satellite
    {
        public int PseudorandomNumber { get; internal set; }
        /// <summary>Heard: its signal-to-noise ratio is above zero.</summary>
        public bool IsActive { get; internal set; }
        /// <summary>Used in the fix (listed by GSA).</summary>
        public bool IsFixed { get; internal set; }
    }

    public class SatelliteListEventArgs : EventArgs
    {
        public SatelliteListEventArgs(IList<Satellite> satellites) { Satellites = satellites; }
        public IList<Satellite> Satellites { get; private set; }
    }
}

namespace GeoFramework.Gps.IO
{
    /// <summary>
    /// Share of the sentences read during detection that were valid NMEA (0 to 1).
    /// </summary>
    public struct Reliability
    {
        private bool measured;
        public Reliability(double value) : this() { Value = value; measured = true; }
        public double Value { get; private set; }
        public bool IsEmpty { get { return !measured; } }
        public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
    }

    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs(Device device) { Device = device; }
        public Device Device { get; private set; }
    }

    public class DeviceDetectionExceptionEventArgs : EventArgs
    {
        public DeviceDetectionExceptionEventArgs(Device device, Exception exception) { Device = device; Exception = exception; }
        public Device Device { get; private set; }
        public Exception Exception { get; private set; }
    }

    /// <summary>
    /// A device read as a stream of NMEA lines.
    /// </summary>
    public class Device
    {
        private const int DetectionLines = 8;
        private StreamReader reader;

        public Device(string path)
        {
            Name = path;
        }

        public string Name { get; private set; }
        public Reliability Reliability { get; private set; }
        public bool IsGpsDevice { get; private set; }
        public bool IsOpen { get { return reader != null; } }

        public void Open()
        {
            reader = new StreamReader(new FileStream(Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        }

        public void Close()
        {
            if (reader != null) reader.Close();
            reader = null;
        }

        /// <summary>
        /// Reads a few lines and keeps the device if any is a valid NMEA sentence.
        /// </summary>
        internal void Detect()
        {
            Open();
            int read = 0, valid = 0;
            try
            {
                string line;
                while (read < DetectionLines && (line = reader.ReadLine()) != null)
                {
                    read++;
                    if (Nmea.NmeaSentence.Parse(line) != null) valid++;
                }
            }
            finally
            {
                Close();
            }
            IsGpsDevice = valid > 0;
            Reliability = new Reliability(read == 0 ? 0 : (double)valid / read);
        }

        /// <summary>
        /// The next line; at the end of a pipe or port (its writer went away) it opens it again, at the end
        /// of a file it gives null.
        /// </summary>
        internal string ReadLine()
        {
            while (true)
            {
                string line = reader.ReadLine();
                if (line != null || reader.BaseStream.CanSeek) return line;
                Close();
                Open();
            }
        }
    }

    public static class Devices
    {
        private const int DetectionTimeout = 5000;

        public static bool IsOnlyFirstDeviceDetected { get; set; }

        public static event EventHandler DeviceDetectionStarted;
        public static event EventHandler DeviceDetectionCompleted;
        public static event EventHandler<DeviceEventArgs> DeviceDetected;
        public static event EventHandler<DeviceEventArgs> DeviceDiscovered;
        public static event EventHandler<DeviceEventArgs> DeviceDetectionAttempted;
        public static event EventHandler<DeviceDetectionExceptionEventArgs> DeviceDetectionAttemptFailed;

        /// <summary>
        /// Detects the devices on a thread of its own and raises the events from there.
        /// </summary>
        public static void BeginDetection()
        {
            Thread thread = new Thread(Detect);
            thread.IsBackground = true;
            thread.Start();
        }

        private static IEnumerable<string> Candidates()
        {
            string setting = Environment.GetEnvironmentVariable("GPS_DEVICE");
            if (!string.IsNullOrEmpty(setting) && (File.Exists(setting) || setting.StartsWith("/dev/"))) yield return setting;
            if (!Directory.Exists("/dev")) yield break;
            foreach (string pattern in new string[] { "ttyUSB*", "ttyACM*", "rfcomm*" })
            {
                foreach (string path in Directory.GetFiles("/dev", pattern))
                {
                    if (path != setting) yield return path;
                }
            }
        }

        private static void Detect()
        {
            Raise(DeviceDetectionStarted, EventArgs.Empty);
            foreach (string path in Candidates())
            {
                Device device = new Device(path);
                Raise(DeviceDiscovered, new DeviceEventArgs(device));
                Raise(DeviceDetectionAttempted, new DeviceEventArgs(device));
                Exception failure = null;
                // A port with nothing behind it never answers: the attempt runs apart and is given up after a while.
                Thread attempt = new Thread(() => { try { device.Detect(); } catch (Exception e) { failure = e; } });
                attempt.IsBackground = true;
                attempt.Start();
                if (!attempt.Join(DetectionTimeout)) failure = new TimeoutException("No answer from " + path);
                else if (failure == null && !device.IsGpsDevice) failure = new IOException("No NMEA sentence from " + path);
                if (failure != null)
                {
                    Raise(DeviceDetectionAttemptFailed, new DeviceDetectionExceptionEventArgs(device, failure));
                    continue;
                }
                Raise(DeviceDetected, new DeviceEventArgs(device));
                if (IsOnlyFirstDeviceDetected) break;
            }
            Raise(DeviceDetectionCompleted, EventArgs.Empty);
        }

        private static void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null) handler(null, e);
        }

        private static void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null) handler(null, e);
        }
    }
}

namespace GeoFramework.Gps.Nmea
{
    using GeoFramework.Gps.IO;

    /// <summary>
    /// One NMEA sentence split into its fields; null from Parse when the line is not one or its checksum is wrong.
    /// </summary>
    internal class NmeaSentence
    {
        public string Type;
        public string[] Fields;

        public static NmeaSentence Parse(string line)
        {
            line = line.Trim();
            if (line.Length < 7 || line[0] != '$') return null;
            int star = line.IndexOf('*');
            string body = star < 0 ? line.Substring(1) : line.Substring(1, star - 1);
            if (star >= 0)
            {
                int sum = 0;
                foreach (char c in body) sum ^= c;
                int given;
                if (!int.TryParse(line.Substring(star + 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out given) || given != sum) return null;
            }
            string[] fields = body.Split(',');
            if (fields[0].Length != 5) return null;
            return new NmeaSentence { Type = fields[0].Substring(2), Fields = fields };
        }

        public double Number(int index)
        {
            double value;
            if (index < Fields.Length && double.TryParse(Fields[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return value;
            return double.NaN;
        }

        /// <summary>
        /// An angle written as (d)ddmm.mmmm followed by its hemisphere field; NaN when empty.
        /// </summary>
        public double Angle(int index)
        {
            double raw = Number(index);
            if (double.IsNaN(raw) || index + 1 >= Fields.Length) return double.NaN;
            double degrees = Math.Floor(raw / 100) + (raw % 100) / 60;
            return Fields[index + 1] == "S" || Fields[index + 1] == "W" ? -degrees : degrees;
        }
    }

    /// <summary>
    /// Reads the sentences of a device on a thread of its own and raises the events from there.
    /// </summary>
    public class NmeaInterpreter
    {
        private Position position;
        private bool isFixed;
        private List<int> fixedSatellites = new List<int>();
        private List<Satellite> satellitesInView = new List<Satellite>();

        public event EventHandler FixAcquired;
        public event EventHandler FixLost;
        public event EventHandler<PositionEventArgs> PositionChanged;
        public event EventHandler<DistanceEventArgs> AltitudeChanged;
        public event EventHandler<SpeedEventArgs> SpeedChanged;
        public event EventHandler<SatelliteListEventArgs> SatellitesChanged;

        public Distance Altitude { get; private set; }
        public Speed Speed { get; private set; }

        public void Start(Device device)
        {
            if (!device.IsOpen) device.Open();
            Thread thread = new Thread(() =>
            {
                string line;
                while ((line = device.ReadLine()) != null) Parse(line);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Interprets one sentence.
        /// </summary>
        public void Parse(string line)
        {
            NmeaSentence sentence = NmeaSentence.Parse(line);
            if (sentence == null) return;
            switch (sentence.Type)
            {
                case "GGA":
                    SetFix(sentence.Number(6) > 0);
                    // The altitude comes first, so that it is current when the position is announced.
                    double altitude = sentence.Number(9);
                    if (!double.IsNaN(altitude) && altitude != Altitude.Value)
                    {
                        Altitude = new Distance(altitude);
                        if (AltitudeChanged != null) AltitudeChanged(this, new DistanceEventArgs(Altitude));
                    }
                    SetPosition(sentence.Angle(2), sentence.Angle(4));
                    break;
                case "RMC":
                    SetFix(sentence.Fields.Length > 2 && sentence.Fields[2] == "A");
                    SetPosition(sentence.Angle(3), sentence.Angle(5));
                    double knots = sentence.Number(7);
                    if (!double.IsNaN(knots) && knots * 1.852 != Speed.Value)
                    {
                        Speed = new Speed(knots * 1.852);
                        if (SpeedChanged != null) SpeedChanged(this, new SpeedEventArgs(Speed));
                    }
                    break;
                case "GSA":
                    fixedSatellites.Clear();
                    for (int i = 3; i <= 14 && i < sentence.Fields.Length; i++)
                    {
                        if (!double.IsNaN(sentence.Number(i))) fixedSatellites.Add((int)sentence.Number(i));
                    }
                    break;
                case "GSV":
                    if (sentence.Number(2) == 1) satellitesInView.Clear();
                    for (int i = 4; i + 3 < sentence.Fields.Length && !double.IsNaN(sentence.Number(i)); i += 4)
                    {
                        int prn = (int)sentence.Number(i);
                        satellitesInView.Add(new Satellite { PseudorandomNumber = prn, IsActive = sentence.Number(i + 3) > 0, IsFixed = fixedSatellites.Contains(prn) });
                    }
                    if (sentence.Number(2) == sentence.Number(1) && SatellitesChanged != null)
                    {
                        SatellitesChanged(this, new SatelliteListEventArgs(new List<Satellite>(satellitesInView)));
                    }
                    break;
            }
        }

        private void SetFix(bool value)
        {
            if (value == isFixed) return;
            isFixed = value;
            EventHandler handler = value ? FixAcquired : FixLost;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SetPosition(double latitude, double longitude)
        {
            if (double.IsNaN(latitude) || double.IsNaN(longitude)) return;
            if (position != null && position.Latitude.DecimalDegrees == latitude && position.Longitude.DecimalDegrees == longitude) return;
            position = new Position(new Latitude(latitude), new Longitude(longitude));
            if (PositionChanged != null) PositionChanged(this, new PositionEventArgs(position));
        }
    }
}
