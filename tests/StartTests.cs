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
                Assert.True(FormRun.Pump(() => run.Form.fs >= 0));
                Assert.Equal("连接成功", run.Get<Label>("lbStateMsg").Text);
            }
        }
    }
}
