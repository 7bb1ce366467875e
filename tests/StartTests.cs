/*
 * Checks the form at start and across a restart. The title carries the assembly version, a USB001
 * file present at start is connected, and the language buttons change control texts, list items
 * and message texts. Settings left by one closed form are loaded by the next one, which keeps the
 * settings file.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PrinterUpdateTool.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsVersionAndConnectsUsb()
        {
            using (FormRun run = new FormRun("USB001"))
            {
                Assert.Equal("打印机升级工具  V" + typeof(EvdaRio.EvdaRio).Assembly.GetName().Version, run.Form.Text);
                // The USB connection comes after Show, so the test pumps until usbHandle is
                // non-negative.
                Assert.True(FormRun.Pump(() => run.Form.usbHandle >= 0));
                Assert.Equal("连接成功", run.Get<Label>("lbStateMsg").Text);
            }
        }

        [Fact]
        public void LanguageButtonsSwitchEveryText()
        {
            using (FormRun run = new FormRun())
            {
                run.Click("btn_English");
                Assert.Equal("Update", run.Get<Button>("btn_update").Text);
                Assert.Equal("Port setting", run.Get<GroupBox>("gbPortSelect").Text);
                Assert.Equal("Disconnect", run.Get<Label>("lbStateMsg").Text);
                Assert.Equal("ON", run.Get<Button>("btOpen_Close_Port").Text);
                Assert.Equal("Serial", run.Get<ComboBox>("cbPort").Items[1]);
                Assert.Equal("Restore default", run.Get<ComboBox>("cbupdatetype").Items[2]);
                run.Get<ComboBox>("cbupdatetype").SelectedIndex = 2;
                // With restore selected, Open file shows a message instead of a file dialog, and
                // in English because English is active.
                run.Click("btn_open_file");
                run.Click("btn_Chinese");
                Assert.Equal("更新", run.Get<Button>("btn_update").Text);
                Assert.Equal("打开端口", run.Get<Button>("btOpen_Close_Port").Text);
                Assert.Equal("串口", run.Get<ComboBox>("cbPort").Items[1]);
                // Only that one message was shown; switching back to Chinese does not show it
                // again.
                Assert.Equal(new[] { "Don't need to open the file to restore the factory font. Please click Update directly." }, run.Messages);
            }
        }

        [Fact]
        public void SettingsComeBackAfterCloseAndStart()
        {
            string file;
            using (FormRun run = new FormRun())
            {
                file = Path.Combine(Path.GetTempPath(), "settings-test.bin");
                File.WriteAllBytes(file, new byte[1]);
                run.Get<TextBox>("tbIPaddresss3").Text = "5";
                run.Get<TextBox>("tb_file_name").Text = file;
                // The IP box, file path and language set here should be back when the second run
                // starts with keepSettings true.
                run.Click("btn_English");
            }
            using (FormRun run = new FormRun(true))
            {
                Assert.Equal("127.0.5.1", run.Form.IpAddressHost);
                Assert.Equal("5", run.Get<TextBox>("tbIPaddresss3").Text);
                Assert.Equal("Update", run.Get<Button>("btn_update").Text);
                Assert.Equal(file, run.Get<TextBox>("tb_file_name").Text);
                // The saved path fills UploadFilePath as well as the text box.
                Assert.Equal(file, run.Form.UploadFilePath);
            }
            File.Delete(file);
        }
    }
}
