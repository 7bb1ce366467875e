/*
 * Drives the form's port handling through its own controls: USB, serial, parallel and network
 * connections, device-change messages, the IP boxes and the encoding send helpers. Each test opens
 * a FormRun with the device files it needs and then changes a combo box or clicks a button. It
 * pumps the message loop until the status label shows the connected text, then checks the port
 * objects and the bytes that reached a device file, a serial peer or a loopback TCP listener. The
 * serial test starts socat. The parallel test deletes and rewrites a registry device-map key.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using SocketLib.Model;
using Xunit;

namespace PrinterUpdateTool.Tests
{
    public class PortTests
    {
        /// <summary>
        /// True once the status label holds the text the form shows after a port opens; the other
        /// tests compare against the disconnected text directly.
        /// </summary>
        private static bool Connected(FormRun run)
        {
            return run.Get<Label>("lbStateMsg").Text == "连接成功";
        }

        [Fact]
        public void UsbButtonClosesAndIndicatorReconnects()
        {
            using (FormRun run = new FormRun("USB001"))
            {
                // With USB001 present the form connects on its own after start, and the port
                // button then shows its close text.
                Assert.True(FormRun.Pump(() => Connected(run)));
                Assert.Equal("关闭端口", run.Get<Button>("btOpen_Close_Port").Text);
                run.Click("btOpen_Close_Port");
                // Closing sets usbHandle back to -1, and the label and button change back to their
                // disconnected and open texts.
                Assert.Equal(-1, run.Form.usbHandle);
                Assert.Equal("已断开", run.Get<Label>("lbStateMsg").Text);
                Assert.Equal("打开端口", run.Get<Button>("btOpen_Close_Port").Text);
                // Calling the state indicator's click handler directly connects again without
                // using the port button.
                run.Call("pic2120State_Click", null, EventArgs.Empty);
                Assert.True(FormRun.Pump(() => Connected(run)));
            }
        }

        [Fact]
        public void UsbWithoutPrinterStaysDisconnected()
        {
            using (FormRun run = new FormRun())
            {
                // No device files exist, so clicking open finds no printer and the handle stays at
                // -1.
                run.Click("btOpen_Close_Port");
                Assert.Equal(-1, run.Form.usbHandle);
                Assert.Equal("已断开", run.Get<Label>("lbStateMsg").Text);
            }
        }

        [Fact]
        public void SerialOpensComPortWithChosenSettingsAndSends()
        {
            using (FormRun run = new FormRun())
            using (Process socat = Process.Start(new ProcessStartInfo("socat", "pty,link=COM1,raw,echo=0 pty,link=COM1.peer,raw,echo=0") { UseShellExecute = false }))
            {
                try
                {
                    // The form can only list COM1 once socat has created both links.
                    Assert.True(FormRun.Pump(() => File.Exists("COM1") && File.Exists("COM1.peer")));
                    // Baud index 12 is 115200, as asserted below. Port-type index 1 is serial, and
                    // choosing it opens the port.
                    run.Get<ComboBox>("cbBaudRateList").SelectedIndex = 12;
                    run.Get<ComboBox>("cbPort").SelectedIndex = 1;
                    Assert.True(FormRun.Pump(() => Connected(run)));
                    // Only COM1 is listed; COM1.peer is not.
                    Assert.Equal(new[] { "COM1" }, run.Get<ComboBox>("cbComList").Items.Cast<string>());
                    SerialPort port = run.Get<SerialPort>("serialPort_GP");
                    Assert.Equal("COM1", port.PortName);
                    Assert.Equal(115200, port.BaudRate);
                    // The last entries of the data-bits and stop-bits lists are ones the port takes.
                    ComboBox dataBits = run.Get<ComboBox>("cbDataBitsList"), stopBits = run.Get<ComboBox>("cbStopBitsList");
                    dataBits.SelectedIndex = dataBits.Items.Count - 1;
                    stopBits.SelectedIndex = stopBits.Items.Count - 1;
                    Assert.Equal(5, port.DataBits);
                    Assert.Equal(StopBits.One, port.StopBits);
                    // Parity and data bits changed while the port is open reach the open port:
                    // parity index 2 gives Even, and data-bits index 1 gives 7.
                    run.Get<ComboBox>("cbParityList").SelectedIndex = 2;
                    dataBits.SelectedIndex = 1;
                    Assert.True(port.IsOpen);
                    Assert.Equal(Parity.Even, port.Parity);
                    Assert.Equal(7, port.DataBits);
                    using (SerialPort peer = new SerialPort("COM1.peer") { ReadTimeout = 2000 })
                    {
                        peer.Open();
                        // The string goes out as its ASCII bytes. The loop keeps reading because a
                        // single Read may return fewer than four bytes.
                        run.Form.SendData2Printer("ESC@");
                        byte[] got = new byte[4];
                        for (int n = 0; n < 4;)
                            n += peer.Read(got, n, 4 - n);
                        Assert.Equal("ESC@", Encoding.ASCII.GetString(got));
                    }
                    // The port button also closes the serial port.
                    run.Click("btOpen_Close_Port");
                    Assert.False(port.IsOpen);
                }
                finally
                {
                    // Killing socat in finally removes its links even when an assert fails.
                    socat.Kill();
                }
            }
        }

        [Fact]
        public void DevicePlugReopensThePort()
        {
            using (FormRun run = new FormRun())
            {
                // The run starts with no device file, so the form is disconnected.
                Assert.Equal("已断开", run.Get<Label>("lbStateMsg").Text);
                File.WriteAllBytes("USB001", new byte[0]);
                // A WM_DEVICECHANGE message with DBT_DEVNODES_CHANGED, handed straight to WndProc,
                // makes the form look for ports again and connect to the new USB001.
                Message plug = Message.Create(run.Form.Handle, EvdaRio.EvdaRio.WM_DEVICECHANGE, (IntPtr)EvdaRio.EvdaRio.DBT_DEVNODES_CHANGED, IntPtr.Zero);
                run.Call("WndProc", plug);
                Assert.True(FormRun.Pump(() => Connected(run)));
            }
        }

        [Fact]
        public void ParallelOpensLptFromDeviceMapAndSends()
        {
            using (FormRun run = new FormRun("LPT1"))
            {
                // Port-type index 2 is parallel: LPT1 is named in the registry device map and its
                // file exists, so the port opens.
                run.Get<ComboBox>("cbPort").SelectedIndex = 2;
                Assert.True(FormRun.Pump(() => Connected(run)));
                Assert.Equal(new[] { "LPT1" }, run.Get<ComboBox>("cbComList").Items.Cast<string>());
                run.Form.SendData2Printer(new byte[] { 0x1B, 0x40 });
                // The two bytes are appended unchanged to the LPT1 file.
                Assert.Equal(new byte[] { 0x1B, 0x40 }, File.ReadAllBytes(run.Device("LPT1")));
            }
            // A machine without parallel ports has no PARALLEL PORTS key: the list stays empty.
            RegistryKey deviceMap = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP", true);
            // Opening the key writable and deleting the subkey need write access to HKLM.
            deviceMap.DeleteSubKeyTree("PARALLEL PORTS");
            try
            {
                using (FormRun run = new FormRun("LPT1"))
                {
                    run.Get<ComboBox>("cbPort").SelectedIndex = 2;
                    Assert.Empty(run.Get<ComboBox>("cbComList").Items);
                    Assert.Equal("已断开", run.Get<Label>("lbStateMsg").Text);
                }
            }
            finally
            {
                // Whatever the outcome, a PARALLEL PORTS key with one LPT1 entry is written back,
                // so later runs find LPT1 again.
                using (RegistryKey ports = deviceMap.CreateSubKey("PARALLEL PORTS"))
                    ports.SetValue(@"\Device\Parallel0", @"\DosDevices\LPT1");
                deviceMap.Close();
            }
        }

        [Fact]
        public void NetworkConnectsSendsAndKeepsWhatArrives()
        {
            // Port 0 lets the system pick a free loopback port, and the form's port box is set to
            // it below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using (FormRun run = new FormRun())
                {
                    // Index 3 is network, and its port box starts at 9100.
                    run.Get<ComboBox>("cbPort").SelectedIndex = 3;
                    Assert.Equal(9100, (int)run.Get<NumericUpDown>("numUD_NetPort").Value);
                    run.Get<NumericUpDown>("numUD_NetPort").Value = ((IPEndPoint)listener.LocalEndpoint).Port;
                    run.Click("btOpen_Close_Port");
                    // Click has already pumped the loop for a while, so the connection is up. The
                    // listener's backlog holds it until AcceptTcpClient.
                    Assert.True(Connected(run));
                    using (TcpClient printer = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = printer.GetStream();
                        run.Form.SendData2Printer("ESC@");
                        byte[] got = new byte[4];
                        for (int n = 0; n < 4;)
                            n += stream.Read(got, n, 4 - n);
                        Assert.Equal("ESC@", Encoding.ASCII.GetString(got));
                        stream.Write(new byte[] { 1, 2 }, 0, 2);
                        // Bytes that arrive in separate reads are added to the count and stored in
                        // arrival order.
                        Assert.True(FormRun.Pump(() => run.Get<int>("m_ReceNum") == 2));
                        stream.Write(new byte[] { 3 }, 0, 1);
                        Assert.True(FormRun.Pump(() => run.Get<int>("m_ReceNum") == 3));
                        Assert.Equal(new byte[] { 1, 2, 3 }, run.Get<byte[]>("ReceData_Save").Take(3));
                        // Past the 50,000,000-byte limit the buffer starts again with the bytes
                        // that overflowed it.
                        typeof(EvdaRio.EvdaRio).GetField("m_ReceNum", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(run.Form, 49999999);
                        // 49,999,999 plus the first byte, 4, reaches the limit. The second byte,
                        // 5, starts the buffer again, so the count becomes 1 and slot 0 holds 5.
                        stream.Write(new byte[] { 4, 5 }, 0, 2);
                        Assert.True(FormRun.Pump(() => run.Get<int>("m_ReceNum") == 1));
                        Assert.Equal(5, run.Get<byte[]>("ReceData_Save")[0]);
                        run.Click("btOpen_Close_Port");
                        // Read returns 0 because the form closed its side when the port button was
                        // clicked.
                        Assert.Equal(0, stream.Read(got, 0, 4));
                    }
                    // A reset by the peer ends that connection, and the program goes on.
                    run.Click("btOpen_Close_Port");
                    Socket reset = listener.AcceptSocket();
                    // Lingering on with a timeout of 0 makes Close abort the connection with a
                    // reset instead of a normal shutdown.
                    reset.LingerState = new LingerOption(true, 0);
                    reset.Close();
                    // The form takes the reset client out of lstClient.
                    Assert.True(FormRun.Pump(() => run.Get<BindingList<MyTCPClient>>("lstClient").Count == 0));
                }
            }
            finally
            {
                // Stopping in finally frees the listening port even after a failed assert.
                listener.Stop();
            }
        }

        [Fact]
        public void IpBoxesTakeDigitsOnly()
        {
            using (FormRun run = new FormRun())
            {
                Assert.Equal("127.0.0.1", run.Form.IpAddressHost);
                run.Get<TextBox>("tbIPaddresss4").Text = "2";
                Assert.Equal("127.0.0.2", run.Form.IpAddressHost);
                // A non-digit entry shows one message box and empties the box. IpAddressHost keeps
                // its last good value.
                run.Get<TextBox>("tbIPaddresss4").Text = "3x";
                Assert.Equal(new[] { "请输入数字" }, run.Messages);
                Assert.Equal("", run.Get<TextBox>("tbIPaddresss4").Text);
                Assert.Equal("127.0.0.2", run.Form.IpAddressHost);
            }
        }

        [Fact]
        public void SendHelpersEncodeAndAddToTheByteSum()
        {
            using (FormRun run = new FormRun("USB001"))
            {
                // Each helper sends 中 in its own encoding to USB001, in call order. The expected
                // bytes are those five encodings followed by the 0xFF sent raw.
                run.Form.SendUTF8toPrinter("中");
                run.Form.SendGb2312toPrinter("中");
                run.Form.SendGb18030toPrinter("中");
                run.Form.SendBig5toPrinter("中");
                run.Form.SendKsc5601toPrinter("中");
                run.Form.SendData2Printer(new byte[] { 0xFF });
                byte[] expected = { 0xE4, 0xB8, 0xAD, 0xD6, 0xD0, 0xD6, 0xD0, 0xA4, 0xA4, 0xF1, 0xE9, 0xFF };
                Assert.Equal(expected, File.ReadAllBytes(run.Device("USB001")));
                // m_sendsum_l adds every byte sent as an unsigned value, so it equals the plain
                // sum of the file's bytes.
                Assert.Equal((ulong)expected.Sum(b => b), run.Get<ulong>("m_sendsum_l"));
            }
        }
    }
}
