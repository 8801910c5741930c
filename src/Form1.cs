/*
 * Field dialog for the split functions: lists the description-row text of each column of the
 * data and gives the chosen column back through Ribbon1.okfield (0-based); Cancel or closing the
 * window gives -1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EZSubtotal
{
    public partial class Form1 : Form
    {
        private System.Windows.Forms.ListBox Fields;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        /// <summary>
        /// The column index of each listed field, in list order.
        /// </summary>
        private List<int> columns = new List<int>();

        public Form1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Fields = new System.Windows.Forms.ListBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.Fields.Location = new System.Drawing.Point(12, 12);
            this.Fields.Name = "Fields";
            this.Fields.Size = new System.Drawing.Size(260, 160);

            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(116, 182);
            this.OK.Name = "OK";
            this.OK.Text = "OK";

            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(197, 182);
            this.Cancel.Name = "Cancel";
            this.Cancel.Text = "Cancel";

            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(284, 217);
            this.Controls.Add(this.Fields);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Field";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Whether column col is offered; every column of the data is.
        /// </summary>
        protected virtual bool IsField(int col)
        {
            return true;
        }

        // okfield is set to the active column only after the form is built, so the list is
        // filled when it is shown.
        private void Form1_Load(object sender, EventArgs e)
        {
            for (int col = 1; col <= ExcelHelper.getLastColumn(); ++col)
            {
                if (IsField(col))
                {
                    columns.Add(col - 1);
                    this.Fields.Items.Add(ExcelHelper.getCellValue(Ribbon1.RowStart, col));
                }
            }
            this.Fields.SelectedIndex = columns.IndexOf(Ribbon1.okfield);
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            Ribbon1.okfield = -1;
            if (this.DialogResult == DialogResult.OK && this.Fields.SelectedIndex >= 0)
            {
                Ribbon1.okfield = columns[this.Fields.SelectedIndex];
            }
        }
    }
}
