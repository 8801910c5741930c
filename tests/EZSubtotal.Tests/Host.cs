using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.Win32;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EZSubtotal.Tests
{
    /// <summary>
    /// Joins the add-in as the example host does: the Excel stand-in, the add-ins named, ThisAddIn,
    /// its ribbon and Load. Registry values go to the store MONO_REGISTRY_PATH names.
    /// </summary>
    public class Host
    {
        public static readonly string Addins = FindAddins(AppDomain.CurrentDomain.BaseDirectory);
        public readonly Excel.Application App = new Excel.Application();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ezsub-" + Guid.NewGuid().ToString("N"));
        public readonly Ribbon1 Ribbon;

        /// <summary>
        /// Each setup item is an add-in file to load first ("EZSplit.xla") or a registry value
        /// ("Key=value") written under the add-in's key, StartUpExcel under the company key.
        /// </summary>
        public Host(params string[] setup)
        {
            Ribbon1.RowStart = 1;
            Directory.CreateDirectory(Dir);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\VALRAVIK", false);
            Reg("StartUpExcel", Addins);
            Reg("Installfolder", Dir);
            foreach (string item in setup)
            {
                if (item.EndsWith(".xla")) { App.Workbooks.Open(Path.Combine(Addins, item)); }
                else { Reg(item.Split('=')[0], item.Split('=')[1]); }
            }
            Ribbon = (Ribbon1)new ThisAddIn(App).CreateRibbonObjects()[0];
            Ribbon.OnLoad();
            App.Runs.Clear();
        }

        /// <summary>The macros run since the last Runs.Clear(), less the SetLastRow and MakeTotStr calls every refresh makes.</summary>
        public string[] Macros()
        {
            return App.Runs.Where(m => m != "SetLastRow" && m != "ezsubtotal.xla!MakeTotStr").ToArray();
        }

        public static void Reg(string key, string value)
        {
            string path = key == "StartUpExcel" ? @"Software\VALRAVIK" : @"Software\VALRAVIK\EZSubtotal";
            using (RegistryKey regkey = Registry.LocalMachine.CreateSubKey(path)) { regkey.SetValue(key, value); }
        }

        public static string Reg(string key)
        {
            return RegistryUtils.ReadRegKey(key);
        }

        /// <summary>Saves a workbook that build fills and opens it through Workbooks.Open.</summary>
        public Excel.Workbook Open(Action<XLWorkbook> build)
        {
            string file = Path.Combine(Dir, "Book" + App.Workbooks.Count + ".xlsx");
            using (XLWorkbook wb = new XLWorkbook())
            {
                build(wb);
                wb.SaveAs(file);
            }
            return App.Workbooks.Open(file);
        }

        public void Sheet(string name)
        {
            App.ActiveWorkbook.Worksheets.Single(w => w.Name == name).Activate();
        }

        /// <summary>Headers Region, Product, Qty, Price in row 1 and four data rows.</summary>
        public static IXLWorksheet List(XLWorkbook wb, string name = "Data")
        {
            IXLWorksheet ws = wb.AddWorksheet(name);
            ws.Cell(1, 1).InsertData(new[] { new object[] { "Region", "Product", "Qty", "Price" } });
            string[] regions = { "East", "East", "West", "West" };
            for (int i = 0; i < 4; i++)
            {
                ws.Cell(i + 2, 1).InsertData(new[] { new object[] { regions[i], "P" + i, i + 1, 2.5 * (i + 1) } });
            }
            return ws;
        }

        /// <summary>
        /// The list subtotaled by Region: data rows at outline level 3, the totals row at
        /// CurRegRow() + 2, and the sheet variables the add-in's macros leave.
        /// </summary>
        public static IXLWorksheet Subtotaled(XLWorkbook wb, string name = "Subtotaled")
        {
            IXLWorksheet ws = List(wb, name);
            foreach (IXLRow row in ws.Rows(2, 5)) { row.OutlineLevel = 2; }
            ws.Cell(7, 1).Value = "Grand";
            ws.Cell(7, 3).FormulaA1 = "SUBTOTAL(9,C2:C5)";
            ws.Cell(7, 4).FormulaA1 = "SUBTOTAL(9,D2:D5)";
            Var(ws, "SubtotalSheet", "1");
            Var(ws, "Subt1", "Region");
            Var(ws, "Srow", "1");
            return ws;
        }

        public static void Var(IXLWorksheet ws, string name, string value)
        {
            ws.DefinedNames.Add(name, "\"" + value + "\"");
        }

        /// <summary>
        /// Runs action while a Windows Forms timer answers each window it opens (closing it when
        /// answer is null) and returns what each showed: its caption, a message box's text or a
        /// list's items.
        /// </summary>
        public static List<string> Dialogs(Action action, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> done = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && done.Add(f)).ToList())
                {
                    object text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form);
                    ListBox list = form.Controls.OfType<ListBox>().FirstOrDefault();
                    seen.Add(form.Text + "|" + (list != null ? string.Join(",", list.Items.Cast<object>()) : text));
                    (answer ?? (f => f.Close()))(form);
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        /// <summary>Picks item index in a field dialog and presses OK.</summary>
        public static Action<Form> Pick(int index)
        {
            return delegate(Form form)
            {
                form.Controls.OfType<ListBox>().First().SelectedIndex = index;
                ((Button)form.AcceptButton).PerformClick();
            };
        }

        private static string FindAddins(string dir)
        {
            while (!Directory.Exists(Path.Combine(dir, "stubs", "addins"))) { dir = Path.GetDirectoryName(dir.TrimEnd('/')); }
            return Path.Combine(dir, "stubs", "addins");
        }
    }
}
