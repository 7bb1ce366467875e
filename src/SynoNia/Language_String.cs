/*
 * Holds display text for the user interface, mainly for serial-port setup, connection status and
 * firmware or font updates. Each message comes as three public string fields that share a name
 * stem: a str_ field, a zh_ field holding Chinese text and an en_ field holding English text. The
 * str_ field starts out equal to its zh_ partner. Nothing in this class copies the zh_ or en_ text
 * into the str_ fields.
 */
namespace SynoNia
{
    /// <summary>
    /// Every field is a public, writable instance field, so each instance keeps its own copy of
    /// every string.
    /// </summary>
    class Language_String
    {
        /// <summary>
        /// The part of a name after the prefix keeps a message's three fields together, and the
        /// trailing number tells apart the messages that share a stem.
        /// </summary>
        public string str_btOpen_Close_Port_1 =             "关闭端口";
        public string zh_btOpen_Close_Port_1 =              "关闭端口";
        public string en_btOpen_Close_Port_1 =              "OFF";

        /// <summary>
        /// Stem number 2 holds the opposite text to number 1: "打开端口" and "ON" here against "关闭端口"
        /// and "OFF" above.
        /// </summary>
        public string str_btOpen_Close_Port_2 =             "打开端口";
        public string zh_btOpen_Close_Port_2 =              "打开端口";
        public string en_btOpen_Close_Port_2 =              "ON";

        /// <summary>
        /// The four lbStateMsg entries cover connecting, connected, disconnected and failing to
        /// open the port.
        /// </summary>
        public string str_lbStateMsg_1 =                    "连接中...";
        public string zh_lbStateMsg_1 =                     "连接中...";
        public string en_lbStateMsg_1 =                     "Connecting...";
                                                            
        public string str_lbStateMsg_2 =                    "连接成功";
        public string zh_lbStateMsg_2 =                     "连接成功";
        public string en_lbStateMsg_2 =                     "Connected";
                                                           
        public string str_lbStateMsg_3 =                    "已断开";
        public string zh_lbStateMsg_3 =                     "已断开";
        public string en_lbStateMsg_3 =                     "Disconnect";
                                                            
        public string str_lbStateMsg_4 =                    "打开端口失败";
        public string zh_lbStateMsg_4 =                     "打开端口失败";
        public string en_lbStateMsg_4 =                     "Open port fail";

        /// <summary>
        /// Entries 1 to 3 of this stem name three kinds of port: serial, parallel and USB.
        /// </summary>
        public string str_gbUartSet_1 =                 "串口参数";
        public string zh_gbUartSet_1 =                  "串口参数";
        public string en_gbUartSet_1 =                  "Serial port setup";

        public string str_gbUartSet_2 =                 "选择并行端口";
        public string zh_gbUartSet_2 =                  "选择并行端口";
        public string en_gbUartSet_2 =                  "Choose parallel port";

        public string str_gbUartSet_3 =                 "选择USB端口";
        public string zh_gbUartSet_3 =                  "选择USB端口";
        public string en_gbUartSet_3 =                  "Choose usb port";



        /// <summary>
        /// The Update_PB entries hold the text for a finished download and a failed download.
        /// </summary>
        public string str_Update_PB_1 =                  "下载完成";
        public string zh_Update_PB_1 =                   "下载完成";
        public string en_Update_PB_1 =                   "Download complete.";

        public string str_Update_PB_2 =                 "下载失败！";
        public string zh_Update_PB_2 =                  "下载失败！";
        public string en_Update_PB_2 =                  "Download failed!";

        /// <summary>
        /// The texts in entries 1 and 3 name the required suffixes, .bin for firmware and .ttf for
        /// fonts; these strings only describe the rules and enforce nothing.
        /// </summary>
        public string str_btn_update_Click_1 =          "固件文件格式不正确，后缀必须为.bin";
        public string zh_btn_update_Click_1 =           "固件文件格式不正确，后缀必须为.bin";
        public string en_btn_update_Click_1 =           "The firmware file format error. The suffix must be .bin.";

        public string str_btn_update_Click_2 =          "固件文件校验不正确";
        public string zh_btn_update_Click_2 =           "固件文件校验不正确";
        public string en_btn_update_Click_2 =           "Firmware file validation error.";


        public string str_btn_update_Click_3 =          "字库文件格式不正确，后缀必须为.ttf";
        public string zh_btn_update_Click_3 =           "字库文件格式不正确，后缀必须为.ttf";
        public string en_btn_update_Click_3 =           "The font file format error, suffix must be .ttf.";


        /// <summary>
        /// The 9MB figure is part of the message text only; this class checks no file size.
        /// </summary>
        public string str_btn_update_Click_4 =          "字库文件太大，必须9MB以下";
        public string zh_btn_update_Click_4 =           "字库文件太大，必须9MB以下";
        public string en_btn_update_Click_4 =           "The font file is too large. Must be under 9MB.";

        public string str_tbIPaddresss_TextChanged_1 =                 "请输入数字";
        public string zh_tbIPaddresss_TextChanged_1 =                  "请输入数字";
        public string en_tbIPaddresss_TextChanged_1 =                  "Please enter the number.";

        /// <summary>
        /// This message tells the user that restoring the factory font needs no file, so they can
        /// go straight to update.
        /// </summary>
        public string str_btn_open_file_Click_1 =          "恢复出厂字库无需打开文件，请直接点击更新";
        public string zh_btn_open_file_Click_1 =           "恢复出厂字库无需打开文件，请直接点击更新";
        public string en_btn_open_file_Click_1 =           "Don't need to open the file to restore the factory font. Please click Update directly.";
    }
}
