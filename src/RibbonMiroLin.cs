/*
 * Sets up the add-in's ribbon when Excel loads it, and passes text to a separate desktop program.
 * On load it finds the add-in folder from the registry Manifest value. It then reads database
 * paths, the open working-paper code and the login user from a mirolin.vsi file in that folder,
 * and checks each database file in turn. Next it makes sure the active workbook has a red, bold,
 * centred cell style, and it runs a working-paper refresh when the system database turns that on.
 * The results sit in public static fields for the rest of the add-in, and SendToAuditItm finds the
 * other program's window and hands it a string through WM_COPYDATA.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Timers;
using System.Text;
using System;
using WinFormBDControl;
using Microsoft.Office.Tools;
using MiroLin.LORVALIA;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using System.Data;



namespace MiroLin
{
    public partial class RibbonMiroLin : RibbonBase
    {
        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Declared with int handles and a ref COPYDATASTRUCT so that a WM_COPYDATA payload can be
        /// sent to another process's window; SendMessage does not return until the receiving window
        /// has handled the message.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(
            int hWnd, // handle to destination window 
            int Msg, // message 
            int wParam, // first message parameter 
            ref COPYDATASTRUCT IParam // second message parameter 
            );


        /// <summary>
        /// Returns 0 when no top-level window matches; passing null as the class name matches on
        /// the window title alone.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int FindWindow(string LpClassName, string LpWindowName);

        /// <summary>
        /// Windows message number for WM_COPYDATA (0x004A).
        /// </summary>
        private const int WM_COPYDATA = 74;
        /// <summary>
        /// Directory that holds the add-in manifest, filled in by RibbonMiroLin_Load; mirolin.vsi
        /// is looked up inside it.
        /// </summary>
        public static string VSTOFolder;

       /// <summary>
       /// 红字居中
       /// </summary>
        public static string FontStyRedBold_str;
        /// <summary>
        /// 服务器中数据文件的整体路径
        /// </summary>
        public static string dbPathServer;
        /// <summary>
        /// 服务器中数据文件的版本号
        /// </summary>
        public static string dbPathServerVer;
        /// <summary>
        /// 临时文件的路径
        /// </summary>
        public static string dbPathAdt;        
        /// <summary>
        /// 账户数据文件的路径
        /// </summary>
        public static string dbPathFile;
        /// <summary>
        /// 登录用户的名称
        /// </summary>
        public static string LoginUser;
        /// <summary>
        /// 当前打开对象Excel的用户选区
        /// </summary> 
        public static Microsoft.Office.Interop.Excel.Range sltRange;
        /// <summary>
        /// 当前打开对象Excel的用户选区的SHEET
        /// </summary>
        public static Worksheet sltSheet;

        /// <summary>
        /// 当前打开的底稿编号
        /// </summary>
        public static string strCode;

        /// <summary>
        /// 公共样式
        /// </summary>
        public static MiroLin.StyleModel SheetStyle;

        /// <summary>
        /// 自定义任务窗口
        /// </summary>
        public static CustomTaskPaneCollection TaskPanelCollection;

        internal RibbonGroup group1;
        internal RibbonButton button1;
        internal RibbonButton button2;
        internal RibbonButton button10;
        internal RibbonGroup group2;
        internal RibbonButton button11;
        internal RibbonButton button12;
        internal RibbonGroup group3;
        internal RibbonButton btn_SetData_col;
        internal RibbonButton btn_SetData_cell;
        internal RibbonGroup group4;
        internal RibbonButton button5;
        internal RibbonButton button6;
        internal RibbonButton button7;
        internal RibbonButton button8;
        internal RibbonMenu menu1;
        internal RibbonButton button3;
        internal RibbonButton button4;
        internal RibbonButton button9;
        internal RibbonGroup group5;
        internal RibbonButton button16;
        internal RibbonButton button17;
        internal RibbonGroup group6;
        internal RibbonButton button19;
        internal RibbonButton button20;
        internal RibbonButton button21;
        internal RibbonGroup group7;
        internal RibbonButton button22;
        internal RibbonButton button23;
        internal RibbonButton button24;
        internal RibbonGroup group8;
        internal RibbonButton button25;
        internal RibbonButton button26;
        internal RibbonButton button27;
        internal RibbonButton button28;
        internal RibbonButton button29;
        internal RibbonButton button30;
        internal RibbonButton button31;
        internal RibbonButton button32;
        internal RibbonButton button33;
        internal RibbonGroup group9;
        internal RibbonButton button34;
        internal RibbonButton button37;
        internal RibbonButton button39;
        internal RibbonGroup group11;
        internal RibbonButton button40;
        internal RibbonButton button41;
        internal RibbonButton button42;
        internal RibbonMenu menu2;
        internal RibbonButton button43;
        internal RibbonButton button44;
        internal RibbonMenu menu3;
        internal RibbonButton button45;
        internal RibbonMenu menu4;
        internal RibbonButton button18;
        internal RibbonButton button14;
        internal RibbonButton btnDgxx;
        internal RibbonMenu menu5;
        internal RibbonButton btn_InsertSubject;
        internal RibbonButton btn_SubData;

        /// <summary>
        /// Runs when the ribbon loads. A missing file or a failed database read writes an error log
        /// entry and returns at once, which also skips the workbook style and the automatic refresh
        /// below; fields read before the failure keep their values.
        /// </summary>
        private void RibbonMiroLin_Load(object sender, RibbonUIEventArgs e)
        {        
            tab1.Label = "悦审软件";
            YSP = YSParamer.GetInstance();
            // Stores this ribbon instance in the shared YSParamer singleton, where it is reachable
            // as MainRib.
            YSParamer.GetInstance().MainRib = this;

            bool AutoRefresh = false;

            #region 读取主数据库
            // CreateSubKey opens the key under HKEY_CURRENT_USER when it already exists instead of
            // replacing it.
            Microsoft.Win32.RegistryKey addinKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Excel\Addins\MiroLin");
            string manifest = addinKey.GetValue("Manifest").ToString();
            addinKey.Close();
            string StrLocalPath = manifest.Substring(8, manifest.Length - 8);
            //将Manifest的值取出来，由于刷新程序有一个以'|'分隔的补充参数，将参数过滤掉
            if (StrLocalPath.IndexOf('|') != -1)
            {
                StrLocalPath = StrLocalPath.Substring(0, StrLocalPath.IndexOf('|'));
            }

            VSTOFolder = System.IO.Path.GetDirectoryName(StrLocalPath);

            string vstoPath = VSTOFolder + "\\mirolin.vsi";
            if (File.Exists(vstoPath))
            {
                // The file is read strictly by line position: system database path, project
                // database path, working-paper code, login user, then account-set database path,
                // each with surrounding whitespace trimmed.
                StreamReader sr = new StreamReader(vstoPath, Encoding.GetEncoding("UTF-8"), false);
                dbPathServer = sr.ReadLine().Trim();
                dbPathAdt = sr.ReadLine().Trim();
                strCode = sr.ReadLine().Trim();
                LoginUser = sr.ReadLine().Trim();
                dbPathFile = sr.ReadLine().Trim();
                sr.Close();

                // The three database paths are checked in this order, and only the path found
                // missing is reset to an empty string.
                if (!File.Exists(dbPathServer))
                {
                    dbPathServer = string.Empty;
                    Help_WriteLog.GetInstance().WriteError("未找到系统库", "初始化插件");
                    return;
                }
                else
                {
                    try
                    {
                        // Convert.ToString turns a null query result into an empty version string
                        // instead of throwing.
                        dbPathServerVer = Convert.ToString(Help_SQLite.ExecuteScalar("select value from sys_params where key='VerCode_db'", dbPathServer));

                        // Only a value that parses to the integer 1 turns AutoRefresh on; for
                        // example "1" or " 1" enables it, while "0", "true" or an empty value
                        // leave it off.
                        string autoRef = Help_SQLite.ExecuteScalar("select value from sys_params where key='AutoRefresh'", dbPathServer).ToString();
                        int iAutoRef = 0;
                        if (int.TryParse(autoRef, out iAutoRef))
                        {
                            if (iAutoRef == 1)
                            {
                                AutoRefresh = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from either query is logged here and ends the load before
                        // the project and account-set paths are checked.
                        Help_WriteLog.GetInstance().WriteError("读取系统数据库的版本号失败：" + ex.Message, "初始化插件");
                        return;
                    }
                }

                if (!File.Exists(dbPathAdt))
                {
                    dbPathAdt = string.Empty;
                    Help_WriteLog.GetInstance().WriteError("未找到项目库", "初始化插件");
                    return;
                }

                if (!File.Exists(dbPathFile))
                {
                    dbPathFile = string.Empty;
                    Help_WriteLog.GetInstance().WriteError("未找到账套库", "初始化插件");
                    return;
                }
            }
            else
            {
                Help_WriteLog.GetInstance().WriteError("未找到文件mirolin.vsi", "初始化插件");
                return;
            }
            #endregion

            try
            {
                // ActiveWorkbook is null when no workbook is open; the exception that follows is
                // swallowed by the outer catch, so the style is simply not set up.
                Workbook Wb = Globals.ThisAddIn.Application.ActiveWorkbook;

                FontStyRedBold_str = "StyRedBold";
                //样式： 红字、加粗、垂直居中、水平居中
                Microsoft.Office.Interop.Excel.Style StyRedBold;
                try
                {
                    // Indexing Styles by a name that does not exist throws, and the catch below
                    // uses that to decide to add the style.
                    StyRedBold = Wb.Styles[FontStyRedBold_str];
                }
                catch
                {
                    StyRedBold = Wb.Styles.Add(FontStyRedBold_str);
                }
                // These settings apply whether the style was found or just added, so an existing
                // StyRedBold style in the workbook is reset to bold, centred and red.
                StyRedBold.Font.Bold = true;
                StyRedBold.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
                //水平居中
                StyRedBold.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                //RGB(255,0,0)
                StyRedBold.Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Red);
            }
            catch
            {
            }

            #region 自动刷新底稿
            if (AutoRefresh)
            {
                if (!string.IsNullOrWhiteSpace(dbPathAdt))
                {
                    //如果文件没有执行底稿刷新则自动执行底稿刷新
                    string strQuery = @"select count(*) from adtb_WorkPaper 
where WorkpaperCode='{0}' and  (status is null or status='')";
                    // Doubling single quotes keeps the code inside the SQL string literal; for
                    // example A'01 becomes A''01. A null strCode formats as an empty string, so
                    // the query then looks for an empty WorkpaperCode.
                    string safeCode = strCode == null ? null : strCode.Replace("'", "''");
                    int cnt = int.Parse(Help_SQLite.ExecuteScalar(string.Format(strQuery, safeCode), dbPathAdt).ToString());
                    // The refresh runs only when exactly one matching row has a blank status; zero
                    // rows or duplicate rows leave it untouched.
                    if (cnt == 1)
                    {
                        // Calls the button12 click handler directly and passes null for both the
                        // sender and the event arguments.
                        this.button12_Click(null, null);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 消息提示框
        /// </summary>
        /// <param name="msg"></param>
        public void ShowMsg(string msg)
        {          
              // Shows an information box with only an OK button, captioned with the AppName from
              // YSParamer.
              System.Windows.Forms.MessageBox.Show(msg,YSParamer.GetInstance().AppName,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);               
        }

        /// <summary>
        /// 初始化sheet的公共字体样式
        /// </summary>
        public static void InitSheetStyle()
        {
            // Each call builds a new StyleModel and replaces SheetStyle, so changes made to the
            // previous instance are discarded.
            SheetStyle = new StyleModel();

            SheetStyle.LOGO = new FontStyle("宋体", 14, 25);
            SheetStyle.Title = new FontStyle("宋体", 14, 25);
            SheetStyle.Message = new FontStyle("宋体", 9, 40);
            SheetStyle.Blank = new FontStyle("宋体", 9, 12);
            SheetStyle.Sheet = new FontStyle("Times New Roman", 10);
        }

        /// <summary>
        /// 得到打开的底稿的编号
        /// </summary>
        /// <returns></returns>
        public static string GetWorkPaperCode()
        {
            // Returns the code read from the third line of mirolin.vsi, or null if that file was
            // never read.
            return strCode;
        }

        /// <summary>
        /// 发送消息至悦审软件
        /// </summary>
        /// <param name="msg"></param>
        public static void SendToAuditItm(string msg)
        {      
            // Looks for the target program first by its process name, then by its Visual Studio
            // hosting-process name; the first match supplies the window brought to the front
            // afterwards.
            Process[] ps1 = Process.GetProcessesByName("joyaudit");
            if (ps1.Length == 0)
            {
                ps1 = Process.GetProcessesByName("joyaudit.vshost");
                if (ps1.Length == 0)
                {
                    System.Windows.Forms.MessageBox.Show("没有启动悦审软件！");
                    return;
                }
            }

            // The message goes to whichever window has this title, which need not belong to
            // ps1[0]; if several processes match, SetForegroundWindow still uses the first one in
            // the array.
            int hwnd = FindWindow(null, "悦审软件");//查找"悦审软件"的窗口 
            if (hwnd != 0)
            {
                // cbData is the byte count of msg in the system default ANSI code page plus one
                // for the terminating null, and dwData carries the fixed value 100; for example
                // "AB" gives 2 bytes, so cbData is 3.
                byte[] paramData = Encoding.Default.GetBytes(msg);

                COPYDATASTRUCT cds; 
                cds.dwData =(IntPtr)100;
                cds.lpData = msg; 
                cds.cbData = paramData.Length + 1; 
                // SendMessage blocks until the target window has processed the data, so cds only
                // has to stay valid for the length of this call.
                SendMessage(hwnd, WM_COPYDATA, 0, ref cds);

                SetForegroundWindow(ps1[0].MainWindowHandle);
            }
            else
            {
                // When the process exists but no window has the expected title, the user is told,
                // and the first process's main window is still brought forward.
                System.Windows.Forms.MessageBox.Show("没有找到程序\"悦审软件\"");
                SetForegroundWindow(ps1[0].MainWindowHandle);
            }
        }
    }


}
