using System.Runtime.InteropServices;

namespace DeviceID
{
    /// <summary>
    /// Sequential layout so the fields line up with the native DEVICE_ID structure in the order
    /// declared.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DEVICE_ID
    {

        // DWORD->unsigned int
        private int dwSize;

        // DWORD->unsigned int
        private int dwPresetIDOffset;

        // DWORD->unsigned int
        private int dwPresetIDBytes;

        // DWORD->unsigned int
        private int dwPlatformIDOffset;

        // DWORD->unsigned int
        private int dwPlatformIDBytes;
    }
}
