/*
 * A Windows Forms tool that links to a printer over USB, serial, parallel or TCP, shows the link
 * state as a coloured dot, and pushes a firmware image, a font file or a built-in logo to it over
 * USB. Picking a port type in cbPort sets PortType and refills cbComList. A change of the selected
 * port there starts PrintPortLink on a background thread, which sets PortState, and every
 * PortState assignment repaints the dot through Invoke. SendData2Printer routes bytes by PortType,
 * while the update path writes a header with print.WriteUsb and then sends the file in 1024-byte
 * packs from Update_PB. Settings and the language choice are read from UserSetting.ini on load and
 * written back on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using SocketLib.Lib;
using SocketLib.Model;

using libUsbContorl;

using SynoNia;

namespace EvdaRio
{
    
    /// <summary>
    /// Main window. Connection state lives in fields shared between the UI thread, the connect
    /// thread started by PrintPortLink_Theard, the serial-port event thread and the socket read
    /// callbacks. UI changes made from those threads go through lbMsgAppend and picRefreshAppend.
    /// </summary>
    public class EvdaRio : Form
    {
        /********************** Socket *****************************/
        public const uint PORTUART = 101;
        /// <summary>
        /// PortType holds PORTUART or one of these values. Each branch for PORTDRIVE returns or
        /// breaks without doing anything.
        /// </summary>
        public const uint PORTSOCKET = 102;
        public const uint PORTUSB = 103;
        public const uint PORTDRIVE = 104;
        public const uint PORTLPT = 105;
        /// <summary>
        /// Size of ReceData_Save, which is allocated in full when the form is built. RevAppend
        /// starts the buffer again once the running count passes this size.
        /// </summary>
        private const uint ReceMaxNun = 50000000; //打印机接收最大字节数(50M)
        /***********************************************************/
        private const int IME_CMODE_FULLSHAPE = 0x0008;
        /// <summary>
        /// Used by OnActivated: when the IME is in full-width mode, the shape toggle is simulated
        /// with this hotkey id.
        /// </summary>
        private const int IME_CHOTKEY_SHAPE_TOGGLE = 0x11;

        /*****************Enumberate Device**************************/
		public const int WM_DEVICECHANGE = 0x0219 ; 
		/// <summary>
		/// WndProc switches over these wParam codes of WM_DEVICECHANGE; only DBT_DEVNODES_CHANGED
		/// triggers any work.
		/// </summary>
		public const int DBT_CONFIGCHANGECANCELED = 0x0019 ;
		public const int DBT_CONFIGCHANGED = 0x0018 ; 
		public const int DBT_CUSTOMEVENT= 0x8006 ; 
		public const int DBT_DEVICEARRIVAL= 0x8000 ; 
		public const int DBT_DEVICEQUERYREMOVE= 0x8001 ; 
		public const int DBT_DEVICEQUERYREMOVEFAILED= 0x8002 ; 
		public const int DBT_DEVICEREMOVECOMPLETE= 0x8004 ; 
		public const int DBT_DEVICEREMOVEPENDING= 0x8003 ; 
		public const int DBT_DEVICETYPESPECIFIC= 0x8005 ; 
		public const int DBT_DEVNODES_CHANGED= 0x0007 ; 
		public const int DBT_QUERYCHANGECONFIG= 0x0017 ; 
		public const int DBT_USERDEFINED = 0xFFFF;
        /// <summary>
        /// Input-method calls, used by OnActivated to read and change the conversion mode of the
        /// window's input context.
        /// </summary>
        [DllImport("imm32.dll", EntryPoint = "ImmGetContext")]
        public static extern IntPtr ImmGetContext(IntPtr hwnd);

        [DllImport("imm32.dll", EntryPoint = "ImmGetOpenStatus")]
        public static extern bool ImmGetOpenStatus(IntPtr himc);

        [DllImport("imm32.dll", EntryPoint = "ImmSetOpenStatus")]
        public static extern bool ImmSetOpenStatus(IntPtr himc, bool b);

        [DllImport("imm32.dll", EntryPoint = "ImmGetConversionStatus")]
        public static extern bool ImmGetConversionStatus(IntPtr himc,ref int lpdw, ref int lpdw2);

        [DllImport("imm32.dll", EntryPoint = "ImmSimulateHotKey")]
        public static extern int ImmSimulateHotKey(IntPtr hwnd, int lngHotkey);


        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, string lParam);  
        /**********************ValueDefine*******************/

        protected override void Dispose(bool disposing)
        {
            // Both UsbOperation instances are closed whatever PortType is, before the designer
            // components are released.
            NewUsb.CloseUSBPort();
            NewLpt.CloseLptPort();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Holds serialPort_GP, which is created with this container, so disposing components also
        /// disposes that port.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Label lbStateMsg;
        private System.Windows.Forms.PictureBox pic2120State;
        private System.IO.Ports.SerialPort serialPort_GP;
        private System.Windows.Forms.GroupBox gbIPaddress;
        private System.Windows.Forms.TextBox tbIPaddresss4;
        private System.Windows.Forms.TextBox tbIPaddresss3;
        private System.Windows.Forms.TextBox tbIPaddresss2;
        private System.Windows.Forms.TextBox tbIPaddresss1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox gbUartSet;
        public System.Windows.Forms.ComboBox cbBaudRateList;
        private System.Windows.Forms.Label lbBaudRateList;
        private System.Windows.Forms.Label lbComList;
        private System.Windows.Forms.ComboBox cbComList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numUD_NetPort;
        private System.Windows.Forms.Button btOpen_Close_Port;
        private System.Windows.Forms.ComboBox cbFlowCtrlList;
        private System.Windows.Forms.ComboBox cbDataBitsList;
        private System.Windows.Forms.Label lbFlowCtrlList;
        private System.Windows.Forms.Label lbDataBitsList;
        private System.Windows.Forms.ComboBox cbParityList;
        private System.Windows.Forms.ComboBox cbStopBitsList;
        private System.Windows.Forms.Label lbParityList;
        private System.Windows.Forms.Label lbStopBitsList;
        private System.Windows.Forms.GroupBox gbPortSelect;
        private System.Windows.Forms.Button btn_update;
        private System.Windows.Forms.TextBox tb_file_name;
        private System.Windows.Forms.Button btn_open_file;
        private System.Windows.Forms.ProgressBar pb_update_progress;
        private System.Windows.Forms.GroupBox gbupdate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbupdatetype;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btn_English;
        private System.Windows.Forms.Button btn_Chinese;
        private System.Windows.Forms.Button btn_clear_ttf;

        /// <summary>
        /// Designer-built layout. Texts, positions and sizes come from the form's resources, so
        /// Language_Selected can apply them again for another culture. All four IP boxes share one
        /// TextChanged and one KeyPress handler. numUD_NetPort allows 0 to 65535 and starts at
        /// 9100. cbupdatetype has no change handler, so only its SelectedIndex is read when a
        /// button is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvdaRio));
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.lbStateMsg = new System.Windows.Forms.Label();
            this.serialPort_GP = new System.IO.Ports.SerialPort(this.components);
            this.gbIPaddress = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numUD_NetPort = new System.Windows.Forms.NumericUpDown();
            this.tbIPaddresss4 = new System.Windows.Forms.TextBox();
            this.tbIPaddresss3 = new System.Windows.Forms.TextBox();
            this.tbIPaddresss2 = new System.Windows.Forms.TextBox();
            this.tbIPaddresss1 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.gbUartSet = new System.Windows.Forms.GroupBox();
            this.cbComList = new System.Windows.Forms.ComboBox();
            this.cbFlowCtrlList = new System.Windows.Forms.ComboBox();
            this.cbDataBitsList = new System.Windows.Forms.ComboBox();
            this.lbFlowCtrlList = new System.Windows.Forms.Label();
            this.lbDataBitsList = new System.Windows.Forms.Label();
            this.cbParityList = new System.Windows.Forms.ComboBox();
            this.cbStopBitsList = new System.Windows.Forms.ComboBox();
            this.lbParityList = new System.Windows.Forms.Label();
            this.lbStopBitsList = new System.Windows.Forms.Label();
            this.cbBaudRateList = new System.Windows.Forms.ComboBox();
            this.lbBaudRateList = new System.Windows.Forms.Label();
            this.lbComList = new System.Windows.Forms.Label();
            this.pb_update_progress = new System.Windows.Forms.ProgressBar();
            this.btn_update = new System.Windows.Forms.Button();
            this.tb_file_name = new System.Windows.Forms.TextBox();
            this.btn_open_file = new System.Windows.Forms.Button();
            this.btOpen_Close_Port = new System.Windows.Forms.Button();
            this.gbPortSelect = new System.Windows.Forms.GroupBox();
            this.pic2120State = new System.Windows.Forms.PictureBox();
            this.gbupdate = new System.Windows.Forms.GroupBox();
            this.btn_clear_ttf = new System.Windows.Forms.Button();
            this.cbupdatetype = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btn_English = new System.Windows.Forms.Button();
            this.btn_Chinese = new System.Windows.Forms.Button();
            this.gbIPaddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUD_NetPort)).BeginInit();
            this.gbUartSet.SuspendLayout();
            this.gbPortSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic2120State)).BeginInit();
            this.gbupdate.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbPort
            // 
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPort, "cbPort");
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Items.AddRange(new object[] {
            resources.GetString("cbPort.Items"),
            resources.GetString("cbPort.Items1"),
            resources.GetString("cbPort.Items2"),
            resources.GetString("cbPort.Items3")});
            this.cbPort.Name = "cbPort";
            this.cbPort.SelectedIndexChanged += new System.EventHandler(this.cbPort_SelectedIndexChanged);
            // 
            // lbStateMsg
            // 
            resources.ApplyResources(this.lbStateMsg, "lbStateMsg");
            this.lbStateMsg.Name = "lbStateMsg";
            // 
            // serialPort_GP
            // 
            this.serialPort_GP.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(this.serialPort_GP_ErrorReceived);
            this.serialPort_GP.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort_GP_DataReceived);
            // 
            // gbIPaddress
            // 
            this.gbIPaddress.Controls.Add(this.label2);
            this.gbIPaddress.Controls.Add(this.numUD_NetPort);
            this.gbIPaddress.Controls.Add(this.tbIPaddresss4);
            this.gbIPaddress.Controls.Add(this.tbIPaddresss3);
            this.gbIPaddress.Controls.Add(this.tbIPaddresss2);
            this.gbIPaddress.Controls.Add(this.tbIPaddresss1);
            this.gbIPaddress.Controls.Add(this.label8);
            this.gbIPaddress.Controls.Add(this.label9);
            this.gbIPaddress.Controls.Add(this.label10);
            resources.ApplyResources(this.gbIPaddress, "gbIPaddress");
            this.gbIPaddress.Name = "gbIPaddress";
            this.gbIPaddress.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numUD_NetPort
            // 
            resources.ApplyResources(this.numUD_NetPort, "numUD_NetPort");
            this.numUD_NetPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numUD_NetPort.Name = "numUD_NetPort";
            this.numUD_NetPort.Value = new decimal(new int[] {
            9100,
            0,
            0,
            0});
            this.numUD_NetPort.ValueChanged += new System.EventHandler(this.numUD_NetPort_ValueChanged);
            // 
            // tbIPaddresss4
            // 
            resources.ApplyResources(this.tbIPaddresss4, "tbIPaddresss4");
            this.tbIPaddresss4.Name = "tbIPaddresss4";
            this.tbIPaddresss4.TextChanged += new System.EventHandler(this.tbIPaddresss_TextChanged);
            this.tbIPaddresss4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIPaddresss_KeyPress);
            // 
            // tbIPaddresss3
            // 
            resources.ApplyResources(this.tbIPaddresss3, "tbIPaddresss3");
            this.tbIPaddresss3.Name = "tbIPaddresss3";
            this.tbIPaddresss3.TextChanged += new System.EventHandler(this.tbIPaddresss_TextChanged);
            this.tbIPaddresss3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIPaddresss_KeyPress);
            // 
            // tbIPaddresss2
            // 
            resources.ApplyResources(this.tbIPaddresss2, "tbIPaddresss2");
            this.tbIPaddresss2.Name = "tbIPaddresss2";
            this.tbIPaddresss2.TextChanged += new System.EventHandler(this.tbIPaddresss_TextChanged);
            this.tbIPaddresss2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIPaddresss_KeyPress);
            // 
            // tbIPaddresss1
            // 
            resources.ApplyResources(this.tbIPaddresss1, "tbIPaddresss1");
            this.tbIPaddresss1.Name = "tbIPaddresss1";
            this.tbIPaddresss1.TextChanged += new System.EventHandler(this.tbIPaddresss_TextChanged);
            this.tbIPaddresss1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIPaddresss_KeyPress);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // gbUartSet
            // 
            this.gbUartSet.Controls.Add(this.cbComList);
            this.gbUartSet.Controls.Add(this.cbFlowCtrlList);
            this.gbUartSet.Controls.Add(this.cbDataBitsList);
            this.gbUartSet.Controls.Add(this.lbFlowCtrlList);
            this.gbUartSet.Controls.Add(this.lbDataBitsList);
            this.gbUartSet.Controls.Add(this.cbParityList);
            this.gbUartSet.Controls.Add(this.cbStopBitsList);
            this.gbUartSet.Controls.Add(this.lbParityList);
            this.gbUartSet.Controls.Add(this.lbStopBitsList);
            this.gbUartSet.Controls.Add(this.cbBaudRateList);
            this.gbUartSet.Controls.Add(this.lbBaudRateList);
            this.gbUartSet.Controls.Add(this.lbComList);
            resources.ApplyResources(this.gbUartSet, "gbUartSet");
            this.gbUartSet.Name = "gbUartSet";
            this.gbUartSet.TabStop = false;
            // 
            // cbComList
            // 
            this.cbComList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbComList.FormattingEnabled = true;
            resources.ApplyResources(this.cbComList, "cbComList");
            this.cbComList.Name = "cbComList";
            this.cbComList.DropDown += new System.EventHandler(this.cbComList_DropDown);
            this.cbComList.SelectedIndexChanged += new System.EventHandler(this.cbComList_SelectedIndexChanged);
            // 
            // cbFlowCtrlList
            // 
            this.cbFlowCtrlList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFlowCtrlList.FormattingEnabled = true;
            this.cbFlowCtrlList.Items.AddRange(new object[] {
            resources.GetString("cbFlowCtrlList.Items"),
            resources.GetString("cbFlowCtrlList.Items1"),
            resources.GetString("cbFlowCtrlList.Items2"),
            resources.GetString("cbFlowCtrlList.Items3")});
            resources.ApplyResources(this.cbFlowCtrlList, "cbFlowCtrlList");
            this.cbFlowCtrlList.Name = "cbFlowCtrlList";
            this.cbFlowCtrlList.SelectedIndexChanged += new System.EventHandler(this.cbFlowCtrlList_SelectedIndexChanged);
            // 
            // cbDataBitsList
            // 
            this.cbDataBitsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDataBitsList.FormattingEnabled = true;
            resources.ApplyResources(this.cbDataBitsList, "cbDataBitsList");
            this.cbDataBitsList.Name = "cbDataBitsList";
            this.cbDataBitsList.SelectedIndexChanged += new System.EventHandler(this.cbDataBitsList_SelectedIndexChanged);
            // 
            // lbFlowCtrlList
            // 
            resources.ApplyResources(this.lbFlowCtrlList, "lbFlowCtrlList");
            this.lbFlowCtrlList.Name = "lbFlowCtrlList";
            // 
            // lbDataBitsList
            // 
            resources.ApplyResources(this.lbDataBitsList, "lbDataBitsList");
            this.lbDataBitsList.Name = "lbDataBitsList";
            // 
            // cbParityList
            // 
            this.cbParityList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParityList.FormattingEnabled = true;
            resources.ApplyResources(this.cbParityList, "cbParityList");
            this.cbParityList.Name = "cbParityList";
            this.cbParityList.SelectedIndexChanged += new System.EventHandler(this.cbParityList_SelectedIndexChanged);
            // 
            // cbStopBitsList
            // 
            this.cbStopBitsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStopBitsList.FormattingEnabled = true;
            resources.ApplyResources(this.cbStopBitsList, "cbStopBitsList");
            this.cbStopBitsList.Name = "cbStopBitsList";
            this.cbStopBitsList.SelectedIndexChanged += new System.EventHandler(this.cbStopBitsList_SelectedIndexChanged);
            // 
            // lbParityList
            // 
            resources.ApplyResources(this.lbParityList, "lbParityList");
            this.lbParityList.Name = "lbParityList";
            // 
            // lbStopBitsList
            // 
            resources.ApplyResources(this.lbStopBitsList, "lbStopBitsList");
            this.lbStopBitsList.Name = "lbStopBitsList";
            // 
            // cbBaudRateList
            // 
            this.cbBaudRateList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudRateList.FormattingEnabled = true;
            resources.ApplyResources(this.cbBaudRateList, "cbBaudRateList");
            this.cbBaudRateList.Name = "cbBaudRateList";
            this.cbBaudRateList.SelectedIndexChanged += new System.EventHandler(this.cbBaudRateList_SelectedIndexChanged);
            // 
            // lbBaudRateList
            // 
            resources.ApplyResources(this.lbBaudRateList, "lbBaudRateList");
            this.lbBaudRateList.Name = "lbBaudRateList";
            // 
            // lbComList
            // 
            resources.ApplyResources(this.lbComList, "lbComList");
            this.lbComList.Name = "lbComList";
            // 
            // pb_update_progress
            // 
            resources.ApplyResources(this.pb_update_progress, "pb_update_progress");
            this.pb_update_progress.Name = "pb_update_progress";
            // 
            // btn_update
            // 
            resources.ApplyResources(this.btn_update, "btn_update");
            this.btn_update.Name = "btn_update";
            this.btn_update.UseVisualStyleBackColor = true;
            this.btn_update.Click += new System.EventHandler(this.btn_update_Click);
            // 
            // tb_file_name
            // 
            resources.ApplyResources(this.tb_file_name, "tb_file_name");
            this.tb_file_name.Name = "tb_file_name";
            // 
            // btn_open_file
            // 
            resources.ApplyResources(this.btn_open_file, "btn_open_file");
            this.btn_open_file.Name = "btn_open_file";
            this.btn_open_file.UseVisualStyleBackColor = true;
            this.btn_open_file.Click += new System.EventHandler(this.btn_open_file_Click);
            // 
            // btOpen_Close_Port
            // 
            resources.ApplyResources(this.btOpen_Close_Port, "btOpen_Close_Port");
            this.btOpen_Close_Port.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btOpen_Close_Port.Name = "btOpen_Close_Port";
            this.btOpen_Close_Port.UseVisualStyleBackColor = true;
            this.btOpen_Close_Port.Click += new System.EventHandler(this.btOpen_Close_Port_Click);
            // 
            // gbPortSelect
            // 
            this.gbPortSelect.Controls.Add(this.gbUartSet);
            this.gbPortSelect.Controls.Add(this.cbPort);
            this.gbPortSelect.Controls.Add(this.btOpen_Close_Port);
            this.gbPortSelect.Controls.Add(this.pic2120State);
            this.gbPortSelect.Controls.Add(this.lbStateMsg);
            this.gbPortSelect.Controls.Add(this.gbIPaddress);
            resources.ApplyResources(this.gbPortSelect, "gbPortSelect");
            this.gbPortSelect.Name = "gbPortSelect";
            this.gbPortSelect.TabStop = false;
            // 
            // pic2120State
            // 
            resources.ApplyResources(this.pic2120State, "pic2120State");
            this.pic2120State.Name = "pic2120State";
            this.pic2120State.TabStop = false;
            this.pic2120State.Click += new System.EventHandler(this.pic2120State_Click);
            this.pic2120State.Paint += new System.Windows.Forms.PaintEventHandler(this.pic2120State_Paint);
            // 
            // gbupdate
            // 
            this.gbupdate.Controls.Add(this.btn_clear_ttf);
            this.gbupdate.Controls.Add(this.cbupdatetype);
            this.gbupdate.Controls.Add(this.pb_update_progress);
            this.gbupdate.Controls.Add(this.label3);
            this.gbupdate.Controls.Add(this.tb_file_name);
            this.gbupdate.Controls.Add(this.label1);
            this.gbupdate.Controls.Add(this.btn_open_file);
            this.gbupdate.Controls.Add(this.btn_update);
            resources.ApplyResources(this.gbupdate, "gbupdate");
            this.gbupdate.Name = "gbupdate";
            this.gbupdate.TabStop = false;
            // 
            // btn_clear_ttf
            // 
            resources.ApplyResources(this.btn_clear_ttf, "btn_clear_ttf");
            this.btn_clear_ttf.Name = "btn_clear_ttf";
            this.btn_clear_ttf.UseVisualStyleBackColor = true;
            this.btn_clear_ttf.Click += new System.EventHandler(this.btn_clear_ttf_Click);
            // 
            // cbupdatetype
            // 
            this.cbupdatetype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbupdatetype, "cbupdatetype");
            this.cbupdatetype.FormattingEnabled = true;
            this.cbupdatetype.Items.AddRange(new object[] {
            resources.GetString("cbupdatetype.Items"),
            resources.GetString("cbupdatetype.Items1"),
            resources.GetString("cbupdatetype.Items2")});
            this.cbupdatetype.Name = "cbupdatetype";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btn_English
            // 
            resources.ApplyResources(this.btn_English, "btn_English");
            this.btn_English.Name = "btn_English";
            this.btn_English.UseVisualStyleBackColor = true;
            this.btn_English.Click += new System.EventHandler(this.btn_English_Click);
            // 
            // btn_Chinese
            // 
            resources.ApplyResources(this.btn_Chinese, "btn_Chinese");
            this.btn_Chinese.Name = "btn_Chinese";
            this.btn_Chinese.UseVisualStyleBackColor = true;
            this.btn_Chinese.Click += new System.EventHandler(this.btn_Chinese_Click);
            // 
            // EvdaRio
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.btn_Chinese);
            this.Controls.Add(this.btn_English);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.gbupdate);
            this.Controls.Add(this.gbPortSelect);
            this.Name = "EvdaRio";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EvdaRio_FormClosed);
            this.Load += new System.EventHandler(this.EvdaRio_Load);
            this.gbIPaddress.ResumeLayout(false);
            this.gbIPaddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUD_NetPort)).EndInit();
            this.gbUartSet.ResumeLayout(false);
            this.gbUartSet.PerformLayout();
            this.gbPortSelect.ResumeLayout(false);
            this.gbPortSelect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic2120State)).EndInit();
            this.gbupdate.ResumeLayout(false);
            this.gbupdate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Compared against the PORT constants. It starts at 0, which matches none of them until
        /// cbPort_SelectedIndexChanged sets it.
        /// </summary>
        public UInt32 PortType;                         //接口类型
        public UInt32 PrinterMod_Current = 0;       //当前测试主机选择的打印机型号
        public UInt32 PrinterMod_Last = 0;       //当前测西主机上一个型号
        public UInt32 PrinterMod_Series = 0;        //为0 是GP系列的老打印机；

        protected bool b_portstate = false;

        /// <summary>
        /// Every set repaints the status dot through picRefreshAppend, so assigning it from the
        /// connect thread is enough to update the window; b_portstate is the backing field.
        /// </summary>
        private bool PortState 
        {
            get { return b_portstate; }
            set 
            {
                b_portstate = value;
                picRefreshAppend();
            }
        }

        /// <summary>
        /// -1 means no open USB handle. StartPrinter, btn_update_Click and btn_clear_ttf_Click all
        /// test it for &gt;= 0.
        /// </summary>
        public int usbHandle = -1;

        /// <summary>
        /// The same handle cut to 16 bits, the form that print.WriteUsb and print.CloseUsb take. A
        /// failed open of -1 becomes 65535 here, so the open checks use usbHandle instead.
        /// </summary>
        public ushort usbHandle16;

        /// <summary>
        /// True while PrintPortLink runs; pic2120State_Paint then draws aqua and shows the
        /// connecting message.
        /// </summary>
        private bool ConnetingState = false;
        /// <summary>
        /// When false, the next paint with the port open keeps the current label text once and then
        /// sets this back to true.
        /// </summary>
        private bool lbStateMsgChange = true;
        #region Socket

        /// <summary>
        /// Dotted address used by SocketOpen. It is set from the four boxes only when they form a
        /// valid address, and it is saved to the settings file.
        /// </summary>
        public string IpAddressHost = "";
        /// <summary>
        /// Kept in step with numUD_NetPort by its ValueChanged handler; both start at 9100.
        /// </summary>
        private int NetPort = 9100;
        #endregion
        /*********************************/

        #region COM

        private int m_CurrentBaudRate;

        /// <summary>
        /// Port choices made in cbComList: the LPT name passed to NewLpt, the USB list index, and
        /// the serial port name for serialPort_GP.
        /// </summary>
        private string m_CurrentLptPort = "";
        private int m_CurrentUSBPort = 0;
        private string m_CurrentUartPort = "";


        /// <summary>
        /// Serial settings. The combo handlers change them, and SerialPort_Set copies them onto
        /// serialPort_GP before each open.
        /// </summary>
        private Handshake m_CurrentHandshake = Handshake.None;
        private Parity m_CurrentParity = Parity.None;
        private StopBits m_CurrentStopBits = StopBits.One;
        private int m_CurrentDataBits = 8;
        /// <summary>
        /// With RTS enabled, UartSendData writes only while CTS is held.
        /// </summary>
        private bool m_SerialRtsEnable = true;
        private bool m_SerialDtrEnable = true;
        /// <summary>
        /// Count of bytes stored in ReceData_Save; RevAppend appends at this offset.
        /// </summary>
        private int m_ReceNum = 0;
        private byte[] ReceData_Save = new byte[ReceMaxNun];
        #endregion

        #region PrinterInfo

        private ulong m_sendnum=0;
        private ulong m_SendNum
        {
            get { return m_sendnum; }
            set { m_sendnum = value; }
        }
        /// <summary>
        /// Low and high halves of a running sum of every byte passed to SendData2Printer. A carry
        /// goes into the high half whenever the low half wraps.
        /// </summary>
        private ulong m_sendsum_l=0;
        private ulong m_SendSum_L
        {
            get { return m_sendsum_l; }
            set { m_sendsum_l = value; }
        }
        private ulong m_sendsum_h=0;
        private ulong m_SendSum_H
        {
            get { return m_sendsum_h; }
            set { m_sendsum_h = value; }
        }
        #endregion
        #region usb

        /// <summary>
        /// Used to build the USB list and for SendData2Printer on USB. The connect and update paths
        /// use print with usbHandle16 instead.
        /// </summary>
        private libUsbContorl.UsbOperation NewUsb = new UsbOperation();

        #endregion
        #region LPT

        /// <summary>
        /// A second UsbOperation instance, used only for the LPT calls.
        /// </summary>
        private libUsbContorl.UsbOperation NewLpt = new UsbOperation();
        #endregion

        #region Socket

        /// <summary>
        /// Raised by SocketSend and handled by DataSender_EventDataSend, which writes to the
        /// sockets.
        /// </summary>
        private event NetEvent.DataSendHandler EventDataSend;

        /// <summary>
        /// Raised by TCPCallBack with the received bytes. EvdaRio_Load hooks Configer_DataReceived
        /// to it, which stores the bytes through RevAppend.
        /// </summary>
        public event NetEvent.DataReceivedHandler DataReceived;

        /// <summary>
        /// Open TCP clients. SocketOpen clears the list first, so after a successful open it holds
        /// one client.
        /// </summary>
        BindingList<MyTCPClient> lstClient = new BindingList<MyTCPClient>();
        #endregion

        #region UpdateInfo

        /// <summary>
        /// Index of the pack Update_PB is sending; it is reset to 0 when the send finishes.
        /// </summary>
        public int UpdataOffset = 0;
        /// <summary>
        /// Number of 1024-byte packs, rounded up. A 2500-byte file gives 2500 / 1024 = 2 with 452
        /// bytes left over, so 3 packs.
        /// </summary>
        public int UpdataPackCount = 0;
        public int OnePackSize = 1024;
        public string UploadFilePath = "";
        public string UploadFileName = "";
        public string UploadFileExte = "";
        /// <summary>
        /// Bytes being sent. btn_update_Click fills it from the file or from the built-in logo
        /// resource, and Update_PB sets it to null when done.
        /// </summary>
        public byte[] UploadFileData;
        /// <summary>
        /// Sixteen-entry table indexed by a 4-bit value; GetCrc32 looks it up twice per byte, once
        /// for each nibble.
        /// </summary>
        protected uint[] CRCtbl = new uint[] {
            0x0, 0x1DB71064, 0x3B6E20C8, 0x26D930AC, 0x76DC4190, 0x6B6B51F4, 0x4DB26158, 0x5005713C,
            0xEDB88320, 0xF00F9344, 0xD6D6A3E8, 0xCB61B38C, 0x9B64C2B0, 0x86D3D2D4, 0xA00AE278, 0xBDBDF21C
        };
        #endregion
        /**************Language type Change*****************/
        private Language_String LS = new Language_String();
        /// <summary>
        /// Saved to the settings file by name. LanguageToChinese and LanguageToEnglish set it after
        /// they have applied the resources.
        /// </summary>
        private Language_Type LanguageType = Language_Type.Chinese;

        private enum Language_Type
        {
            Chinese = 0,
            English = 1,
        }

        /// <summary>
        /// Used by Update_PB to call itself again on the UI thread.
        /// </summary>
        private delegate void UpdateDelegate();

        /************************Init Othres**************************/
        public EvdaRio()
        {
            InitializeComponent();
        }
        /// <summary>
        /// On each activation, if the input method is open and in full-width mode, the shape-toggle
        /// hotkey is simulated to switch it to half-width. tbIPaddresss_KeyPress rejects any
        /// character outside '0' to '9', so full-width digits would not get through.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            IntPtr HIme = ImmGetContext(this.Handle);
            if (ImmGetOpenStatus(HIme))
            {
                int iMode = 0;
                int iSentence = 0;
                bool bSuccess = ImmGetConversionStatus(HIme, ref iMode, ref iSentence);
                if (bSuccess)
                {
                    if ((iMode & IME_CMODE_FULLSHAPE) > 0)
                        ImmSimulateHotKey(this.Handle, IME_CHOTKEY_SHAPE_TOGGLE);
                }
            }
        }
        /// <summary>
        /// Order matters here. ReadSettings runs first, and its language switch rebinds cbPort and
        /// selects index 0, which runs cbPort_SelectedIndexChanged. The serial lists are bound
        /// after that, so binding selects their first items (parity None, data bits 8), and the two
        /// indices then pick stop bits "One" and baud "9600".
        /// </summary>
        private void EvdaRio_Load(object sender, EventArgs e)
        {
            //get file version

            Version version = new Version(Application.ProductVersion);
            this.Text = this.Text + "  V" + version.ToString();
            ReadSettings();
            cbPort.SelectedIndex = 0;
            cbupdatetype.SelectedIndex = 0;

            cbBaudRateList.DataSource = GetBaudRateList();
            cbParityList.DataSource = GetParityList();
            cbDataBitsList.DataSource = GetDataBitsList();
            cbStopBitsList.DataSource = GetStopBitsList();
            cbStopBitsList.SelectedIndex = 2;
            cbBaudRateList.SelectedIndex = 6;

            // Until these are hooked, SocketSend returns false and TCPCallBack passes received
            // data to no one.
            DataReceived += Configer_DataReceived;
            EventDataSend += DataSender_EventDataSend;
        }

        /// <summary>
        /// Settings are written first. Then only the port of the current PortType is closed;
        /// Dispose also closes both UsbOperation instances.
        /// </summary>
        private void EvdaRio_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveSettings();
            if (serialPort_GP.IsOpen) serialPort_GP.Close();

            if (PortType == PORTLPT) {
                NewLpt.CloseLptPort();
            } else if (PortType == PORTUSB) {
                NewUsb.CloseUSBPort();
            } else if (PortType == PORTDRIVE) {
                return;
            } else if (PortType == PORTSOCKET) {
                SocketClose();
            }

        }
        
        #endregion
        #region Method

        /// <summary>
        /// Returns the palette of a 1x1 indexed bitmap of the smallest depth that holds nColors: up
        /// to 2 colours gives 1 bit, 3 to 16 gives 4 bits, and over 16 gives 8 bits. The bitmap is
        /// disposed, but the palette it returned is kept.
        /// </summary>
        protected ColorPalette GetColorPalette(uint nColors)
        {
            PixelFormat pxfm = PixelFormat.Format1bppIndexed;
            if (nColors > 2)
                pxfm = PixelFormat.Format4bppIndexed;
            if (nColors > 16)
                pxfm = PixelFormat.Format8bppIndexed;
            Bitmap bmp = new Bitmap(1, 1, pxfm);
            ColorPalette plt = bmp.Palette;
            bmp.Dispose();
            return plt;
        }
        /// <summary>
        /// Each string is cut into two-character pairs, and an odd-length string ends with one lone
        /// digit. So {"ABC", "1"} gives AB, C and 1, which become bytes 0xAB, 0x0C and 0x01. If any
        /// pair fails to parse, the exception text is shown in lbStateMsg and an empty array is
        /// returned.
        /// </summary>
        public byte[] HexStrToByte(string[] str)
        {
            byte[] returnBytes;
            List<string> hexList = new List<string>();
            foreach (string hexItem in str)
            {
                int k;
                if (hexItem.Length % 2 == 0)
                {
                    for (k = 0; k < hexItem.Length; k += 2)
                        hexList.Add(hexItem.Substring(k, 2));
                }
                else
                {
                    for (k = 0; k < hexItem.Length - 1; k += 2)
                        hexList.Add(hexItem.Substring(k, 2));
                    hexList.Add(hexItem.Substring(k, 1));
                }
            }
            returnBytes = new byte[hexList.Count];
            try
            {
                for (int i = 0; i < hexList.Count; i++)
                    returnBytes[i] = Convert.ToByte(hexList[i], 16);
                return returnBytes;
            }
            catch (Exception ex)
            {
                lbStateMsg.Text = ex.ToString();
                return new byte[0];
            }
        }
        /// <summary>
        /// Encodes with the system default code page and writes each byte as two upper-case hex
        /// digits followed by a space, so "AB" gives "41 42 ".
        /// </summary>
        public string StringToHexStr(string str)
        {
            string hexString = "";
            byte[] bytes = Encoding.Default.GetBytes(str);
            foreach (byte b in bytes)
                hexString = hexString + b.ToString("X").PadLeft(2, '0') + " ";
            return hexString;
        }
        /// <summary>
        /// Joins the decimal value of each byte with no separator, so {"0A0B"} gives bytes 10 and
        /// 11 and the string "1011".
        /// </summary>
        public string HexStrToString(string[] str)
        {
            string result = "";
            byte[] bytes = HexStrToByte(str);
            foreach (byte b in bytes)
                result += b.ToString();
            return result;
        }
        /// <summary>
        /// Reads Length bytes in one Read call and then rewinds, so the stream must be seekable and
        /// have a known length.
        /// </summary>
        public byte[] StreamToBytes(Stream stream)
        {
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);
            stream.Seek(0, SeekOrigin.Begin);
            return bytes;
        }
        public Stream BytesToStream(byte[] bytes)
        {
            return new MemoryStream(bytes);
        }
        static public string ASCIIByteToString(byte[] characters)
        {
            return new ASCIIEncoding().GetString(characters);
        }
        static public string UnicodeByteToString(byte[] characters)
        {
            return new UnicodeEncoding().GetString(characters);
        }
        static public string DefaultByteToString(byte[] characters)
        {
            return Encoding.Default.GetString(characters);
        }
        /// <summary>
        /// Fills the first size bytes of buf; a size larger than buf.Length throws.
        /// </summary>
        static public void memset(byte[] buf, byte val, int size)
        {
            for (int i = 0; i < size; i++)
                buf[i] = val;
        }
        #region Uart
        /// <summary>
        /// Reads the serial port names from the data of each value under
        /// HARDWARE\DEVICEMAP\SERIALCOMM in the local machine registry. Each name is cut to at most
        /// five characters, so "COM3" and "COM10" stay as they are. The order follows
        /// GetValueNames.
        /// </summary>
        private string[] GetComList()
        {
            RegistryKey keyCom = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("HARDWARE").OpenSubKey("DEVICEMAP").OpenSubKey("SERIALCOMM");
            // A machine without serial ports has no such key; UpDatacbComList takes null as no ports.
            if (keyCom == null)
                return null;
            string[] sSubKeys = keyCom.GetValueNames();
            string[] sCom = new string[sSubKeys.Length];
            for (int i = 0; i < sSubKeys.Length; i++)
            {
                sCom[i] = keyCom.GetValue(sSubKeys[i], "COMM-1").ToString();
                if (sCom[i].Length > 4) sCom[i] = sCom[i].Substring(0, 5);
            }
            keyCom.Close();
            return sCom;
        }
        #endregion
        #region LPT
        /// <summary>
        /// Reads each value's data under HARDWARE\DEVICEMAP\PARALLEL PORTS and keeps the four
        /// characters starting at offset 12 as the port name given to NewLpt. Data shorter than
        /// that throws.
        /// </summary>
        private string[] GetLptList()
        {
            RegistryKey keyLpt = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("HARDWARE").OpenSubKey("DEVICEMAP").OpenSubKey("PARALLEL PORTS");
            // A machine without parallel ports has no such key; UpDatacbComList takes null as no ports.
            if (keyLpt == null)
                return null;
            string[] sSubKeys = keyLpt.GetValueNames();
            string[] sLpt = new string[sSubKeys.Length];
            for (int i = 0; i < sSubKeys.Length; i++)
                sLpt[i] = keyLpt.GetValue(sSubKeys[i], "LPTL-1").ToString().Substring(12, 4);
            keyLpt.Close();
            return sLpt;
        }
        #endregion
        #region Set
        /// <summary>
        /// Writes each setting on its own line, wrapped in its own &lt;Name_Start&gt; and
        /// &lt;Name_End&gt; tags, which ReadSettings splits on. Handshake is stored as its integer
        /// value and LanguageType by its enum name.
        /// </summary>
        public void SaveSettings()
        {
            string ipaddresss = IpAddressHost;
            string Baudrate = m_CurrentBaudRate.ToString();
            string DataBits = m_CurrentDataBits.ToString();
            string Parity = m_CurrentParity.ToString();
            string StopBits = m_CurrentStopBits.ToString();
            string Handshake = ((int)m_CurrentHandshake).ToString();
            string FilePathIni = tb_file_name.Text;
            string LanguageType_ini = LanguageType.ToString();

            string UserSettingPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase; //获取程序路径

            // File.Create truncates any old file, and CreateText then rewrites it.
            FileStream fs = File.Create(UserSettingPath + "UserSetting.ini");
            fs.Close();
            StreamWriter textWriter = File.CreateText(UserSettingPath + "UserSetting.ini");
            textWriter.WriteLine("<IpAddress_Start>" + ipaddresss + "<IpAddress_End>");
            textWriter.WriteLine("<Baudrate_Start>" + Baudrate + "<Baudrate_End>");
            textWriter.WriteLine("<DataBits_Start>" + DataBits + "<DataBits_End>");
            textWriter.WriteLine("<Parity_Start>" + Parity + "<Parity_End>");
            textWriter.WriteLine("<StopBits_Start>" + StopBits + "<StopBits_End>");
            textWriter.WriteLine("<Handshake_Start>" + Handshake + "<Handshake_End>");
            textWriter.WriteLine("<FilePathIni_Start>" + FilePathIni + "<FilePathIni_End>");
            textWriter.WriteLine("<LanguageType_Start>" + LanguageType_ini + "<LanguageType_End>");
            textWriter.Close();
        }
        /// <summary>
        /// Starts from built-in defaults and, for each tag pair, takes the text between the tags.
        /// Splitting "&lt;Baudrate_Start&gt;9600&lt;Baudrate_End&gt;" on both tags gives three
        /// parts with "9600" in the middle; fewer than three parts keeps the default.
        /// </summary>
        public void ReadSettings()
        {
            string UserSettingPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase; //获取程序路径
            string ipaddresss = "192.168.123.250";
            string Baudrate = "9600";
            string DataBits = "8";
            string Parity = "None";
            string StopBits = "One";
            string Handshake = "0";

            string AutoTimerNum = "100";
            string StopAfterNum = "0";
            string ShortConnectNum = "0";
            string FilePathIni = "";
            string LanguageType = "0";

            string UserSettingPathINI = UserSettingPath + "UserSetting.ini";

            // Opening with OpenOrCreate makes sure the file exists, so the reader below does not
            // fail on a first run.
            FileStream fs = new FileStream(UserSettingPathINI, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
            fs.Close();
            StreamReader textReader = new StreamReader(UserSettingPathINI);
            string readTemp = textReader.ReadToEnd();
            if (readTemp != "")
            {
                string[] readTempString;
                readTempString = readTemp.Split(new string[2] { "<IpAddress_Start>", "<IpAddress_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    ipaddresss = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<Baudrate_Start>", "<Baudrate_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    Baudrate = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<DataBits_Start>", "<DataBits_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    DataBits = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<Parity_Start>", "<Parity_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    Parity = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<StopBits_Start>", "<StopBits_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    StopBits = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<Handshake_Start>", "<Handshake_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    Handshake = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<AutoTimerNum_Start>", "<AutoTimerNum_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    AutoTimerNum = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<StopAfterNum_Start>", "<StopAfterNum_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    StopAfterNum = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<ShortConnectNum_Start>", "<ShortConnectNum_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    ShortConnectNum = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<FilePathIni_Start>", "<FilePathIni_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    FilePathIni = readTempString[1];
                readTempString = readTemp.Split(new string[2] { "<LanguageType_Start>", "<LanguageType_End>" }, StringSplitOptions.None);
                if (readTempString.Length > 2)
                    LanguageType = readTempString[1];
            }
            textReader.Close();

            if (ipaddresss == "" || ipaddresss == null)
                ipaddresss = "192.168.123.100";
            IpAddressHost = ipaddresss;

            // The address must have four dot-separated parts to fill the four boxes.
            string[] IpNum = ipaddresss.Split('.');
            tbIPaddresss1.Text = IpNum[0];
            tbIPaddresss2.Text = IpNum[1];
            tbIPaddresss3.Text = IpNum[2];
            tbIPaddresss4.Text = IpNum[3];

            if (Baudrate == "" || Baudrate == null)
                Baudrate = "9600";
            cbBaudRateList.Text = Baudrate;
            if (DataBits == "" || DataBits == null)
                DataBits = "8";
            cbDataBitsList.Text = DataBits;
            if (Parity == "" || Parity == null)
                Parity = "None";
            cbParityList.Text = Parity;
            if (StopBits == "" || StopBits == null)
                StopBits = "One";
            cbStopBitsList.Text = StopBits;
            if (Handshake == "" || Handshake == null)
                Handshake = "0";
            // The saved integer is used as the index into cbFlowCtrlList, whose order matches the
            // Handshake enum.
            cbFlowCtrlList.SelectedIndex = int.Parse(Handshake);


            // The saved name is "Chinese" or "English"; anything else, including the default "0",
            // picks Chinese.
            switch (LanguageType)
            {
                case "Chinese":
                    LanguageToChinese();
                    break;
                case "English":
                    LanguageToEnglish();
                    break;
                default:
                    LanguageToChinese();
                    break;
            }

            // A saved update-file path is restored only if that file still exists.
            if (System.IO.File.Exists(FilePathIni))
            {
                UploadFilePath = FilePathIni;
                tb_file_name.Text = UploadFilePath;
            }
        }
        #endregion
        #region Printer
        /// <summary>
        /// Opens the port of the current PortType on the calling thread. Unlike PrintPortLink, it
        /// does not show the connecting state.
        /// </summary>
        public void StartPrinter()//
        {
            if (PortType == PORTUSB) {
                // The handle still open, as on a device change, is closed before reopening.
                if (usbHandle >= 0) print.CloseUsb(usbHandle16);
                // vid and pid are the ASCII bytes of strVid and strPid.
                usbHandle = print.OpenUsb(vid,pid);
                usbHandle16 = (ushort)usbHandle;
                if (usbHandle>=0) {
                    PortState = true;
                } else {
                    PortState = false;
                }
            } else if (PortType == PORTUART) {
                // On UART, any exception leaves PortState as it was.
                try {
                    SerialPort_Set();
                    PortState = serialPort_GP.IsOpen;
                }
                catch { }
            } else if (PortType == PORTDRIVE) {
                return;
            } else if (PortType == PORTSOCKET) {
                PortState = SocketOpen(IpAddressHost, NetPort);
            } else if (PortType == PORTLPT) {
                PortState = NewLpt.LinkLPT(m_CurrentLptPort);
            }
        }
        public void EndPrinter()//
        {
            if (PortType == PORTUSB) {
                print.CloseUsb(usbHandle16);
                // Resetting usbHandle to -1 is what makes the update and clear-font buttons refuse
                // to write.
                usbHandle = -1;
                PortState = false;
            } else if (PortType == PORTUART) {
                if (serialPort_GP.IsOpen) serialPort_GP.Close();
                PortState = serialPort_GP.IsOpen;
            } else if (PortType == PORTDRIVE) {
                return;
            } else if (PortType == PORTSOCKET) {
                SocketClose();
                PortState = false;
            } else if (PortType == PORTLPT) {
                NewLpt.CloseLptPort();
                PortState = false;
            }
        }
        /// <summary>
        /// Adds each byte to the 128-bit sum held in m_SendSum_H and m_SendSum_L, then writes the
        /// data through the port of PortType. The carry test works like this: with L at
        /// ulong.MaxValue - 1 and a byte of 5, the room a is 1 and 1 - 5 &lt; 0, so L becomes 5 - 1
        /// - 1 = 3 and H grows by 1. That matches (MaxValue - 1) + 5 wrapping round to 3.
        /// </summary>
        public void  SendData2Printer(byte[] data)
        {
             foreach (byte b in data)
             {
                 ulong a=ulong.MaxValue-m_SendSum_L;
                 // While the room left exceeds int.MaxValue, no byte can overflow. The int casts
                 // below are reached only when the room fits in an int.
                 if(a>int.MaxValue)
                 {
                     m_SendSum_L+=b;
                 }
                 else if((int)a-b<0)
                 {
                     m_SendSum_L=(ulong)(b-(int)a-1);
                     m_SendSum_H+=1;
                 }
                 else
                 {
                     m_SendSum_L+=b;
                 }
             }           
            // USB sends here go through NewUsb. Firmware, font and logo traffic instead goes
            // through print.WriteUsb on usbHandle16.
            if (PortType == PORTUSB)
                NewUsb.SendData2USB(data,data.Length);
            else if (PortType == PORTUART)
                UartSendData(data, data.Length);
            else if (PortType == PORTDRIVE) 
                return;
            else if (PortType == PORTSOCKET) 
                SocketSend(data);
            else if (PortType == PORTLPT)
                NewLpt.SendData2LPT(m_CurrentLptPort, data);
        }
        /// <summary>
        /// Encodes with the system default code page; the helpers that follow differ only in the
        /// encoding they use.
        /// </summary>
        public void  SendData2Printer(string str)
        {
             Byte[] sendBytes = Encoding.Default.GetBytes(str);
             SendData2Printer(sendBytes);
        }
        public void SendUTF8toPrinter(string str)
        {
            Byte[] sendBytes = Encoding.UTF8.GetBytes(str);
            SendData2Printer(sendBytes);
        }
        public void SendGb2312toPrinter(string str)
        {
            Byte[] sendBytes = Encoding.GetEncoding("gb2312").GetBytes(str);
            SendData2Printer(sendBytes);
        }
        public void SendGb18030toPrinter(string str)
        {
            Byte[] sendBytes = Encoding.GetEncoding("gb18030").GetBytes(str);
            SendData2Printer(sendBytes);
        }
        public void SendBig5toPrinter(string str)
        {
            Byte[] sendBytes = Encoding.GetEncoding("big5").GetBytes(str);
            SendData2Printer(sendBytes);
        }
        public void SendKsc5601toPrinter(string str)
        {
            Byte[] sendBytes = Encoding.GetEncoding("ksc5601").GetBytes(str);
            SendData2Printer(sendBytes);
        }
        /// <summary>
        /// Runs on the thread started by PrintPortLink_Theard. ConnetingState and a repaint show
        /// the connecting state, the port of PortType is closed and reopened, and PortState is set
        /// from the outcome. A final repaint then shows the result.
        /// </summary>
        public void PrintPortLink()//
        {
            ConnetingState = true;
            picRefreshAppend();
            switch (PortType)
            {
                case PORTUSB:
                    // The current handle or socket is closed before reopening, so that each
                    // attempt starts fresh. For USB, usbHandle stays negative when the open fails.
                    print.CloseUsb(usbHandle16);
                    usbHandle = print.OpenUsb(vid,pid);
                    usbHandle16 = (ushort)usbHandle;
                    if (usbHandle >= 0)
                        PortState = true;
                    else
                        PortState = false;
                    break;
                case PORTDRIVE:
                    break;
                case PORTSOCKET:
                    SocketClose();
                    PortState = SocketOpen(IpAddressHost, NetPort);
                    break;
                case PORTUART:
                    SerialPort_Set();
                    if (serialPort_GP == null)
                        PortState = false;
                    else if (serialPort_GP.IsOpen)
                        PortState = true;
                    else
                        PortState = false;

                    break;
                // Covers PORTLPT, and also PortType 0 before any port type has been chosen.
                default:
                    NewLpt.CloseLptPort();
                    if (NewLpt.LinkLPT(m_CurrentLptPort)) PortState = true;
                    else PortState = false;
                    break;
            }
            ConnetingState = false;
            picRefreshAppend();
 
        }
        /// <summary>
        /// Runs PrintPortLink on a background thread, so blocking opens such as a TCP connect do
        /// not freeze the window. Background threads do not keep the process alive.
        /// </summary>
        public void PrintPortLink_Theard()
        {
            Thread thread = new Thread(PrintPortLink) { IsBackground = true };
            thread.Start();
        }
        #endregion
        #region Serial
        /// <summary>
        /// Creates serialPort_GP if it is null, with the same event handlers as the designer. It
        /// then closes the port, copies every current setting onto it and opens it again. Closing
        /// first matters because PortName cannot be changed on an open port. Failures are shown
        /// with lbMsgAppend, so this can run on the connect thread.
        /// </summary>
        public void SerialPort_Set()       
        {
            if (serialPort_GP == null)
            {
                serialPort_GP = new SerialPort();
                serialPort_GP.Handshake = m_CurrentHandshake;
                serialPort_GP.RtsEnable = m_SerialRtsEnable;
                serialPort_GP.DtrEnable = m_SerialDtrEnable;
                serialPort_GP.ReceivedBytesThreshold = 1;
                serialPort_GP.ErrorReceived += new SerialErrorReceivedEventHandler(serialPort_GP_ErrorReceived);
                serialPort_GP.DataReceived +=new SerialDataReceivedEventHandler(serialPort_GP_DataReceived);
            }
            if (serialPort_GP.IsOpen) serialPort_GP.Close();
            try
            {
                serialPort_GP.Handshake = m_CurrentHandshake;
                serialPort_GP.RtsEnable = m_SerialRtsEnable;
                serialPort_GP.DtrEnable = m_SerialDtrEnable;
                serialPort_GP.PortName = m_CurrentUartPort;
                serialPort_GP.BaudRate = m_CurrentBaudRate;
                serialPort_GP.Parity = m_CurrentParity;
                serialPort_GP.DataBits = (m_CurrentDataBits);
                serialPort_GP.StopBits = m_CurrentStopBits;
                // The read buffer size matches the 500000-byte frame buffer in
                // serialPort_GP_DataReceived.
                serialPort_GP.ReadBufferSize = 500000;
                serialPort_GP.WriteBufferSize = 2048;
                serialPort_GP.ReadTimeout = 100;
                serialPort_GP.WriteTimeout = 10000;
                if (serialPort_GP.IsOpen == false)
                    serialPort_GP.Open();
            }
            catch (Exception )
            {
                lbMsgAppend(LS.str_lbStateMsg_4);
            }
        }
        #endregion
        #endregion
        #region Event Function
        #region Baud
        /// <summary>
        /// Index 6 is "9600", which EvdaRio_Load selects.
        /// </summary>
        private string[] GetBaudRateList()
        {
            return (new string[] { "110", "300", "600", "1200", "2400", "4800", "9600", "14400", "19200", "38400", "56000", "57600", "115200", "128000", "256000" });
        }
        /// <summary>
        /// Returns the enum names None, Odd, Even, Mark and Space;
        /// cbParityList_SelectedIndexChanged parses the chosen name back with Enum.Parse.
        /// </summary>
        private string[] GetParityList()
        {
            return Enum.GetNames(typeof(Parity));
        }
        private string[] GetDataBitsList()
        {
            return (new string[] { "8", "7", "6", "5" });
        }
        /// <summary>
        /// Reversed enum names give OnePointFive, Two, One, None, and None, last, is cut off because
        /// SerialPort takes no StopBits.None. Index 2 in EvdaRio_Load selects "One".
        /// </summary>
        private string[] GetStopBitsList()
        {
            string[] slist = Enum.GetNames(typeof(StopBits));
            Array.Reverse(slist, 0, slist.Length);
            Array.Resize(ref slist, slist.Length - 1);
            return slist;
        }
        #endregion
        #region Uart
        private void serialPort_GP_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {

        }
        /// <summary>
        /// Raised on a SerialPort worker thread, since the threshold is one byte. It drains
        /// everything waiting into RevAppend, one Read of up to 500000 bytes at a time.
        /// </summary>
        private void serialPort_GP_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] frameByte = new byte[500000];
            int OneFrameLen = 0;
            while (serialPort_GP.BytesToRead > 0)
            {
                OneFrameLen = serialPort_GP.Read(frameByte, 0, frameByte.Length);
                RevAppend(frameByte, OneFrameLen);
            }
        }
        #endregion
        #region COM LPT USB
        /// <summary>
        /// Refreshes the list each time it opens, so ports added since load show up.
        /// </summary>
        private void cbComList_DropDown(object sender, EventArgs e)
        {
            UpDatacbComList();
        }
        /// <summary>
        /// The DataSource is replaced only when the port names differ. Reassigning it changes the
        /// selection and raises SelectedIndexChanged, which starts a reconnect. The USB list is always
        /// rebuilt as "USB0".."USBn-1" from the device count.
        /// </summary>
        private void UpDatacbComList()
        {
            string[] sCom = (string[])cbComList.DataSource;
            if (sCom == null)
                sCom = new string[0];
            if (PortType == PORTUART)
            {
                string[] sCom1 = GetComList();
                if (sCom1 != null)
                {
                    if (sCom.Length == sCom1.Length)
                    {
                        for (int i = 0; i < sCom.Length; i++)
                        {
                            if (sCom1[i] != sCom[i])
                            {
                                cbComList.DataSource = sCom1;
                                break;
                            }
                        }
                    }
                    else
                        cbComList.DataSource = sCom1;
                }
                else
                {
                    cbComList.DataSource = (new string[0]);
                }
            }
            else if (PortType == PORTLPT)
            {
                string[] sCom1 = GetLptList();
                if (sCom1 != null)
                {
                    if (sCom.Length == sCom1.Length)
                    {
                        for (int i = 0; i < sCom.Length; i++)
                        {
                            if (sCom1[i] != sCom[i])
                            {
                                cbComList.DataSource = sCom1;
                                break;
                            }
                        }
                    }
                    else
                        cbComList.DataSource = sCom1;
                }
                else
                {
                    cbComList.DataSource = (new string[0]);
                }
            }
            else if (PortType == PORTUSB)
            {
                // The USB list has one entry per printer that NewUsb finds after FindUSBPrinter,
                // named by index; the selected index becomes m_CurrentUSBPort.
                NewUsb.FindUSBPrinter();
                string[] USB = new string[NewUsb.USBPortCount];
                for (int i = 0; i < NewUsb.USBPortCount; i++)
                    USB[i] = "USB" + i.ToString();
                if(USB!=null)
                    cbComList.DataSource = USB;
                
            }
            if (PortType != PORTSOCKET)
            {
                sCom = (string[])cbComList.DataSource;
                if (sCom == null || sCom.Length == 0)
                    cbComList.Text = "";
            }
        }

        /// <summary>
        /// Index -1 occurs when the list is emptied, and it starts nothing. Otherwise the chosen
        /// name or index is stored for PortType, and a connect runs on a background thread. The
        /// catch covers only the starting of that thread.
        /// </summary>
        private void cbComList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbComList.SelectedIndex == -1)
                return;
            if (PortType == PORTUART)
            {
                try
                {
                    m_CurrentUartPort = cbComList.Text.Trim();
                    serialPort_GP.PortName = m_CurrentUartPort;
                }
                catch { }
            }
            else if (PortType == PORTLPT)
                m_CurrentLptPort = cbComList.Text.Trim();
            else if (PortType == PORTUSB)
            {
                m_CurrentUSBPort = cbComList.SelectedIndex;
            }
            try
            {
                PrintPortLink_Theard();
            }
            catch (Exception )
            {
                lbStateMsg.Text =  LS.str_lbStateMsg_4;
            }

        }
        #endregion

        /// <summary>
        /// Each serial combo stores its value in the matching m_Current field and sets it on
        /// serialPort_GP at once. Empty text, as during rebinding, is ignored.
        /// </summary>
        private void cbBaudRateList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbBaudRateList.Text != "")
            {
                m_CurrentBaudRate = int.Parse(cbBaudRateList.Text);
                serialPort_GP.BaudRate = m_CurrentBaudRate;
            }
        }

        private void cbDataBitsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDataBitsList.Text != "")
            {
                m_CurrentDataBits = int.Parse(cbDataBitsList.Text);
                serialPort_GP.DataBits = m_CurrentDataBits;
            }
        }

        private void cbStopBitsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbStopBitsList.Text != "")
            {
                m_CurrentStopBits = (StopBits)Enum.Parse(typeof(StopBits), cbStopBitsList.Text);
                serialPort_GP.StopBits = m_CurrentStopBits;
            }
        }

        private void cbParityList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbParityList.Text != "")
            {
                m_CurrentParity = (Parity)Enum.Parse(typeof(Parity), cbParityList.Text);
                serialPort_GP.Parity = m_CurrentParity;
            }
        }

        /// <summary>
        /// The list index is cast straight to Handshake, so 0 is None, 1 XOnXOff, 2 RequestToSend
        /// and 3 RequestToSendXOnXOff.
        /// </summary>
        private void cbFlowCtrlList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbFlowCtrlList.Text != "")
            {
                m_CurrentHandshake = (Handshake)cbFlowCtrlList.SelectedIndex;
                serialPort_GP.Handshake = m_CurrentHandshake;
            }
        }
        /// <summary>
        /// With RTS enabled, the data is written only if CTS is held at the time of the call;
        /// otherwise nothing is written. The loop then spins until the output buffer is empty, so
        /// the call returns only once the driver has taken every byte.
        /// </summary>
        private void UartSendData(byte[] buf, int SendLength)
        {
            if(m_SerialRtsEnable)
            {
                if (serialPort_GP.CtsHolding == true)
                    serialPort_GP.Write(buf, 0, SendLength);
            }
            else
                serialPort_GP.Write(buf, 0, SendLength);

            while(serialPort_GP.BytesToWrite!=0)
            {
            }
        }
        #region Net
        /// <summary>
        /// Handler for EventDataSend; it returns whether SendData wrote to every client.
        /// </summary>
        private bool DataSender_EventDataSend(byte[] data)
        {
            if (SendData(data))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Handler for DataReceived: it stores received socket bytes in the same buffer as serial
        /// data.
        /// </summary>
        private void Configer_DataReceived(object sender, byte[] data)
        {
            RevAppend(data, data.Length);
        }
        #endregion
        #region IP

        private void tbIPaddresss_TextChanged(object sender, EventArgs e)
        {
            TextBox[] tbtemp = new TextBox[] { tbIPaddresss1, tbIPaddresss2, tbIPaddresss3, tbIPaddresss4 };
            string[] IpNum = new string[4] { tbIPaddresss1.Text, tbIPaddresss2.Text, tbIPaddresss3.Text, tbIPaddresss4.Text };
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < IpNum[i].Length; j++)
                {
                    if (IpNum[i][j] > '9' || IpNum[i][j] < '0')
                    {
                        MessageBox.Show(LS.str_tbIPaddresss_TextChanged_1);
                        tbtemp[i].Text = "";
                        break;
                    }
                }

            }
            if (tbIPaddresss1.Text != "" && tbIPaddresss2.Text != "" && tbIPaddresss3.Text != "" && tbIPaddresss4.Text != "")
            {
                string ipText = tbIPaddresss1.Text + "." + tbIPaddresss2.Text + "." + tbIPaddresss3.Text + "." + tbIPaddresss4.Text;
                IPAddress ip;
                if (IPAddress.TryParse(ipText, out ip))
                    IpAddressHost = ipText;
            }
            

        }
        /// <summary>
        /// Digits and backspace (8) pass; any other key is marked handled and dropped. If the
        /// focused box already holds three characters, focus moves to the next box and its text is
        /// selected; the fourth box has no next box.
        /// </summary>
        private void tbIPaddresss_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar > '9' || e.KeyChar < '0') && e.KeyChar != 8)  //8=BackSpace
            {
                e.Handled = true;
            }
            if (tbIPaddresss1.Text.Length == 3 && (tbIPaddresss1.Focused == true))
            {
                tbIPaddresss2.Focus();
                tbIPaddresss2.SelectAll();
            }
            else if (tbIPaddresss2.Text.Length == 3 && (tbIPaddresss2.Focused == true))
            {
                tbIPaddresss3.Focus();
                tbIPaddresss3.SelectAll();
            }
            else if (tbIPaddresss3.Text.Length == 3 && (tbIPaddresss3.Focused == true))
            {
                tbIPaddresss4.Focus();
                tbIPaddresss4.SelectAll();
            }
        }
        #endregion
        #region Socket

        private void numUD_NetPort_ValueChanged(object sender, EventArgs e)
        {
            NetPort = (int)numUD_NetPort.Value;
        }
        /// <summary>
        /// Drops any existing client, then connects synchronously and starts an asynchronous read
        /// whose callback, TCPCallBack, keeps reading. The client is added to lstClient only after
        /// both steps succeed. Any exception disconnects it and returns false.
        /// </summary>
        public bool SocketOpen(string hostname, int port)
        {
            MyTCPClient client = new MyTCPClient();
            if (this.lstClient.Count > 0)
                ClearSelf();
            try
            {
                client.NetWork = new TcpClient();
                client.NetWork.Connect(hostname, port);

                client.SetName();
                client.NetWork.GetStream().BeginRead(client.buffer, 0, client.buffer.Length, new AsyncCallback(TCPCallBack), client);
                this.lstClient.Add(client);
                return true;
            }
            catch
            {
                client.DisConnect();
                return false;
            }
        }
        /// <summary>
        /// EndRead returning 0 means the peer closed the connection, and a reset by the peer counts
        /// the same; that client is then disconnected and dropped. Otherwise the next BeginRead
        /// keeps the listen loop going.
        /// </summary>
        private void TCPCallBack(IAsyncResult ar)
        {
            MyTCPClient client = (MyTCPClient)ar.AsyncState;

            if (client.NetWork.Connected)
            {
                //引起通讯断续的最大根源：读到的数据量为0时仍不终止本次监听过程
                NetworkStream ns = null;
                int readLen = 0;
                try
                {
                    ns = client.NetWork.GetStream();
                    readLen = ns.EndRead(ar);
                }
                catch (InvalidOperationException)
                {
                    // Closed here while the read waited, as by SocketClose, which drops the client.
                    return;
                }
                catch (IOException)
                {
                    // A reset by the peer counts as the peer closing: readLen stays 0.
                }
                // Copies only the bytes that were read, because client.buffer is reused by the
                // next BeginRead.
                byte[] buff = new byte[readLen];
                Array.Copy(client.buffer, buff, buff.Length);
                if (buff.Length > 0)
                {
                    if (DataReceived != null)
                    {
                        // BeginInvoke runs the handlers on another thread, so RevAppend can run
                        // there while the next read is already started.
                        DataReceived.BeginInvoke(client.Name, buff, null, null);
                    }
                    //继续进入TCP监听过程
                    ns.BeginRead(client.buffer, 0, client.buffer.Length, new AsyncCallback(TCPCallBack), client);
                }
                else //如果返回的是空字符串，则表明客户机已经断开
                {
                    client.DisConnect();
                    lstClient.Remove(client);
                }
            }
        }

        /// <summary>
        /// Disconnects and removes every client.
        /// </summary>
        public void SocketClose()
        {
            ClearSelf();
        }
        /// <summary>
        /// Returns true once EventDataSend has been raised with at least one client in the list;
        /// whether the write itself succeeded is not passed back.
        /// </summary>
        private bool SocketSend(byte[] data)
        {
            if (lstClient.Count > 0 && EventDataSend != null)
            {
                EventDataSend(data);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the data to each client in turn and stops with false at the first write that
        /// fails. An empty list also gives false.
        /// </summary>
        private bool SendData(byte[] data)
        {
            if (this.lstClient.Count > 0)
            {
                for (int i = 0; i < this.lstClient.Count; i++)
                {
                    MyTCPClient client = this.lstClient[i];
                    try
                    {
                        client.NetWork.GetStream().Write(data, 0, data.Length);
                    }
                    catch
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        private void ClearSelf()
        {
            foreach (MyTCPClient s in this.lstClient)
            {
                s.DisConnect();
            }
            this.lstClient.Clear();
        }
        #endregion
        #region COmponet Self Change
        /// <summary>
        /// Swaps the locations of the two controls.
        /// </summary>
        private void ChangeControlLocation(Control gb1, Control gb2)
        {
            Point p = gb1.Location;
            gb1.Location = gb2.Location;
            gb2.Location = p;
        }
        /// <summary>
        /// Fills the picture box with a dot: aqua while connecting, lime when PortState is true,
        /// and tomato otherwise. It also sets the button and status texts to match. Repaints come
        /// from picRefreshAppend on each PortState change.
        /// </summary>
        private void pic2120State_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Brush brush;
            if (ConnetingState)
            {
                brush = Brushes.Aqua;
                lbStateMsg.Text = LS.str_lbStateMsg_1;
            }
            else
            {
                if (PortState)
                {
                    brush = Brushes.Lime;
                    btOpen_Close_Port.Text = LS.str_btOpen_Close_Port_1;
                    if(lbStateMsgChange)
                        lbStateMsg.Text = LS.str_lbStateMsg_2;
                    else
                    {
                        lbStateMsgChange = true;
                    }
                }
                else
                {
                    brush = Brushes.Tomato;
                    btOpen_Close_Port.Text = LS.str_btOpen_Close_Port_2;
                    lbStateMsg.Text = LS.str_lbStateMsg_3;
                }

            }
            g.FillEllipse(brush, e.ClipRectangle);
        }
        /// <summary>
        /// Clicking the dot retries the connect for the current port type.
        /// </summary>
        private void pic2120State_Click(object sender, EventArgs e)
        {
           PrintPortLink_Theard();
        }
        #endregion
        #region Append

        /// <summary>
        /// Sets the status text from any thread. Invoke blocks the calling thread until the UI
        /// thread has applied it.
        /// </summary>
        private void lbMsgAppend(string str)
        {
            if (lbStateMsg.InvokeRequired)
                this.Invoke(new MethodInvoker(delegate
                {
                    lbStateMsg.Text = str;
                }));
            else
            {
                lbStateMsg.Text = str;
            }

        }

        /// <summary>
        /// Repaints the dot synchronously on the UI thread, which runs pic2120State_Paint.
        /// </summary>
        private void picRefreshAppend()
        {
            if (pic2120State.InvokeRequired)
                this.Invoke(new MethodInvoker(delegate
                {
                    pic2120State.Refresh();
                }));
            else
            {
                pic2120State.Refresh();
            }

        }
        /// <summary>
        /// Appends DataLength bytes at offset m_ReceNum. For example, with 49999990 bytes stored
        /// and 20 arriving, the total of 50000010 passes the limit by 10. The last 10 incoming
        /// bytes, ReceData[10] to ReceData[19], then go to positions 0 to 9, and the count becomes
        /// 10.
        /// </summary>
        private void RevAppend(byte[] ReceData, int DataLength)
        {
            int ReceNumTemp = m_ReceNum;
            m_ReceNum += DataLength;
            if (m_ReceNum > ReceMaxNun)
            {
                // Past the limit the buffer starts again with the bytes that overflowed it.
                int num = m_ReceNum - (int)ReceMaxNun;
                while ((num - ReceMaxNun > ReceMaxNun)) ;
                int i;
                for (i = num - 1; i >= 0; i--)
                    ReceData_Save[i] = ReceData[DataLength - (num - 1 - i) - 1];
                    m_ReceNum = num;            
            }
            else
            {
                if (ReceNumTemp == 0)
                {
                    for (int i = 0; i < DataLength; i++)
                        ReceData_Save[i] = ReceData[i];
                }
                else {
                    for (int i = 0; i < DataLength; i++)
                        ReceData_Save[ReceNumTemp + i] = ReceData[i];
                }

            }
            


        }
        #endregion
        /// <summary>
        /// Index 0 is USB, 1 serial, 2 parallel and 3 TCP. An open port of the old type is closed
        /// first. Then gbUartSet is shown, moved and resized for the new type, and its visible
        /// fields are chosen. For parallel, the LPT list is bound at once.
        /// </summary>
        private void cbPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            uint PortTypeTemp = PortType;
            if (PortState)
            {
                EndPrinter();
            }
            if (cbPort.SelectedIndex == 0)
            {
                gbUartSet.Visible = false;
                gbIPaddress.Visible = false;

                cbBaudRateList.Visible = false;
                lbBaudRateList.Visible = false;
                cbFlowCtrlList.Visible = false;
                cbDataBitsList.Visible = false;
                lbFlowCtrlList.Visible = false;
                lbDataBitsList.Visible = false;
                cbParityList.Visible = false;
                cbStopBitsList.Visible = false;
                lbParityList.Visible = false;
                lbStopBitsList.Visible = false;
                gbPortSelect.Controls.Add(this.gbUartSet);
                gbUartSet.Text = LS.str_gbUartSet_3;
                gbUartSet.Location = new System.Drawing.Point(116, 60);
                gbUartSet.Size = new System.Drawing.Size(160, 52);
                PortType = PORTUSB;
            }
            else if (cbPort.SelectedIndex == 1)
            {
                gbUartSet.Visible = true;
                gbIPaddress.Visible = false;

                cbBaudRateList.Visible = true;
                lbBaudRateList.Visible = true;
                cbFlowCtrlList.Visible = true;
                cbDataBitsList.Visible = true;
                lbFlowCtrlList.Visible = true;
                lbDataBitsList.Visible = true;
                cbParityList.Visible = true;
                cbStopBitsList.Visible = true;
                lbParityList.Visible = true;
                lbStopBitsList.Visible = true;
                gbPortSelect.Controls.Add(this.gbUartSet);
                gbUartSet.Text = LS.str_gbUartSet_1;
                gbUartSet.Location = new System.Drawing.Point(390, 13);
                gbUartSet.Size = new System.Drawing.Size(316, 108);
                PortType = PORTUART;

            }
            else if (cbPort.SelectedIndex == 2)
            {
                gbUartSet.Visible = true;
                gbIPaddress.Visible = false;

                cbComList.DataSource = GetLptList();
                m_CurrentLptPort = cbComList.Text;
                cbBaudRateList.Visible = false;
                lbBaudRateList.Visible = false;
                cbFlowCtrlList.Visible = false;
                cbDataBitsList.Visible = false;
                lbFlowCtrlList.Visible = false;
                lbDataBitsList.Visible = false;
                cbParityList.Visible = false;
                cbStopBitsList.Visible = false;
                lbParityList.Visible = false;
                lbStopBitsList.Visible = false;
                gbPortSelect.Controls.Add(this.gbUartSet);
                gbUartSet.Text = LS.str_gbUartSet_2;
                gbUartSet.Location = new System.Drawing.Point(116, 60);
                gbUartSet.Size = new System.Drawing.Size(160, 52);
                PortType = PORTLPT;
            }
            else if (cbPort.SelectedIndex == 3)
            {
                gbIPaddress.Visible = true;
                gbUartSet.Visible = false;
                PortType = PORTSOCKET;
            }
            // If the type did not change, as when re-selecting the same entry, the port is
            // reopened directly. Otherwise UpDatacbComList refills the list, and the resulting
            // cbComList selection change starts the connect.
            if (PortTypeTemp == PortType)
                StartPrinter();

            UpDatacbComList();
        }
        /// <summary>
        /// Toggles the port of the current PortType on the UI thread: closes it if open, opens it
        /// if closed.
        /// </summary>
        private void btOpen_Close_Port_Click(object sender, EventArgs e)
        {
            if (PortState)
                EndPrinter();
            else
                StartPrinter();
        }

        private void rtSend_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.Return)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Does nothing while an update runs, since btn_update is disabled then. It refuses a file
        /// for update type 2, which sends the built-in logo. A chosen file becomes UploadFilePath
        /// and is shown in tb_file_name.
        /// </summary>
        private void btn_open_file_Click(object sender, EventArgs e)
        {
            if (!btn_update.Enabled)
                return;
            if (cbupdatetype.SelectedIndex == 2)
            {
                MessageBox.Show(LS.str_btn_open_file_Click_1);
                return;
            }
            UpdataOffset = 0;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = @"BIN files(*.bin)|*.bin|TTF files(*.ttf)|*.ttf|ALL files(*.*)|*.*";
            ofd.ShowReadOnly = true;
            ofd.Multiselect = false;                       //不允许多文件选择
            DialogResult dr = ofd.ShowDialog();
            ofd.Dispose();
            if (dr == DialogResult.OK)
            {
                UploadFilePath = ofd.FileName;
                tb_file_name.Text = UploadFilePath;
            }
        }

        /// <summary>
        /// Started on a background thread, but pb_update_progress.InvokeRequired is then true, so
        /// it invokes itself again and the whole send loop runs on the UI thread.
        /// Application.DoEvents keeps the window responsive meanwhile. Each pack is copied from
        /// UploadFileData at UpdataOffset * 1024 and written with print.WriteUsb. Only the last
        /// pack can be shorter: for 2500 bytes the packs are 1024, 1024 and 452.
        /// </summary>
        private void Update_PB()
        {
            if (pb_update_progress.InvokeRequired)
            {

                pb_update_progress.Invoke(new UpdateDelegate(Update_PB));
            }
            else
            {
                int SendPackSize = OnePackSize;
                for (UpdataOffset = 0; UpdataOffset < UpdataPackCount;UpdataOffset++)
                {
                    if (UploadFileData.Length - UpdataOffset * OnePackSize < OnePackSize)
                        SendPackSize = UploadFileData.Length - UpdataOffset * OnePackSize;
                    byte[] buffer = new byte[SendPackSize];
                    for (int i=UpdataOffset * OnePackSize,j=0; i < UploadFileData.Length && i < (UpdataOffset * OnePackSize + SendPackSize); i++ ,j++)
                    {
                        buffer[j] = UploadFileData[i];
                    }
                    print.WriteUsb(usbHandle16, buffer, (ushort)buffer.Length);

                    pb_update_progress.Value = UpdataOffset + 1;
                    Application.DoEvents();

                }
                // After the loop UpdataOffset equals UpdataPackCount, so this resets the state,
                // enables the button again and reports completion.
                if (UpdataOffset >= UpdataPackCount)
                {
                    UpdataOffset = 0;
                    UploadFileData = null;
                    pb_update_progress.Value = 0;
                    btn_update.Enabled = true;
                    MessageBox.Show(LS.str_Update_PB_1);
                }
            }
        }
        /// <summary>
        /// Sends a header for the chosen update type, then starts Update_PB to send UploadFileData
        /// in packs. Types 0 and 1 need an existing file, which is read here, and they return
        /// silently when tb_file_name is empty. Type 2 ignores the file and takes a logo from the
        /// resources.
        /// </summary>
        private void btn_update_Click(object sender, EventArgs e)
        {
            if (usbHandle < 0)
            {
                MessageBox.Show("发送失败!");
                return;
            }
            if (tb_file_name.Text == "")
            {
                if (cbupdatetype.SelectedIndex == 0 || cbupdatetype.SelectedIndex == 1)
                    return;
            }
            else{
                if(cbupdatetype.SelectedIndex == 0 || cbupdatetype.SelectedIndex == 1)
                {
                    if (!System.IO.File.Exists(UploadFilePath))
                        return;
                    UploadFileName = System.IO.Path.GetFileNameWithoutExtension(UploadFilePath);
                    UploadFileExte= System.IO.Path.GetExtension(UploadFilePath);
                    StreamReader reader = new StreamReader(UploadFilePath);
                    UploadFileData = StreamToBytes(reader.BaseStream);
                    reader.Close();
                }
            }

            switch(cbupdatetype.SelectedIndex)
            {
                case 0:
                default:
                    { //GP_U300

                        if (usbHandle < 0)
                        {
                            MessageBox.Show("发送失败!");
                            return;
                        }
                        if (UploadFileExte!=".bin"&&UploadFileExte!=".BIN")
                        {
                            MessageBox.Show(LS.str_btn_update_Click_1);
                            return;
                        }
                        // GetCrc32 covers all but the last 8 bytes and returns its result low byte
                        // first. The file is accepted only if those four bytes equal its last four
                        // bytes.
                        byte[] cs1 = GetCrc32(UploadFileData);
                        if (cs1[0] == UploadFileData[UploadFileData.Length-4] &&
                            cs1[1] == UploadFileData[UploadFileData.Length - 3] &&
                            cs1[2] == UploadFileData[UploadFileData.Length - 2] &&
                            cs1[3] == UploadFileData[UploadFileData.Length - 1]) { 
                            byte[] SendData = new byte[64];

                            byte[] PrefixData = new byte[12] { 0x1F, 0x1B, 0x1F, 0x1F, 0x1B, 0x1F, 0x1F, 0x1B, 0x1F, 0x02, 0x03, 0x04 };

                            // The 64 bytes ending 8 bytes before the end are sent after the fixed
                            // prefix and the file length, ahead of the packed data.
                            Array.ConstrainedCopy(UploadFileData, UploadFileData.Length - 8 - 64, SendData, 0, 64);
                            print.WriteUsb(usbHandle16, PrefixData, (ushort)PrefixData.Length);
                        print.WriteUsb(usbHandle16, intToBytes(UploadFileData.Length), (ushort)(intToBytes(UploadFileData.Length)).Length);
                        print.WriteUsb(usbHandle16, SendData, (ushort)SendData.Length);

                        }
                        else
                        {
                            MessageBox.Show(LS.str_btn_update_Click_2);
                            return;
                        }

                        break;
                    }
                case 1:
                    {//ttf
                        if (usbHandle < 0)
                        {
                            MessageBox.Show("发送失败!");
                            return;
                        }
                        if (UploadFileExte != ".ttf" && UploadFileExte != ".TTF")
                        {
                            MessageBox.Show(LS.str_btn_update_Click_3);
                            return;
                        }
                        // Font files of 9175000 bytes or more are refused.
                        if (UploadFileData.Length >= 9175000)
                        {
                            MessageBox.Show(LS.str_btn_update_Click_4);
                            return;
                        }
                    byte[] Sendcmd = new byte[8] { 0x1F, 0x1B, 0x1F, 0x20, 0x10, 0x01, 0x30, 0x03 };
                        // The font header is: command bytes, a length byte equal to the name
                        // length plus one, the file name with extension in the default code page,
                        // a zero byte, and then the file length from intToBytes.
                        byte[] FileName= System.Text.Encoding.Default.GetBytes(UploadFileName+ UploadFileExte);
                        byte[] FileNameLen = new byte[1]{ Convert.ToByte(FileName.Length+1) };
                        byte[] FlashType = new byte[1]{ 0x00 };
                        print.WriteUsb(usbHandle16, Sendcmd, (ushort)Sendcmd.Length);//0
                        print.WriteUsb(usbHandle16, FileNameLen, (ushort)FileNameLen.Length);
                        print.WriteUsb(usbHandle16, FileName, (ushort)FileName.Length);
                        print.WriteUsb(usbHandle16, FlashType, (ushort)FlashType.Length);
                        print.WriteUsb(usbHandle16, intToBytes(UploadFileData.Length), (ushort)(intToBytes(UploadFileData.Length)).Length);

                    }
                    break;
                case 2:
                    {//default logo
                        if (usbHandle < 0)
                        {
                            MessageBox.Show("发送失败!");
                            return;
                        }
                        this.UploadFilePath = "";
                        this.tb_file_name.Text = this.UploadFilePath;
                        // The logo comes from the resources, so the stored path and the text box
                        // are cleared.
                        this.UploadFileData = global::PrinterUpdateTool.Properties.Resources.QS80;
                        byte[] Sendcmd2 = new byte[8] { 0x1F, 0x1B, 0x1F, 0x20, 0x10, 0x01, 0x20, 0x02 };
                        print.WriteUsb(usbHandle16, Sendcmd2, (ushort)Sendcmd2.Length);//0
                        print.WriteUsb(usbHandle16, intToBytes(UploadFileData.Length), (ushort)((intToBytes(UploadFileData.Length)).Length));

                        break;
                    }
            }
            // The pack count rounds up: 2048 bytes give 2 packs and 2049 give 3.
            if (UploadFileData.Length % OnePackSize >0)
                UpdataPackCount = UploadFileData.Length / OnePackSize+1;
            else
                UpdataPackCount = UploadFileData.Length / OnePackSize;


            pb_update_progress.Maximum = UpdataPackCount;
            pb_update_progress.Value = 0;
            Thread UpdateThread = new Thread(Update_PB);
            UpdateThread.IsBackground = true;
            btn_update.Enabled = false;
            UpdateThread.Start();

        }
        /// <summary>
        /// Returns dec least significant byte first. The first step swaps the byte order and the
        /// stores reverse it again, so 0x00012345 becomes tmp 0x45230100 and then the array {0x45,
        /// 0x23, 0x01, 0x00}.
        /// </summary>
        static byte[] intToBytes(int dec)
        {
            int tmp=(dec & 0xFF) << 24 | ((dec >> 8) & 0xFF) << 16 | ((dec >> 16) & 0xFF) << 8 | (dec >> 24) & 0xFF;
            byte[] res = new byte[4];
                res[3] = (byte)((tmp & 0x000000ff) >> 0);
                res[2] = (byte)((tmp & 0x0000ff00) >> 8);
                 res[1] = (byte)((tmp & 0x00ff0000) >> 16);
                 res[0] = (byte)((tmp & 0xff000000) >> 24);
            return res;
        }
        /// <summary>
        /// Table-driven CRC over all bytes but the last 8. It starts from all ones, runs the low
        /// and then the high nibble of each byte through CRCtbl, inverts the result at the end and
        /// returns its four bytes low first. Data of 8 bytes or fewer leaves the loop empty.
        /// </summary>
        private byte[] GetCrc32(byte[] sourcedata)
        {
            byte[] buffret = new byte[4];
            UInt32 res = 0xffffffff;
            byte dataflow = 0;
            byte buffer0 = 0;
            for (int i = 0; i < sourcedata.Length-8; i++)
            {
                buffer0 = sourcedata[i];
                dataflow = (byte)(res ^ buffer0);
                res >>= 4;
                res ^= CRCtbl[dataflow & 0x0f];
                dataflow = (byte)(res ^ (buffer0 >> 4));
                res >>= 4;
                res ^= CRCtbl[dataflow & 0x0f];
            }
            res = ~res;
            for(int i=0;i<buffret.Length;i++)
                buffret[i]=(byte)(res>>(i*8));
            return buffret;
        }
        /// <summary>
        /// On WM_DEVICECHANGE with DBT_DEVNODES_CHANGED, the port of the current type is reopened
        /// and cbComList is refreshed; every other code is left alone. The message always goes on
        /// to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE) //如果收到的消息是WM_DEVICECHANGE,说明是设备改变消息
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL: //插上了设备
                        break;
                    case DBT_CONFIGCHANGECANCELED:
                        break;
                    case DBT_CONFIGCHANGED:
                        break;

                    case DBT_CUSTOMEVENT:
                        break;
                    case DBT_DEVICEQUERYREMOVE: //有一个设备要被删除
                        break;
                    case DBT_DEVICEQUERYREMOVEFAILED:
                        break;
                    case DBT_DEVICEREMOVECOMPLETE: //设备已经被删除
                        break;
                    case DBT_DEVICEREMOVEPENDING:
                        break;
                    case DBT_DEVICETYPESPECIFIC:
                        break;
                    case DBT_DEVNODES_CHANGED: //当有设备在插拔时，最先发送的消息就是这个消息
                        StartPrinter();
                        UpDatacbComList();
                        break;
                    case DBT_QUERYCHANGECONFIG:
                        break;
                    case DBT_USERDEFINED:
                        break;
                }
            }
            base.WndProc(ref m);			//继续原消息的处理
        }
        #endregion
        #region Language
        /// <summary>
        /// Applies the localized texts from the form's resources again for the current UI culture,
        /// which LanguageToChinese and LanguageToEnglish set just before calling this.
        /// </summary>
        private void Language_Selected()
        {
            System.ComponentModel.ComponentResourceManager resources =
               new System.ComponentModel.ComponentResourceManager(typeof(EvdaRio));
            resources.ApplyResources(this.btn_open_file, "btn_open_file");
            resources.ApplyResources(this.btn_update, "btn_update");
            resources.ApplyResources(this.btOpen_Close_Port, "btOpen_Close_Port");
            resources.ApplyResources(this.label1, "label1");
            resources.ApplyResources(this.label2, "label2");
            resources.ApplyResources(this.label3, "label3");

            resources.ApplyResources(this.gbIPaddress, "gbIPaddress");
            resources.ApplyResources(this.lbComList, "lbComList");
            resources.ApplyResources(this.lbBaudRateList, "lbBaudRateList");
            resources.ApplyResources(this.lbDataBitsList, "lbDataBitsList");
            resources.ApplyResources(this.lbStopBitsList, "lbStopBitsList");
            resources.ApplyResources(this.lbParityList, "lbParityList");
            resources.ApplyResources(this.lbFlowCtrlList, "lbFlowCtrlList");
            resources.ApplyResources(this.btn_Chinese, "btn_Chinese");
            resources.ApplyResources(this.btn_English, "btn_English");
            resources.ApplyResources(this.gbupdate, "gbupdate");
            resources.ApplyResources(this.gbPortSelect, "gbPortSelect");
            resources.ApplyResources(this.gbUartSet, "gbUartSet");
            resources.ApplyResources(this.btn_clear_ttf, "btn_clear_ttf");
            // The lists are rebound in the same order as the designer items, so saved indices and
            // the Handshake cast stay valid, and the flow-control choice is selected again after
            // its rebind. Setting cbPort.SelectedIndex to 0 afterwards switches the port type back
            // to USB.
            cbupdatetype.DataSource = (new string[] { resources.GetString("cbupdatetype.Items"), resources.GetString("cbupdatetype.Items1"), resources.GetString("cbupdatetype.Items2") });
            cbPort.DataSource = (new string[] { resources.GetString("cbPort.Items"), resources.GetString("cbPort.Items1"), resources.GetString("cbPort.Items2"), resources.GetString("cbPort.Items3") });
            int flowCtrlIndex = cbFlowCtrlList.SelectedIndex;
            cbFlowCtrlList.DataSource = (new string[] { resources.GetString("cbFlowCtrlList.Items"), resources.GetString("cbFlowCtrlList.Items1"), resources.GetString("cbFlowCtrlList.Items2"), resources.GetString("cbFlowCtrlList.Items3") });
            cbFlowCtrlList.SelectedIndex = flowCtrlIndex;
            cbPort.SelectedIndex = 0;
        }
        /// <summary>
        /// Sets the UI culture first, so Language_Selected loads the zh-CN resources. It then
        /// copies the zh strings into the LS.str fields used by messages, and records the choice
        /// last.
        /// </summary>
        private void LanguageToChinese()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
            LS.str_gbUartSet_1 = LS.zh_gbUartSet_1;
            LS.str_gbUartSet_2 = LS.zh_gbUartSet_2;
            LS.str_gbUartSet_3 = LS.zh_gbUartSet_3;
            LS.str_btOpen_Close_Port_1 = LS.zh_btOpen_Close_Port_1;
            LS.str_btOpen_Close_Port_2 = LS.zh_btOpen_Close_Port_2;
            LS.str_lbStateMsg_1 = LS.zh_lbStateMsg_1;
            LS.str_lbStateMsg_2 = LS.zh_lbStateMsg_2;
            LS.str_lbStateMsg_3 = LS.zh_lbStateMsg_3;
            LS.str_lbStateMsg_4 = LS.zh_lbStateMsg_4;
            LS.str_Update_PB_1 = LS.zh_Update_PB_1;
            LS.str_Update_PB_2 = LS.zh_Update_PB_2;
            LS.str_btn_update_Click_1 = LS.zh_btn_update_Click_1;
            LS.str_btn_update_Click_2 = LS.zh_btn_update_Click_2;
            LS.str_btn_update_Click_3 = LS.zh_btn_update_Click_3;
            LS.str_btn_update_Click_4 = LS.zh_btn_update_Click_4;
            LS.str_tbIPaddresss_TextChanged_1 = LS.zh_tbIPaddresss_TextChanged_1;
            LS.str_btn_open_file_Click_1 = LS.zh_btn_open_file_Click_1;

            Language_Selected();

            LanguageType = Language_Type.Chinese;
        }
        /// <summary>
        /// Works the same as LanguageToChinese, with the en-US culture and the en strings.
        /// </summary>
        private void LanguageToEnglish()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            LS.str_gbUartSet_1 = LS.en_gbUartSet_1;
            LS.str_gbUartSet_2 = LS.en_gbUartSet_2;
            LS.str_gbUartSet_3 = LS.en_gbUartSet_3;
            LS.str_btOpen_Close_Port_1 = LS.en_btOpen_Close_Port_1;
            LS.str_btOpen_Close_Port_2 = LS.en_btOpen_Close_Port_2;
            LS.str_lbStateMsg_1 = LS.en_lbStateMsg_1;
            LS.str_lbStateMsg_2 = LS.en_lbStateMsg_2;
            LS.str_lbStateMsg_3 = LS.en_lbStateMsg_3;
            LS.str_lbStateMsg_4 = LS.en_lbStateMsg_4;
            LS.str_Update_PB_1 = LS.en_Update_PB_1;
            LS.str_Update_PB_2 = LS.en_Update_PB_2;
            LS.str_btn_update_Click_1 = LS.en_btn_update_Click_1;
            LS.str_btn_update_Click_2 = LS.en_btn_update_Click_2;
            LS.str_btn_update_Click_3 = LS.en_btn_update_Click_3;
            LS.str_btn_update_Click_4 = LS.en_btn_update_Click_4;
            LS.str_tbIPaddresss_TextChanged_1 = LS.en_tbIPaddresss_TextChanged_1;
            LS.str_btn_open_file_Click_1 = LS.en_btn_open_file_Click_1;
            Language_Selected();
            LanguageType = Language_Type.English;
        }
        private void btn_Chinese_Click(object sender, EventArgs e)
        {
            LanguageToChinese();
        }

        private void btn_English_Click(object sender, EventArgs e)
        {
            LanguageToEnglish();
        }
        #endregion

        /// <summary>
        /// Sends one fixed 8-byte command with print.WriteUsb; it needs an open USB handle.
        /// </summary>
        private void btn_clear_ttf_Click(object sender, EventArgs e)
        {
            if (usbHandle < 0)
            {
                MessageBox.Show("发送失败!");
                return;
            }
            byte[] Sendcmd = new byte[8] { 0x1F, 0x1B, 0x1F, 0x20, 0x10, 0x01, 0x50, 0x05 };
            print.WriteUsb(usbHandle16, Sendcmd, (ushort)Sendcmd.Length);//0
        }

        /// <summary>
        /// The ASCII bytes of these strings are what StartPrinter and PrintPortLink pass to
        /// print.OpenUsb.
        /// </summary>
        public static string strVid = "1FC9";
        public static string strPid = "009B";

        /// <summary>
        /// Computed once when the type is initialized, so later changes to strVid or strPid do not
        /// reach vid or pid.
        /// </summary>
        public static byte[] vid = System.Text.Encoding.ASCII.GetBytes(strVid);
        public static byte[] pid = System.Text.Encoding.ASCII.GetBytes(strPid);
    }
}
