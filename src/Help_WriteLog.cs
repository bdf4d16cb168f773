/*
 * Appends error and status lines to one log file, Log_vsto.txt in RibbonMiroLin.VSTOFolder,
 * through a single lazily created instance. Error entries name the calling method, found from the
 * stack, and one overload can also pass the message to YSParamer for display. Status entries use a
 * comma-separated layout instead of the pipe-separated error layout. Each call opens the file in
 * append mode, writes one line and closes it, so no writer stays open between calls.
 */
using System;
using System.IO;

namespace MiroLin
{
    public class Help_WriteLog
    {
        private static Help_WriteLog hwl = null;
        private Help_WriteLog() { }
        /// <summary>
        /// The constructor is private, so this is the only way to get an instance; the first call
        /// creates it and later calls return the same object.
        /// </summary>
        public static Help_WriteLog GetInstance()
        {
            if (hwl == null)
            {
                hwl = new Help_WriteLog();
            }
            return hwl;
        }

        /// <summary>
        ///  写错误日志
        /// </summary>
        /// <param name="msg">错误信息</param>
        /// <param name="Remark">备注</param>
        public void WriteError(string msg, string Remark)
        {
            System.Diagnostics.StackTrace ss = new System.Diagnostics.StackTrace();
            // Frame 0 is WriteError itself, so frame 1 is its caller; a call from
            // Help_SQLite.ExecuteReader is logged as MiroLin.LORVALIA.Help_SQLite.ExecuteReader.
            System.Reflection.MethodBase mb = ss.GetFrame(1).GetMethod();
            string strClassName = mb.DeclaringType.FullName;
            StreamWriter sw = new StreamWriter(RibbonMiroLin.VSTOFolder + "\\Log_vsto.txt", true);
            // Newlines in the message become tabs so one error stays on one log line; the fields
            // after the tab are time, Class.Method, message and remark, separated by '|'.
            sw.WriteLine(string.Format("错误\t{0}|{1}.{2}|{3}|{4}", DateTime.Now.ToString(), mb.DeclaringType.FullName,mb.Name, msg.Replace("\n","\t"), Remark));
            sw.Close();
        }

        /// <summary>
        ///  写错误日志
        /// </summary>
        /// <param name="msg">错误信息</param>
        /// <param name="Remark">备注</param>
        /// <param name="show">是否提示</param>
        public void WriteError(string msg, string Remark, bool show)
        {
            System.Diagnostics.StackTrace ss = new System.Diagnostics.StackTrace();
            System.Reflection.MethodBase mb = ss.GetFrame(1).GetMethod();
            string strClassName = mb.DeclaringType.FullName;
            StreamWriter sw = new StreamWriter(RibbonMiroLin.VSTOFolder + "\\Log_vsto.txt", true);
            sw.WriteLine(string.Format("错误\t{0}|{1}.{2}|{3}|{4}", DateTime.Now.ToString(),mb.DeclaringType.FullName, mb.Name, msg.Replace("\n", "\t"), Remark));
            sw.Close();
            sw.Dispose();
            // The log line is written whether or not show is set; the message box goes through
            // YSParamer.ShowMsg, which displays nothing while its MainRib is unset.
            if (show)
            {
                YSParamer.GetInstance().ShowMsg("未知BUG：" + msg);
            }
        }
        /// <summary>
        ///  写一般性状况
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="getType">什么方法中</param>
        /// <param name="msg">描述</param>
        public void WriteStatus(string title, string getType, string msg)
        {
            StreamWriter sw = new StreamWriter(RibbonMiroLin.VSTOFolder + "\\Log_vsto.txt", true);
            // The caller supplies the method name as getType here, since no stack lookup is done
            // for status lines.
            sw.WriteLine("状态," + DateTime.Now.ToString() + "," + title + "," + getType + ",描述：" + msg + ";");
            sw.Close();
        }
        /// <summary>
        /// 判断是否存在文件
        /// </summary>
        /// <param name="_path">基本路径</param>
        /// <returns></returns>
        public bool ExistsFile(string _path)
        {
            return File.Exists(_path);
        }
    }
}
