// Runs the real form as the program does: shown, with its message loop pumped, in a working folder
// of its own that holds the stand-in devices. Message boxes are closed as they open, and their
// texts kept; an open-file dialog gets the file that the test chose.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrinterUpdateTool.Tests
{
    public sealed class FormRun : IDisposable
    {
        public static readonly string SettingsFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "UserSetting.ini";
        public readonly EvdaRio.EvdaRio Form;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "formrun-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        public string FileToChoose;
        private readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };

        public FormRun(params string[] devices) : this(false, devices) { }

        /// <summary>
        /// Unless the settings are kept, the form starts from settings that name only 127.0.0.1.
        /// </summary>
        public FormRun(bool keepSettings, params string[] devices)
        {
            if (!keepSettings)
                File.WriteAllText(SettingsFile, "<IpAddress_Start>127.0.0.1<IpAddress_End>");
            Directory.CreateDirectory(Dir);
            Directory.SetCurrentDirectory(Dir);
            foreach (string device in devices)
                File.WriteAllBytes(device, new byte[0]);
            Form = new EvdaRio.EvdaRio();
            closer.Tick += AnswerDialogs;
            closer.Start();
            Form.Show();
            Pump(() => false, 300);
        }

        public T Get<T>(string name)
        {
            return (T)Form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(Form);
        }

        public object Call(string method, params object[] args)
        {
            return Form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(Form, args);
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
            Pump(() => false, 200);
        }

        /// <summary>
        /// Runs the message loop until the condition holds or the time is up; returns the condition.
        /// </summary>
        public static bool Pump(Func<bool> until, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return until();
        }

        public string Device(string name)
        {
            return Path.Combine(Dir, name);
        }

        private void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(open));
                    open.Close();
                }
                else if (open != Form && FileToChoose != null)
                {
                    List<Control> controls = All(open).ToList();
                    controls.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown && box.Visible).Text = FileToChoose;
                    FileToChoose = null;
                    // Clicked after this tick, so that a message box the dialog shows is answered too.
                    open.BeginInvoke((MethodInvoker)controls.OfType<Button>().First(button => button.Text.Replace("&", "") == "Open").PerformClick);
                }
            }
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
        }

        public void Dispose()
        {
            closer.Stop();
            Form.Close();
            Form.Dispose();
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(Dir, true);
        }
    }
}
