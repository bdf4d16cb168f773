// Stand-in for Excel the program: registers the MiroLin add-in, opens a workbook, loads MiroLin.dll and starts it the
// way VSTO does, raises the ribbon's Load, activates a sheet and a cell, clicks the named ribbon controls in order and
// saves the workbook; with no control named it prints the ribbon's controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

public static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("用法: excel <workbook.xlsx> [--sheet NAME] [--cell A1] [control ...]");
            return 2;
        }
        string book = args[0], sheet = null, cell = null;
        List<string> controls = new List<string>();
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i] == "--sheet") sheet = args[++i];
            else if (args[i] == "--cell") cell = args[++i];
            else controls.Add(args[i]);
        }

        string addinDir = Environment.GetEnvironmentVariable("MIROLIN_ADDIN")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "src", "bin", "Debug", "net48");
        addinDir = Path.GetFullPath(addinDir);
        Register(Path.Combine(addinDir, "MiroLin.vsto"));

        Excel.Application app = new Excel.Application();
        Excel.Workbook wb = app.Workbooks.Open(Path.GetFullPath(book));
        RibbonBase[] ribbons = Start(app, Path.Combine(addinDir, "MiroLin.dll"));
        int failed = 0;
        foreach (RibbonBase ribbon in ribbons) failed += Run(ribbon.PerformLoad, "Load");

        if (sheet != null) ((Excel.Worksheet)wb.Worksheets[sheet]).Activate();
        if (cell != null) ((Excel.Worksheet)app.ActiveSheet).get_Range(cell).Select();

        if (controls.Count == 0) Print(ribbons);
        foreach (string name in controls)
        {
            RibbonButton button = ribbons.SelectMany(r => r.AllControls()).OfType<RibbonButton>().FirstOrDefault(c => c.Name == name);
            if (button == null)
            {
                Console.Error.WriteLine("没有这个按钮: " + name);
                failed++;
                continue;
            }
            failed += Run(button.PerformClick, name);
        }
        if (app.ActiveWorkbook != null) app.ActiveWorkbook.Save();
        return failed == 0 ? 0 : 1;
    }

    /// <summary>The registry entry that Excel keeps for a VSTO add-in (Windows-form path).</summary>
    public static void Register(string vstoPath)
    {
        Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Excel\Addins\MiroLin")
            .SetValue("Manifest", "file:///" + vstoPath.Replace('/', '\\') + "|vstolocal");
    }

    /// <summary>Loads the add-in by reflection and starts it as VSTO does: its own start code creates its ribbons.</summary>
    public static RibbonBase[] Start(Excel.Application app, string dll)
    {
        Assembly addin = Assembly.LoadFrom(dll);
        Type type = addin.GetTypes().First(t => typeof(AddInBase).IsAssignableFrom(t) && !t.IsAbstract);
        AddInBase addIn = (AddInBase)Activator.CreateInstance(type, new Microsoft.Office.Tools.Excel.ApplicationFactory(), app);
        return addIn.Start().OfType<RibbonBase>().ToArray();
    }

    static int Run(Action action, string what)
    {
        try
        {
            action();
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(what + " 出错: " + ex);
            return 1;
        }
    }

    static void Print(RibbonBase[] ribbons)
    {
        foreach (RibbonBase ribbon in ribbons)
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                Console.WriteLine(tab.Label);
                foreach (RibbonGroup group in tab.Groups)
                {
                    Console.WriteLine("  " + group.Label);
                    Print(group.Items, "    ");
                }
            }
    }

    static void Print(IEnumerable<RibbonControl> items, string indent)
    {
        foreach (RibbonControl c in items)
        {
            Console.WriteLine(indent + c.Name + "\t" + c.Label);
            if (c is RibbonMenu menu) Print(menu.Items, indent + "  ");
        }
    }
}
