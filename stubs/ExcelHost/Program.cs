/*
 * Example host, a stand-in for Excel loading the add-in: it creates the stand-in Application,
 * loads the .xla add-ins named on the command line (as Excel loads its installed add-ins), creates
 * the add-in through ThisAddIn, raises its ribbons' Load, opens the workbooks named on the command
 * line, then takes typed commands, one a line:
 *   show | click NAME | open PATH | book NAME | sheet NAME | chart | select A1 | close | quit
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZSubtotal;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    public static class Program
    {
        private static Excel.Application app = new Excel.Application();
        private static OfficeRibbon[] ribbons;

        [STAThread]
        public static void Main(string[] args)
        {
            app.MacroRun += delegate(string macro) { Console.WriteLine("run " + macro); };
            foreach (string file in args.Where(IsAddin)) { Do(delegate { app.Workbooks.Open(file); }); }
            ribbons = new ThisAddIn(app).CreateRibbonObjects();
            foreach (OfficeRibbon ribbon in ribbons) { Do(ribbon.OnLoad); }
            foreach (string file in args.Where(f => !IsAddin(f))) { Do(delegate { app.Workbooks.Open(file); }); }
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                string arg = words.Length > 1 ? words[1].Trim() : "";
                Do(delegate { Command(words[0], arg); });
            }
        }

        private static bool IsAddin(string file)
        {
            return file.EndsWith(".xla", StringComparison.OrdinalIgnoreCase);
        }

        // An exception out of the add-in is reported in one line, as Office does, and the host goes on.
        private static void Do(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
        }

        private static void Command(string command, string arg)
        {
            Excel.Worksheet sheet = app.ActiveSheet as Excel.Worksheet;
            switch (command)
            {
                case "": break;
                case "show": Show(); break;
                case "click": Controls().Single(c => c.Name == arg).PerformClick(); break;
                case "open": app.Workbooks.Open(arg); break;
                case "book": app.Workbooks[arg].Activate(); break;
                case "sheet": app.ActiveWorkbook.Worksheets.Single(w => w.Name == arg).Activate(); break;
                case "chart": app.ActiveWorkbook.Charts.Add(); break;
                case "select":
                    // select takes only one cell written as column letters then a row number,
                    // unlike Excel, where a range or a $-anchored address can be selected; letters
                    // count in base 26 with A as 1, so AB12 gives row 12 and column 1*26+2 = 28.
                    string letters = new string(arg.ToUpper().TakeWhile(char.IsLetter).ToArray());
                    int col = letters.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
                    ((Excel.Range)sheet.Cells[int.Parse(arg.Substring(letters.Length)), col]).Select();
                    break;
                case "close": app.ActiveWorkbook.Close(); break;
                default: throw new ArgumentException("unknown command " + command);
            }
        }

        private static IEnumerable<RibbonControl> Controls()
        {
            return ribbons.SelectMany(r => r.Tabs).SelectMany(t => t.Groups).SelectMany(g => Flatten(g.Items));
        }

        private static IEnumerable<RibbonControl> Flatten(IEnumerable<RibbonControl> items)
        {
            foreach (RibbonControl item in items)
            {
                yield return item;
                RibbonMenu menu = item as RibbonMenu;
                if (menu != null) { foreach (RibbonControl inner in Flatten(menu.Items)) { yield return inner; } }
            }
        }

        private static void Show()
        {
            foreach (RibbonTab tab in ribbons.SelectMany(r => r.Tabs))
            {
                Console.WriteLine("tab " + tab.Name + " \"" + tab.Label + "\"");
                foreach (RibbonGroup group in tab.Groups)
                {
                    Console.WriteLine("  group " + group.Name + " \"" + group.Label + "\" Visible=" + group.Visible);
                    Show(group.Items, "    ");
                }
            }
        }

        private static void Show(List<RibbonControl> items, string indent)
        {
            foreach (RibbonControl item in items)
            {
                RibbonCheckBox box = item as RibbonCheckBox;
                Console.WriteLine(indent + item.Name + " \"" + item.Label + "\" Enabled=" + item.Enabled + " Visible=" + item.Visible + (box != null ? " Checked=" + box.Checked : ""));
                RibbonMenu menu = item as RibbonMenu;
                if (menu != null) { Show(menu.Items, indent + "  "); }
            }
        }
    }
}
