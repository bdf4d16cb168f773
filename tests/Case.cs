using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.Office.Tools.Ribbon;
using MiroLin.LORVALIA;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MiroLin.Tests
{
    /// <summary>
    /// A prepared case, as README describes: the three databases of 悦审软件 made from stubs/joyaudit/*.sql, mirolin.vsi
    /// in the add-in's folder, a workpaper; then Excel (the stand-in) opens it with the add-in started as the host does.
    /// </summary>
    public class Case : IDisposable
    {
        /// <summary>
        /// Dir gets a new GUID per case, so two cases do not share databases, vsi or workpaper;
        /// every other path is fixed inside it.
        /// </summary>
        public readonly string Dir, SysDb, AdtDb, ActDb, Paper;
        public Excel.Application App;
        public RibbonMiroLin Ribbon;
        /// <summary>
        /// Answer appends the text of each message box it meets here, in the order the boxes
        /// appear.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// The same code goes into adtb_WorkPaper and into the third vsi line, so the opened
        /// workpaper matches that row.
        /// </summary>
        public const string Code = "ZA01";
        /// <summary>The five lines of mirolin.vsi that Open writes.</summary>
        public readonly string[] Vsi;

        public Case()
        {
            Dir = Path.Combine(Path.GetTempPath(), "mirolin-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Dir, "acct"));
            SysDb = Path.Combine(Dir, "sys.db");
            AdtDb = Path.Combine(Dir, "adt.db");
            ActDb = Path.Combine(Dir, "acct", "act.db");
            Paper = Path.Combine(Dir, "paper.xlsx");
            // Vsi order is system db, project db, workpaper code, user name, account db, with
            // paths passed through Win.
            Vsi = new[] { Win(SysDb), Win(AdtDb), Code, "测试用户", Win(ActDb) };
            // The scripts only create the schema; the inserts below add the rows every case needs.
            Help_SQLite.ExecuteNonQuery(File.ReadAllText(Path.Combine(Root, "stubs", "joyaudit", "system.sql")), SysDb);
            Help_SQLite.ExecuteNonQuery(File.ReadAllText(Path.Combine(Root, "stubs", "joyaudit", "project.sql")), AdtDb);
            Help_SQLite.ExecuteNonQuery(File.ReadAllText(Path.Combine(Root, "stubs", "joyaudit", "account.sql")), ActDb);
            Sys("insert into sys_params(key,value) values('VerCode_db','1'),('AutoRefresh','0')");
            Adt("insert into Pro_auditProject(CompanyName,proManager,BeginDate,EndDate) values('悦审测试有限公司','张经理，李助理','2025-01-01','2025-12-31')");
            Adt("insert into adtb_WorkPaper(id,rid,WorkPaperCode,WorkPaperName,year,status,lock,Editer,EditDate) values(1,1,'" + Code + "','货币资金',2025,'',0,'王会计','2026-01-10')");
        }

        /// <summary>The checkout's root folder.</summary>
        public static string Root
        {
            get
            {
                // Walks up from the test binaries until a folder holds stubs/joyaudit; if none
                // does, dir becomes null and Path.Combine throws.
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs", "joyaudit"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public static string Win(string path) { return path.Replace('/', '\\'); }
        /// <summary>
        /// Each string may hold several statements separated by semicolons, as the column tests
        /// pass.
        /// </summary>
        public void Sys(string sql) { Help_SQLite.ExecuteNonQuery(sql, SysDb); }
        public void Adt(string sql) { Help_SQLite.ExecuteNonQuery(sql, AdtDb); }
        public void Act(string sql) { Help_SQLite.ExecuteNonQuery(sql, ActDb); }

        /// <summary>A workpaper whose 底稿目录 is laid out as RefreshSheetsList expects, and the sheets named.</summary>
        public static XLWorkbook Workpaper(params string[] sheets)
        {
            XLWorkbook wb = new XLWorkbook();
            IXLWorksheet dir = wb.AddWorksheet("底稿目录");
            dir.Cell("B1").Value = "底稿目录";
            string[] head = { "序号", "工作表名称", "索引号", "是否编号", "手工编号", "是否显示" };
            // The header row is row 5, from column B (2) to G (7).
            for (int i = 0; i < head.Length; i++) dir.Cell(5, 2 + i).Value = head[i];
            dir.Cell("B9").Value = "编制说明";
            foreach (string s in sheets) wb.AddWorksheet(s);
            return wb;
        }

        /// <summary>Saves the workpaper, writes mirolin.vsi (unless told not to) and starts Excel with the add-in.</summary>
        public Case Open(XLWorkbook wb, bool vsi = true)
        {
            wb.SaveAs(Paper);
            ExcelHostRegister();
            string vsiPath = Path.Combine(Dir, "mirolin.vsi");
            // With vsi false a file left by an earlier Open is deleted, so the add-in starts with
            // no vsi.
            if (vsi) File.WriteAllLines(vsiPath, Vsi);
            else if (File.Exists(vsiPath)) File.Delete(vsiPath);
            App = new Excel.Application();
            App.Workbooks.Open(Paper);
            // Single throws unless the add-in returns exactly one ribbon.
            Ribbon = (RibbonMiroLin)Program.Start(App, typeof(RibbonMiroLin).Assembly.Location).Single();
            // Load runs under Answer, so a window shown while loading is answered or closed
            // instead of blocking the test.
            Answer(Ribbon.PerformLoad);
            return this;
        }

        /// <summary>
        /// Program.Register writes one fixed key under HKCU, so each case overwrites the manifest
        /// path left by the one before.
        /// </summary>
        void ExcelHostRegister() { Program.Register(Path.Combine(Dir, "MiroLin.vsto")); }

        public string Log
        {
            get { string p = Path.Combine(Dir, "Log_vsto.txt"); return File.Exists(p) ? File.ReadAllText(p) : ""; }
        }

        public Excel.Worksheet Sheet(string name)
        {
            Excel.Worksheet ws = App.ActiveWorkbook.Worksheets[name];
            ws.Activate();
            return ws;
        }

        /// <summary>Clicks a ribbon button; each window it opens is handed to the next of answers, message boxes are read and closed.</summary>
        public void Click(string name, params Action<Form>[] answers)
        {
            // Single throws on a missing or repeated name, so a misspelled button fails the test
            // at once.
            RibbonButton button = Ribbon.AllControls().OfType<RibbonButton>().Single(b => b.Name == name);
            Answer(button.PerformClick, answers);
        }

        /// <summary>
        /// Set this before Click to give message boxes another result, such as Cancel.
        /// </summary>
        public DialogResult MessageAnswer = DialogResult.OK;

        void Answer(Action action, params Action<Form>[] answers)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            HashSet<Form> seen = new HashSet<Form>();
            // A WinForms timer ticks only while the action pumps messages, as a modal ShowDialog
            // does; each tick handles at most one form, the last visible one not yet seen.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !seen.Contains(f));
                if (form == null) return;
                // Marking the form first keeps one that stays open after its answer from being
                // handled again.
                seen.Add(form);
                // A form with a private msgbox_text field counts as a message box; setting
                // DialogResult on a modal form closes it.
                var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                    form.DialogResult = MessageAnswer;
                }
                else if (queue.Count > 0) queue.Dequeue()(form);
                else form.Close();
            };
            timer.Start();
            // The finally stops the timer even when the action throws, so it cannot fire during a
            // later click.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>The workpaper as saved.</summary>
        public XLWorkbook Saved()
        {
            // Saving through Excel first makes ClosedXML read what the add-in wrote.
            App.ActiveWorkbook.Save();
            return new XLWorkbook(Paper);
        }

        public void Dispose()
        {
            // Cleanup is best effort; any failure to delete is swallowed.
            try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
