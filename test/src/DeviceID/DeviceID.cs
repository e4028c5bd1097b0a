using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DeviceID
{
    /// <summary>
    /// The device's identity (read from the HAL through KernelIoControl) and the licence check:
    /// a serial number and activation code are valid only together and only for this device.
    /// </summary>
    public static class DeviceID
    {
        [DllImport("coredll")]
        private static extern bool KernelIoControl(uint code, IntPtr inBuf, int inSize, byte[] outBuf, int outSize, out int returned);

        [DllImport("coredll", CharSet = CharSet.Unicode)]
        private static extern bool SystemParametersInfo(uint action, uint param, StringBuilder buffer, uint winIni);

        const uint IOCTL_HAL_GET_DEVICEID = 0x01010054;
        const uint SPI_GETOEMINFO = 258;

        static bool? cached;

        /// <summary>
        /// The DEVICE_ID record's preset and platform ids, joined. The first call only asks for
        /// the record's size.
        /// </summary>
        public static byte[] GetDeviceID()
        {
            byte[] buf = new byte[Marshal.SizeOf(typeof(DEVICE_ID))];
            int returned;
            if (!KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, buf, buf.Length, out returned))
            {
                buf = new byte[BitConverter.ToInt32(buf, 0)];
                if (!KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, buf, buf.Length, out returned))
                    throw new InvalidOperationException("No device id");
            }
            int presetOffset = BitConverter.ToInt32(buf, 4);
            int presetBytes = BitConverter.ToInt32(buf, 8);
            int platformOffset = BitConverter.ToInt32(buf, 12);
            int platformBytes = BitConverter.ToInt32(buf, 16);
            byte[] id = new byte[presetBytes + platformBytes];
            Array.Copy(buf, presetOffset, id, 0, presetBytes);
            Array.Copy(buf, platformOffset, id, presetBytes, platformBytes);
            return id;
        }

        public static string GetDeviceIDHex()
        {
            return BitConverter.ToString(GetDeviceID()).Replace("-", "");
        }

        /// <summary>The CRC-32 of the device id.</summary>
        public static uint GetDeviceIdSmall()
        {
            return new test.Crc32().ComputeChecksum(GetDeviceID());
        }

        public static string GetOemInfo()
        {
            StringBuilder sb = new StringBuilder(128);
            if (!SystemParametersInfo(SPI_GETOEMINFO, (uint)(sb.Capacity * 2), sb, 0))
                throw new InvalidOperationException("No OEM info");
            return sb.ToString();
        }

        /// <summary>Checks the serial and code stored in the config.</summary>
        public static bool Aktiviert()
        {
            return Aktiviert(test.Config.instance.serial, test.Config.instance.activierung);
        }

        /// <summary>
        /// The code must be the CRC-32 of this device's id followed by the serial number.
        /// </summary>
        public static bool Aktiviert(uint serial, uint code)
        {
            byte[] id = GetDeviceID();
            byte[] data = new byte[id.Length + 4];
            id.CopyTo(data, 0);
            BitConverter.GetBytes(serial).CopyTo(data, id.Length);
            cached = serial != 0 && code == new test.Crc32().ComputeChecksum(data);
            return cached.Value;
        }

        /// <summary>The result of the last check, checking once if there was none.</summary>
        public static bool AktiviertCached()
        {
            if (cached == null)
                return Aktiviert();
            return cached.Value;
        }
    }
}
