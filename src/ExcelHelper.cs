/*
 * Reads the active sheet of the add-in's Excel application for the ribbon: sheet variables
 * (worksheet-scoped names holding text), row outline levels, the used range, A1's current region
 * and single cells.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace EZSubtotal
{
    public static class ExcelHelper
    {
        private static Excel.Worksheet ActiveSheet()
        {
            return Globals.ThisAddIn.Application.ActiveSheet as Excel.Worksheet;
        }

        private static Excel.Range Cell(int row, int col)
        {
            return ActiveSheet().Cells[row, col] as Excel.Range;
        }

        /// <summary>
        /// The text of the sheet variable name, "" when there is none; sheet "" means the active
        /// sheet. A variable is stored as a name whose formula is text, such as ="1".
        /// </summary>
        public static string getVarSheet(string sheet, string name)
        {
            try
            {
                Excel.Worksheet ws = ActiveSheet();
                if (sheet != "")
                {
                    ws = null;
                    foreach (Excel.Worksheet w in Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets)
                    {
                        if (w.Name == sheet) { ws = w; break; }
                    }
                }
                return string.Format("{0}", ws.Names.Item(name).RefersTo).TrimStart('=').Trim('"');
            }
            catch
            {
                return "";
            }
        }

        public static int GetOutLineLevel(int row)
        {
            return Convert.ToInt32((ActiveSheet().Rows[row] as Excel.Range).OutlineLevel);
        }

        public static bool isRowHidden(int row)
        {
            return Convert.ToBoolean((ActiveSheet().Rows[row] as Excel.Range).Hidden);
        }

        /// <summary>
        /// Last row and column of the used range; 1 and 1 on an empty sheet.
        /// </summary>
        public static int getLastRow()
        {
            Excel.Range used = ActiveSheet().UsedRange;
            return used.Row + used.Rows.Count - 1;
        }

        public static int getLastColumn()
        {
            Excel.Range used = ActiveSheet().UsedRange;
            return used.Column + used.Columns.Count - 1;
        }

        /// <summary>
        /// Last row and column of A1's current region; the totals row sits two rows below it.
        /// </summary>
        public static int CurRegRow()
        {
            Excel.Range region = Cell(1, 1).CurrentRegion;
            return region.Row + region.Rows.Count - 1;
        }

        public static int CurRegCol()
        {
            Excel.Range region = Cell(1, 1).CurrentRegion;
            return region.Column + region.Columns.Count - 1;
        }

        public static string getCellValue(int row, int col)
        {
            return string.Format("{0}", Cell(row, col).Value2);
        }

        public static string getCellFormula(int row, int col)
        {
            return string.Format("{0}", Cell(row, col).Formula);
        }

        public static bool isCellNumeric(int row, int col)
        {
            return Cell(row, col).Value2 is double;
        }

        /// <summary>
        /// The active cell's column, 0-based as okfield is.
        /// </summary>
        public static int getCurrentColumn()
        {
            return Globals.ThisAddIn.Application.ActiveCell.Column - 1;
        }
    }
}
