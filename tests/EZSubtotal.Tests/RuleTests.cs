/*
 * Checks the rules the ribbon's refresh follows. Each test builds one workbook of differently
 * marked sheets through Host, then switches sheets with Host.Sheet so each activation refreshes
 * the ribbon before the asserts read it. The sheet names SubtotalSheet, StatSheet, XCStyles, Srow
 * and Subtn, and the rows' outline levels, decide which controls are enabled, which labels show
 * and what RowStart holds.
 */
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace EZSubtotal.Tests
{
    /// <summary>The rules the jobs rest on: SetButtons' cases, Srow, the Levels and Stats menus.</summary>
    public class RuleTests
    {
        [Fact]
        public void SetButtons_FollowsTheKindOfSheet()
        {
            Host h = new Host("EZSubtotal.xla", "EZSplit.xla", "EZFormat.xla");
            h.Open(wb =>
            {
                Host.List(wb);
                wb.AddWorksheet("Empty");
                Host.Subtotaled(wb);
                Host.Var(Host.Subtotaled(wb, "Stats"), "StatSheet", "1");
                // Outlined has outline levels but no sheet names, so Off shows "Off" while staying
                // disabled.
                foreach (IXLRow row in Host.List(wb, "Outlined").Rows(2, 5)) { row.OutlineLevel = 1; }
                Host.Var(Host.List(wb, "Styled"), "XCStyles", "1");
            });
            Ribbon1 r = h.Ribbon;
            Assert.True(r.SubinPlace.Enabled && r.SubCopy.Enabled && r.Export.Enabled && r.SRow.Enabled && r.FormatMenu.Enabled && r.SplitMenu.Enabled);
            Assert.False(r.Off.Enabled || r.Grand.Enabled || r.displaygrid.Enabled || r.formula.Enabled);

            h.Sheet("Empty");
            Assert.False(r.SubinPlace.Enabled || r.SubCopy.Enabled || r.Export.Enabled || r.SRow.Enabled || r.SplitMenu.Enabled);
            Assert.Equal("Last Description Row: ", r.SRow.Label);

            h.Sheet("Subtotaled");
            Assert.True(r.Off.Enabled && r.Grand.Enabled && r.displaygrid.Enabled && r.Bold.Enabled && r.formula.Enabled && r.ShowAll.Enabled);
            Assert.False(r.SubCopy.Enabled || r.SRow.Enabled || r.FormatMenu.Enabled);

            h.Sheet("Stats");
            Assert.True(r.formula.Enabled && r.Hide.Enabled);
            Assert.False(r.Sort.Enabled || r.Off.Enabled || r.Rank.Enabled || r.Delete.Enabled || r.SplitMenu.Enabled);

            h.Sheet("Outlined");
            Assert.False(r.SubinPlace.Enabled || r.FormatMenu.Enabled || r.SplitMenu.Enabled || r.Grand.Enabled || r.Off.Enabled);
            Assert.Equal("Off", r.Off.Label);

            h.Sheet("Styled");
            Assert.False(r.FormatMenu.Enabled);
            Assert.True(r.SubinPlace.Enabled && r.SplitMenu.Enabled);
        }

        [Fact]
        public void GetLastRow_ReadsSrow()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb =>
            {
                // Row3 is the first sheet, so opening reads its Srow 3 into RowStart.
                Host.Var(Host.List(wb, "Row3"), "Srow", "3");
                Host.Var(Host.List(wb, "Bad"), "Srow", "x");
                wb.AddWorksheet("OneColumn").Cell(1, 1).Value = "Region";
            });
            Assert.Equal(3, Ribbon1.RowStart);
            Assert.Equal("Last Description Row: 3", h.Ribbon.SRow.Label);
            // A non-numeric Srow still shows in the label, but RowStart keeps 3.
            h.Sheet("Bad");
            Assert.Equal(3, Ribbon1.RowStart);
            Assert.Equal("Last Description Row: x", h.Ribbon.SRow.Label);
            h.App.Runs.Clear();
            // With only one header cell, GetLastRow leaves RowStart at 3 and runs no SetLastRow.
            h.Sheet("OneColumn");
            h.Ribbon.GetLastRow();
            Assert.Equal(3, Ribbon1.RowStart);
            Assert.DoesNotContain("SetLastRow", h.App.Runs);
        }

        [Fact]
        public void SetLevelNew_ShowsAButtonForEachBreakField()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb =>
            {
                IXLWorksheet ws = Host.Subtotaled(wb);
                // Data rows at outline level 4 with Subt1 to Subt3 give three level buttons; each
                // after the first names its field with "&& Above".
                foreach (IXLRow row in ws.Rows(2, 5)) { row.OutlineLevel = 4; }
                Host.Var(ws, "Subt2", "Product");
                Host.Var(ws, "Subt3", "Qty");
            });
            h.Ribbon.setLevelNew();
            Ribbon1 r = h.Ribbon;
            Assert.Equal(new[] { "Region", "Product && Above", "Qty && Above" },
                new[] { r.button1, r.button2, r.button3, r.button4, r.button5, r.button6 }.Where(b => b.Visible).Select(b => b.Label));
        }

        [Fact]
        public void SetFormulaMenu_OffersAtMostSixNumericTotalColumns()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb =>
            {
                IXLWorksheet ws = wb.AddWorksheet("Wide");
                for (int col = 1; col <= 10; col++)
                {
                    ws.Cell(1, col).Value = "H" + col;
                    ws.Cell(2, col).Value = col;
                    ws.Cell(3, col).Value = col;
                    ws.Cell(5, col).FormulaA1 = "SUM(" + ws.Cell(2, col).Address + ":" + ws.Cell(3, col).Address + ")";
                }
                // Column 1 carries the Grand label, column 2 holds text and column 3 a formula in
                // the data rows. That leaves H4 to H10, and only the first six get buttons.
                ws.Cell(5, 1).Value = "Grand";
                ws.Cell(2, 2).Value = "text";
                ws.Cell(2, 3).FormulaA1 = "C3/2";
            });
            Ribbon1 r = h.Ribbon;
            Assert.Equal(new[] { "H4", "H5", "H6", "H7", "H8", "H9" },
                new[] { r.Total1, r.Total2, r.Total3, r.Total4, r.Total5, r.Total6 }.Where(t => t.Visible).Select(t => t.Label));
        }

        [Fact]
        public void Events_AreIgnoredOnlyWhileProcessing()
        {
            Host h = new Host("EZSubtotal.xla", "EZFormat.xla");
            string before = h.Ribbon.SRow.Label;
            // While isProcessing is set, opening a subtotaled book changes neither the SRow label
            // nor Grand.
            h.Ribbon.isProcessing = true;
            h.Open(wb => Host.Subtotaled(wb));
            Assert.Equal(before, h.Ribbon.SRow.Label);
            Assert.False(h.Ribbon.Grand.Enabled);

            h.Ribbon.isProcessing = false;
            h.Open(wb => { Host.List(wb); Host.Subtotaled(wb); });
            h.Ribbon.Row1Color.PerformClick();       // both lower the flag after their macro
            h.Ribbon.FormatNoSubtotal.PerformClick();
            h.Sheet("Subtotaled");
            Assert.True(h.Ribbon.Grand.Enabled);
        }
    }
}
