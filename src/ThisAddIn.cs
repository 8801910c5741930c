/*
 * The add-in class the host creates, and so the add-in's start: it keeps the host's Excel
 * Application, makes itself Globals.ThisAddIn before any ribbon is built (Ribbon1's constructor
 * already reads the application), and hands the host its ribbons.
 */
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace EZSubtotal
{
    public partial class ThisAddIn
    {
        public Excel.Application Application;

        public ThisAddIn(Excel.Application application)
        {
            this.Application = application;
            Globals.ThisAddIn = this;
        }

        /// <summary>
        /// Called by the host for the ribbons this add-in adds.
        /// </summary>
        public OfficeRibbon[] CreateRibbonObjects()
        {
            return new OfficeRibbon[] { new Ribbon1() };
        }
    }

    internal static class Globals
    {
        public static ThisAddIn ThisAddIn;
    }
}
