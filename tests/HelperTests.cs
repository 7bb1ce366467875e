/*
 * Calls the form's public conversion helpers on a shown form and checks their results: hex strings
 * to bytes and to decimal text, text to hex, bytes to a stream and back, byte decoding, and
 * memset.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace PrinterUpdateTool.Tests
{
    public class HelperTests
    {
        [Fact]
        public void HexAndTextHelpers()
        {
            using (FormRun run = new FormRun())
            {
                EvdaRio.EvdaRio form = run.Form;
                // Each hex string is read in pairs of digits, so "ABC" gives 0xAB and then 0x0C,
                // and "01" adds a third byte.
                Assert.Equal(new byte[] { 0xAB, 0x0C, 0x01 }, form.HexStrToByte(new[] { "ABC", "01" }));
                // Each hex value is written in decimal with nothing between: 0x0A and 0xFF become
                // "10" and "255", so the result is "10255".
                Assert.Equal("10255", form.HexStrToString(new[] { "0A", "FF" }));
                Assert.Equal("41 42 ", form.StringToHexStr("AB"));
                // A string that is not hex does not throw; it gives an empty array and puts the
                // exception name in the status label.
                Assert.Empty(form.HexStrToByte(new[] { "ZZ" }));
                Assert.Contains("FormatException", run.Get<Label>("lbStateMsg").Text);

                Stream stream = form.BytesToStream(new byte[] { 1, 2, 3 });
                Assert.Equal(new byte[] { 1, 2, 3 }, form.StreamToBytes(stream));
                // StreamToBytes leaves the stream at position 0 after reading it.
                Assert.Equal(0, stream.Position);

                Assert.Equal("AB", EvdaRio.EvdaRio.ASCIIByteToString(new byte[] { 0x41, 0x42 }));
                Assert.Equal("中", EvdaRio.EvdaRio.UnicodeByteToString(Encoding.Unicode.GetBytes("中")));
                Assert.Equal("AB", EvdaRio.EvdaRio.DefaultByteToString(new byte[] { 0x41, 0x42 }));
                byte[] buffer = { 1, 2, 3 };
                // Only the first two entries are set to 9; the third keeps its value.
                EvdaRio.EvdaRio.memset(buffer, 9, 2);
                Assert.Equal(new byte[] { 9, 9, 3 }, buffer);
            }
        }
    }
}
