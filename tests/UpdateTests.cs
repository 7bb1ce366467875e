/*
 * Checks the Update button's three modes over USB001 (firmware, font and restore default), plus
 * the clear-font and open-file buttons. Each test writes its input files in the run's folder and
 * selects a mode. It then sets both the upload path and the file box, clicks Update and waits for
 * a message box. Finally it compares the USB001 file with the expected header and payload. Refused
 * inputs must leave USB001 empty and show the listed messages in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PrinterUpdateTool.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// These header bytes go out first for firmware, before the four-byte file length.
        /// </summary>
        private static readonly byte[] FirmwarePrefix = { 0x1F, 0x1B, 0x1F, 0x1F, 0x1B, 0x1F, 0x1F, 0x1B, 0x1F, 0x02, 0x03, 0x04 };

        /// <summary>
        /// A firmware file of the given length whose last four bytes hold the standard CRC-32, low
        /// byte first, of all but its last eight bytes.
        /// </summary>
        private static byte[] Firmware(int length)
        {
            byte[] file = new byte[length];
            // Seeding Random with the length gives the same bytes for each size on every run.
            new Random(length).NextBytes(file);
            uint crc = 0xFFFFFFFF;
            // This is a bit-by-bit reflected CRC-32 with polynomial 0xEDB88320. Bytes length-8 to
            // length-5 fall in neither the CRC nor the stored value.
            for (int i = 0; i < length - 8; i++)
            {
                crc ^= file[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            // ~crc applies the final inversion before the value is stored in the last four bytes.
            BitConverter.GetBytes(~crc).CopyTo(file, length - 4);
            return file;
        }

        private static FormRun ConnectedRun()
        {
            FormRun run = new FormRun("USB001");
            // Update needs an open USB handle, so the test waits for the connection the form makes
            // at start.
            Assert.True(FormRun.Pump(() => run.Form.usbHandle >= 0));
            return run;
        }

        private static void Update(FormRun run, int type, string file)
        {
            run.Get<ComboBox>("cbupdatetype").SelectedIndex = type;
            // Both are set, so the test does not depend on which of them the update reads.
            run.Form.UploadFilePath = file;
            run.Get<TextBox>("tb_file_name").Text = file;
            run.Click("btn_update");
        }

        private static byte[] Printed(FormRun run)
        {
            return File.ReadAllBytes(run.Device("USB001"));
        }

        [Fact]
        public void FirmwareGoesOutInPacksAfterItsHeader()
        {
            using (FormRun run = ConnectedRun())
            {
                byte[] firmware = Firmware(2500);
                File.WriteAllBytes("fw.bin", firmware);
                Update(run, 0, run.Device("fw.bin"));
                Assert.True(FormRun.Pump(() => run.Messages.Count > 0));
                Assert.Equal(new[] { "下载完成" }, run.Messages);
                // For 2500 bytes the expected stream is the 12 prefix bytes, 2500 as four bytes
                // low first, the 64 bytes from offset 2428 to 2491, and then the whole file.
                byte[] expected = FirmwarePrefix.Concat(BitConverter.GetBytes(2500))
                    .Concat(firmware.Skip(2500 - 72).Take(64)).Concat(firmware).ToArray();
                Assert.Equal(expected, Printed(run));
                // The bar had three steps for 2500 bytes. Once the update is done it is back at 0
                // and the button is enabled again.
                Assert.Equal(3, run.Get<ProgressBar>("pb_update_progress").Maximum);
                Assert.Equal(0, run.Get<ProgressBar>("pb_update_progress").Value);
                Assert.True(run.Get<Button>("btn_update").Enabled);
            }
        }

        [Fact]
        public void FirmwareRefusesWrongExtensionWrongCrcAndClosedPrinter()
        {
            using (FormRun run = ConnectedRun())
            {
                byte[] firmware = Firmware(200);
                // fw.Bin has a valid CRC but is refused for its extension. bad.BIN passes the
                // extension check and then fails on the flipped first byte.
                File.WriteAllBytes("fw.Bin", firmware);
                Update(run, 0, run.Device("fw.Bin"));
                firmware[0] ^= 1;
                File.WriteAllBytes("bad.BIN", firmware);
                Update(run, 0, run.Device("bad.BIN"));
                run.Click("btOpen_Close_Port");
                // With the port closed, the same bad file gets the send-failure message, not the
                // CRC one.
                Update(run, 0, run.Device("bad.BIN"));
                Assert.Equal(new[] { "固件文件格式不正确，后缀必须为.bin", "固件文件校验不正确", "发送失败!" }, run.Messages);
                // None of the three attempts wrote anything to USB001.
                Assert.Empty(Printed(run));
            }
        }

        [Fact]
        public void FontSendsItsHeaderThenTheFile()
        {
            using (FormRun run = ConnectedRun())
            {
                byte[] font = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
                File.WriteAllBytes("f.ttf", font);
                Update(run, 1, run.Device("f.ttf"));
                Assert.True(FormRun.Pump(() => run.Messages.Count > 0));
                // The 6 matches the five bytes of "f.ttf" plus the zero byte after them. Next come
                // the length 1500 as four bytes low first, and then the file itself.
                byte[] expected = new byte[] { 0x1F, 0x1B, 0x1F, 0x20, 0x10, 0x01, 0x30, 0x03, 6, (byte)'f', (byte)'.', (byte)'t', (byte)'t', (byte)'f', 0 }
                    .Concat(BitConverter.GetBytes(1500)).Concat(font).ToArray();
                Assert.Equal(expected, Printed(run));
            }
        }

        [Fact]
        public void FontRefusesWrongExtensionAndTooLargeFile()
        {
            using (FormRun run = ConnectedRun())
            {
                File.WriteAllBytes("f.otf", new byte[10]);
                Update(run, 1, run.Device("f.otf"));
                // 9,175,000 bytes is already refused, although it is below 9 × 1,048,576.
                File.WriteAllBytes("big.TTF", new byte[9175000]);
                Update(run, 1, run.Device("big.TTF"));
                Assert.Equal(new[] { "字库文件格式不正确，后缀必须为.ttf", "字库文件太大，必须9MB以下" }, run.Messages);
                Assert.Empty(Printed(run));
            }
        }

        [Fact]
        public void RestoreSendsTheDefaultLogoAndClearsThePath()
        {
            using (FormRun run = ConnectedRun())
            {
                File.WriteAllBytes("f.ttf", new byte[1]);
                // Restore ignores the chosen f.ttf. It sends the QS80 resource with its own header
                // and length, then empties the file box.
                Update(run, 2, run.Device("f.ttf"));
                Assert.True(FormRun.Pump(() => run.Messages.Count > 0));
                // Reads the resource from the form's own assembly, so the expected bytes follow
                // whatever it embeds.
                byte[] logo = (byte[])new System.Resources.ResourceManager("PrinterUpdateTool.Properties.Resources", typeof(EvdaRio.EvdaRio).Assembly).GetObject("QS80");
                byte[] expected = new byte[] { 0x1F, 0x1B, 0x1F, 0x20, 0x10, 0x01, 0x20, 0x02 }
                    .Concat(BitConverter.GetBytes(logo.Length)).Concat(logo).ToArray();
                Assert.Equal(expected, Printed(run));
                Assert.Equal("", run.Get<TextBox>("tb_file_name").Text);
            }
        }

        [Fact]
        public void ClearFontSendsItsCommand()
        {
            using (FormRun run = ConnectedRun())
            {
                // Clear font needs no file and sends only its eight-byte command.
                run.Click("btn_clear_ttf");
                Assert.Equal(new byte[] { 0x1F, 0x1B, 0x1F, 0x20, 0x10, 0x01, 0x50, 0x05 }, Printed(run));
            }
        }

        [Fact]
        public void OpenFilePutsTheChosenPathInTheBoxButNotForRestore()
        {
            using (FormRun run = new FormRun())
            {
                File.WriteAllBytes("fw.bin", new byte[1]);
                // The dialog watcher types this path into the open-file dialog and clicks Open.
                run.FileToChoose = run.Device("fw.bin");
                run.Click("btn_open_file");
                Assert.True(FormRun.Pump(() => run.Form.UploadFilePath != ""));
                Assert.Equal(run.Device("fw.bin"), run.Get<TextBox>("tb_file_name").Text);
                run.Get<ComboBox>("cbupdatetype").SelectedIndex = 2;
                // With restore chosen no dialog opens; only the message box appears.
                run.Click("btn_open_file");
                Assert.Equal(new[] { "恢复出厂字库无需打开文件，请直接点击更新" }, run.Messages);
            }
        }
    }
}
