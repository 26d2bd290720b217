/*
 * Builds one window that hosts a Syncfusion GridControl and fills it with labeled sample cells:
 * check boxes, push buttons, password text boxes, currency, masked edit, a boxed tip text and a
 * small formula block. InitializeComponent creates and places the grid, so the constructor has to
 * call it before touching gridControl1. The constructor then walks the grid with a row index r and
 * a column index c, moving them section by section. Main runs the message loop with this form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace TestingGridControl
{
	public class Form1 : System.Windows.Forms.Form
	{
		private Syncfusion.Windows.Forms.Grid.GridControl gridControl1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // These two settings allow the row and column moving that the tip text below
            // describes.
            gridControl1.AllowDragSelectedCols = true;
            gridControl1.AllowDragSelectedRows = true;
            gridControl1.TableStyle.BackColor = Color.Silver;
            
            gridControl1.ThemesEnabled = true;
			gridControl1.ColCount=9;
			gridControl1.RowCount=25;
			// Changing the shared "Heading" base style affects every cell whose BaseStyle is set
			// to "Heading": the section titles, the tip block and the formula caption.
			GridStyleInfo Heading = gridControl1.BaseStylesMap["Heading"].StyleInfo;
			Heading.TextColor = Color.Navy;
			Heading.Font.Size = 10f;
			Heading.Font.Bold = true;
			// Each left-hand section uses a heading row, then a row of two sample cells at columns
			// c and c+1, then a blank row. Tracing r gives headings at rows 3, 6, 9, 12 and 15,
			// with sample cells at rows 4, 7, 10, 13 and 16.
			int r, c=1;
			r=3;
			gridControl1[r, c].Text = "CheckBox Cells";
			gridControl1[r, c].BaseStyle = "Heading";
			// Covering columns 1 and 2 lets the heading text span both sample cells beneath it.
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+1));
			r++;
			gridControl1[r, c].CellType = "CheckBox";
			gridControl1[r, c+1].CellType = "CheckBox";
			// The tri-state box maps its three states to the strings below. The starting value
			// "Present" equals CheckedValue, so the box starts out checked.
			gridControl1[r, c+1].TriState = true;
			gridControl1[r, c+1].CheckBoxOptions.CheckedValue = "Present";
			gridControl1[r, c+1].CheckBoxOptions.UncheckedValue = "Absent";
			gridControl1[r, c+1].CheckBoxOptions.IndetermValue = "Leave";
			gridControl1[r, c+1].CellValue = "Present";
			r+=2;
			gridControl1[r, c].Text = "PushButton Cells";
			gridControl1[r, c].BaseStyle = "Heading";
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+1));
			r++;
			gridControl1[r, c].CellType = "PushButton";
			gridControl1[r, c].Description = "PushButton 1";
			gridControl1[r, c+1].CellType = "PushButton";
			gridControl1[r, c+1].Description = "PushButton 2";
			r+=2;
			gridControl1[r, c].Text = "Password Cells";
			gridControl1[r, c].BaseStyle = "Heading";
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+1));
			r++;
			gridControl1[r, c].CellType = "OriginalTextBox";
			gridControl1[r, c].PasswordChar = '*';
			gridControl1[r, c].CellValue = "Some Text";
			gridControl1[r, c].BackColor = Color.White;
			gridControl1[r, c+1].CellType = "OriginalTextBox";
			gridControl1[r, c+1].PasswordChar = '*';
			gridControl1[r, c+1].BackColor = Color.White;
			r+=2;

			gridControl1[r, c].Text = "Currency Cells";
			gridControl1[r, c].BaseStyle = "Heading";
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+1));
			r++;
			gridControl1[r, c].CellType = "Currency";
			gridControl1[r, c].CellValue = 456;
			gridControl1[r, c].BackColor = Color.White;
			gridControl1[r, c+1].CellType = "Currency";
			gridControl1[r, c+1].CellValue = -739;
			gridControl1[r, c+1].BackColor = Color.White;
			r+=2;
            gridControl1[r, c].Text = "MaskEdit Cells";
			gridControl1[r, c].BaseStyle = "Heading";
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+1));
			r++;
			gridControl1[r, c].CellType = "MaskEdit";
			gridControl1[r, c].MaskEdit.Mask = "(999-999-999)";
			gridControl1[r, c].CellValue = 44009111;
			gridControl1[r, c].BackColor = Color.White;
			gridControl1[r, c+1].CellType = "MaskEdit";
			gridControl1[r, c+1].MaskEdit.Mask = "(999-999-999)";
			gridControl1[r, c+1].BackColor = Color.White;

			// Sizing runs after all content is set, so the fit measures the final text. Only
			// columns 1 and 2 are fitted, because those hold the left-hand sections.
			gridControl1.RowHeights.ResizeToFit(GridRangeInfo.Table());
			gridControl1.ColWidths.ResizeToFit(GridRangeInfo.Cols(1, 2));
			string strTip = "The Rows and Columns can be Moved, Select the row or column by " +
				"clicking the header Then notice an I beam cursor on mouse down, that will " +
				"indicate whenever the rows or columns are being moved";
			// The tip block covers rows 4 to 9 and columns 5 to 8, since the range is r to r+5 and
			// c to c+3.
			c = 5;
			r = 4;
			gridControl1[r, c].Enabled = false;
			gridControl1[r, c].Borders.All = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r+5, c+3));
			gridControl1[r, c].Text = strTip;
			gridControl1[r, c].BaseStyle = "Heading";

			// r becomes 12. The formula block takes rows 12 to 15 in columns 5 to 8: a caption
			// row, a blank covered row, a value row and a closing covered row. Double left, right,
			// top and bottom borders frame these rows.
			r+=8;
			gridControl1[r, c].Borders.Left = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1[r, c].Borders.Top = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1[r, c].Borders.Right = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+3));
			gridControl1[r, c].Text = "Formula Cell";
			gridControl1[r, c].BaseStyle = "Heading";
			r++;
			gridControl1[r, c].Borders.Left = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1[r, c].Borders.Right = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+3));
			r++;
			gridControl1[r, c].Borders.Left = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1[r, c].CellValue = 4;
			gridControl1[r, c+1].CellValue = 2;
			gridControl1[r, c+2].CellValue = 2;
			gridControl1[r, c+3].CellType = "FormulaCell";
			// Columns E to G are columns 5 to 7, and row 14 is the current r. The formula
			// therefore sums the three values just set: 4 + 2 + 2 = 8. The reference is a fixed
			// string, so shifting r or c above means editing it by hand.
			gridControl1[r, c+3].Text = "=Sum(E14:G14)";
			gridControl1[r, c+3].Borders.All = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Thin);
			gridControl1[r, c+3].Borders.Right = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			r++;
			gridControl1[r, c].Borders.Left = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1[r, c].Borders.Right = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1[r, c].Borders.Bottom = new GridBorder(GridBorderStyle.Solid, Color.SlateGray, GridBorderWeight.Double);
			gridControl1.CoveredRanges.Add(GridRangeInfo.Cells(r, c, r, c+3));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only when disposing is true. The base call runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.gridControl1 = new Syncfusion.Windows.Forms.Grid.GridControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gridControl1.Location = new System.Drawing.Point(16, 16);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Size = new System.Drawing.Size(620, 340);
			this.gridControl1.SmartSizeBox = false;
			this.gridControl1.TabIndex = 0;
			this.gridControl1.Text = "gridControl1";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(648, 374);
			this.Controls.Add(this.gridControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.Text = "Testing Grid Control";
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Run blocks until the form closes. The STAThread attribute on Main gives Windows
			// Forms the single-threaded apartment it needs.
			Application.Run(new Form1());
		}
	}
}
