/*
 * Puts a ribbon tab into Excel whose buttons mostly hand off to VBA macros in companion add-in
 * workbooks through Application.Run, then work out again which controls should be enabled. The
 * constructor stops before building any controls unless the registry holds an install folder;
 * otherwise it loads the check boxes from stored registry defaults. Ribbon1_Load probes the split
 * and format add-ins to set isSplit and isFormat. SheetChange, WorkbookActivate and
 * BeforeBookClose reset control states through SetButtons, which calls GetLastRow to refresh the
 * shared static RowStart. Most handlers raise isProcessing around the macro call and always
 * restore ScreenUpdating; a failed call shows the MsgUninstall notice, and some handlers pass
 * parameters by writing registry keys such as Level or Curval first.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace EZSubtotal
{
    public partial class Ribbon1 : Microsoft.Office.Tools.Ribbon.OfficeRibbon
    {
        /// <summary>
        /// Only Dispose touches this container; InitializeComponent never assigns it, so it stays
        /// null and the null check in Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The single tab this ribbon adds; InitializeComponent attaches the groups in display
        /// order group1, group2, group5, Group6, group3, group4, which is not their numeric order.
        /// </summary>
        private Microsoft.Office.Tools.Ribbon.RibbonTab EZSubtotal;
        /// <summary>
        /// Main subtotal actions; SetButtons sets every item here straight from its enabled
        /// argument before overriding single controls such as SubCopy, SubinPlace and Export.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Video;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Purchase;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Download;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton WebPage;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Support;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Uninstall;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton About;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator2;
        /// <summary>
        /// A disabled button used only as a text line; its label is rebuilt from the Status
        /// registry value at startup and after the about and registration macros succeed.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Status;
        /// <summary>
        /// Mirrors the NoCommandBars registry value: checked means "0", unchecked means "1", as
        /// written by SetAddin_Click and read by the constructor.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox SetAddin;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SubinPlace;
        /// <summary>
        /// Starts hidden and holds the split and format menus; SetButtons sets its items from
        /// enabled and then overrides SplitMenu and FormatMenu one by one.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Hide;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Order;
        /// <summary>
        /// Holds only the Stats menu; SetButtons enables it with grpenabled, and a StatSheet sheet
        /// variable switches the formula menu back on afterwards.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup Group6;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton FormulaAll;
        /// <summary>
        /// Outline level and filter controls; SetButtons enables them with grpenabled, which needs
        /// both outlined data and the SubtotalSheet variable.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group3;
        /// <summary>
        /// Gridline and border toggles; SetButtons enables them with enableF, which is true only
        /// when the active sheet carries a SubtotalSheet variable and ShutOff is not raised.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group4;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Grand;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator5;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton AssocDetail;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ResetFilter;
        /// <summary>
        /// Checked when the BackgroundColor registry value is anything but "0"; TotalColor_Click
        /// re-reads the key after its macro, so the box always shows the stored value.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox TotalColor;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Bold;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Shade;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton DefaultHides;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox DefaultBold;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox DefaultShade;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox Row1Color;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox displaygrid;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox PrintGrid;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox ColumnBorders;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Off;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Delete;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator4;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator7;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton RunDemo1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ShowAll;
        /// <summary>
        /// Appearance buttons; SetButtons enables them with grpenabled, but SheetChange then turns
        /// Hide and Order back on for every sheet.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group5;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SRow;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Sort;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Export;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox DefaultAutoFilter;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SubCopy;
        /// <summary>
        /// Starts disabled; SetButtons copies isSplit onto it unless the sheet is near empty or
        /// ShutOff is raised, and SheetChange can switch it off again for statistics or outlined
        /// sheets.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu SplitMenu;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SplitGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SplitSelect;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SplitValues;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton OpenFolder;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator8;
        /// <summary>
        /// button1 to button6 make up the Levels menu; setLevelNew labels and shows one per break
        /// field, and each click calls Runlevels with its own number.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button2;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button4;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button5;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button6;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu LevelMenu;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu menu1;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu formula;
        /// <summary>
        /// Total1 to Total6 are filled by SetFormulaMenu with the description-row text of up to six
        /// qualifying numeric columns; a click finds the column again by that label.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Total1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Total2;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Total3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Total4;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Total5;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Total6;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Format;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu FormatMenu;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton FormatNoSubtotal;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator10;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator11;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator9;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator13;
        private Microsoft.Office.Tools.Ribbon.RibbonMenu EZSubMnu;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SetSplitFolder;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton FieldTotal;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator6;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ActivateRegister;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SelfRegister;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator12;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton Rank;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu menu2;
        /// <summary>
        /// The five row-height boxes behave as one choice: every handler and GetRowMenu clear the
        /// others, so at most one is checked.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox RowHeight1;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox RowHeight125;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox RowHeight15;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox RowHeight2;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox RowHeight175;

        /// <summary>
        /// Static, so every ribbon instance shares it. It holds the last description (header) row;
        /// row RowStart + 1 is read as the first data row by every outline-level probe. GetLastRow
        /// overwrites it from the Srow sheet variable, and the default 1 means headers in row 1
        /// only.
        /// </summary>
        public static int RowStart = 1;
        /// <summary>
        /// Column number produced by SetField and SetTotalValue. It is set to the active column
        /// before the dialog opens, callers treat a negative value as cancel, and they add 1 before
        /// indexing Cells.
        /// </summary>
        public static int okfield = 0;
        public string OffString;
        public string FormulaName;
        /// <summary>
        /// Raised for the duration of most macro runs and lowered afterwards; it is public so code
        /// outside this class can read it.
        /// </summary>
        public bool isProcessing;
        /// <summary>
        /// True only inside BeforeBookClose while it calls SetButtons; there it forces grpenabled
        /// and enableF off and switches Export and SplitMenu off at the end.
        /// </summary>
        public bool ShutOff;
        /// <summary>
        /// Set in Ribbon1_Load: true only if the split add-in's IsSplitThere macro ran without
        /// throwing. SetButtons copies it onto SplitMenu.Enabled.
        /// </summary>
        public bool isSplit;
        /// <summary>
        /// Set in Ribbon1_Load like isSplit, but from the format add-in's probe; SetButtons enables
        /// FormatMenu from it only on sheets with neither a SubtotalSheet nor an XCStyles variable.
        /// </summary>
        public bool isFormat;

        /// <summary>
        /// Releases the designer container before the base ribbon cleans up; components is touched
        /// only when disposing is true, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree in a fixed order: create every control, suspend layout, add
        /// items to groups and menus in display order, set captions and click handlers, then resume
        /// layout last. Long supertips come from the resource file. SetToolTips later overwrites
        /// most tooltip text set here, so tooltip changes that should stick belong there.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ribbon1));
            this.EZSubtotal = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.group1 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.EZSubMnu = new Microsoft.Office.Tools.Ribbon.RibbonMenu();
            this.RunDemo1 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Video = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator1 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.Purchase = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ActivateRegister = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SelfRegister = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator12 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.Download = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.WebPage = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Support = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator3 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.Uninstall = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.About = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SetAddin = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.separator2 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.Status = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.menu1 = new Microsoft.Office.Tools.Ribbon.RibbonMenu();
            this.separator10 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.DefaultBold = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.DefaultShade = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.DefaultAutoFilter = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.separator13 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.Row1Color = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.TotalColor = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.separator11 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.SRow = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SubCopy = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator4 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.FieldTotal = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator6 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.SubinPlace = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Sort = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Rank = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator7 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.Off = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Delete = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Export = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.group2 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.SplitMenu = new Microsoft.Office.Tools.Ribbon.RibbonMenu();
            this.SplitGroup = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SplitSelect = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SplitValues = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator8 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.OpenFolder = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SetSplitFolder = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.FormatMenu = new Microsoft.Office.Tools.Ribbon.RibbonMenu();
            this.Format = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.FormatNoSubtotal = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.group5 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.Hide = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Order = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Bold = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Shade = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Group6 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.formula = new Microsoft.Office.Tools.Ribbon.RibbonMenu();
            this.Total1 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Total2 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Total3 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Total4 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Total5 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.Total6 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator9 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.FormulaAll = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.DefaultHides = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.group3 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.Grand = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.LevelMenu = new Microsoft.Office.Tools.Ribbon.RibbonMenu();
            this.button1 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.button2 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.button3 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.button4 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.button5 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.button6 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.menu2 = new Microsoft.Office.Tools.Ribbon.RibbonMenu();
            this.RowHeight1 = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.RowHeight125 = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.RowHeight15 = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.RowHeight175 = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.RowHeight2 = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.separator5 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.AssocDetail = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ResetFilter = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ShowAll = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.group4 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.displaygrid = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.PrintGrid = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.ColumnBorders = new Microsoft.Office.Tools.Ribbon.RibbonCheckBox();
            this.EZSubtotal.SuspendLayout();
            this.group1.SuspendLayout();
            this.group2.SuspendLayout();
            this.group5.SuspendLayout();
            this.Group6.SuspendLayout();
            this.group3.SuspendLayout();
            this.group4.SuspendLayout();
            base.SuspendLayout();
      
    
            this.EZSubtotal.Groups.Add(this.group1);
            this.EZSubtotal.Groups.Add(this.group2);
            this.EZSubtotal.Groups.Add(this.group5);
            this.EZSubtotal.Groups.Add(this.Group6);
            this.EZSubtotal.Groups.Add(this.group3);
            this.EZSubtotal.Groups.Add(this.group4);
            this.EZSubtotal.KeyTip = "SU";
            this.EZSubtotal.Label = "EZ-Subtotal";
            this.EZSubtotal.Name = "EZSubtotal";

            this.group1.Items.Add(this.EZSubMnu);
      this.group1.Items.Add(this.menu1);
      this.group1.Items.Add(this.SubCopy);
      this.group1.Items.Add(this.separator4);
      this.group1.Items.Add(this.FieldTotal);
      this.group1.Items.Add(this.separator6);
      this.group1.Items.Add(this.SubinPlace);
      this.group1.Items.Add(this.Sort);
      this.group1.Items.Add(this.Rank);
      this.group1.Items.Add(this.separator7);
      this.group1.Items.Add(this.Off);
      this.group1.Items.Add(this.Delete);
      this.group1.Items.Add(this.Export);
      this.group1.KeyTip = "X";
      this.group1.Label = "Menus and Subtotals";
      this.group1.Name = "group1";

      this.EZSubMnu.Dynamic = true;
      this.EZSubMnu.Items.Add(this.RunDemo1);
      this.EZSubMnu.Items.Add(this.Video);
      this.EZSubMnu.Items.Add(this.separator1);
      this.EZSubMnu.Items.Add(this.Purchase);
      this.EZSubMnu.Items.Add(this.ActivateRegister);
      this.EZSubMnu.Items.Add(this.SelfRegister);
      this.EZSubMnu.Items.Add(this.separator12);
      this.EZSubMnu.Items.Add(this.Download);
      this.EZSubMnu.Items.Add(this.WebPage);
      this.EZSubMnu.Items.Add(this.Support);
      this.EZSubMnu.Items.Add(this.separator3);
      this.EZSubMnu.Items.Add(this.Uninstall);
      this.EZSubMnu.Items.Add(this.About);
      this.EZSubMnu.Items.Add(this.SetAddin);
      this.EZSubMnu.Items.Add(this.separator2);
      this.EZSubMnu.Items.Add(this.Status);
      this.EZSubMnu.Label = "EZ-Subtotal";
      this.EZSubMnu.Name = "EZSubMnu";

            this.EZSubMnu.ScreenTip = "EZ-Subtotal Menu";
            this.EZSubMnu.SuperTip = "Options for Purchase/Activate, Opening Demo Workbook, Web Links, Uninstall and Ab" +
                "out.";

            this.RunDemo1.Label = "Open Demo Data Workbook";
            this.RunDemo1.Name = "RunDemo1";
            this.RunDemo1.ShowImage = true;
            this.RunDemo1.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RunDemo1_Click);

            this.Video.Label = "EZ-Subtotal Videos Web Page";
            this.Video.Name = "Video";
            this.Video.ShowImage = true;
            this.Video.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Video_Click);

            this.separator1.Name = "separator1";

            this.Purchase.Label = "Securely Purchase";
            this.Purchase.Name = "Purchase";
            this.Purchase.ShowImage = true;
            this.Purchase.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Purchase_Click);

            this.ActivateRegister.Label = "Activate / Re-Register";
            this.ActivateRegister.Name = "ActivateRegister";
            this.ActivateRegister.ShowImage = true;
            this.ActivateRegister.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ActivateRegister_Click);

            this.SelfRegister.Label = "Self-Register";
            this.SelfRegister.Name = "SelfRegister";
            this.SelfRegister.ShowImage = true;
            this.SelfRegister.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SelfRegister_Click);

            this.separator12.Name = "separator12";

            this.Download.Label = "Download Latest Version";
            this.Download.Name = "Download";
            this.Download.ShowImage = true;
            this.Download.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Download_Click);

            this.WebPage.Label = "EZ-Subtotal Web Page";
            this.WebPage.Name = "WebPage";
            this.WebPage.ShowImage = true;
            this.WebPage.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.WebPage_Click);

            this.Support.Label = "Support Web Page";
            this.Support.Name = "Support";
            this.Support.ShowImage = true;
            this.Support.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Support_Click);

            this.separator3.Name = "separator3";

            this.Uninstall.Label = "Complete Uninstall";
            this.Uninstall.Name = "Uninstall";
            this.Uninstall.ShowImage = true;
            this.Uninstall.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Uninstall_Click);

            this.About.Label = "About EZ-Subtotal";
            this.About.Name = "About";
            this.About.OfficeImageId = "TentativeAcceptInvitation";
            this.About.ShowImage = true;
            this.About.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.About_Click);

            this.SetAddin.Label = " Display on Add-ins Ribbon";
            this.SetAddin.Name = "SetAddin";
            this.SetAddin.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SetAddin_Click);

            this.separator2.Name = "separator2";

            this.Status.Enabled = false;
            this.Status.Label = "EZ-Subtotal:";
            this.Status.Name = "Status";
            this.Status.ShowImage = true;

            this.menu1.Items.Add(this.separator10);
            this.menu1.Items.Add(this.DefaultBold);
            this.menu1.Items.Add(this.DefaultShade);
            this.menu1.Items.Add(this.DefaultAutoFilter);
            this.menu1.Items.Add(this.separator13);
            this.menu1.Items.Add(this.Row1Color);
            this.menu1.Items.Add(this.TotalColor);
            this.menu1.Items.Add(this.separator11);
            this.menu1.Items.Add(this.SRow);
            this.menu1.Label = "Settings ...";
            this.menu1.Name = "menu1";
            this.menu1.ScreenTip = "EZ-Subtotal Settings";
            this.menu1.SuperTip = "Defaults for Bolding, Shading, AutoFilters, Description and Grand Total Background" +
                " Colors …";

            this.separator10.Name = "separator10";

            this.DefaultBold.Label = "Default Bold Subtotals";
            this.DefaultBold.Name = "DefaultBold";
            this.DefaultBold.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DefaultBold_Click);

            this.DefaultShade.Label = "Default Shade Subtotals";
            this.DefaultShade.Name = "DefaultShade";
            this.DefaultShade.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DefaultShade_Click);

            this.DefaultAutoFilter.Label = "Default AutoFilter On";
            this.DefaultAutoFilter.Name = "DefaultAutoFilter";
            this.DefaultAutoFilter.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DefaultAutoFilter_Click);

            this.separator13.Name = "separator13";

            this.Row1Color.Label = "Row 1 Background Color";
            this.Row1Color.Name = "Row1Color";
            this.Row1Color.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Row1Color_Click);

            this.TotalColor.Label = "Total Background Color";
            this.TotalColor.Name = "TotalColor";
            this.TotalColor.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.TotalColor_Click);

            this.separator11.Name = "separator11";

            this.SRow.Label = "Field Description Row: 1";
            this.SRow.Name = "SRow";
            this.SRow.ShowImage = true;
            this.SRow.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SRow_Click);

            this.SubCopy.Label = "Subtotal in Copy";
            this.SubCopy.Name = "SubCopy";
            this.SubCopy.OfficeImageId = "AutoSum";
            this.SubCopy.ScreenTip = "Subtotal Data using automatic Copy";
            this.SubCopy.ShowImage = true;
            this.SubCopy.SuperTip = resources.GetString("SubCopy.SuperTip");
            this.SubCopy.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SubCopy_Click_1);

            this.separator4.Name = "separator4";

            this.FieldTotal.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.FieldTotal.Label = "Total or Count";
            this.FieldTotal.Name = "FieldTotal";
            this.FieldTotal.OfficeImageId = "T";
            this.FieldTotal.ScreenTip = "Set Sum and Count Totals  in Non-Subtotaled Data";
            this.FieldTotal.ShowImage = true;
            this.FieldTotal.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.FieldTotal_Click);

            this.separator6.Name = "separator6";

            this.SubinPlace.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.SubinPlace.Label = "Subtotal in Place";
            this.SubinPlace.Name = "SubinPlace";
            this.SubinPlace.OfficeImageId = "AutoSum";
            this.SubinPlace.ScreenTip = "Subtotal in Place";
            this.SubinPlace.ShowImage = true;
            this.SubinPlace.SuperTip = resources.GetString("SubinPlace.SuperTip");
            this.SubinPlace.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SubinPlace_Click);

            this.Sort.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Sort.Label = "Sort";
            this.Sort.Name = "Sort";
            this.Sort.OfficeImageId = "SortDialog";
            this.Sort.ScreenTip = "Sort Dialog";
            this.Sort.ShowImage = true;
            this.Sort.SuperTip = "Opens the EZ-Subtotal Sort Dialog for maintaining additional sort fields beyond th" +
                "e automatically sorted subtotal break fields. ";
            this.Sort.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Sort_Click);

            this.Rank.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Rank.Label = "Rank";
            this.Rank.Name = "Rank";
            this.Rank.OfficeImageId = "R";
            this.Rank.ScreenTip = "Rank Subtotal breaks by a Numeric Total value(s)";
            this.Rank.ShowImage = true;
            this.Rank.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Rank_Click);
            
            this.separator7.Name = "separator7";

            this.Off.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Off.Description = "ddddd";
            this.Off.KeyTip = "X";
            this.Off.Label = "Off";
            this.Off.Name = "Off";
            this.Off.OfficeImageId = "PersonaStatusBusy";
            this.Off.ScreenTip = "Turn Subtotals Off    or ";
            this.Off.ShowImage = true;
            this.Off.SuperTip = "Toggle EZ-Subtotal subtotals between temporarily Off and On. ";
            this.Off.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Off_Click);

            this.Delete.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Delete.Label = "Delete";
            this.Delete.Name = "Delete";
            this.Delete.OfficeImageId = "Delete";
            this.Delete.ScreenTip = "Delete Subtotals";
            this.Delete.ShowImage = true;
            this.Delete.SuperTip = "Delete EZ-Subtotal Subtotals creating Column Totals for the Subtotaled Fields. Col" +
                "umn Totals are only created if Column Totals originally existed. ";
            this.Delete.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Delete_Click);

            this.Export.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Export.Label = "Export Visible Rows";
            this.Export.Name = "Export";
            this.Export.OfficeImageId = "ExportExcel";
            this.Export.ScreenTip = "Export Visible Rows";
            this.Export.ShowImage = true;
            this.Export.SuperTip = "Exporting EZ-Subtotal subtotaled data retains the hidden columns.  Exporting Subto" +
                "tals without detail automatically removes the subtotal outlines. ";
            this.Export.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Export_Click);

            this.group2.Items.Add(this.SplitMenu);
      this.group2.Items.Add(this.FormatMenu);
      this.group2.Label = "Other EZ Functions";
      this.group2.Name = "group2";
      this.group2.Visible = false;

            this.SplitMenu.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.SplitMenu.Enabled = false;
            this.SplitMenu.Items.Add(this.SplitGroup);
            this.SplitMenu.Items.Add(this.SplitSelect);
            this.SplitMenu.Items.Add(this.SplitValues);
            this.SplitMenu.Items.Add(this.separator8);
            this.SplitMenu.Items.Add(this.OpenFolder);
            this.SplitMenu.Items.Add(this.SetSplitFolder);
            this.SplitMenu.Label = "EZ-Split";
            this.SplitMenu.Name = "SplitMenu";
            this.SplitMenu.OfficeImageId = "ConvertTableToText";
            this.SplitMenu.ScreenTip = "EZ-Split Splitting";
            this.SplitMenu.ShowImage = true;
            this.SplitMenu.SuperTip = resources.GetString("SplitMenu.SuperTip");
    
      this.SplitGroup.Label = "Split Worksheet by Value";
      this.SplitGroup.Name = "SplitGroup";
      this.SplitGroup.ShowImage = true;
      this.SplitGroup.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SplitGroup_Click);
    
      this.SplitSelect.Label = "Split Selected Sheets to New Workbooks";
      this.SplitSelect.Name = "SplitSelect";
      this.SplitSelect.ShowImage = true;
      this.SplitSelect.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SplitSelect_Click);
    
      this.SplitValues.Label = "Split Selected Values to New Worksheet";
      this.SplitValues.Name = "SplitValues";
      this.SplitValues.ShowImage = true;
      this.SplitValues.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SplitValues_Click);
    
      this.separator8.Name = "separator8";

      this.OpenFolder.Label = "Open Split Folder";
      this.OpenFolder.Name = "OpenFolder";
      this.OpenFolder.OfficeImageId = "ImportSavedImports";
      this.OpenFolder.ShowImage = true;
      this.OpenFolder.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.OpenFolder_Click_1);
      
      this.SetSplitFolder.Label = "Set Split Folder";
      this.SetSplitFolder.Name = "SetSplitFolder";
      this.SetSplitFolder.ShowImage = true;
      this.SetSplitFolder.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SetSplitFolder_Click);
      
      this.FormatMenu.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
      this.FormatMenu.Items.Add(this.Format);
      this.FormatMenu.Items.Add(this.FormatNoSubtotal);
      this.FormatMenu.Label = "EZ-Format";
      this.FormatMenu.Name = "FormatMenu";
      this.FormatMenu.OfficeImageId = "F";
      this.FormatMenu.ScreenTip = "EZ-Format Formatting";
      this.FormatMenu.ShowImage = true;
      this.FormatMenu.SuperTip = resources.GetString("FormatMenu.SuperTip");
      
      this.Format.Label = "Default Format for EZ-Subtotal";
      this.Format.Name = "Format";
      this.Format.ShowImage = true;
      this.Format.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Format_Click);
      
      this.FormatNoSubtotal.Label = "Default Format for EZ-Format";
      this.FormatNoSubtotal.Name = "FormatNoSubtotal";
      this.FormatNoSubtotal.ShowImage = true;
      this.FormatNoSubtotal.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.FormatNoSubtotal_Click);
      
      this.group5.Items.Add(this.Hide);
      this.group5.Items.Add(this.Order);
      this.group5.Items.Add(this.Bold);
      this.group5.Items.Add(this.Shade);
      this.group5.Label = "Appearance";
      this.group5.Name = "group5";
      
      this.Hide.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
      this.Hide.Label = "Hide";
      this.Hide.Name = "Hide";
      this.Hide.OfficeImageId = "H";
      this.Hide.ScreenTip = "Hide / Unhide Columns";
      this.Hide.ShowImage = true;
      this.Hide.SuperTip = "Use to explicitly hide columns in EZ-Subtotal subtotaled worksheets.";
      this.Hide.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Hide_Click);
      
      this.Order.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
      this.Order.Image = ((System.Drawing.Image)(resources.GetObject("Order.Image")));
      this.Order.Label = "Order";
      this.Order.Name = "Order";
      this.Order.ScreenTip = "Change Column Order";
      this.Order.ShowImage = true;
      this.Order.SuperTip = "Use to re-order one or more columns in EZ-Subtotal subtotaled worksheets.";
      this.Order.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Order_Click);
      
      this.Bold.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
      this.Bold.Label = "Bold";
      this.Bold.Name = "Bold";
      this.Bold.OfficeImageId = "Bold";
      this.Bold.ShowImage = true;
      this.Bold.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Bold_Click);
      
      this.Shade.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
      this.Shade.Label = "Shade";
      this.Shade.Name = "Shade";
      this.Shade.OfficeImageId = "PageColorPicker";
      this.Shade.ShowImage = true;
      this.Shade.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Shade_Click);
      
      this.Group6.Items.Add(this.formula);
      this.Group6.Label = "Analysis";
      this.Group6.Name = "Group6";

            this.formula.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.formula.Items.Add(this.Total1);
            this.formula.Items.Add(this.Total2);
            this.formula.Items.Add(this.Total3);
            this.formula.Items.Add(this.Total4);
            this.formula.Items.Add(this.Total5);
            this.formula.Items.Add(this.Total6);
            this.formula.Items.Add(this.separator9);
            this.formula.Items.Add(this.FormulaAll);
            this.formula.Items.Add(this.DefaultHides);
            this.formula.Label = "Stats";
            this.formula.Name = "formula";
            this.formula.OfficeImageId = "FunctionWizard";
            this.formula.ScreenTip = "Analyze Subtotaled Data";
            this.formula.ShowImage = true;
            this.formula.SuperTip = resources.GetString("formula.SuperTip");

            this.Total1.Label = "Total1";
            this.Total1.Name = "Total1";
            this.Total1.ShowImage = true;
            this.Total1.Visible = false;
            this.Total1.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Total1_Click);

            this.Total2.Label = "Total2";
            this.Total2.Name = "Total2";
            this.Total2.ShowImage = true;
            this.Total2.Visible = false;
            this.Total2.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Total2_Click);

            this.Total3.Label = "Total3";
            this.Total3.Name = "Total3";
            this.Total3.ShowImage = true;
            this.Total3.Visible = false;
            this.Total3.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Total3_Click);

            this.Total4.Label = "Total4";
            this.Total4.Name = "Total4";
            this.Total4.ShowImage = true;
            this.Total4.Visible = false;
            this.Total4.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Total4_Click);

            this.Total5.Label = "Total5";
            this.Total5.Name = "Total5";
            this.Total5.ShowImage = true;
            this.Total5.Visible = false;
            this.Total5.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Total5_Click);

            this.Total6.Label = "Total6";
            this.Total6.Name = "Total6";
            this.Total6.ShowImage = true;
            this.Total6.Visible = false;
            this.Total6.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Total6_Click);

            this.separator9.Name = "separator9";

            this.FormulaAll.Label = "Calculate for All Fields ";
            this.FormulaAll.Name = "FormulaAll";
            this.FormulaAll.ShowImage = true;
            this.FormulaAll.SuperTip = "Selecting will produce workbook/worksheets for all valid total fields";
            this.FormulaAll.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.FormulaAll_Click);

            this.DefaultHides.Label = "Default Formulas to Display";
            this.DefaultHides.Name = "DefaultHides";
            this.DefaultHides.ShowImage = true;
            this.DefaultHides.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DefaultHides_Click);

            this.group3.Items.Add(this.Grand);
            this.group3.Items.Add(this.LevelMenu);
            this.group3.Items.Add(this.menu2);
            this.group3.Items.Add(this.separator5);
            this.group3.Items.Add(this.AssocDetail);
            this.group3.Items.Add(this.ResetFilter);
            this.group3.Items.Add(this.ShowAll);
      this.group3.Label = "Subtotal Level and Filtered Data";
      this.group3.Name = "group3";
      
      this.Grand.Label = "Grand";
      this.Grand.Name = "Grand";
      this.Grand.ScreenTip = "Show Grand Total Subtotal Outline Level ";
      this.Grand.SuperTip = "Automatically hides empty columns.";
      this.Grand.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.Grand_Click);
      
      this.LevelMenu.Items.Add(this.button1);
      this.LevelMenu.Items.Add(this.button2);
      this.LevelMenu.Items.Add(this.button3);
      this.LevelMenu.Items.Add(this.button4);
      this.LevelMenu.Items.Add(this.button5);
      this.LevelMenu.Items.Add(this.button6);
      this.LevelMenu.Label = "Levels";
      this.LevelMenu.Name = "LevelMenu";
      this.LevelMenu.ScreenTip = "Show Subtotal Outline Levels for Subtotaled Fields";
      this.LevelMenu.SuperTip = "Automatically hides empty columns and adjusts subtotal bolding and shading. ";
      
      this.button1.Label = "button1";
      this.button1.Name = "button1";
      this.button1.ShowImage = true;
      this.button1.Visible = false;
      this.button1.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button1_Click_1);
      
      this.button2.Label = "button2";
      this.button2.Name = "button2";
      this.button2.ShowImage = true;
      this.button2.Visible = false;
      this.button2.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button2_Click);
      
      this.button3.Label = "button3";
      this.button3.Name = "button3";
      this.button3.ShowImage = true;
      this.button3.Visible = false;
      this.button3.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button3_Click);
      
      this.button4.Label = "button4";
      this.button4.Name = "button4";
      this.button4.ShowImage = true;
      this.button4.Visible = false;
      this.button4.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button4_Click);
      
      this.button5.Label = "button5";
      this.button5.Name = "button5";
      this.button5.ShowImage = true;
      this.button5.Visible = false;
      this.button5.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button5_Click);
      
      this.button6.Label = "button6";
      this.button6.Name = "button6";
      this.button6.ShowImage = true;
      this.button6.Visible = false;
      this.button6.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button6_Click);
      
      this.menu2.Items.Add(this.RowHeight1);
      this.menu2.Items.Add(this.RowHeight125);
      this.menu2.Items.Add(this.RowHeight15);
      this.menu2.Items.Add(this.RowHeight175);
      this.menu2.Items.Add(this.RowHeight2);
      this.menu2.Label = "RowHeight";
      this.menu2.Name = "menu2";
      
      this.RowHeight1.Label = "1.00";
      this.RowHeight1.Name = "RowHeight1";
      this.RowHeight1.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RowHeight1_Click);
      
      this.RowHeight125.Label = "1.25";
      this.RowHeight125.Name = "RowHeight125";
      this.RowHeight125.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RowHeight125_Click);
      
      this.RowHeight15.Label = "1.50";
      this.RowHeight15.Name = "RowHeight15";
      this.RowHeight15.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RowHeight15_Click);
      
      this.RowHeight175.Label = "1.75";
      this.RowHeight175.Name = "RowHeight175";
      this.RowHeight175.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RowHeight175_Click);
      
      this.RowHeight2.Label = "2.00";
      this.RowHeight2.Name = "RowHeight2";
      this.RowHeight2.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RowHeight2_Click);
      
      this.separator5.Name = "separator5";
      
      this.AssocDetail.Label = "View Groups";
      this.AssocDetail.Name = "AssocDetail";
      this.AssocDetail.ScreenTip = "Show All Data in Filtered Groups";
      this.AssocDetail.SuperTip = "Displays all data rows in all outline groups containing filtered records.";
      this.AssocDetail.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.AssocDetail_Click);
      
      this.ResetFilter.ImageName = "Filter";
      this.ResetFilter.Label = "Reset Filter";
      this.ResetFilter.Name = "ResetFilter";
      this.ResetFilter.OfficeImageId = "Filter";
      this.ResetFilter.ScreenTip = "Reset Data Filter for Selected Column";
      this.ResetFilter.ShowImage = true;
      this.ResetFilter.SuperTip = "Hides all associated data that may have been displayed.";
      this.ResetFilter.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ResetFilter_Click);
      
      this.ShowAll.Label = "Show All ";
      this.ShowAll.Name = "ShowAll";
      this.ShowAll.OfficeImageId = "SortClear";
      this.ShowAll.ScreenTip = "Show all Data";
      this.ShowAll.ShowImage = true;
      this.ShowAll.SuperTip = "Resets all Filters to All and displays all columns not explicitly hidden using Hi" +
          "de.";
      this.ShowAll.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ShowAll_Click);
      
      this.group4.Items.Add(this.displaygrid);
      this.group4.Items.Add(this.PrintGrid);
      this.group4.Items.Add(this.ColumnBorders);
      this.group4.Label = " Settings";
      this.group4.Name = "group4";
      
      this.displaygrid.Label = "View Gridlines";
      this.displaygrid.Name = "displaygrid";
      this.displaygrid.ScreenTip = "Display Gridlines";
      this.displaygrid.SuperTip = "Toggles Display Gridlines On and Off and sets the default for when Subtotals are " +
          "created.";
      this.displaygrid.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.displaygrid_Click);
    
      this.PrintGrid.Label = "Print Gridlines";
      this.PrintGrid.Name = "PrintGrid";
      this.PrintGrid.ScreenTip = "Print Gridlines";
      this.PrintGrid.SuperTip = "Toggles Print Gridlines On and Off and sets the default for when Subtotals are cr" +
          "eated.";
      this.PrintGrid.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.PrintGrid_Click);
      
      this.ColumnBorders.Label = "Column Borders";
      this.ColumnBorders.Name = "ColumnBorders";
      this.ColumnBorders.ScreenTip = "Column Borders";
      this.ColumnBorders.SuperTip = "Toggles Column Borders On and Off and sets the default for when Subtotals are cre" +
          "ated.  ";
      this.ColumnBorders.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ColumnBorders_Click);
      
      this.Name = "Ribbon1";
      this.RibbonType = "Microsoft.Excel.Workbook";
      this.Tabs.Add(this.EZSubtotal);
      this.Load += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs>(this.Ribbon1_Load);
      this.EZSubtotal.ResumeLayout(false);
      this.EZSubtotal.PerformLayout();
      this.group1.ResumeLayout(false);
      this.group1.PerformLayout();
      this.group2.ResumeLayout(false);
      this.group2.PerformLayout();
      this.group5.ResumeLayout(false);
      this.group5.PerformLayout();
      this.Group6.ResumeLayout(false);
      this.Group6.PerformLayout();
      this.group3.ResumeLayout(false);
      this.group3.PerformLayout();
      this.group4.ResumeLayout(false);
      this.group4.PerformLayout();
      this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the ribbon only when the registry holds a non-empty Installfolder. If reading
        /// throws, or the value is empty or null, the constructor returns before
        /// InitializeComponent and every control field stays null, so the tab never appears.
        /// </summary>
        public Ribbon1()
        {
            // Make sure that your add in is registered
            // If not then exit and do not display the Ribbon
            try
            {
                RegistryUtils.setHKLM();
                string installfolder = RegistryUtils.ReadRegKey("Installfolder");
                // Both an empty string and null count as not installed; the early return skips the
                // whole ribbon build.
                if (installfolder == "" || installfolder == null) { return; }
            }
            catch
            {
                // Any registry exception is handled like a missing install.
                return;
            }
            // Reached only past the install check; everything below assumes the controls exist.
            InitializeComponent();

            // See if the toolbar buttons have been disabled for EZ-Subtotal.
            // This is to avoid two EZ-Subtotals from appearing.
            try
            {
                string setting = RegistryUtils.ReadRegKey("NoCommandBars");
                // Only an exact "0" checks SetAddin; any other value, including a missing one,
                // leaves it clear. SetAddin_Click writes the same mapping back.
                if (setting == "0")
                {
                    this.SetAddin.Checked = true;
                }
                // Load the stored defaults into the check boxes
                setting = RegistryUtils.ReadRegKey("DisplayGridlines");
                // The plain flags are stored as "1" for on; anything else leaves the box at its
                // designer default, unchecked.
                if (setting == "1")
                {
                    this.displaygrid.Checked = true;
                }
                setting = RegistryUtils.ReadRegKey("PrintGridlines");
                if (setting == "1")
                {
                    this.PrintGrid.Checked = true;
                }
                setting = RegistryUtils.ReadRegKey("ColumnBorders");
                if (setting == "1")
                {
                    this.ColumnBorders.Checked = true;
                }
                setting = RegistryUtils.ReadRegKey("SubtotalStyles");
                if (setting == "1")
                {
                    this.DefaultShade.Checked = true;
                }
                setting = RegistryUtils.ReadRegKey("BackgroundColor");
                // The two background color keys use the opposite test: any value but "0",
                // including an empty or missing one, checks the box.
                if (setting != "0")
                {
                    this.TotalColor.Checked = true;
                }
                setting = RegistryUtils.ReadRegKey("BackgroundColor1");
                if (setting != "0")
                {
                    this.Row1Color.Checked = true;
                }
                setting = RegistryUtils.ReadRegKey("SubtotalBold");
                if (setting == "1")
                {
                    this.DefaultBold.Checked = true;
                }
                setting = RegistryUtils.ReadRegKey("EditMode");
                // The AutoFilter default is stored under EditMode; SubinPlace_Click works out this
                // box again from the same key after each run.
                if (setting == "1")
                {
                    this.DefaultAutoFilter.Checked = true;
                }
                // Row height is stored as text and matched exactly, so only "1", "1.25", "1.5",
                // "1.75" and "2" check a box; "1.50" or "2.0" would check none.
                setting = RegistryUtils.ReadRegKey("SubRowHeight");
                if (setting == "1")
                {
                    this.RowHeight1.Checked = true;
                }
                if (setting == "1.25")
                {
                    this.RowHeight125.Checked = true;
                }
                if (setting == "1.5")
                {
                    this.RowHeight15.Checked = true;
                }
                if (setting == "1.75")
                {
                    this.RowHeight175.Checked = true;
                }
                if (setting == "2")
                {
                    this.RowHeight2.Checked = true;
                }
            }
            catch { }
      
      // Groups enabled or disabled depending if there is an open book/worksheet
      SetButtons(false);
            // Shows the stored status after a "Status: " prefix; About_Click,
            // ActivateRegister_Click and SelfRegister_Click refresh it the same way.
            Status.Label = "Status: " + RegistryUtils.ReadRegKey("Status");
            string lic_name = RegistryUtils.ReadRegKey("LicenseName");
        }
    
        /// <summary>
        /// Syncs the row-height boxes with the active sheet's SubRowHeight variable rather than the
        /// registry default the constructor used. All five are cleared first, then at most one is
        /// set by exact string match, so an empty or unknown value leaves all five clear.
        /// SheetChange calls this on every sheet switch.
        /// </summary>
        public void GetRowMenu()
        {
            // Set the Ribbon Menu depending on the Row Height
            string rh = ExcelHelper.getVarSheet("", "SubRowHeight");
            this.RowHeight1.Checked = false;
            this.RowHeight125.Checked = false;
            this.RowHeight15.Checked = false;
            this.RowHeight175.Checked = false;
            this.RowHeight2.Checked = false;
            if (rh == "1")
            { this.RowHeight1.Checked = true; }
            if (rh == "1.25")
            { this.RowHeight125.Checked = true; }
            if (rh == "1.5")
            { this.RowHeight15.Checked = true; }
            if (rh == "1.75")
            { this.RowHeight175.Checked = true; }
            if (rh == "2")
            { this.RowHeight2.Checked = true; }
        }

        // Check to see if the Excel is in Edit Mode
        public bool IsEditing()
        {
      // Probes edit mode by toggling Interactive. If it is already false the method reports false
      // and leaves it unchanged. Otherwise it tries to set it false; a thrown exception counts as
      // editing. On success Interactive is put back to true and false is returned; if that restore
      // throws, true is returned.
      Excel.Application xlApp = Globals.ThisAddIn.Application;
            if (xlApp.Interactive == false)
            {
                return false;
            }
            try
            {
                xlApp.Interactive = false;
              
            }
            catch
            {
                return true;
            }
            try
            {
                // Putting Interactive back is required: leaving it false would stop the user from
                // working in Excel.
                xlApp.Interactive = true;
                return false;
            }
            catch { }
            return true;
        }
        /// <summary>
        /// Called from nearly every catch after a failed Application.Run. In edit mode the user is
        /// only told to leave it; otherwise the message points to the system's program removal. The
        /// edit-mode check comes first because Run calls can fail while a cell is being edited.
        /// </summary>
        private void MsgUninstall()
        {
            // Message issued when the VBA add-in macro could not be run
            if (IsEditing() == true)
            {
                MessageBox.Show("Exit Edit Mode for this operation");
                return;
            }
            string msg = "To uninstall the Microsoft Excel EZ-Subtotal Ribbon\n\n";
            msg = msg + "Use Start >> Control Panel >> Uninstall a Program ";
            MessageBox.Show(msg, "EZ-Subtotal Add-in has already been uninstalled");

        }

        
        /// <summary>
        /// Tries to run Macro and returns 1 on success. If Run throws, it tries to open the add-in
        /// file named XLA from the StartUpExcel folder and returns 1 if that open succeeds, 0 if
        /// both steps fail. The macro is not run again after the file opens, and events and screen
        /// updating are switched back on in every case.
        /// </summary>
        private int ConnectXLA(string Macro, string XLA)
        {
            // Run Excel VBA Macro called from XLA
          Excel.Application xlApp = Globals.ThisAddIn.Application;
            // Application.Run takes the macro name plus 30 optional arguments; passing
            // Missing.Value for each leaves them all unspecified.
            object m_objOpt = System.Reflection.Missing.Value; // Needed for Opens and MacroRuns
            int OK = 1;
            try
            {
              xlApp.Run(Macro, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt);
            }
            catch
            {
                // Connection to the Add-in not working
                OK = 0;
            }
            // Reset whatever the outcome, because a macro that stops partway can leave events or
            // screen updating off.
            xlApp.EnableEvents = true;
            xlApp.ScreenUpdating = true;  // needed for SplitSelect.
            string StartUpFolder = RegistryUtils.ReadRegKey("", "StartUpExcel");
            // With a StartUpExcel folder F and XLA "EZSubtotal" the path is F\EZSubtotal.xla; an
            // empty folder value gives "\EZSubtotal.xla".
            string file = StartUpFolder + "\\" + XLA + ".xla";
            if (OK == 0)
            {
                // If unsuccessful open the XLA file if it exists
                try
                {
                    xlApp.Workbooks.Open(file, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt, m_objOpt);
                    OK = 1;
                }
                catch { }
            }
                return OK;
        }


        /// <summary>
        /// Runs once the ribbon UI exists. It first makes sure the main add-in answers, falling
        /// back to opening its file, then hooks the application-level handlers, rewrites tooltips
        /// and probes the two optional add-ins. isProcessing is cleared and screen updating
        /// restored at the end.
        /// </summary>
        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
            // This is run after the RibbonUI is setup.
            ConnectXLA("TestSUBTOTALXLA", "EZSubtotal");
            
            // SetToolTips runs after the handlers are hooked, and its texts replace the
            // designer's; the format probe below may still replace FormatMenu's supertip.
            ApplyGlobalEventHandlers(); // These will enable both sheet and book changes to be monitored
            SetToolTips();

      // Determine if the add-ins ezsplit and ezformat are being used for more functionality.
      // Error occurs if no add-ins are available
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            try
            {
                // Cleared first so a failed probe leaves it false. It turns true only when Run
                // returns without an exception; the probe macro's return value is not read.
                isSplit = false;
                // Set the Split button in the Menu if the XLA is there
                xlApp.Run("ezsplit.xla!IsSplitThere", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                // Enable the split menu as the void function did not fail
                isSplit = true;
            }
            catch { }
            try
            {
                isFormat = false;
                // Set the formatting button in the Menu if the XLA is there
                xlApp.Run("ezformat.xla!IsFormatThere", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                // Enable the format menu as the void function did not fail
                isFormat = true;
            }
            catch
            {
                // Replaces the supertip SetToolTips just set, so users without the format add-in
                // see a download hint instead of the normal description.
                this.FormatMenu.SuperTip = "Download EZ-Format for Better Formatting of Data!";
            }

            // Cleared here so no earlier state leaves the flag raised after startup.
            isProcessing = false;
      xlApp.ScreenUpdating = true;  // needed for SplitSelect.
        }

        /// <summary>
        /// Hooks the application events to the sheet and book handlers; while isProcessing is
        /// raised they do nothing.
        /// </summary>
        private void ApplyGlobalEventHandlers()
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            xlApp.SheetActivate += delegate(object Sh) { if (!isProcessing) { SheetChange(Sh); } };
            xlApp.WorkbookActivate += delegate(Excel.Workbook Wb) { if (!isProcessing) { WorkbookActivate(Wb); } };
            xlApp.WorkbookBeforeClose += delegate(Excel.Workbook Wb, ref bool Cancel) { if (!isProcessing) { BeforeBookClose(Wb, ref Cancel); } };
            xlApp.WorkbookOpen += delegate(Excel.Workbook Wb) { if (!isProcessing) { BookChange(Wb); } };
        }
    
        private void BookChange(object ws)
        {
            // A book change only re-enables the description-row button; the full enable logic runs
            // in SheetChange and SetButtons.
            this.SRow.Enabled = true;
            this.startEvents();
        }
    
        /// <summary>
        /// Runs before a workbook closes and never sets Cancel, so closing always goes ahead. If
        /// fewer than two books are open, the closing book is the last, so SetButtons runs with
        /// ShutOff raised to force the data-dependent groups off. Example: closing one of three
        /// books leaves enableAd true, so only SubinPlace goes off and Export, SRow and menu1 are
        /// switched on.
        /// </summary>
        private void BeforeBookClose(Microsoft.Office.Interop.Excel.Workbook Wb, ref bool Cancel)
        {
            // Just group1 items are left as enabled and the other group buttons are shutdown
            try
            {
                // All items are disabled if this is the last book
                SubinPlace.Enabled = false;

        Excel.Application xlApp = Globals.ThisAddIn.Application;
                // The count still includes the book being closed, since this handler runs before
                // it closes; 1 therefore means the last book.
                int cntbooks = xlApp.Workbooks.Count;
                bool enableAd = true;
                // When closing the last workbook set the menu group items to false
                if (cntbooks < 2)
                {
                    enableAd = false;
                    // ShutOff is raised only for this one SetButtons call and cleared right after,
                    // so later calls behave normally.
                    ShutOff = true;
                    SetButtons(enableAd);   // Disable all other buttons
                    ShutOff = false;
                    // Set again after SetButtons, which can switch SubinPlace, Hide, formula and
                    // ShowAll back on from the state of the sheet still active.
                    this.SubinPlace.Enabled = false;
                    this.Hide.Enabled = false;
                    this.formula.Enabled = false;
                    this.ShowAll.Enabled = false;
                }

                this.Export.Enabled = enableAd;
                this.SRow.Enabled = enableAd;
                this.menu1.Enabled = enableAd;
            }
            catch
            {
                // Any failure while reading the workbook list or setting controls ends in this
                // message; the close itself is not affected.
                MessageBox.Show("problem closing book");
            }

        }
        /// <summary>
        /// Replaces each space with an underscore, so "Sales Region" becomes "Sales_Region"; tabs
        /// and other whitespace are kept, and a null value throws.
        /// </summary>
        public string noBlanks(string value)
        {
            return value.Replace(' ', '_');
        }


    
        /// <summary>
        /// Drops every space and slash instead of replacing them: "Sum / Qty" becomes "SumQty".
        /// Empty input gives an empty string, and a null value throws on Length.
        /// </summary>
        public string clean(string value)
        {
            // Strip certain characters from produced values from totals strings.  Avoid unwanted blanks
            System.Text.StringBuilder newvalue = new System.Text.StringBuilder();
            for (int i = 0; i < value.Length; ++i)
            {
                if (value[i] != ' ' && value[i] != '/')
                {
                    newvalue.Append(value[i]);
                }
            }
            return newvalue.ToString();
        }
    

        public void setTotalValues()
        {
        }

        /// <summary>
        /// Labels the Levels menu from the sheet's break-field names. All six buttons are hidden
        /// first so labels from another sheet never linger. The outline level of the first data row
        /// sets how many appear: j runs from 1 to cntlevel - 2, so a first data row at level 4
        /// shows button1 and button2. Any exception, for example from reading sheet variables,
        /// stops the labelling where it got to.
        /// </summary>
        public void setLevelNew()
    {
      // Create a menu for Levels for different defined break fields 
      int cntlevel = ExcelHelper.GetOutLineLevel(RowStart+1);  // Get Last level
      this.button1.Visible = false;
      this.button2.Visible = false;
      this.button3.Visible = false;
      this.button4.Visible = false;
      this.button5.Visible = false;
      this.button6.Visible = false;

      string breakname = "Level";
            try
            {
                // With cntlevel 1 or 2 the loop never runs and the menu stays empty, which is the
                // unsubtotaled case.
                for (int j = 1; j < cntlevel - 1; ++j)
                {
                    // Subt1, Subt2 and so on are sheet variables read by index; an empty one
                    // yields a button with an empty or suffix-only label.
                    breakname = ExcelHelper.getVarSheet("", "Subt" + j);
                    switch (j)
                    {
                        case 1:
                            // The first button uses the bare break name; later ones add the
                            // "Above" suffix because they show their level and the coarser ones.
                            this.button1.Label = breakname;
                            this.button1.Visible = true;
                            break;
                        case 2:
                            this.button2.Label = breakname + " && Above";
                            this.button2.Visible = true;
                            break;
                        case 3:
                            this.button3.Label = breakname + " && Above";
                            this.button3.Visible = true;
                            break;
                        case 4:
                            this.button4.Label = breakname + " && Above";
                            this.button4.Visible = true;
                            break;
                        case 5:
                            this.button5.Label = breakname + " && Above";
                            this.button5.Visible = true;
                            break;
                        case 6:
                            this.button6.Label = breakname + " && Above";
                            this.button6.Visible = true;
                            break;
                        // Break fields past the sixth have no button and are skipped.
                        default:
                            break;
                    }
                }
                    }
            catch { }

        }

        /// <summary>
        /// Returns true when value holds a slash with text after the first one: "A/B" gives true,
        /// while "A/" gives false. "AB" gives false through the caught index exception, and null
        /// gives false through the caught null exception.
        /// </summary>
        public bool isFound(string value, char chr)
        {
      string[] parts;
            try
            {
                parts = value.Split('/');
                if (parts[1] != "")
                {
                    return true;
                }
            }
            catch { }
            return false;
    }

    
    
        /// <summary>
        /// Fills the Stats submenu. A column qualifies when row rk holds a value other than empty
        /// or "Grand", the first data row's formula has no text after a slash (see isFound), and
        /// the first data row is numeric. Qualifying columns fill Total1 to Total6 in left-to-right
        /// order with their description-row text. All six are hidden first, so a sheet with fewer
        /// qualifying columns shows no leftovers from the previous sheet.
        /// </summary>
        public void SetFormulaMenu()
        {
            string rname, name, formula;
            // rk is two rows past what CurRegRow returns; RunFormulas reads total formulas from
            // the same row, so the two must stay in step.
            int rk = ExcelHelper.CurRegRow() + 2;
            int k = 0;
            // Hide all the Subtotal Formula Ribbon items until QTY is shown
            // at the point that a Count is encountered.
            Total1.Visible = false;
            Total2.Visible = false;
            Total3.Visible = false;
            Total4.Visible = false;
            Total5.Visible = false;
            Total6.Visible = false;
            for (int i = 1; i <= ExcelHelper.CurRegCol(); ++i)
            {
                // Determine Formula - Not for the manual Total Field Selection
                name = ExcelHelper.getCellValue(rk, i);
                formula = ExcelHelper.getCellFormula(RowStart+1, i);
                // Example: with headers Region, Qty, Price in row 1, values in rk under Qty and
                // Price and plain numbers in row 2 under both, Qty becomes Total1 and Price
                // Total2.
                if (name != "" && name != "Grand" && isFound(formula, '/') == false && ExcelHelper.isCellNumeric(RowStart + 1, i))
                {
                    ++k;
                    // Get descriptions that complement the equations
                    rname = ExcelHelper.getCellValue(RowStart, i);
                    // The test sits after the increment, so the seventh qualifying column ends the
                    // scan and later columns are never looked at.
                    if (k > 6) { return; }
                    switch(k){
                        case 1:   
                            Total1.Label = rname;
                            Total1.Visible = true;
                            break;
                        case 2:   
                            Total2.Label = rname;
                            Total2.Visible = true;
                            break;
                        case 3:   
                            Total3.Label = rname; 
                            Total3.Visible = true;
                            break;
                        case 4:   
                            Total4.Label = rname;
                            Total4.Visible = true;
                            break;
                        case 5:  
                            Total5.Label = rname;
                            Total5.Visible = true;
                            break;
                        case 6:  
                            Total6.Label = rname;
                            Total6.Visible = true;
                            break;
                        default:
                            break;
                        }
                }
                    
            }
        }

        private void WorkbookActivate(Microsoft.Office.Interop.Excel.Workbook wb)
        {
      // A book switch is handled as a sheet switch on the new active sheet, then SubinPlace is
      // switched off for sheets whose used area ends at A1.
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      Excel.Worksheet ws = xlApp.ActiveSheet as Excel.Worksheet;
            SheetChange(ws);
            // Last column plus last row below 3 means a single cell at most: 1 + 1 = 2 for a sheet
            // whose used area is just A1.
            if (ws != null && ExcelHelper.getLastColumn() + ExcelHelper.getLastRow() < 3)
            {
                SubinPlace.Enabled = false;
            }
        }
    
        /// <summary>
        /// Central refresh after the active sheet changes. The order matters: SetButtons first sets
        /// baseline states from the SubtotalSheet variable, then the blocks below only switch
        /// controls off for special cases (the Introduction sheet, statistics sheets, headers below
        /// row 1, unoutlined data), and Hide and Order are switched on for every worksheet at the
        /// end. The argument is not read; the active sheet is looked up again.
        /// </summary>
        private void SheetChange(object ws1)
    {
            // Carrying ws does not work as the call occurs before the xlApp.ActiveWorkbook is established

      bool enabled = false;
      string subsheet = ExcelHelper.getVarSheet("","SubtotalSheet");
      // Any non-empty SubtotalSheet value marks the sheet as subtotaled and becomes SetButtons'
      // enabled argument.
      if (subsheet != "")
      {
        enabled = true;
      }
      SetButtons(enabled);
      startEvents();

            // Reads row height from the sheet, replacing the registry default shown at startup.
            GetRowMenu();

      // Determine if the worksheet is the Introduction worksheet or not
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
      // A chart sheet is no worksheet: SetButtons has found no data and switched the groups off.
      if (w1 == null)
      {
        return;
      }
      bool intro = true;
      // intro ends up true for every sheet not named Introduction, and only that one name disables
      // the two split buttons.
      if (w1.Name == "Introduction")
      {
        intro = false;
      }
      // Set Split Sheets buttons base on not being the Introduction worksheet
      SplitGroup.Enabled = intro;   
      SplitSelect.Enabled = intro;   

            // Set up the Stats menu and total strings for non-statistical worksheets with data
      if (intro && ExcelHelper.getVarSheet("","StatSheet") == "" && ExcelHelper.getLastColumn() > 1)
            {
                // Stats items are rebuilt only on ordinary sheets with more than one column and no
                // StatSheet variable; RunTotStr then asks the main add-in to rebuild its total
                // strings.
                this.SetFormulaMenu();
                RunTotStr();
            }

            // Set-up Standard visibilities depending on what type this is and if subtotaled
            int cntlevel = ExcelHelper.GetOutLineLevel(RowStart+1);
            // Outlined data without the SubtotalSheet variable blocks both the format and split
            // menus.
            if (ExcelHelper.getVarSheet("","SubtotalSheet") == "" && cntlevel > 1)
            {
                this.FormatMenu.Enabled = false;
                this.SplitMenu.Enabled = false;
            }
            // Statistical Worksheet
            if (ExcelHelper.getVarSheet("", "StatSheet") != "")
            {
                // Statistics sheets allow none of the subtotal-changing actions, and splitting is
                // blocked there too.
                Sort.Enabled = false;
                Off.Enabled = false;
                Rank.Enabled = false;
                Delete.Enabled = false;
                this.SplitMenu.Enabled = false;
            }
      if (ExcelHelper.getVarSheet("","Srow") == "" && ExcelHelper.getLastColumn() < 2)
      {
        GetLastRow();
      }

      // Headers below row 1 rule out the format menu.
      if (RowStart > 1)
      {
        this.FormatMenu.Enabled = false;
      }
      // Outline level 1 at the first data row means no subtotals are in force, so sort, delete and
      // rank have nothing to act on.
      if(cntlevel == 1)
      {
        Sort.Enabled = false;
        Delete.Enabled = false;
        Rank.Enabled = false;
      }
            // Total or Count only for worksheets without subtotaling

            if (RowStart == 1 && ExcelHelper.GetOutLineLevel(2) == 1)
            {
                // Total or Count is offered only for plain lists: headers in row 1, row 2 at
                // outline level 1, and not the Introduction sheet.
                if (w1.Name != "Introduction")
                {
                    this.FieldTotal.Enabled = true;
                }
                else { this.FieldTotal.Enabled = false; }
            }
            else { this.FieldTotal.Enabled = false; }
            // These two are switched on for every worksheet, overriding what SetButtons chose for
            // group5.
            this.Hide.Enabled = true;
            this.Order.Enabled = true;

        }

    /// <summary>
    /// Asks the main add-in's MakeTotStr macro to rebuild its total strings. Unlike most handlers,
    /// a failure here is dropped silently with no notice to the user.
    /// </summary>
    public void RunTotStr()
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("ezsubtotal.xla!MakeTotStr", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
            }
        }

    public void startEvents()
    {
    }

    /// <summary>
    /// Builds and creates a per-package folder under the ALLUSERSPROFILE location and returns it
    /// with a trailing backslash. If that location does not end in "programdata" (any letter case),
    /// "\Application Data" is added first. CreateDirectory does nothing when the folder exists, so
    /// repeat calls are harmless. An unset variable makes env null, and ToLower then throws.
    /// </summary>
    public string getAppFolder(string pkg)
    {
      string env = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE");  // C:\ProgramData Win7, C:\Users\All Users XP
      string Win7check = env.ToLower();
      if (!Win7check.EndsWith("programdata"))
      {
        // For XP only
        env = env + "\\Application Data";
      }
      env = env + "\\VALRAVIK\\" + pkg;
      System.IO.Directory.CreateDirectory(env);
      return env + "\\";
    }

    /// <summary>
    /// Runs the same XFValuesOpen macro as OpenFolder_Click_1 but does not refresh RowStart first;
    /// screen updating is restored after isProcessing is lowered.
    /// </summary>
    public void OpenSplitFolder()
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            isProcessing = true;        // Inhibit processing of Book and Sheet Activates
            try
            {
                xlApp.Run("ezsplit.xla!XFValuesOpen", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
      isProcessing = false;
      xlApp.ScreenUpdating = true;
    }
    
        /// <summary>
        /// Refreshes RowStart and the SRow caption from the Srow sheet variable. It returns early,
        /// leaving RowStart unchanged, for sheets with fewer than two columns, for the Introduction
        /// sheet, or when reading the sheet throws. If Srow is empty it runs SetLastRow and reads
        /// the variable again.
        /// </summary>
        public void GetLastRow()
    {
            // Called for Level Change
            Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            string RowLast;
            // Get the Last Label row
            // Try/Catch do figure out if Ribbon is running under Edit Mode
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            try
            {
                if (ExcelHelper.getLastColumn() < 2) { return; }
                if (w1.Name == "Introduction") { return; }
                RowLast = ExcelHelper.getVarSheet("","Srow");
            }
            catch
            {
                return;
            }
            // Get the Last Label row by running the macro - different in VBA and add-ins
            if (RowLast == "")
            {
                try
                {
                    // SetLastRow is run unqualified, so Excel resolves it among the open macro
                    // workbooks; failures are ignored and the read below takes whatever Srow holds
                    // then.
                    xlApp.Run("SetLastRow", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                }
                catch
                {
                }
            }
      RowLast = ExcelHelper.getVarSheet("","Srow");
      // The caption is set even when Srow is still empty, which shows the prefix alone.
      this.SRow.Label = "Last Description Row: " + RowLast;
      try
      {
        // Example: Srow "3" gives RowStart 3, so data is read from row 4. Non-numeric or empty
        // text makes Convert throw, and RowStart keeps its previous value.
        RowStart = Convert.ToInt32(RowLast);
      }
      catch { }
      // Nonregional worksheets have extra row shifted down
      switch (RowLast)
      {
        // Values "1" to "4" are matched again here; any other number keeps what Convert produced.
        case "1":
          RowStart = 1;
          break;
        case "2":
          RowStart = 2;
          break;
        case "3":
          RowStart = 3;
          break;
        case "4":
          RowStart = 4;
          break;
        default:
          break;
      }

    }

    // See if a workbook is open
    private bool isOpenWorkbook(string book)
    {
      // Compares by Name, the file name without its folder, so books with the same name in
      // different folders both match; the comparison is case-sensitive.
      Excel.Application xlApp = Globals.ThisAddIn.Application;
            Excel.Workbooks xlBooks = xlApp.Workbooks;
            foreach (Excel.Workbook xlBook in xlBooks)
            {
                if (xlBook.Name == book)
                {
                    return true;
                }
            }
            return false;
        }

    /// <summary>
    /// Opens the file writable and adds it to the recent-files list; exceptions from Open reach the
    /// caller.
    /// </summary>
    private void openExcelFile(string file)
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      xlApp.Workbooks.Open(file, 0, false, 5, "","", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false,false);
    }
    /// <summary>
    /// Matches the full path exactly and case-sensitively, so a path that differs only in letter
    /// case counts as not open.
    /// </summary>
    private bool isOpenWorkbookFile(string book)
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
            Excel.Workbooks xlBooks = xlApp.Workbooks;
            foreach (Excel.Workbook xlBook in xlBooks)
            {
                if (xlBook.FullName == book)
                {
                    return true;
                }
            }
            return false;
    }

        /// <summary>
        /// Master enable routine. enabled drives group1 and group2; grpenabled drives group3,
        /// group5 and Group6 and stays true only when the first data row is outlined and the sheet
        /// carries SubtotalSheet; enableF drives group4 and needs SubtotalSheet. ShutOff forces
        /// grpenabled and enableF off. After the loops, single controls are overridden, so later
        /// lines win over the group settings.
        /// </summary>
        public void SetButtons(bool enabled)
        {
            // Master  Ribbon Button Enabling
            bool sheetenabled = false;
            bool grpenabled = true;
            bool enableAd = true;
            bool enableF = false;
            try
            {
                // RowStart is refreshed first because every outline test below reads row RowStart
                // + 1.
                GetLastRow();
                int cntlevel = ExcelHelper.GetOutLineLevel(RowStart+1);  // need label for level diffs
                // Level 1 means no subtotals in force: the Off button turns into an On toggle, and
                // ShowAll stays off.
                if (cntlevel == 1)
                {
                    this.Off.Label = "On";
                    this.Off.OfficeImageId = "PersonaStatusOnline";
                    grpenabled = false;
                    enableAd = false;    // false unless selected book

                }
                else
                {
                    // Outlined data keeps the Off label, but the groups stay disabled unless the
                    // sheet also carries SubtotalSheet.
                    this.Off.SuperTip = "Temporarily turn subtotals Off retaining all subtotal settings.";
                    this.Off.Label = "Off";
                    this.Off.OfficeImageId = "PersonaStatusBusy";
                    if (ExcelHelper.getVarSheet("","SubtotalSheet") == "")
                    {
                        grpenabled = false;
                    }
                }

                // These reads sit inside the try, so a failure here ends in the catch below and
                // disables the groups.
                ExcelHelper.CurRegCol();
                ExcelHelper.CurRegRow();
                if (ExcelHelper.getVarSheet("","SubtotalSheet") != "")
                {
                    sheetenabled = true;
                    enableF = true;
                }
            }
            catch
            {
                // No INternal data
                grpenabled = false;
                // The argument is overwritten here, so a sheet whose state cannot be read also
                // gets group1 and group2 disabled.
                enabled = false;
                this.SubCopy.Enabled = false;
            }
            // Off is enabled only on sheets with the SubtotalSheet variable, whether it reads On
            // or Off.
            this.Off.Enabled = sheetenabled;

            // Selected Workbook Override
            if (ShutOff == true) { enableF = false; grpenabled = false; }

            // group1 and group2 follow enabled item by item, menus and separators included.
            foreach (RibbonControl item in this.group1.Items)
            {
                item.Enabled = enabled;
            }

            foreach (RibbonControl item in this.group2.Items)
            {
                item.Enabled = enabled;
            }

            // The outline-dependent groups follow grpenabled; group4 alone follows enableF.
            foreach (RibbonControl item in this.group3.Items)
            {
                item.Enabled = grpenabled;
            }
            foreach (RibbonControl item in this.group4.Items)
            {
                item.Enabled = enableF;
            }

            foreach (RibbonControl item in this.group5.Items)
            {
                item.Enabled = grpenabled;
            }
            foreach (RibbonControl item in this.Group6.Items)
            {
                item.Enabled = grpenabled;
            }
            // Special versions of the menu items
            this.SubCopy.Enabled = grpenabled;
            // The main menu, demo and display toggle stay usable whatever the sheet state.
            this.SetAddin.Enabled = true;
            this.EZSubMnu.Enabled = true;
            this.RunDemo1.Enabled = true;
            this.SubinPlace.Enabled = false;
            // A sheet that is already subtotaled cannot be copied and subtotaled again, so enableF
            // switches SubCopy off.
            if (enableF)
            {
                this.SubCopy.Enabled = false;
            }
            else
            {
                this.SubCopy.Enabled = enabled;
            }
            // ShowAll follows enableAd, which is false only when the first data row is at outline
            // level 1.
            this.ShowAll.Enabled = enableAd;

            // Set items based on whether there is data on the sheet
            try
            {
        int collast = ExcelHelper.getLastColumn();
        int rowlast = ExcelHelper.getLastRow();
              // A sum below 3 means the used area ends at A1 (1 + 1 = 2). Nothing can be
              // subtotaled, exported or split, and the early return also skips the format and
              // split overrides below.
              if ((collast + rowlast) < 3)
              {
        this.Export.Enabled = false;
        this.SRow.Enabled = false;
        this.SRow.Label = "Last Description Row: "; 
        this.SubCopy.Enabled = false;
        // No subtotal can happen
        this.SplitMenu.Enabled = false;
        this.SubinPlace.Enabled = false;
        return;
              }
              // Allow certain functions on Unsubtotaled sheets
              this.SubinPlace.Enabled = true;
              this.Export.Enabled = true;
              GetLastRow();
              // Do not allow SRow
              if (ExcelHelper.getVarSheet("","Subtotalsheet") == "")
              {
                  // SRow and SubCopy are offered only while the Subtotalsheet variable reads
                  // empty.
                  this.SRow.Enabled = true;
                  this.SubCopy.Enabled = true;
              }
              else
              {
                  this.SRow.Enabled = false;
                  this.SubCopy.Enabled = false;
              }
              // Do not subtotal on already EZ-Subtotaled Sheets
              if (ExcelHelper.GetOutLineLevel(RowStart + 1) > 1 && ExcelHelper.getVarSheet("", "SubtotalSheet") == "")
              {
                  // Outlined data without the SubtotalSheet variable cannot be subtotaled in
                  // place.
                  this.SubinPlace.Enabled = false;
              }
            }
            catch {
        this.Export.Enabled = false;
        this.SRow.Enabled = false;
        this.SRow.Label = "Last Description Row: "; 
            }
            // Subtotaled Sheets formatted with EZ-Formatting can be subtotaled.
            try
            {
                if (ExcelHelper.getVarSheet("", "SubtotalSheet") == "" && ExcelHelper.getVarSheet("", "XCStyles") == "")
                {
                    // The format menu follows isFormat only on sheets with neither variable set;
                    // otherwise it is off.
                    this.FormatMenu.Enabled = isFormat;
                }
                else // Already subtotaled
                {
                    this.FormatMenu.Enabled = false;
                }
                if (ExcelHelper.getVarSheet("", "StatSheet") != "")
                {
                    // On statistics sheets the Stats menu and Hide are switched on even when
                    // grpenabled turned them off.
                    this.formula.Enabled = true;  // Overrides earlier selection.  Only works on Stat Sheets
                    this.Hide.Enabled = true;
                }

            }
            catch { }

      // Override for disabling.  Occurs for BeforeClose
      this.SplitMenu.Enabled = isSplit;
      // The settings menu is switched on here; BeforeBookClose switches it off again after this
      // returns when the last book closes.
      this.menu1.Enabled = true;
            if (ShutOff)
            {
                // The close override comes last so it wins over the isSplit assignment just above.
                this.Export.Enabled = false;
                this.SplitMenu.Enabled = false;
                return;
            }
        }
    /// <summary>
    /// Runs RunDemo1 without the isProcessing bracket and without the SheetChange refresh that
    /// RunDemo1_Click adds.
    /// </summary>
    private void RunDemo_Click(object sender, RibbonControlEventArgs e)
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("RunDemo1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// The menu handlers below share one pattern: run a named macro with 30 Missing arguments,
        /// show the uninstall notice if Run throws, and restore screen updating whatever happened.
        /// </summary>
        private void Video_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("EZSubtotalVideo", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Macro names here are unqualified, so Excel resolves them among the open macro workbooks.
        /// </summary>
        private void Purchase_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("SecurelyPurchaseEZSubtotal", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        private void Download_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("EZSubtotalDownload", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        private void WebPage_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("EZSubtotalWebPage", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        private void Support_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("EZSubtotalSupport", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// After this macro the add-in may be gone, which is why MsgUninstall's text speaks of an
        /// uninstalled add-in.
        /// </summary>
        private void Uninstall_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("EZSubtotalUninstall", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
        xlApp.ScreenUpdating = true;
        }

        private void About_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("EZSubtotalAbout", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                // The status caption is refreshed only when the macro returns without throwing.
                this.Status.Label = "Status: " + RegistryUtils.ReadRegKey("Status");
            }
            catch
            {
                MsgUninstall();
            }
        xlApp.ScreenUpdating = true;
        }


    /// <summary>
    /// Subtotals the active sheet in place. A sheet marked XCStyles "1" needs the user's
    /// confirmation first and then runs EZSubtotalsRibbon instead of the qualified main-add-in
    /// macro. Afterwards the Levels menu, button states, AutoFilter box and Stats menu are rebuilt,
    /// and SheetChange runs last so its overrides win.
    /// </summary>
    private void SubinPlace_Click(object sender, RibbonControlEventArgs e)
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
      string macro = "ezsubtotal.xla!EZSubtotals";
      if (ExcelHelper.getVarSheet("","XCStyles") == "1")
      {
        DialogResult answer = MessageBox.Show("Convert from EZ-Format?","EZ-Format Sheet", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        // Compares the result's name; only an explicit No cancels, and Yes goes on with the
        // conversion macro.
        if (answer.ToString() == "No")
        {
          return;
        }
        macro = "EZSubtotalsRibbon";
        }

            try
            {
        // RowStart must be current before the macro runs.
        GetLastRow();  // Not done after Edit Mode toggle
                isProcessing = true;
                xlApp.Run(macro, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
        setLevelNew();
        isProcessing = false;
        bool enable1 = false;
        if (ExcelHelper.getVarSheet("", "SubtotalSheet") != "") 
        {
          enable1 = true;
        }
        SetButtons(enable1);
        // Any EditMode value other than "0", including an empty one, checks the box.
        if (RegistryUtils.ReadRegKey("EditMode") != "0")
        {
          this.DefaultAutoFilter.Checked = true;
        }
        else
        {
          this.DefaultAutoFilter.Checked = false;
        }
        SetFormulaMenu();   // De-select already for existing sheets
                            // Also fired when Sheets change
        Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
        // Run last so its sheet-specific overrides replace what SetButtons and SetFormulaMenu just
        // set.
        SheetChange(w1);
        xlApp.ScreenUpdating = true;
    }

    /// <summary>
    /// Runs EZSubtotals1 with no state refresh; SubCopy_Click_1, the handler wired to the button,
    /// refreshes RowStart, levels, buttons and menus as well.
    /// </summary>
    private void SubCopy_Click(object sender, RibbonControlEventArgs e)
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("EZSubtotals1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
        xlApp.ScreenUpdating = true;
    }
    /// <summary>
    /// Checked already holds the new state when Click fires: checked writes NoCommandBars "0" and
    /// unchecked writes "1", matching the constructor's test, then SetIconMenu in the main add-in
    /// applies the setting.
    /// </summary>
    private void SetAddin_Click(object sender, RibbonControlEventArgs e)
    {
      if (SetAddin.Checked)
      {
        RegistryUtils.WriteRegKey("NoCommandBars","0"); // Set CommandBars to enable the Addin
      }
      else
      {
        RegistryUtils.WriteRegKey("NoCommandBars","1");
      }
      // Apply the CommandBars setting through the add-in
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("ezsubtotal.xla!SetIconMenu", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }


        /// <summary>
        /// Column reordering runs wholly in the EZSubEditOrder macro; no button states are
        /// recomputed afterwards.
        /// </summary>
        private void Order_Click(object sender, RibbonControlEventArgs e)
        // Run the Column Ordering Macro
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EZSubEditOrder", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }
        /// <summary>
        /// Runs EZSubEditHide inside the isProcessing bracket; like Order, it leaves button states
        /// as they are.
        /// </summary>
        private void Hide_Click(object sender, RibbonControlEventArgs e)
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            // Enable Hiding/Unhiding of columns no matter the state of outlining
            isProcessing = true;
            try
            {
                xlApp.Run("EZSubEditHide", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Runs SetTotalStats on whatever is currently selected; RunFormulas uses the same macro
        /// after selecting the matching total cell itself.
        /// </summary>
        private void formula_Click(object sender, RibbonControlEventArgs e)
        // Run Formula
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("SetTotalStats", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }
        // Macro to call either Popup or Statistics depending on outline on worksheet
        private void FormulaAll_Click(object sender, RibbonControlEventArgs e)
    {
      // Two macros run in turn, each with its own catch, so a failed popup removal still lets
      // SetTotalStatsAll run; if both fail the user sees the notice twice.
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            // Remove the popup, though should not occur
            try
            {
                xlApp.Run("CreatePopupMenuSubtotal4", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();    // Add-in not working
            }
            // call for formula and workbooks
            try
            {
                xlApp.Run("SetTotalStatsAll", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();    // Add-in not working
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Runs SetLevel with whatever Level value the registry already holds; Grand_Click and
        /// Runlevels write Level before calling the same macro.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        // Run the Show Levels
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("SetLevel", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }
        /// <summary>
        /// Grand writes Level "3"; Runlevels writes 3 plus the button number, so button1 gives "4"
        /// and Grand sits one step below it.
        /// </summary>
        private void Grand_Click(object sender, RibbonControlEventArgs e)
        // Grand Level Show
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
      isProcessing = true;

      RegistryUtils.WriteRegKey("Level", "3");
      try
      {
        xlApp.Run("SetLevel", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {
        MsgUninstall();
      }
      isProcessing = false;
      xlApp.ScreenUpdating = true;
    }

        /// <summary>
        /// EZShowAssociated1 widens the view; ResetFilter_Click calls the similarly named
        /// EZShowAssociated.
        /// </summary>
        private void AssocDetail_Click(object sender, RibbonControlEventArgs e)
        // Run Associated Detail
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EZShowAssociated1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        private void ResetFilter_Click(object sender, RibbonControlEventArgs e)
        // Run Reset Filter
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EZShowAssociated", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }
        /// <summary>
        /// Opens the demo workbook through the RunDemo1 macro, then runs SheetChange so the buttons
        /// match whichever sheet is active afterwards.
        /// </summary>
        private void RunDemo1_Click(object sender, RibbonControlEventArgs e)
        // Run Demo1 Macro to open the demo data workbook
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("RunDemo1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();    // Add-in not working
            }
            isProcessing = false;
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            SheetChange(w1);
            xlApp.ScreenUpdating = true;

        }
    
        /// <summary>
        /// Toggles subtotals: at outline level 1 it runs EZSubtotalsOn, otherwise EZSubtotalsOff1.
        /// Statistics sheets are ignored. Afterwards Delete is enabled only when this click turned
        /// subtotals on, Sort and Rank are disabled if the level read again is 1, and SheetChange
        /// runs last.
        /// </summary>
        private void Off_Click(object sender, RibbonControlEventArgs e)
        // Run Off Macro -- Monitored by Event Handler for ANY type of worksheet
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            if (ExcelHelper.getVarSheet("", "StatSheet") != "") { return; }
            string OffMacro = "EZSubtotalsOff1";
            bool delval = false;
      // RowStart must be current because the level probe reads row RowStart + 1.
      GetLastRow();
      int cntlevel = ExcelHelper.GetOutLineLevel(RowStart+1);
      if (cntlevel == 1)
      {
        OffMacro = "EZSubtotalsOn";
        delval = true;
      }
            isProcessing = true;
            try
            {
                xlApp.Run(OffMacro, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
            SetButtons(true);
            SetFormulaMenu();
            isProcessing = false;
            // delval was fixed before the macro: true means the sheet was off and has just been
            // turned on.
            this.Delete.Enabled = delval;
      cntlevel = ExcelHelper.GetOutLineLevel(RowStart+1);
      if (cntlevel == 1)
      {
        this.Sort.Enabled = false;
        this.Rank.Enabled = false;
      }
            SheetChange(w1);
        }

        /// <summary>
        /// Does nothing unless the first data row is outlined, using RowStart as last set. If the
        /// outline is gone after the macro, SetButtons(false) resets everything and FieldTotal is
        /// switched back on for the now plain list; SheetChange then works out the final states.
        /// </summary>
        private void Delete_Click(object sender, RibbonControlEventArgs e)
        // Delete macro
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
      int cntlevel = ExcelHelper.GetOutLineLevel(RowStart+1);
      if (cntlevel == 1)
      {
        return;
      }
            isProcessing = true;
            try
            {
                xlApp.Run("EZSubtotalsDelete", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
      cntlevel = ExcelHelper.GetOutLineLevel(RowStart+1);
      if (cntlevel == 1)
      {
        SetButtons(false);
        this.FieldTotal.Enabled = true;
      }
      SheetChange(w1);
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Runs EditLastRows like SRow_Click but does not re-read RowStart or the SRow caption
        /// afterwards.
        /// </summary>
        private void SetDescription_Click(object sender, RibbonControlEventArgs e)
        // Run the Set Description -- SRow Menu actually sets as well
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EditLastRows", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Bold and Shade hand the toggle to macros; the DefaultBold and DefaultShade boxes are not
        /// touched here.
        /// </summary>
        private void Bold_Click(object sender, RibbonControlEventArgs e)
        // Run Bolding macro
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("SwitchBold", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        private void Shade_Click(object sender, RibbonControlEventArgs e)
        // Run shade macro
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("SwitchStyles", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }
        /// <summary>
        /// EditLastRows may change Srow, so GetLastRow re-reads it, updating RowStart and the SRow
        /// caption.
        /// </summary>
        private void SRow_Click(object sender, RibbonControlEventArgs e)
        // Run the last row set
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EditLastRows", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            GetLastRow();
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Runs EZSortUp1 inside the isProcessing bracket; button states are not recomputed
        /// afterwards.
        /// </summary>
        private void Sort_Click(object sender, RibbonControlEventArgs e)
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EZSortUp1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }


        /// <summary>
        /// Returns at once with no workbook open. Afterwards button states are recomputed from the
        /// SubtotalSheet variable of whichever sheet is active after the macro.
        /// </summary>
        private void Export_Click(object sender, RibbonControlEventArgs e)
        // Export the visible rows
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
      if (xlApp.Workbooks.Count == 0) { return; }

      isProcessing = true;
      try
      {
        xlApp.Run("EZSubtotalExport", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {
        MsgUninstall();
      }
      isProcessing = false;
      bool enable1 = false;
      if (ExcelHelper.getVarSheet("", "SubtotalSheet") != "") 
      {
        enable1 = true;
      }
      SetButtons(enable1);
      xlApp.ScreenUpdating = true;
    }
    
    /// <summary>
    /// Like Export and ShowAll, returns at once when no workbook is open, since the macro works on
    /// the active sheet.
    /// </summary>
    private void DefaultHides_Click(object sender, RibbonControlEventArgs e)
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
      if (xlApp.Workbooks.Count == 0) { return; }
      isProcessing = true;
      try
      {
        xlApp.Run("EZSubHides", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {
        MsgUninstall();
      }
      isProcessing = false;
      xlApp.ScreenUpdating = true;
    }
    /// <summary>
    /// Returns at once when no workbook is open; otherwise ShowAll does the filter reset and column
    /// display.
    /// </summary>
    private void ShowAll_Click(object sender, RibbonControlEventArgs e)
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
      if (xlApp.Workbooks.Count == 0) { return; }
      isProcessing = true;
            // Show all data of subtotaled outlined worksheets and reset the filters
      try
      {
        xlApp.Run("ShowAll", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {
        MsgUninstall();
      }
      isProcessing = false;
      xlApp.ScreenUpdating = true;
    }

    /// <summary>
    /// The box has already flipped by the time this runs; the macro does the toggling, and Checked
    /// is not re-read from the registry here, unlike Row1Color and TotalColor.
    /// </summary>
    private void displaygrid_Click(object sender, RibbonControlEventArgs e)
    // Toggle Display Gridlines
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;

      try
      {
        xlApp.Run("SetDisplayGridlines", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {

      MsgUninstall();
      }
      xlApp.ScreenUpdating = true;
    }

    /// <summary>
    /// Same pattern as displaygrid_Click, with SetPrintGridlines as the macro.
    /// </summary>
    private void PrintGrid_Click(object sender, RibbonControlEventArgs e)
    // Toggle Print Gridlines
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
      try
      {
        xlApp.Run("SetPrintGridlines", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {
        MsgUninstall();
      }
      xlApp.ScreenUpdating = true;
    }
    /// <summary>
    /// Unlike the two gridline toggles, this one raises isProcessing around its macro.
    /// </summary>
    private void ColumnBorders_Click(object sender, RibbonControlEventArgs e)
    // Set Column Borders
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("SetColumnBorders", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }
        /// <summary>
        /// Both default toggles run their macro inside the isProcessing bracket and leave the box
        /// as the click left it.
        /// </summary>
        private void DefaultBold_Click(object sender, RibbonControlEventArgs e)
        // set non-add-in Bolding
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("SetBold", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
    }

    private void DefaultShade_Click(object sender, RibbonControlEventArgs e)
    // set non-add-in Shading
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
      isProcessing = true;
      try
      {
        xlApp.Run("SetStyles", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {
        MsgUninstall();
      }
      isProcessing = false;
      xlApp.ScreenUpdating = true;
    }
    // Set non-add-in Shading Color
    private void Row1Color_Click(object sender, RibbonControlEventArgs e)
    {
            // After the macro the box is set again from BackgroundColor1 with the same not-"0"
            // test as the constructor, so it shows the stored value whatever the click did to it.
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("SetBackgroundColor1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
      string setting = RegistryUtils.ReadRegKey("BackgroundColor1");
      if (setting != "0")
      {
        Row1Color.Checked = true;
      }
      else
      {
        Row1Color.Checked = false;
      }
      isProcessing = false;
      xlApp.ScreenUpdating = true;
    }
    // Set non-add-in Shading Color
    private void TotalColor_Click(object sender, RibbonControlEventArgs e)
    {
            // Same pattern as Row1Color_Click with the BackgroundColor key, but without the
            // isProcessing bracket.
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("SetBackgroundColor", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
      string setting = RegistryUtils.ReadRegKey("BackgroundColor");
      if (setting != "0")
      {
        TotalColor.Checked = true;
      }
      else
      {
        TotalColor.Checked = false;
      }
      xlApp.ScreenUpdating = true;
    }
    /// <summary>
    /// SetEditMode2 changes the AutoFilter default; the box is not re-read here, and
    /// SubinPlace_Click works it out again from EditMode later.
    /// </summary>
    private void DefaultAutoFilter_Click(object sender, RibbonControlEventArgs e)
    // Default AutoFilter
    {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("SetEditMode2", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
        xlApp.ScreenUpdating = true;
    }

        /// <summary>
        /// Subtotals into a copy sheet. RowStart is refreshed first, then levels, buttons and the
        /// Stats menu are rebuilt for the active sheet. On a sheet carrying SubtotalSheet the
        /// AutoFilter box follows the sheet's actual AutoFilterMode, not the registry default
        /// SubinPlace_Click uses.
        /// </summary>
        private void SubCopy_Click_1(object sender, RibbonControlEventArgs e)
        // EZSubtotals -- subtotal in a copy worksheet
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                GetLastRow();  // Not done after Edit Mode toggle
                isProcessing = true;
                xlApp.Run("EZSubtotals1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            setLevelNew();
            isProcessing = false;
            bool enable1 = false;
            if (ExcelHelper.getVarSheet("", "SubtotalSheet") != "")
            {
                enable1 = true;
            }
            SetButtons(enable1);
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            if (ExcelHelper.getVarSheet("", "SubtotalSheet") != "")
            {
                if (w1.AutoFilterMode)
                {
                    this.DefaultAutoFilter.Checked = true;
                }
                else
                {
                    this.DefaultAutoFilter.Checked = false;
                }
            }
            SetFormulaMenu();
            xlApp.ScreenUpdating = true;
          }
    
        /// <summary>
        /// Shows the TotalTypes dialog modally and returns okfield. okfield is set to the active
        /// column first, so that column comes back unless the dialog writes a new value.
        /// </summary>
        public int SetTotalValue()
        {
            // Renamed as this is for where a numeric mathematical calculation can exist
            TotalTypes dialog = new TotalTypes();  // Initially activate dialog
            okfield = ExcelHelper.getCurrentColumn();   // Only set this is about to set it
            try
            {
                dialog.ShowDialog();
            }
            catch
            {
                MsgUninstall();    // Add-in not working
            }
            dialog.Dispose();
            return okfield;
        }
    
        /// <summary>
        /// Same as SetTotalValue but with Form1; split callers treat a negative result as cancel.
        /// </summary>
        public int SetField()
        {
            Form1 dialog = new Form1();  // Initially activate dialog
            okfield = ExcelHelper.getCurrentColumn();   // Only set this is about to set it
            try
            {
                dialog.ShowDialog();
            }
            catch
            {
                MsgUninstall();    // Add-in not working
            }
            dialog.Dispose();
            return okfield;
        }

        /// <summary>
        /// Splits the sheet into group sheets by a chosen column. It needs visible detail rows and
        /// a non-negative field, then selects the first data cell of that column, writes RibbonOn
        /// "1" and runs the split macro. Button states are recomputed afterwards from the active
        /// sheet.
        /// </summary>
        private void SplitGroup_Click(object sender, RibbonControlEventArgs e)
        // Split the worksheet by the values of the selected field
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            object missing = System.Reflection.Missing.Value;
            GetLastRow();
            if (isDetail() == false)
            {
                MessageBox.Show("Split can not happen without detail records exposed");
                return;
            }
            if (SetField() < 0) { return; }
            Excel.Range cell;
            try
            {
                // Example: RowStart 1 and okfield 2 select row 2, column 3, which is C2.
                cell = w1.Cells[RowStart + 1, okfield + 1] as Excel.Range;
                cell.Select();
                isProcessing = true;
                RegistryUtils.WriteRegKey("RibbonOn", "1");
                xlApp.Run("ezsplit.xla!XFMakeGroupSheets2", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            bool enable1 = false;
            if (ExcelHelper.getVarSheet("", "SubtotalSheet") != "")
            {
                enable1 = true;
            }
            SetButtons(enable1);
            isDetail();
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Refreshes RowStart, then leaves the choice of sheets to the split macro.
        /// </summary>
        private void SplitSelect_Click(object sender, RibbonControlEventArgs e)
        // Split the selected sheets to new workbooks
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                GetLastRow();
                isProcessing = true;
                xlApp.Run("ezsplit.xla!SplitSelectedSheets", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Works only when headers sit in row 1, needs visible detail rows and a non-negative
        /// field, then selects the header cell itself (row RowStart), not a data cell as
        /// SplitGroup_Click does. Example: okfield 0 selects A1.
        /// </summary>
        private void SplitValues_Click(object sender, RibbonControlEventArgs e)
        // Split the selected values to a new worksheet
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            GetLastRow();
            string msg = "Mult-Value Splitting works with Lists \nbeginning in Cell A1";
            if (RowStart > 1)
            {
                MessageBox.Show(msg, "EZ-Split Warning");
                return;
            }
            if (isDetail() == false)
            {
                MessageBox.Show("Split can not happen without detail records exposed");
                return;
            }
            if (SetField() < 0) { return; }
            try
            {
                Excel.Range cell = w1.Cells[RowStart, okfield + 1] as Excel.Range;
                cell.Select();
                isProcessing = true;
                xlApp.Run("ezsplit.xla!SelectValueSheets", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Opens a file the user picks, starting in the split folder stored in the registry. The
        /// dialog result is not read; a cancelled dialog leaves FileName empty, which returns
        /// early, and a path already open is not opened again.
        /// </summary>
        public void ShowExcelSplitFiles()
        {
            // Let the user pick a split workbook and open it if not already open
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = RegistryUtils.ReadRegKey("EZSplit", "SplitFolder");
            dlg.ShowDialog();
            string file = dlg.FileName;
            dlg.Dispose();
            if (file == "") { return; }
            if (isOpenWorkbookFile(file)) { return; }
            isProcessing = true;
            openExcelFile(file);
            isProcessing = false;
        }

        /// <summary>
        /// Refreshes RowStart before the same XFValuesOpen macro that OpenSplitFolder runs.
        /// </summary>
        private void OpenFolder_Click_1(object sender, RibbonControlEventArgs e)
        // Open the split folder
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                GetLastRow();
                isProcessing = true;
                xlApp.Run("ezsplit.xla!XFValuesOpen", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Passes the level through the Level registry key as 3 plus the button number; button3
        /// writes "6" before SetLevel runs.
        /// </summary>
        public void Runlevels(int level)
        {
            // Show the selected outline level; the macro reads the level from the registry
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            // Level numbers start at 4 for button1 because Grand_Click already uses 3.
            RegistryUtils.WriteRegKey("Level", string.Format("{0}", 3 + level));
            try
            {
                xlApp.Run("SetLevel", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Button n always calls Runlevels(n), matching the index setLevelNew gave its label.
        /// </summary>
        private void button1_Click_1(object sender, RibbonControlEventArgs e)
        {
            Runlevels(1);
        }
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            Runlevels(2);
        }
        private void button3_Click(object sender, RibbonControlEventArgs e)
        {
            Runlevels(3);
        }
        private void button4_Click(object sender, RibbonControlEventArgs e)
        {
            Runlevels(4);
        }
        private void button5_Click(object sender, RibbonControlEventArgs e)
        {
            Runlevels(5);
        }
        private void button6_Click(object sender, RibbonControlEventArgs e)
        {
            Runlevels(6);
        }

        /// <summary>
        /// Finds the column whose description-row text equals name, scanning from column 1 up to
        /// one less than CurRegCol; if none matches, col ends at CurRegCol. The cell in row rk of
        /// that column must hold a formula, or the user is told and the Stats menu is rebuilt.
        /// Otherwise that cell is selected and SetTotalStats runs on it. Example: "Qty" in column 3
        /// selects cell (rk, 3).
        /// </summary>
        public void RunFormulas(string name)
        {
            // Run the statistics for the total field whose description matches the menu label
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            int rk = ExcelHelper.CurRegRow() + 2;
            string rname;
            int col = 1;
            for (; col < ExcelHelper.CurRegCol(); ++col)
            {
                rname = ExcelHelper.getCellValue(RowStart, col);
                if (rname == name)
                {
                    break;
                }
            }
            // An empty formula means the total was removed since the menu was built, so the menu
            // is rebuilt to drop the item.
            if (ExcelHelper.getCellFormula(rk, col) == "")
            {
                MessageBox.Show("Field no longer has a total--Set with Right-Click");
                SetFormulaMenu();
                return;
            }
            Excel.Range cell = w1.Cells[rk, col] as Excel.Range;
            cell.Select();
            isProcessing = true;
            try
            {
                xlApp.Run("SetTotalStats", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// The label is passed instead of a column index, so the column is found again at click
        /// time; if two columns share a header, the leftmost wins.
        /// </summary>
        private void Total1_Click(object sender, RibbonControlEventArgs e)
        {
            RunFormulas(Total1.Label);
        }
        private void Total2_Click(object sender, RibbonControlEventArgs e)
        {
            RunFormulas(Total2.Label);
        }
        private void Total3_Click(object sender, RibbonControlEventArgs e)
        {
            RunFormulas(Total3.Label);
        }
        private void Total4_Click(object sender, RibbonControlEventArgs e)
        {
            RunFormulas(Total4.Label);
        }
        private void Total5_Click(object sender, RibbonControlEventArgs e)
        {
            RunFormulas(Total5.Label);
        }
        private void Total6_Click(object sender, RibbonControlEventArgs e)
        {
            RunFormulas(Total6.Label);
        }

        /// <summary>
        /// Writes the number to the Curval registry key, then runs SetSum in the main add-in, which
        /// reads it from there; the Stats menu is then rebuilt because totals may have changed.
        /// Example: RunTotals(9) writes "9".
        /// </summary>
        public void RunTotals(int total)
        {
            // Set the subtotal function; the macro reads the value from the registry
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            RegistryUtils.WriteRegKey("Curval", string.Format("{0}", total));
            isProcessing = true;
            try
            {
                xlApp.Run("EZSubtotal.xla!SetSum", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            setTotalValues();
            SetFormulaMenu();
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Each of these handlers passes its own number, from 1 to 12, to RunTotals.
        /// </summary>
        private void checkBox1_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(1);
        }
        private void checkBox2_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(2);
        }
        private void checkBox3_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(3);
        }
        private void checkBox4_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(4);
        }
        private void checkBox5_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(5);
        }
        private void checkBox6_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(6);
        }
        private void checkBox7_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(7);
        }
        private void checkBox8_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(8);
        }
        private void checkBox9_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(9);
        }
        private void checkBox10_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(10);
        }
        private void checkBox11_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(11);
        }
        private void checkBox12_Click(object sender, RibbonControlEventArgs e)
        {
            RunTotals(12);
        }

        /// <summary>
        /// Adds default styles through the format add-in. Only if the sheet then carries an
        /// XCStyles variable, A1 is selected and DeleteSheetVars runs from the main add-in.
        /// </summary>
        private void Format_Click(object sender, RibbonControlEventArgs e)
        // Default format for subtotaling, then remove the format sheet variables
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EZFormat.xla!XCStylesAdd", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            Excel.Range cell = w1.Cells[1, 1] as Excel.Range;
            // Tested after the format macro, so a failed format run that leaves no XCStyles skips
            // the cleanup.
            if (ExcelHelper.getVarSheet("", "XCStyles") != "")
            {
                try
                {
                    cell.Select();
                    xlApp.Run("EZSubtotal.xla!DeleteSheetVars", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                }
                catch
                {
                    MsgUninstall();
                }
            }
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// True when some row from RowStart + 2 up to the row before getLastRow is visible and at
        /// the same outline level as the first data row. Example: with RowStart 1 and detail at
        /// level 4, collapsing to a coarser level hides every level-4 row and the result is false.
        /// The last row is never checked, so data whose last row is RowStart + 2 or earlier returns
        /// false.
        /// </summary>
        public bool isDetail()
        {
            int level = ExcelHelper.GetOutLineLevel(RowStart + 1); // Readjusted due to 0-base and labels
            for (int j = RowStart + 2; j < ExcelHelper.getLastRow(); ++j)
            {
                if (ExcelHelper.GetOutLineLevel(j) == level && ExcelHelper.isRowHidden(j) == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same format macro as Format_Click without the sheet-variable cleanup; A1 is selected
        /// afterwards in every case.
        /// </summary>
        private void FormatNoSubtotal_Click(object sender, RibbonControlEventArgs e)
        // Default format for EZ-Format
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            isProcessing = true;
            try
            {
                xlApp.Run("EZFormat.xla!XCStylesAdd", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
            Excel.Range cell = w1.Cells[1, 1] as Excel.Range;
            cell.Select();
            isProcessing = false;
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Leaves the folder choice to the SetSplitFolder macro; ShowExcelSplitFiles later reads
        /// the stored folder from the registry.
        /// </summary>
        private void SetSplitFolder_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("SetSplitFolder", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Replaces the designer's supertips and screentips for the main controls. Called from
        /// Ribbon1_Load, after which the format probe may replace FormatMenu's supertip again.
        /// </summary>
        public void SetToolTips()
        {
            // Tooltips for ribbon items
            this.EZSubMnu.SuperTip = "Options for Purchase/Activate, Opening Demo Workbook, Web Links, Uninstall and About.";
            this.menu1.SuperTip = "Defaults for Bolding, Shading, AutoFilters, Description and Grand Total Row Background Color.";
            this.SubCopy.SuperTip = "Subtotal in new worksheet after copying data.";
            this.SubinPlace.SuperTip = "Subtotal in current worksheet.";
            this.Sort.SuperTip = "Open EZ-Subtotal Sort Dialog to maintain additional sort fields beyond automatically sorted subtotal break fields.";
            this.Off.SuperTip = "Turn Off / Remove and Turn On / Restore subtotals.";
            this.Delete.SuperTip = "Delete EZ-Subtotal Subtotals and create Column Totals for Subtotaled Fields.";
            this.Export.SuperTip = "Export visible data to new memory workbook.";
            this.SplitMenu.SuperTip = "Choose from three EZ-Split Worksheet / Workbook Splitting Functions. ";
            this.FormatMenu.SuperTip = "Use EZ-Format to default format data for subsequent use by either EZ-Format or EZ-Subtotal.";
      this.EZSubMnu.ScreenTip = "EZ-Subtotal Menu";
      this.menu1.ScreenTip = "EZ-Subtotal Settings";
      this.SubCopy.ScreenTip = "Subtotal in Copy";
      this.SubinPlace.ScreenTip = "Subtotal in Place";
      this.Sort.ScreenTip = "Sort Dialog";
      this.Off.ScreenTip = "Turn Subtotals Off and On ";
      this.Delete.ScreenTip = "Delete Subtotals";
      this.Export.ScreenTip = "Export Visible Data";
      this.SplitMenu.ScreenTip = "EZ-Split Splitting";
      this.FormatMenu.ScreenTip = "EZ-Format Formatting";
      this.Hide.SuperTip = "Explicitly hide and unhide columns.";
      this.Order.SuperTip = "Re-order one or more columns.";
      this.Bold.SuperTip = "Toggle subtotal row Bolding On and Off.";
      this.Shade.SuperTip = "Toggle subtotal row Shading On and Off.";
      this.formula.SuperTip = "Calculate all 11 Excel Subtotal Formulas at each Subtotal Break for one or all Subtotaled Fields.\n\nMedian and Mode are calculated at the lowest Subtotal Break.";
      this.Grand.SuperTip = "Show Subtotal Break and Subtotaled columns at Grand Total Level.";
      this.LevelMenu.SuperTip = "Show Subtotal Break and Subtotaled columns at selected Subtotal Level.";
      this.AssocDetail.SuperTip = "Display all rows in groups containing filtered records.";
      this.ResetFilter.SuperTip = "Reapply Data Filter for selected column.";
      this.ShowAll.SuperTip = "Set Filters to All and display columns not explicitly hidden.";
      this.displaygrid.SuperTip = "Toggle Display Gridlines On and Off and set as default for when Subtotals are created.";
      this.PrintGrid.SuperTip = "Toggle Print Gridlines On and Off and set as default for when Subtotals are created.";
      this.ColumnBorders.SuperTip = "Toggle Column Borders On and Off and set as default for when Subtotals are created.";
      this.Hide.ScreenTip = "Hide / Unhide Columns";
      this.Order.ScreenTip = "Change Column Order";
      this.Bold.ScreenTip = "Bold / Unbold Subtotal Rows";
      this.Shade.ScreenTip = "Shade / Unshade Subtotal Rows";
      this.formula.ScreenTip = "Analyze Subtotaled Data";
      this.Grand.ScreenTip = "Grand Total Level";
      this.LevelMenu.ScreenTip = "Break Field Levels";
      this.AssocDetail.ScreenTip = "Show Associated Data";
      this.ResetFilter.ScreenTip = "Reset Data Filter";
      this.ShowAll.ScreenTip = "Show All Data";
      this.displaygrid.ScreenTip = "Display Gridlines";
      this.PrintGrid.ScreenTip = "Print Gridlines";
      this.ColumnBorders.ScreenTip = "Column Borders";
  }

  /// <summary>
  /// Runs EditTotalField1, then SheetChange; SheetChange reads the active sheet itself, so the w1
  /// passed in only matters as an argument.
  /// </summary>
  private void FieldTotal_Click(object sender, RibbonControlEventArgs e)
  {
      Excel.Application xlApp = Globals.ThisAddIn.Application;
      object missing = System.Reflection.Missing.Value;
      Excel.Worksheet w1 = xlApp.ActiveSheet as Excel.Worksheet;
      try
      {
        xlApp.Run("EditTotalField1", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
      }
      catch
      {
        MsgUninstall();
      }
      SheetChange(w1);
      xlApp.ScreenUpdating = true;
    }
    /// <summary>
    /// Registration macros refresh the status caption only when they return without throwing.
    /// </summary>
    private void ActivateRegister_Click(object sender, RibbonControlEventArgs e)
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("ActivateReRegisterEZSubtotal", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                this.Status.Label = "Status: " + RegistryUtils.ReadRegKey("Status");
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }
    private void SelfRegister_Click(object sender, RibbonControlEventArgs e)
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("SelfRegisterEZSubtotal", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                this.Status.Label = "Status: " + RegistryUtils.ReadRegKey("Status");
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Ranking runs wholly in RankEZSubtotal; button states are not recomputed afterwards.
        /// </summary>
        private void Rank_Click(object sender, RibbonControlEventArgs e)
        // Ranking Data by Associated Fields and preserve the subtotaling
    {
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("RankEZSubtotal", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Runs XFRowHeightSub after a handler has written SubRowHeight; events and screen updating
        /// are both switched back on, as in ConnectXLA.
        /// </summary>
        public void RunHeightMacro()
        {
            // Categorized Row Height Macro
            Excel.Application xlApp = Globals.ThisAddIn.Application;
            object missing = System.Reflection.Missing.Value;
            try
            {
                xlApp.Run("XFRowHeightSub", missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            }
            catch
            {
                MsgUninstall();
            }
            xlApp.EnableEvents = true;
            xlApp.ScreenUpdating = true;
        }
        /// <summary>
        /// Each row-height handler checks only its own box, writes the matching text to
        /// SubRowHeight (the exact strings the constructor and GetRowMenu compare against) and runs
        /// the height macro.
        /// </summary>
        private void RowHeight1_Click(object sender, RibbonControlEventArgs e)
        // Set Row Height
    {
      this.RowHeight1.Checked = true;
      this.RowHeight2.Checked = false;
      this.RowHeight125.Checked = false;
      this.RowHeight15.Checked = false;
      this.RowHeight175.Checked = false;
      RegistryUtils.WriteRegKey("SubRowHeight","1");
      RunHeightMacro();
    }

        private void RowHeight125_Click(object sender, RibbonControlEventArgs e)
    {
      this.RowHeight1.Checked = false;
      this.RowHeight2.Checked = false;
      this.RowHeight125.Checked = true;
      this.RowHeight15.Checked = false;
      this.RowHeight175.Checked = false;
      // "1.25" must match the text GetRowMenu and the constructor compare against, or the box will
      // not show after a reload.
      RegistryUtils.WriteRegKey("SubRowHeight","1.25");
      RunHeightMacro();
    }
        private void RowHeight15_Click(object sender, RibbonControlEventArgs e)
    {
      this.RowHeight1.Checked = false;
      this.RowHeight2.Checked = false;
      this.RowHeight125.Checked = false;
      this.RowHeight175.Checked = false;
      this.RowHeight15.Checked = true;
      // Written as "1.5", not "1.50", so the exact-match checks elsewhere still find it.
      RegistryUtils.WriteRegKey("SubRowHeight","1.5");
      RunHeightMacro();
    }
        private void RowHeight2_Click(object sender, RibbonControlEventArgs e)
    {
      this.RowHeight1.Checked = false;
      this.RowHeight2.Checked = true;
      this.RowHeight125.Checked = false;
      this.RowHeight15.Checked = false;
      this.RowHeight175.Checked = false;
      // Written as "2", the only text that checks RowHeight2 at startup.
      RegistryUtils.WriteRegKey("SubRowHeight","2");
      RunHeightMacro();
    }
        private void RowHeight175_Click(object sender, RibbonControlEventArgs e)
        {
            this.RowHeight1.Checked = false;
            this.RowHeight2.Checked = false;
            this.RowHeight125.Checked = false;
            this.RowHeight15.Checked = false;
            this.RowHeight175.Checked = true;
            // Same pattern as the other height handlers, with "1.75".
            RegistryUtils.WriteRegKey("SubRowHeight","1.75");
            RunHeightMacro();
        }
    }
}
