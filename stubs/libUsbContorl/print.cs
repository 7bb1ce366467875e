// Stand-in for libUsbContorl's USB printer calls: a handle stands for the first USB printer file
// found when it was opened (see Device).
using System.Collections.Generic;

namespace libUsbContorl
{
    public class print
    {
        private static readonly Dictionary<int, string> handles = new Dictionary<int, string>();
        private static int nextHandle = 0;

        /// <summary>
        /// Returns a handle to the USB printer, or -1 when there is none.
        /// </summary>
        public static int OpenUsb(byte[] vid, byte[] pid)
        {
            string[] printers = Device.UsbPrinters();
            if (printers.Length == 0)
                return -1;
            lock (handles)
            {
                int handle = nextHandle;
                nextHandle = (nextHandle + 1) & 0x7FFF;
                handles[handle] = printers[0];
                return handle;
            }
        }

        public static bool WriteUsb(ushort handle, byte[] data, ushort length)
        {
            string name;
            lock (handles)
            {
                if (!handles.TryGetValue(handle, out name))
                    return false;
            }
            return Device.Write(name, data, length);
        }

        /// <summary>
        /// A handle that is not open is refused without error.
        /// </summary>
        public static bool CloseUsb(ushort handle)
        {
            lock (handles)
                return handles.Remove(handle);
        }
    }
}
