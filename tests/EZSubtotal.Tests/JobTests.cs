/*
 * Drives each ribbon command through a fresh Host and checks control states, registry values and
 * the macro names that App.Runs recorded. The Host constructor writes registry values and loads
 * add-in files before the ribbon's OnLoad runs. Host.Open saves a ClosedXML workbook and opens it,
 * and Host.Macros drops the SetLastRow and MakeTotStr calls that each refresh adds. A test clears
 * App.Runs after its setup when opening a book would leave macro calls the later assertion must
 * not count. Host.Dialogs runs a click while a timer answers each window, so a test expecting a
 * message box or field list passes Pick or a DialogResult setter.
 */
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace EZSubtotal.Tests
{
    /// <summary>One short test a job of shared/JOBS.md, numbered as there.</summary>
    public class JobTests
    {
        [Fact]
        public void Job01_InstallCheck()
        {
            // "Installfolder=" splits into the key and an emptied value, overwriting the temp
            // folder the constructor wrote. With that the ribbon builds no tab; with the
            // constructor's folder it builds one tab of six groups.
            Assert.Empty(new Host("Installfolder=").Ribbon.Tabs);
            Assert.Equal(6, new Host().Ribbon.Tabs.Single().Groups.Count);
        }

        [Fact]
        public void Job02_StoredDefaults()
        {
            // These values are written before ThisAddIn is created, so OnLoad reads them. The
            // asserts map each one to a control: NoCommandBars=0 checks SetAddin, EditMode=1
            // checks DefaultAutoFilter, the two background colours at 0 leave TotalColor and
            // Row1Color clear, and SubRowHeight=1.75 checks only RowHeight175.
            Ribbon1 r = new Host("NoCommandBars=0", "DisplayGridlines=1", "PrintGridlines=1", "ColumnBorders=1", "SubtotalStyles=1",
                "SubtotalBold=1", "EditMode=1", "BackgroundColor=0", "BackgroundColor1=0", "SubRowHeight=1.75", "Status=Unregistered").Ribbon;
            Assert.True(r.SetAddin.Checked && r.displaygrid.Checked && r.PrintGrid.Checked && r.ColumnBorders.Checked);
            Assert.True(r.DefaultShade.Checked && r.DefaultBold.Checked && r.DefaultAutoFilter.Checked && r.RowHeight175.Checked);
            Assert.False(r.TotalColor.Checked || r.Row1Color.Checked || r.RowHeight15.Checked);
            Assert.Equal("Status: Unregistered", r.Status.Label);
        }

        [Fact]
        public void Job03_RibbonLoad()
        {
            // Opening all three add-in files before construction sets isSplit and isFormat, and
            // the supertips switch to the installed texts; the bare host below gets the download
            // text instead.
            Host all = new Host("EZSubtotal.xla", "EZSplit.xla", "EZFormat.xla");
            Assert.True(all.Ribbon.isSplit && all.Ribbon.isFormat);
            Assert.StartsWith("Use EZ-Format", all.Ribbon.FormatMenu.SuperTip);
            Assert.StartsWith("Open EZ-Subtotal Sort Dialog", all.Ribbon.Sort.SuperTip);

            Host bare = new Host();
            Assert.False(bare.Ribbon.isSplit || bare.Ribbon.isFormat);
            Assert.Equal("Download EZ-Format for Better Formatting of Data!", bare.Ribbon.FormatMenu.SuperTip);
            bare.Open(wb => Host.Subtotaled(wb));   // the events are hooked: opening refreshes the ribbon
            Assert.Equal("Last Description Row: 1", bare.Ribbon.SRow.Label);
            Assert.False(bare.Ribbon.SplitMenu.Enabled);
            bare.Ribbon.Sort.PerformClick();        // EZSubtotal.xla was opened from StartUpExcel
            // Refreshes may add other calls to Runs, so the test keeps only the last macro and
            // checks that it is the one the click ran.
            Assert.Equal(new[] { "EZSortUp1" }, bare.Macros().Skip(bare.Macros().Length - 1));
        }

        [Fact]
        public void Job04_SheetRefresh()
        {
            Host h = new Host("EZSubtotal.xla");
            // One book holds a plain list, a subtotaled sheet carrying its own SubRowHeight of
            // 1.5, and an Introduction sheet. The first asserts read the Data sheet, which is
            // active after opening.
            Excel.Workbook book = h.Open(wb =>
            {
                Host.List(wb);
                Host.Var(Host.Subtotaled(wb), "SubRowHeight", "1.5");
                Host.List(wb, "Introduction");
            });
            Ribbon1 r = h.Ribbon;
            Assert.Equal("On", r.Off.Label);
            Assert.True(r.FieldTotal.Enabled);
            Assert.False(r.Grand.Enabled);

            h.Sheet("Subtotaled");
            Assert.Equal("Off", r.Off.Label);
            Assert.True(r.Off.Enabled && r.Grand.Enabled && r.Sort.Enabled);
            Assert.False(r.FieldTotal.Enabled);
            Assert.Equal("Last Description Row: 1", r.SRow.Label);
            // Only the columns whose Grand row holds a SUBTOTAL formula, Qty and Price, become
            // visible total buttons, so Total3 stays hidden.
            Assert.Equal(new[] { "Qty", "Price" }, new[] { r.Total1, r.Total2, r.Total3 }.Where(t => t.Visible).Select(t => t.Label));
            Assert.True(r.RowHeight15.Checked);
            Assert.Contains("ezsubtotal.xla!MakeTotStr", h.App.Runs);

            // Introduction holds the same list, yet the test expects the split and field-total
            // controls off there. RowHeight15 clears because this sheet has no SubRowHeight name.
            h.Sheet("Introduction");
            Assert.False(r.SplitGroup.Enabled || r.SplitSelect.Enabled || r.FieldTotal.Enabled);
            Assert.False(r.RowHeight15.Checked);

            book.Charts.Add();                      // a chart sheet holds no data: the data groups go off
            Assert.False(r.Grand.Enabled || r.Hide.Enabled);
            h.Open(wb => Host.Subtotaled(wb));
            book.Activate();                        // back to a book whose chart sheet is active
            Assert.False(r.Grand.Enabled || r.Hide.Enabled);
        }

        [Fact]
        public void Job05_ClosingWorkbooks()
        {
            Host h = new Host("EZSubtotal.xla");
            // Two subtotaled books are opened. Closing the active one leaves the other subtotaled
            // book active, so SubinPlace stays off while Grand and Export stay on; closing the
            // second turns the data controls off.
            h.Open(wb => Host.Subtotaled(wb));
            h.Open(wb => Host.Subtotaled(wb));
            h.App.ActiveWorkbook.Close();
            Assert.False(h.Ribbon.SubinPlace.Enabled);
            Assert.True(h.Ribbon.Grand.Enabled && h.Ribbon.Export.Enabled && h.Ribbon.menu1.Enabled);

            h.App.ActiveWorkbook.Close();
            Assert.False(h.Ribbon.Grand.Enabled || h.Ribbon.displaygrid.Enabled || h.Ribbon.Export.Enabled);
            Assert.False(h.Ribbon.SRow.Enabled || h.Ribbon.menu1.Enabled || h.Ribbon.SplitMenu.Enabled);
        }

        [Fact]
        public void Job06_SubtotalInPlace()
        {
            // EditMode is stored as 0. The test checks DefaultAutoFilter by hand and expects the
            // click to clear it again.
            Host h = new Host("EZSubtotal.xla", "EditMode=0");
            h.Open(wb => Host.Subtotaled(wb));
            h.Ribbon.DefaultAutoFilter.Checked = true;
            h.Ribbon.SubinPlace.PerformClick();
            Assert.Equal("ezsubtotal.xla!EZSubtotals", h.Macros()[0]);
            // After the subtotal runs, the first level button shows the Subt1 name, "Region".
            Assert.True(h.Ribbon.button1.Visible);
            Assert.Equal("Region", h.Ribbon.button1.Label);
            Assert.False(h.Ribbon.DefaultAutoFilter.Checked);
            Assert.True(h.Ribbon.Total1.Visible);

            // XCStyles marks the sheet as EZ-Format styled. Runs is cleared so only the clicks'
            // macros count.
            h.Open(wb => Host.Var(Host.List(wb), "XCStyles", "1"));
            h.App.Runs.Clear();
            // Each seen entry is the caption and text joined by "|". Answering No runs nothing;
            // answering Yes runs EZSubtotalsRibbon, not the xla-qualified macro used on a plain
            // sheet.
            Assert.Equal(new[] { "EZ-Format Sheet|Convert from EZ-Format?" }, Host.Dialogs(h.Ribbon.SubinPlace.PerformClick, f => f.DialogResult = System.Windows.Forms.DialogResult.No));
            Assert.Empty(h.Macros());
            Host.Dialogs(h.Ribbon.SubinPlace.PerformClick, f => f.DialogResult = System.Windows.Forms.DialogResult.Yes);
            Assert.Equal("EZSubtotalsRibbon", h.Macros()[0]);
        }

        [Fact]
        public void Job07_SubtotalInCopy()
        {
            Host h = new Host("EZSubtotal.xla");
            // An AutoFilter on A1:D5 makes SubCopy check DefaultAutoFilter; the second book has no
            // filter, so the same click clears it.
            h.Open(wb => Host.Subtotaled(wb).Range("A1:D5").SetAutoFilter());
            h.Ribbon.SubCopy.PerformClick();
            Assert.Equal("EZSubtotals1", h.Macros()[0]);
            Assert.True(h.Ribbon.DefaultAutoFilter.Checked);
            h.Open(wb => Host.Subtotaled(wb));
            h.Ribbon.SubCopy.PerformClick();
            Assert.False(h.Ribbon.DefaultAutoFilter.Checked);
        }

        [Fact]
        public void Job08_TotalOrCount()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb => Host.List(wb));
            // The button is disabled by hand first, so the assert shows the click turns it back
            // on.
            h.Ribbon.FieldTotal.Enabled = false;
            h.Ribbon.FieldTotal.PerformClick();
            Assert.Equal("EditTotalField1", h.Macros()[0]);
            Assert.True(h.Ribbon.FieldTotal.Enabled);
        }

        [Fact]
        public void Job09_SortAndRank()
        {
            Host h = new Host("EZSubtotal.xla");
            // No workbook is opened, and both commands still run their macros.
            h.Ribbon.Sort.PerformClick();
            h.Ribbon.Rank.PerformClick();
            Assert.Equal(new[] { "EZSortUp1", "RankEZSubtotal" }, h.Macros());
        }

        [Fact]
        public void Job10_OffOn()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb =>
            {
                Host.Subtotaled(wb);
                // The "Off" sheet carries SubtotalSheet but no outline levels, and Stats carries
                // StatSheet. The expected list shows one macro for each of the first two sheets
                // and none for Stats.
                Host.Var(Host.List(wb, "Off"), "SubtotalSheet", "1");
                Host.Var(Host.Subtotaled(wb, "Stats"), "StatSheet", "1");
            });
            h.Sheet("Subtotaled");
            h.App.Runs.Clear();
            h.Ribbon.Off.PerformClick();
            h.Sheet("Off");
            h.Ribbon.Off.PerformClick();
            h.Sheet("Stats");
            h.Ribbon.Off.PerformClick();
            Assert.Equal(new[] { "EZSubtotalsOff1", "EZSubtotalsOn" }, h.Macros());
        }

        [Fact]
        public void Job11_Delete()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb => { Host.List(wb); Host.Subtotaled(wb); });
            // On the plain Data sheet Delete runs nothing; only the subtotaled sheet runs
            // EZSubtotalsDelete.
            h.Ribbon.Delete.PerformClick();
            h.Sheet("Subtotaled");
            h.Ribbon.Delete.PerformClick();
            Assert.Equal(new[] { "EZSubtotalsDelete" }, h.Macros());
        }

        [Fact]
        public void Job12_Export()
        {
            Host h = new Host("EZSubtotal.xla");
            // With no workbook open Export runs no macro.
            h.Ribbon.Export.PerformClick();
            Assert.Empty(h.Macros());
            h.Open(wb => Host.Subtotaled(wb));
            h.Ribbon.Export.PerformClick();
            Assert.Contains("EZSubtotalExport", h.Macros());
        }

        [Fact]
        public void Job13_AddinMenu()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb => Host.List(wb));
            h.App.Runs.Clear();
            foreach (var c in new[] { h.Ribbon.RunDemo1, h.Ribbon.Video, h.Ribbon.Download, h.Ribbon.WebPage, h.Ribbon.Support, h.Ribbon.Uninstall }) { c.PerformClick(); }
            Assert.Equal(new[] { "RunDemo1", "EZSubtotalVideo", "EZSubtotalDownload", "EZSubtotalWebPage", "EZSubtotalSupport", "EZSubtotalUninstall" },
                h.Macros());
        }

        [Fact]
        public void Job14_PurchaseAndRegistration()
        {
            Host h = new Host("EZSubtotal.xla");
            // The constructor wrote no Status value, so the label ends at "Status: ".
            Assert.Equal("Status: ", h.Ribbon.Status.Label);
            // Status is written after load. Purchase leaves the label alone, while
            // ActivateRegister re-reads the value into it.
            Host.Reg("Status", "Unregistered");
            h.Ribbon.Purchase.PerformClick();
            Assert.Equal("Status: ", h.Ribbon.Status.Label);
            h.Ribbon.ActivateRegister.PerformClick();
            Assert.Equal("Status: Unregistered", h.Ribbon.Status.Label);
            h.Ribbon.SelfRegister.PerformClick();
            h.Ribbon.About.PerformClick();
            Assert.Equal(new[] { "SecurelyPurchaseEZSubtotal", "ActivateReRegisterEZSubtotal", "SelfRegisterEZSubtotal", "EZSubtotalAbout" }, h.Macros());
        }

        [Fact]
        public void Job15_DisplayOnAddinsRibbon()
        {
            Host h = new Host("EZSubtotal.xla");
            // Each click flips NoCommandBars, to "0" then back to "1", and runs SetIconMenu both
            // times.
            h.Ribbon.SetAddin.PerformClick();
            Assert.Equal("0", Host.Reg("NoCommandBars"));
            h.Ribbon.SetAddin.PerformClick();
            Assert.Equal("1", Host.Reg("NoCommandBars"));
            Assert.Equal(new[] { "ezsubtotal.xla!SetIconMenu", "ezsubtotal.xla!SetIconMenu" }, h.Macros());
        }

        [Fact]
        public void Job16_SettingsMenu()
        {
            Host h = new Host("EZSubtotal.xla", "BackgroundColor1=0");
            // Srow "2" is stored on the sheet. The SRow label is blanked so only the refresh after
            // the SRow click can write it back.
            h.Open(wb => Host.Var(Host.List(wb), "Srow", "2"));
            h.App.Runs.Clear();
            h.Ribbon.SRow.Label = "";
            // The clicks run in the same order as the expected macro names.
            foreach (var c in new Microsoft.Office.Tools.Ribbon.RibbonControl[] { h.Ribbon.DefaultBold, h.Ribbon.DefaultShade, h.Ribbon.DefaultAutoFilter, h.Ribbon.Row1Color, h.Ribbon.TotalColor, h.Ribbon.SRow })
            {
                c.PerformClick();
            }
            Assert.Equal(new[] { "SetBold", "SetStyles", "SetEditMode2", "SetBackgroundColor1", "SetBackgroundColor", "EditLastRows" }, h.Macros());
            Assert.False(h.Ribbon.Row1Color.Checked);   // the click checked it; the stored "0" clears it
            // TotalColor stays checked after its click; unlike BackgroundColor1, no
            // BackgroundColor value was stored.
            Assert.True(h.Ribbon.TotalColor.Checked);
            Assert.Equal("Last Description Row: 2", h.Ribbon.SRow.Label);
            // The constructor set RowStart to 1, and the sheet's Srow name moved it to 2.
            Assert.Equal(2, Ribbon1.RowStart);
        }

        [Fact]
        public void Job17_SplitWorksheetByValue()
        {
            Host h = new Host("EZSubtotal.xla", "EZSplit.xla");
            h.Open(wb => Host.List(wb));
            h.App.Runs.Clear();
            // The field list shows the row 1 headers. Pick(1) chooses Product, so the active cell
            // lands on column 2 in row 2, the row below Srow 1.
            Assert.Equal(new[] { "Select Field|Region,Product,Qty,Price" }, Host.Dialogs(h.Ribbon.SplitGroup.PerformClick, Host.Pick(1)));
            Assert.Equal(2, h.App.ActiveCell.Row);
            Assert.Equal(2, h.App.ActiveCell.Column);
            Assert.Equal("1", Host.Reg("RibbonOn"));
            Assert.Equal("ezsplit.xla!XFMakeGroupSheets2", h.Macros()[0]);

            h.App.Runs.Clear();
            // With no answer the dialog is closed without OK, and no split macro runs.
            Host.Dialogs(h.Ribbon.SplitGroup.PerformClick);
            Assert.Empty(h.Macros());
            // Rows 2 to 5 are hidden, so no detail row is visible and the split stops with a
            // message.
            h.Open(wb => Host.Subtotaled(wb).Rows(2, 5).Hide());
            Assert.Equal(new[] { "|Split can not happen without detail records exposed" }, Host.Dialogs(h.Ribbon.SplitGroup.PerformClick));
        }

        [Fact]
        public void Job18_SplitSelectedSheets()
        {
            Host h = new Host("EZSplit.xla");
            h.Ribbon.SplitSelect.PerformClick();
            Assert.Equal(new[] { "ezsplit.xla!SplitSelectedSheets" }, h.Macros());
        }

        [Fact]
        public void Job19_SplitSelectedValues()
        {
            Host h = new Host("EZSubtotal.xla", "EZSplit.xla");
            h.Open(wb => { Host.List(wb); Host.Var(Host.List(wb, "Row2"), "Srow", "2"); });
            h.App.Runs.Clear();
            // Pick(2) chooses Qty, leaving the active cell on the header row at column 3.
            Host.Dialogs(h.Ribbon.SplitValues.PerformClick, Host.Pick(2));
            Assert.Equal(1, h.App.ActiveCell.Row);
            Assert.Equal(3, h.App.ActiveCell.Column);
            Assert.Equal("ezsplit.xla!SelectValueSheets", h.Macros().Last());

            h.Sheet("Row2");
            h.App.Runs.Clear();
            // On a sheet whose Srow is 2 the multi-value split only warns and runs no split macro.
            Assert.Equal(new[] { "EZ-Split Warning|Mult-Value Splitting works with Lists \nbeginning in Cell A1" }, Host.Dialogs(h.Ribbon.SplitValues.PerformClick));
            Assert.DoesNotContain("ezsplit.xla!SelectValueSheets", h.Macros());
        }

        [Fact]
        public void Job20_SplitFolder()
        {
            Host h = new Host("EZSubtotal.xla", "EZSplit.xla");
            h.Ribbon.OpenFolder.PerformClick();
            h.Ribbon.SetSplitFolder.PerformClick();
            h.Ribbon.OpenSplitFolder();
            // OpenFolder and OpenSplitFolder run the same XFValuesOpen macro, and SetSplitFolder
            // runs between them.
            Assert.Equal(new[] { "ezsplit.xla!XFValuesOpen", "SetSplitFolder", "ezsplit.xla!XFValuesOpen" }, h.Macros());

            h.Open(wb => Host.List(wb));
            // Open names its file after Workbooks.Count, which was 0 here, so Book0.xlsx is the
            // book already open.
            string split = Path.Combine(h.Dir, "Book0.xlsx");
            Host.Dialogs(h.Ribbon.ShowExcelSplitFiles, f => TypeFileName(f, split));
            Assert.Equal(1, h.App.Workbooks.Count);     // already open: not opened again
            // A copy under a new name gives a file that is not open yet, so choosing it opens and
            // activates it.
            File.Copy(split, Path.Combine(h.Dir, "Split.xlsx"));
            Host.Dialogs(h.Ribbon.ShowExcelSplitFiles, f => TypeFileName(f, Path.Combine(h.Dir, "Split.xlsx")));
            Assert.Equal("Split.xlsx", h.App.ActiveWorkbook.Name);
        }

        /// <summary>
        /// Types a path into a file dialog and presses OK. The file-name box can sit inside nested
        /// containers, so the recursive all walks every level depth-first. It is declared null
        /// first so the lambda can call itself. The first combo box with the DropDown style, the
        /// editable one, takes the path.
        /// </summary>
        private static void TypeFileName(System.Windows.Forms.Form dialog, string file)
        {
            Func<System.Windows.Forms.Control, System.Collections.Generic.IEnumerable<System.Windows.Forms.Control>> all = null;
            all = c => c.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            all(dialog).OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = file;
            ((System.Windows.Forms.Button)dialog.AcceptButton).PerformClick();
        }

        [Fact]
        public void Job21_FormatMenu()
        {
            Host h = new Host("EZSubtotal.xla", "EZFormat.xla");
            h.Open(wb => { Host.List(wb); Host.Var(Host.List(wb, "Styled"), "XCStyles", "1"); });
            h.App.Runs.Clear();
            // On the plain sheet Format only adds the styles; on the styled sheet below it also
            // deletes the sheet variables.
            h.Ribbon.Format.PerformClick();
            Assert.Equal(new[] { "EZFormat.xla!XCStylesAdd" }, h.Macros());

            h.Sheet("Styled");
            h.App.Runs.Clear();
            h.Ribbon.Format.PerformClick();
            Assert.Equal(new[] { "EZFormat.xla!XCStylesAdd", "EZSubtotal.xla!DeleteSheetVars" }, h.Macros());
            ((Microsoft.Office.Interop.Excel.Range)((Microsoft.Office.Interop.Excel.Worksheet)h.App.ActiveSheet).Cells[3, 3]).Select();
            // C3 is selected first, so the asserted A1 position shows that FormatNoSubtotal moved
            // the selection.
            h.Ribbon.FormatNoSubtotal.PerformClick();
            Assert.Equal("EZFormat.xla!XCStylesAdd", h.Macros().Last());
            Assert.Equal(new[] { 1, 1 }, new[] { h.App.ActiveCell.Row, h.App.ActiveCell.Column });
        }

        [Fact]
        public void Job22_Appearance()
        {
            Host h = new Host("EZSubtotal.xla");
            // No workbook is opened, and each appearance command still runs its macro in the click
            // order.
            foreach (var c in new[] { h.Ribbon.Hide, h.Ribbon.Order, h.Ribbon.Bold, h.Ribbon.Shade }) { c.PerformClick(); }
            Assert.Equal(new[] { "EZSubEditHide", "EZSubEditOrder", "SwitchBold", "SwitchStyles" }, h.Macros());
        }

        [Fact]
        public void Job23_Stats()
        {
            Host h = new Host("EZSubtotal.xla");
            // A header in E1 widens the header row, but E holds no Grand formula. Total2 is Price,
            // so its click selects the Grand row, 7, in column D, 4.
            h.Open(wb => Host.Subtotaled(wb).Cell(1, 5).Value = "Note");
            h.App.Runs.Clear();
            h.Ribbon.Total2.PerformClick();
            Assert.Equal(7, h.App.ActiveCell.Row);
            Assert.Equal(4, h.App.ActiveCell.Column);
            h.Ribbon.FormulaAll.PerformClick();
            h.Ribbon.DefaultHides.PerformClick();
            Assert.Equal(new[] { "SetTotalStats", "CreatePopupMenuSubtotal4", "SetTotalStatsAll", "EZSubHides" }, h.Macros());

            h.Ribbon.Total1.Label = "Quantity";   // the field's header changed since the menu was built
            // The label no longer matches a header, so the click shows this message and resets the
            // label from the sheet's header, Qty.
            Assert.Equal(new[] { "|Field no longer has a total--Set with Right-Click" }, Host.Dialogs(h.Ribbon.Total1.PerformClick));
            Assert.Equal("Qty", h.Ribbon.Total1.Label);
        }

        [Fact]
        public void Job24_Levels()
        {
            Host h = new Host("EZSubtotal.xla");
            // Grand stores level "3" and button2 stores "5", each through SetLevel.
            h.Ribbon.Grand.PerformClick();
            Assert.Equal("3", Host.Reg("Level"));
            h.Ribbon.button2.PerformClick();
            Assert.Equal("5", Host.Reg("Level"));
            Assert.Equal(new[] { "SetLevel", "SetLevel" }, h.Macros());
        }

        [Fact]
        public void Job25_RowHeight()
        {
            Host h = new Host("EZSubtotal.xla", "SubRowHeight=2");
            // The stored height is 2. Clicking 1.25 writes "1.25" and leaves only RowHeight125
            // checked.
            h.Ribbon.RowHeight125.PerformClick();
            Assert.Equal("1.25", Host.Reg("SubRowHeight"));
            Assert.Equal(new[] { false, true, false, false, false },
                new[] { h.Ribbon.RowHeight1, h.Ribbon.RowHeight125, h.Ribbon.RowHeight15, h.Ribbon.RowHeight175, h.Ribbon.RowHeight2 }.Select(b => b.Checked));
            Assert.Equal(new[] { "XFRowHeightSub" }, h.Macros());
        }

        [Fact]
        public void Job26_Filters()
        {
            Host h = new Host("EZSubtotal.xla");
            // With no workbook open ShowAll runs no macro.
            h.Ribbon.ShowAll.PerformClick();
            Assert.Empty(h.Macros());
            h.Open(wb => Host.Subtotaled(wb));
            h.App.Runs.Clear();
            foreach (var c in new[] { h.Ribbon.AssocDetail, h.Ribbon.ResetFilter, h.Ribbon.ShowAll }) { c.PerformClick(); }
            Assert.Equal(new[] { "EZShowAssociated1", "EZShowAssociated", "ShowAll" }, h.Macros());
        }

        [Fact]
        public void Job27_GridlinesAndBorders()
        {
            Host h = new Host("EZSubtotal.xla");
            // Each click runs its own Set macro in order.
            foreach (var c in new[] { h.Ribbon.displaygrid, h.Ribbon.PrintGrid, h.Ribbon.ColumnBorders }) { c.PerformClick(); }
            Assert.Equal(new[] { "SetDisplayGridlines", "SetPrintGridlines", "SetColumnBorders" }, h.Macros());
        }

        [Fact]
        public void Job28_SetTotalValueAndRunTotals()
        {
            Host h = new Host("EZSubtotal.xla");
            h.Open(wb => Host.List(wb));
            int chosen = 0;
            // The field list offers only the numeric headers. Pick(1) chooses Price and the method
            // returns 3; closing the dialog without OK returns -1.
            Assert.Equal(new[] { "Select Total Field|Qty,Price" }, Host.Dialogs(() => chosen = h.Ribbon.SetTotalValue(), Host.Pick(1)));
            Assert.Equal(3, chosen);
            Host.Dialogs(() => chosen = h.Ribbon.SetTotalValue());
            Assert.Equal(-1, chosen);

            h.App.Runs.Clear();
            // RunTotals stores its argument as text under Curval, then runs SetSum.
            h.Ribbon.RunTotals(9);
            Assert.Equal("9", Host.Reg("Curval"));
            Assert.Equal(new[] { "EZSubtotal.xla!SetSum" }, h.Macros());
        }

        [Fact]
        public void Job29_PublicHelpers()
        {
            Ribbon1 r = new Host().Ribbon;
            // noBlanks turns the space into an underscore, while clean drops both the slash and
            // the spaces.
            Assert.Equal("Sales_Region", r.noBlanks("Sales Region"));
            Assert.Equal("SumQty", r.clean("Sum / Qty"));
            Assert.True(r.isFound("A/B", '/'));
            // isFound is true only for "A/B", where the slash has text after it; a trailing slash,
            // no slash or null gives false.
            Assert.False(r.isFound("A/", '/') || r.isFound("AB", '/') || r.isFound(null, '/'));

            // The variable is restored in finally so later tests see the machine's value.
            string saved = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            try
            {
                // One profile path gets VALRAVIK\EZSplit\ added directly. The "All Users" path
                // also gets Application Data, and that folder exists after the call.
                Environment.SetEnvironmentVariable("ALLUSERSPROFILE", Path.Combine(Path.GetTempPath(), "ProgramData"));
                Assert.Equal(Path.Combine(Path.GetTempPath(), "ProgramData") + "\\VALRAVIK\\EZSplit\\", r.getAppFolder("EZSplit"));
                Environment.SetEnvironmentVariable("ALLUSERSPROFILE", Path.Combine(Path.GetTempPath(), "All Users"));
                string xp = r.getAppFolder("EZSplit");
                Assert.Equal(Path.Combine(Path.GetTempPath(), "All Users") + "\\Application Data\\VALRAVIK\\EZSplit\\", xp);
                Assert.True(Directory.Exists(xp));
            }
            finally { Environment.SetEnvironmentVariable("ALLUSERSPROFILE", saved); }
        }

        [Fact]
        public void Job30_AddinMissing()
        {
            // StartUpExcel points at a folder that does not exist, so Sort shows the uninstalled
            // message instead of running a macro.
            Host h = new Host("StartUpExcel=/nonexistent");
            Assert.Equal(new[] { "EZ-Subtotal Add-in has already been uninstalled|To uninstall the Microsoft Excel EZ-Subtotal Ribbon\n\nUse Start >> Control Panel >> Uninstall a Program " },
                Host.Dialogs(h.Ribbon.Sort.PerformClick));
            Assert.Empty(h.Macros());
        }
    }
}
