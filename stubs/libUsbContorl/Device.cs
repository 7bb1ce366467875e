// Stand-in for the printer devices behind libUsbContorl: each device is a file in the working
// directory, named as Windows names the port (USB001, USB002, ... for USB printers, LPT1 for a
// parallel port). What is sent to a device is appended to its file, so a run can read it back.
using System.IO;
using System.Linq;

namespace libUsbContorl
{
    static class Device
    {
        public static string[] UsbPrinters()
        {
            return Directory.GetFiles(".", "USB0??").Select(Path.GetFileName).OrderBy(name => name).ToArray();
        }

        /// <summary>
        /// Appends the first length bytes to the device; a device that is not there takes nothing.
        /// </summary>
        public static bool Write(string name, byte[] data, int length)
        {
            if (!File.Exists(name))
                return false;
            using (FileStream file = new FileStream(name, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                file.Write(data, 0, length);
            return true;
        }
    }
}
