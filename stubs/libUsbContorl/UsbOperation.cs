// Stand-in for libUsbContorl's UsbOperation: the USB printer and parallel ports as device files
// (see Device).
namespace libUsbContorl
{
    public class UsbOperation
    {
        public int USBPortCount = 0;
        private string lptPort = null;

        public void FindUSBPrinter()
        {
            USBPortCount = Device.UsbPrinters().Length;
        }

        /// <summary>
        /// Writes to the first USB printer.
        /// </summary>
        public void SendData2USB(byte[] data, int length)
        {
            string[] printers = Device.UsbPrinters();
            if (printers.Length > 0)
                Device.Write(printers[0], data, length);
        }

        /// <summary>
        /// Nothing stays open between sends, so there is nothing to close.
        /// </summary>
        public void CloseUSBPort()
        {
        }

        /// <summary>
        /// Opens the parallel port by its name, such as LPT1, and says whether it is there.
        /// </summary>
        public bool LinkLPT(string port)
        {
            lptPort = System.IO.File.Exists(port) ? port : null;
            return lptPort != null;
        }

        public void SendData2LPT(string port, byte[] data)
        {
            if (port == lptPort)
                Device.Write(port, data, data.Length);
        }

        public void CloseLptPort()
        {
            lptPort = null;
        }
    }
}
