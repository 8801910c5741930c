/*
 * Stand-in for Excel (Microsoft.Office.Interop.Excel), which cannot run here. Workbooks are real
 * .xlsx files read through ClosedXML, which computes their formulas on opening as Excel does, so
 * Value2 of a formula cell is its result; a macro add-in (.xla) is a placeholder file that lists
 * the macros it holds, and Application.Run records a call to such a macro instead of running VBA.
 * Only the members the add-in calls, plus the host's part: activating books and sheets and
 * closing books, raising the events Excel raises.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }
    public delegate void AppEvents_SheetActivateEventHandler(object Sh);
    public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);

    public class Application
    {
        public bool ScreenUpdating = true;
        public bool EnableEvents = true;
        public bool Interactive = true;
        public Workbook ActiveWorkbook;
        public readonly Workbooks Workbooks;
        /// <summary>Every macro run, in order and as called; MacroRun tells the host as it happens.</summary>
        public readonly List<string> Runs = new List<string>();
        public event Action<string> MacroRun;
        public event AppEvents_SheetActivateEventHandler SheetActivate;
        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public object ActiveSheet
        {
            get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; }
        }

        public Range ActiveCell
        {
            get
            {
                Worksheet ws = (Worksheet)ActiveSheet;
                return new Range(ws, ws.activeRow, ws.activeColumn, ws.activeRow, ws.activeColumn);
            }
        }

        /// <summary>
        /// "Book.xla!Macro" runs when that add-in is loaded and lists the macro; an unqualified
        /// name runs when any loaded add-in lists it. Otherwise Run throws, as Excel does.
        /// </summary>
        public object Run(string Macro, params object[] args)
        {
            string[] parts = Macro.Split('!');
            string name = parts[parts.Length - 1];
            if (!Workbooks.addins.Any(b => (parts.Length == 1 || Same(b.Name, parts[0])) && b.macros.Any(m => Same(m, name))))
            {
                throw new COMException("Cannot run the macro '" + Macro + "'.");
            }
            Runs.Add(Macro);
            if (MacroRun != null) { MacroRun(Macro); }
            return null;
        }

        internal static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        internal void OnSheetActivate(object ws)
        {
            if (EnableEvents && SheetActivate != null) { SheetActivate(ws); }
        }

        internal void OnWorkbookActivate(Workbook wb)
        {
            if (EnableEvents && WorkbookActivate != null) { WorkbookActivate(wb); }
        }

        internal void OnWorkbookOpen(Workbook wb)
        {
            if (EnableEvents && WorkbookOpen != null) { WorkbookOpen(wb); }
        }

        internal void OnWorkbookBeforeClose(Workbook wb, ref bool cancel)
        {
            if (EnableEvents && WorkbookBeforeClose != null) { WorkbookBeforeClose(wb, ref cancel); }
        }
    }

    /// <summary>The open workbooks; loaded add-ins are neither counted nor enumerated.</summary>
    public class Workbooks : IEnumerable
    {
        private readonly Application app;
        internal readonly List<Workbook> books = new List<Workbook>();
        internal readonly List<Workbook> addins = new List<Workbook>();

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        public int Count
        {
            get { return books.Count; }
        }

        public Workbook this[object Index]
        {
            get { return books.First(b => Application.Same(b.Name, (string)Index)); }
        }

        public IEnumerator GetEnumerator()
        {
            return books.ToList().GetEnumerator();
        }

        /// <summary>
        /// Opens an .xlsx as the active workbook, raising WorkbookOpen then WorkbookActivate, or
        /// loads an .xla as an add-in, silently. Paths take Windows backslashes as Excel does.
        /// </summary>
        public Workbook Open(string Filename, params object[] options)
        {
            Workbook wb = new Workbook(app, Path.GetFullPath(Filename.Replace('\\', Path.DirectorySeparatorChar)));
            if (wb.macros != null)
            {
                addins.Add(wb);
                return wb;
            }
            books.Add(wb);
            app.ActiveWorkbook = wb;
            app.OnWorkbookOpen(wb);
            app.OnWorkbookActivate(wb);
            return wb;
        }
    }

    public class Workbook
    {
        private readonly Application app;
        public readonly string Name;
        public readonly string FullName;
        public object ActiveSheet;
        public readonly List<Worksheet> Worksheets = new List<Worksheet>();
        public readonly Charts Charts;
        /// <summary>The macros an add-in holds: its placeholder file's lines after the first.</summary>
        internal readonly List<string> macros;

        internal Workbook(Application app, string path)
        {
            this.app = app;
            FullName = path;
            Name = Path.GetFileName(path);
            Charts = new Charts(app, this);
            if (Name.EndsWith(".xla", StringComparison.OrdinalIgnoreCase))
            {
                macros = File.ReadAllLines(path).Skip(1).Select(l => l.Trim()).Where(l => l != "").ToList();
                return;
            }
            XLWorkbook xl = new XLWorkbook(path);
            xl.RecalculateAllFormulas();
            foreach (IXLWorksheet ws in xl.Worksheets)
            {
                Worksheets.Add(new Worksheet(app, this, ws));
            }
            ActiveSheet = Worksheets.FirstOrDefault(w => w.xl.TabActive) ?? Worksheets[0];
        }

        public void Activate()
        {
            app.ActiveWorkbook = this;
            app.OnWorkbookActivate(this);
        }

        /// <summary>WorkbookBeforeClose first; then the last book left open becomes active.</summary>
        public void Close(params object[] options)
        {
            bool cancel = false;
            app.OnWorkbookBeforeClose(this, ref cancel);
            if (cancel) { return; }
            app.Workbooks.books.Remove(this);
            if (app.ActiveWorkbook == this) { app.ActiveWorkbook = app.Workbooks.books.LastOrDefault(); }
        }
    }

    /// <summary>The book's chart sheets; Add makes a new one and activates it, as Insert Chart Sheet does.</summary>
    public class Charts
    {
        private readonly Application app;
        private readonly Workbook book;

        internal Charts(Application app, Workbook book)
        {
            this.app = app;
            this.book = book;
        }

        public Chart Add(params object[] options)
        {
            Chart chart = new Chart(app, book);
            chart.Activate();
            return chart;
        }
    }

    /// <summary>A chart sheet: it holds no cells, so only activating it is here.</summary>
    public class Chart
    {
        private readonly Application app;
        private readonly Workbook book;

        internal Chart(Application app, Workbook book)
        {
            this.app = app;
            this.book = book;
        }

        public void Activate()
        {
            book.ActiveSheet = this;
            app.OnSheetActivate(this);
        }
    }

    public class Worksheet
    {
        private readonly Application app;
        private readonly Workbook book;
        internal readonly IXLWorksheet xl;
        internal int activeRow = 1;
        internal int activeColumn = 1;
        public readonly Names Names;

        internal Worksheet(Application app, Workbook book, IXLWorksheet xl)
        {
            this.app = app;
            this.book = book;
            this.xl = xl;
            Names = new Names(xl);
        }

        public string Name
        {
            get { return xl.Name; }
        }

        public Range Cells
        {
            get { return new Range(this, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber); }
        }

        public Range Rows
        {
            get { return Cells.Rows; }
        }

        /// <summary>From the first to the last cell with contents; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                IXLRange used = xl.RangeUsed();
                if (used == null) { return new Range(this, 1, 1, 1, 1); }
                return new Range(this, used.FirstRow().RowNumber(), used.FirstColumn().ColumnNumber(), used.LastRow().RowNumber(), used.LastColumn().ColumnNumber());
            }
        }

        public bool AutoFilterMode
        {
            get { return xl.AutoFilter.IsEnabled; }
        }

        public void Activate()
        {
            book.ActiveSheet = this;
            app.OnSheetActivate(this);
        }
    }

    public class Range
    {
        private readonly Worksheet ws;
        private readonly int top, left, bottom, right;
        /// <summary>What Count counts: 0 cells, 1 rows, 2 columns.</summary>
        private readonly int countBy;

        internal Range(Worksheet ws, int top, int left, int bottom, int right, int countBy = 0)
        {
            this.ws = ws;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
            this.countBy = countBy;
        }

        public int Row { get { return top; } }
        public int Column { get { return left; } }
        public Range Rows { get { return new Range(ws, top, left, bottom, right, 1); } }
        public Range Columns { get { return new Range(ws, top, left, bottom, right, 2); } }

        public int Count
        {
            get
            {
                if (countBy == 1) { return bottom - top + 1; }
                if (countBy == 2) { return right - left + 1; }
                return (bottom - top + 1) * (right - left + 1);
            }
        }

        /// <summary>Cells[row, column] counted from the range's corner; Rows[row] alone is a whole row.</summary>
        public object this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int row = top + Convert.ToInt32(RowIndex) - 1;
                if (ColumnIndex == null) { return new Range(ws, row, left, row, right); }
                int column = left + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(ws, row, column, row, column);
            }
        }

        private IXLCell Cell
        {
            get { return ws.xl.Cell(top, left); }
        }

        /// <summary>Numbers as double, text as string, empty as null; a formula cell gives its result.</summary>
        public object Value2
        {
            get
            {
                XLCellValue v;
                try { v = Cell.Value; }
                catch { v = Cell.CachedValue; }
                switch (v.Type)
                {
                    case XLDataType.Blank: return null;
                    case XLDataType.Number: return v.GetNumber();
                    case XLDataType.Boolean: return v.GetBoolean();
                    case XLDataType.DateTime: return v.GetDateTime().ToOADate();
                    case XLDataType.TimeSpan: return v.GetTimeSpan().TotalDays;
                    default: return v.ToString();
                }
            }
        }

        /// <summary>"=..." for a formula, else the value as text.</summary>
        public object Formula
        {
            get
            {
                if (Cell.HasFormula) { return "=" + Cell.FormulaA1; }
                return Convert.ToString(Value2, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>As Excel counts it: an ungrouped row is level 1.</summary>
        public object OutlineLevel
        {
            get { return ws.xl.Row(top).OutlineLevel + 1; }
        }

        public object Hidden
        {
            get { return ws.xl.Row(top).IsHidden; }
        }

        /// <summary>The block around this range bounded by empty rows and columns.</summary>
        public Range CurrentRegion
        {
            get
            {
                int t = top, l = left, b = bottom, r = right;
                bool grew = true;
                while (grew)
                {
                    grew = false;
                    if (HasContents(b + 1, b + 1, l - 1, r + 1)) { b++; grew = true; }
                    if (HasContents(t - 1, b + 1, r + 1, r + 1)) { r++; grew = true; }
                    if (t > 1 && HasContents(t - 1, t - 1, l - 1, r + 1)) { t--; grew = true; }
                    if (l > 1 && HasContents(t - 1, b + 1, l - 1, l - 1)) { l--; grew = true; }
                }
                return new Range(ws, t, l, b, r);
            }
        }

        private bool HasContents(int t, int b, int l, int r)
        {
            for (int i = Math.Max(t, 1); i <= b; ++i)
            {
                for (int j = Math.Max(l, 1); j <= r; ++j)
                {
                    if (!ws.xl.Cell(i, j).IsEmpty()) { return true; }
                }
            }
            return false;
        }

        /// <summary>Moves the sheet's active cell here.</summary>
        public object Select()
        {
            ws.activeRow = top;
            ws.activeColumn = left;
            return true;
        }
    }

    /// <summary>A worksheet's own names, matched without regard to case as Excel does.</summary>
    public class Names
    {
        private readonly IXLWorksheet xl;

        internal Names(IXLWorksheet xl)
        {
            this.xl = xl;
        }

        public Name Item(object Index, object IndexLocal = null, object RefersTo = null)
        {
            IXLDefinedName found = xl.DefinedNames.FirstOrDefault(n => Application.Same(n.Name, (string)Index));
            if (found == null) { throw new COMException("No name " + Index); }
            return new Name { RefersTo = "=" + found.RefersTo };
        }
    }

    public class Name
    {
        public string RefersTo;
    }
}
