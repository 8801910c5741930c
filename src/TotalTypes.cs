/*
 * Field dialog for SetTotalValue: like Form1, but offers only the fields where a numeric
 * calculation can exist, the columns whose first data row is numeric.
 */
namespace EZSubtotal
{
    public partial class TotalTypes : Form1
    {
        public TotalTypes()
        {
            this.Name = "TotalTypes";
            this.Text = "Select Total Field";
        }

        protected override bool IsField(int col)
        {
            return ExcelHelper.isCellNumeric(Ribbon1.RowStart + 1, col);
        }
    }
}
