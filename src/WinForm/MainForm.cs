/*
 * Loads a delimited text file into a DataTable through Parse and Data, binds it to the grid, and
 * lays one ComboBox per column over the grid's first row so the user can pick a target field name
 * for each column. The handlers keep those combos lined up with their columns when the grid
 * scrolls, resizes, sorts or loses a column, and the combo texts become the header line when the
 * grid is saved. Import renames the table's columns from the combo texts and has DataClass build
 * the table to insert. It then runs DataClass's insert on a separate thread while a Timer polls a
 * shared static counter to drive the progress bar. A file must be loaded first, because deleting,
 * saving and importing all rely on data and cbBoxes, where index i always stands for grid column
 * i.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using WinForm.Parse;
using WinForm.DataLayer;
using System.IO; 
using System.Data;

namespace WinForm
{
  public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.TextBox txtbFileName;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.TableLayoutPanel tbllpFirst;
		private System.Windows.Forms.GroupBox gbFileType;
		private System.Windows.Forms.RadioButton rbtnTab;
		private System.Windows.Forms.TextBox txtbCustom;
		private System.Windows.Forms.RadioButton rbtnCustom;
		private System.Windows.Forms.RadioButton rbtnSemicolon;
		private System.Windows.Forms.CheckBox chkbFirstColumn;
		private System.Windows.Forms.GroupBox grpbMappings;
		private System.Windows.Forms.TableLayoutPanel tbllpButtons;
		private System.Windows.Forms.Button btnDeleteRow;
		private System.Windows.Forms.Button btnDeleteColumn;
		private System.Windows.Forms.Button btnSaveGrid;
		private System.Windows.Forms.TableLayoutPanel tbllpbutton1;
		private System.Windows.Forms.OpenFileDialog opnfDialog;
		private System.Windows.Forms.Button btnImportFile;
		private System.Windows.Forms.Label lblIntroduction;
		private System.Windows.Forms.ProgressBar pbImportProgress;
		private System.Windows.Forms.Label lblRows;
		private System.Windows.Forms.DataGridView dgvTables;//datagridview where are shown the table
		
		private System.Windows.Forms.SaveFileDialog sfdSave;//Save file dialog
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ContextMenuStrip ctxtmnusCategory;//context menu for grid
		private System.Windows.Forms.ToolStripMenuItem tsmnuAdd;//add category command
		
		private WinForm.Parse.Parse parse;// parse class for parse the file
		private WinForm.Parse.Data data;//DataTable class
		/// <summary>
		/// Entry i covers grid column i, and its Text is the field name mapped to that column; the
		/// array is rebuilt whenever the set of columns changes.
		/// </summary>
		private System.Windows.Forms.ComboBox[] cbBoxes;//array for the mapping of the rows
		private Thread background;//thread to start the insert thread of the dataclass
		private DataClass dcClass;
		
		/// <summary>
		/// Together with sort, decides whether an ascending sort removes table row 0: the removal
		/// is made only while first and sort are both false, which is after a descending sort, when
		/// table row 0 is its filler row.
		/// </summary>
		private bool first;//if the we need remove the first row of the datatable in the sorting
		private bool sort;//if the grid is sorted ascending or descending
		/// <summary>
		/// Copied from Data.names on load; cbBoxes_List removes each name once a combo selects it
		/// and puts it back when that combo changes again, and btnDeleteColumn_Click sorts this
		/// same list in place.
		/// </summary>
		private ArrayList cbBoxesNames;//target field names that no combo has taken
		
		/// <summary>
		/// Taken by dgvTables_Scroll as the offset before each horizontal scroll, and compared in
		/// dgvTables_ColumnWidthChanged with the current offset to tell whether the grid has
		/// scrolled back left since the last horizontal scroll event.
		/// </summary>
		private int oldS;//old value of the horizontal scrollbar 
		private bool listing;//while cbBoxes_List edits the combo lists
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Designer layout; it also wires the click, dialog, grid and timer handlers, sets the
		/// Timer to tick every 10 ms, and limits the custom separator box to one character.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.lblFile = new System.Windows.Forms.Label();
			this.txtbFileName = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.tbllpFirst = new System.Windows.Forms.TableLayoutPanel();
			this.gbFileType = new System.Windows.Forms.GroupBox();
			this.txtbCustom = new System.Windows.Forms.TextBox();
			this.rbtnCustom = new System.Windows.Forms.RadioButton();
			this.rbtnSemicolon = new System.Windows.Forms.RadioButton();
			this.rbtnTab = new System.Windows.Forms.RadioButton();
			this.chkbFirstColumn = new System.Windows.Forms.CheckBox();
			this.grpbMappings = new System.Windows.Forms.GroupBox();
			this.dgvTables = new System.Windows.Forms.DataGridView();
			this.lblRows = new System.Windows.Forms.Label();
			this.pbImportProgress = new System.Windows.Forms.ProgressBar();
			this.lblIntroduction = new System.Windows.Forms.Label();
			this.btnImportFile = new System.Windows.Forms.Button();
			this.tbllpbutton1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnDeleteRow = new System.Windows.Forms.Button();
			this.tbllpButtons = new System.Windows.Forms.TableLayoutPanel();
			this.btnDeleteColumn = new System.Windows.Forms.Button();
			this.btnSaveGrid = new System.Windows.Forms.Button();
			this.opnfDialog = new System.Windows.Forms.OpenFileDialog();
			this.sfdSave = new System.Windows.Forms.SaveFileDialog();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.ctxtmnusCategory = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmnuAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.tbllpFirst.SuspendLayout();
			this.gbFileType.SuspendLayout();
			this.grpbMappings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvTables)).BeginInit();
			this.tbllpbutton1.SuspendLayout();
			this.tbllpButtons.SuspendLayout();
			this.ctxtmnusCategory.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblFile
			// 
			this.lblFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblFile.AutoEllipsis = true;
			this.lblFile.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFile.Location = new System.Drawing.Point(4, 0);
			this.lblFile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(114, 18);
			this.lblFile.TabIndex = 0;
			this.lblFile.Text = "&File to Import";
			this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtbFileName
			// 
			this.txtbFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtbFileName.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtbFileName.Location = new System.Drawing.Point(125, 3);
			this.txtbFileName.Name = "txtbFileName";
			this.txtbFileName.Size = new System.Drawing.Size(263, 23);
			this.txtbFileName.TabIndex = 1;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowse.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBrowse.Location = new System.Drawing.Point(394, 3);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(117, 26);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "&Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.btnLoad.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnLoad.Location = new System.Drawing.Point(517, 3);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(217, 26);
			this.btnLoad.TabIndex = 3;
			this.btnLoad.Text = "&Load File in grid";
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// tbllpFirst
			// 
			this.tbllpFirst.ColumnCount = 4;
			this.tbllpFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.32184F));
			this.tbllpFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 68.67816F));
			this.tbllpFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 123F));
			this.tbllpFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 222F));
			this.tbllpFirst.Controls.Add(this.btnBrowse, 2, 0);
			this.tbllpFirst.Controls.Add(this.btnLoad, 3, 0);
			this.tbllpFirst.Controls.Add(this.txtbFileName, 1, 0);
			this.tbllpFirst.Controls.Add(this.lblFile, 0, 0);
			this.tbllpFirst.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbllpFirst.Location = new System.Drawing.Point(0, 0);
			this.tbllpFirst.Name = "tbllpFirst";
			this.tbllpFirst.RowCount = 1;
			this.tbllpFirst.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 26.39999F));
			this.tbllpFirst.Size = new System.Drawing.Size(737, 37);
			this.tbllpFirst.TabIndex = 4;
			// 
			// gbFileType
			// 
			this.gbFileType.Controls.Add(this.txtbCustom);
			this.gbFileType.Controls.Add(this.rbtnCustom);
			this.gbFileType.Controls.Add(this.rbtnSemicolon);
			this.gbFileType.Controls.Add(this.rbtnTab);
			this.gbFileType.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbFileType.Location = new System.Drawing.Point(12, 43);
			this.gbFileType.Name = "gbFileType";
			this.gbFileType.Size = new System.Drawing.Size(579, 68);
			this.gbFileType.TabIndex = 5;
			this.gbFileType.TabStop = false;
			this.gbFileType.Text = "FileType";
			// 
			// txtbCustom
			// 
			this.txtbCustom.Location = new System.Drawing.Point(352, 31);
			this.txtbCustom.MaxLength = 1;
			this.txtbCustom.Name = "txtbCustom";
			this.txtbCustom.Size = new System.Drawing.Size(44, 23);
			this.txtbCustom.TabIndex = 4;
			// 
			// rbtnCustom
			// 
			this.rbtnCustom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.rbtnCustom.AutoSize = true;
			this.rbtnCustom.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbtnCustom.Location = new System.Drawing.Point(264, 35);
			this.rbtnCustom.Name = "rbtnCustom";
			this.rbtnCustom.Size = new System.Drawing.Size(74, 20);
			this.rbtnCustom.TabIndex = 3;
			this.rbtnCustom.Text = "Custom";
			this.rbtnCustom.UseVisualStyleBackColor = true;
			// 
			// rbtnSemicolon
			// 
			this.rbtnSemicolon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.rbtnSemicolon.AutoSize = true;
			this.rbtnSemicolon.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbtnSemicolon.Location = new System.Drawing.Point(100, 35);
			this.rbtnSemicolon.Name = "rbtnSemicolon";
			this.rbtnSemicolon.Size = new System.Drawing.Size(91, 20);
			this.rbtnSemicolon.TabIndex = 2;
			this.rbtnSemicolon.Text = "Semicolon";
			this.rbtnSemicolon.UseVisualStyleBackColor = true;
			// 
			// rbtnTab
			// 
			this.rbtnTab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.rbtnTab.AutoSize = true;
			this.rbtnTab.Checked = true;
			this.rbtnTab.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbtnTab.Location = new System.Drawing.Point(10, 35);
			this.rbtnTab.Name = "rbtnTab";
			this.rbtnTab.Size = new System.Drawing.Size(51, 20);
			this.rbtnTab.TabIndex = 0;
			this.rbtnTab.TabStop = true;
			this.rbtnTab.Text = "Tab";
			this.rbtnTab.UseVisualStyleBackColor = true;
			// 
			// chkbFirstColumn
			// 
			this.chkbFirstColumn.AutoSize = true;
			this.chkbFirstColumn.Checked = true;
			this.chkbFirstColumn.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkbFirstColumn.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkbFirstColumn.Location = new System.Drawing.Point(112, 117);
			this.chkbFirstColumn.Name = "chkbFirstColumn";
			this.chkbFirstColumn.Size = new System.Drawing.Size(262, 20);
			this.chkbFirstColumn.TabIndex = 6;
			this.chkbFirstColumn.Text = "First row in file are the column names";
			this.chkbFirstColumn.UseVisualStyleBackColor = true;
			// 
			// grpbMappings
			// 
			this.grpbMappings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpbMappings.Controls.Add(this.dgvTables);
			this.grpbMappings.Controls.Add(this.lblRows);
			this.grpbMappings.Controls.Add(this.pbImportProgress);
			this.grpbMappings.Controls.Add(this.lblIntroduction);
			this.grpbMappings.Controls.Add(this.btnImportFile);
			this.grpbMappings.Controls.Add(this.tbllpbutton1);
			this.grpbMappings.Controls.Add(this.tbllpButtons);
			this.grpbMappings.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpbMappings.Location = new System.Drawing.Point(12, 145);
			this.grpbMappings.Name = "grpbMappings";
			this.grpbMappings.Size = new System.Drawing.Size(721, 471);
			this.grpbMappings.TabIndex = 7;
			this.grpbMappings.TabStop = false;
			this.grpbMappings.Text = "Mappings";
			// 
			// dgvTables
			// 
			this.dgvTables.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.dgvTables.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvTables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvTables.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvTables.Location = new System.Drawing.Point(6, 112);
			this.dgvTables.Name = "dgvTables";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvTables.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvTables.RowHeadersWidth = 130;
			this.dgvTables.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvTables.RowTemplate.Height = 24;
			this.dgvTables.Size = new System.Drawing.Size(710, 308);
			this.dgvTables.TabIndex = 8;
			this.dgvTables.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvTables_ColumnWidthChanged);
			this.dgvTables.Resize += new System.EventHandler(this.dgvTables_Resize);
			this.dgvTables.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgvTables_Scroll);
			this.dgvTables.Sorted += new System.EventHandler(this.dgvTables_Sorted);
			// 
			// lblRows
			// 
			this.lblRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblRows.AutoSize = true;
			this.lblRows.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRows.Location = new System.Drawing.Point(63, 434);
			this.lblRows.Name = "lblRows";
			this.lblRows.Size = new System.Drawing.Size(54, 16);
			this.lblRows.TabIndex = 7;
			this.lblRows.Text = "#Rows ";
			// 
			// pbImportProgress
			// 
			this.pbImportProgress.AccessibleName = "";
			this.pbImportProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbImportProgress.Location = new System.Drawing.Point(264, 427);
			this.pbImportProgress.Name = "pbImportProgress";
			this.pbImportProgress.Size = new System.Drawing.Size(309, 34);
			this.pbImportProgress.Step = 1;
			this.pbImportProgress.TabIndex = 6;
			// 
			// lblIntroduction
			// 
			this.lblIntroduction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblIntroduction.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblIntroduction.Location = new System.Drawing.Point(6, 25);
			this.lblIntroduction.MinimumSize = new System.Drawing.Size(30, 60);
			this.lblIntroduction.Name = "lblIntroduction";
			this.lblIntroduction.Size = new System.Drawing.Size(334, 81);
			this.lblIntroduction.TabIndex = 5;
			this.lblIntroduction.Text = "Instructions: After selecting your file to import, and the grid is loaded, on the" +
				" first row, map the Event Magic name to each column.";
			// 
			// btnImportFile
			// 
			this.btnImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImportFile.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnImportFile.Location = new System.Drawing.Point(592, 427);
			this.btnImportFile.Name = "btnImportFile";
			this.btnImportFile.Size = new System.Drawing.Size(121, 34);
			this.btnImportFile.TabIndex = 4;
			this.btnImportFile.Text = "&Import File";
			this.btnImportFile.UseVisualStyleBackColor = true;
			this.btnImportFile.Click += new System.EventHandler(this.btnImportFile_Click);
			// 
			// tbllpbutton1
			// 
			this.tbllpbutton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tbllpbutton1.ColumnCount = 1;
			this.tbllpbutton1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tbllpbutton1.Controls.Add(this.btnDeleteRow, 0, 0);
			this.tbllpbutton1.Location = new System.Drawing.Point(349, 25);
			this.tbllpbutton1.Name = "tbllpbutton1";
			this.tbllpbutton1.RowCount = 2;
			this.tbllpbutton1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tbllpbutton1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tbllpbutton1.Size = new System.Drawing.Size(165, 81);
			this.tbllpbutton1.TabIndex = 3;
			// 
			// btnDeleteRow
			// 
			this.btnDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.btnDeleteRow.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDeleteRow.Location = new System.Drawing.Point(3, 3);
			this.btnDeleteRow.Name = "btnDeleteRow";
			this.btnDeleteRow.Size = new System.Drawing.Size(159, 33);
			this.btnDeleteRow.TabIndex = 0;
			this.btnDeleteRow.Text = "Delete &Row";
			this.btnDeleteRow.UseVisualStyleBackColor = true;
			this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
			// 
			// tbllpButtons
			// 
			this.tbllpButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tbllpButtons.ColumnCount = 1;
			this.tbllpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 46.89655F));
			this.tbllpButtons.Controls.Add(this.btnDeleteColumn, 0, 0);
			this.tbllpButtons.Controls.Add(this.btnSaveGrid, 0, 1);
			this.tbllpButtons.Location = new System.Drawing.Point(519, 25);
			this.tbllpButtons.Name = "tbllpButtons";
			this.tbllpButtons.RowCount = 2;
			this.tbllpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.61728F));
			this.tbllpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.38272F));
			this.tbllpButtons.Size = new System.Drawing.Size(178, 81);
			this.tbllpButtons.TabIndex = 0;
			// 
			// btnDeleteColumn
			// 
			this.btnDeleteColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDeleteColumn.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDeleteColumn.Location = new System.Drawing.Point(16, 3);
			this.btnDeleteColumn.Name = "btnDeleteColumn";
			this.btnDeleteColumn.Size = new System.Drawing.Size(159, 33);
			this.btnDeleteColumn.TabIndex = 1;
			this.btnDeleteColumn.Text = "Delete &Column";
			this.btnDeleteColumn.UseVisualStyleBackColor = true;
			this.btnDeleteColumn.Click += new System.EventHandler(this.btnDeleteColumn_Click);
			// 
			// btnSaveGrid
			// 
			this.btnSaveGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveGrid.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSaveGrid.Location = new System.Drawing.Point(16, 43);
			this.btnSaveGrid.Name = "btnSaveGrid";
			this.btnSaveGrid.Size = new System.Drawing.Size(159, 32);
			this.btnSaveGrid.TabIndex = 3;
			this.btnSaveGrid.Text = "&Save Grid to File";
			this.btnSaveGrid.UseVisualStyleBackColor = true;
			this.btnSaveGrid.Click += new System.EventHandler(this.btnSaveGrid_Click);
			// 
			// opnfDialog
			// 
			this.opnfDialog.FileName = "openFileDialog1";
			this.opnfDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.opnfDialog_FileOk);
			// 
			// sfdSave
			// 
			this.sfdSave.FileOk += new System.ComponentModel.CancelEventHandler(this.sfdSave_FileOk);
			// 
			// timer
			// 
			this.timer.Interval = 10;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// ctxtmnusCategory
			// 
			this.ctxtmnusCategory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmnuAdd});
			this.ctxtmnusCategory.Name = "ctxtmnusCategory";
			this.ctxtmnusCategory.Size = new System.Drawing.Size(173, 26);
			// 
			// tsmnuAdd
			// 
			this.tsmnuAdd.Name = "tsmnuAdd";
			this.tsmnuAdd.Size = new System.Drawing.Size(172, 22);
			this.tsmnuAdd.Text = "Add new Category";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(737, 617);
			this.Controls.Add(this.grpbMappings);
			this.Controls.Add(this.chkbFirstColumn);
			this.Controls.Add(this.gbFileType);
			this.Controls.Add(this.tbllpFirst);
			this.Font = new System.Drawing.Font("Arial", 12F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MinimumSize = new System.Drawing.Size(745, 644);
			this.Name = "MainForm";
			this.Text = "Vendor Import Utility";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.tbllpFirst.ResumeLayout(false);
			this.tbllpFirst.PerformLayout();
			this.gbFileType.ResumeLayout(false);
			this.gbFileType.PerformLayout();
			this.grpbMappings.ResumeLayout(false);
			this.grpbMappings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvTables)).EndInit();
			this.tbllpbutton1.ResumeLayout(false);
			this.tbllpButtons.ResumeLayout(false);
			this.ctxtmnusCategory.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		public MainForm()
		{
			InitializeComponent();
		}
		/// 
		/// Shows the selected file name in the text box
		/// 
		/// the control
		/// the event argument
    void opnfDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)	
    {
      // The path is shown here, and btnLoad_Click opens the file that this box names.
      this.txtbFileName.Text = this.opnfDialog.FileName;
    }
	
		
		/// 
		/// Open the open file dialog
		/// 
		/// the control
		/// the event argument
    void btnBrowse_Click(object sender, System.EventArgs e)
    {
    	// Choosing a file and pressing OK raises opnfDialog_FileOk, which copies the path into the
    	// text box.
    	this.opnfDialog.ShowDialog();
    }
	
		/// 
		/// Remove the selected column
		/// 
		/// the control
		/// the event argument
    void btnDeleteColumn_Click(object sender, EventArgs e)
    {
      // Before a load, neither data nor cbBoxes exists.
      if(this.dgvTables.DataSource == null)
      {
      	MessageBox.Show("Please load file in grid", "Import");
      	return;
      }
     	ArrayList column = new ArrayList();
     	// With no current cell, the column comes from the sorted column's DisplayIndex, which is
     	// then used as an index into Columns and cbBoxes; that works while columns keep their
     	// original order.
     	System.Int32 selectedIndex = 0;
      if(this.dgvTables.CurrentCell != null)
      {
      	try
        {
      		selectedIndex = this.dgvTables.CurrentCell.ColumnIndex;
      	}
      	catch{}
      } else
      {
      	selectedIndex = this.dgvTables.SortedColumn.DisplayIndex;
      }
      // The loops below size the new combos from data.Table.Columns.Count, so they count the
      // columns left after this removal.
      this.data.removeColumn(this.dgvTables.Columns[selectedIndex].HeaderText);
      // Mono's grid keeps a column that leaves its bound table, so the table is bound again.
      this.dgvTables.DataSource = null;
      this.dgvTables.DataSource = this.data.Table;
     
      // Keeps the mappings of the surviving columns in order, so column[i] is the old text for new
      // column i; for example, mappings A, B, C with the middle column removed give A, C.
      for(int i = 0; i < this.cbBoxes.Length; i++)
     	{
     		if(i!=selectedIndex)
     			column.Add(this.cbBoxes[i].Text);
     	}
     	// The Sort below reorders cbBoxesNames itself, and the choices offered leave out names
     	// already taken by other combos.
     	this.dgvTables.Font = new Font("Arial", 12);
     	this.cbBoxesNames.Sort();
      object[] obj = new object[this.cbBoxesNames.Count];
      for(int i = 0; i < this.cbBoxesNames.Count; i++)
      {
     		obj[i] = this.cbBoxesNames[i];
     	}
     	this.cbBoxes = new ComboBox[this.data.Table.Columns.Count];
     
		  // Clearing the group box also removes the grid and buttons, so they are added back
		  // below; adding the combos before the grid puts them in front of it in z-order, over row
		  // 0.
		  this.grpbMappings.Controls.Clear();
      for(int i = 0; i < this.data.Table.Columns.Count; i++)
      {
      	this.cbBoxes[i] = new ComboBox();
      	this.cbBoxes[i].Name = "Combo" + i.ToString();
      	this.cbBoxes[i].Height= 14;
      	this.cbBoxes[i].Items.AddRange(obj);
      	this.cbBoxes[i].Width = this.dgvTables.Columns[i].Width;
      	this.cbBoxes[i].FlatStyle = FlatStyle.Popup;
      	this.cbBoxes[i].Text = column[i].ToString();
      	this.cbBoxes[i].SelectedValueChanged += new System.EventHandler(this.cbBoxes_List);
      	this.cbBoxes[i].Font = new Font(this.dgvTables.Font.Name, this.dgvTables.Font.Size);
      	System.Int32 width = 0;
      	// IndexOf returns i, so width is the sum of columns 0 to i-1; with widths 100 and 80,
      	// combo 2 lands at 6 + 130 + 180 + 1 = 317.
      	for(int j = 0;  j < this.dgvTables.Columns.IndexOf(this.dgvTables.Columns[i]); j++)
      	{
      		width += this.dgvTables.Columns[j].Width;
      	}
      	this.cbBoxes[i].Location = new Point(this.dgvTables.Location.X + this.dgvTables.RowHeadersWidth + width + 1,
      	                                    this.dgvTables.Location.Y + this.dgvTables.ColumnHeadersHeight + 1);
      	
				this.grpbMappings.Controls.Add(this.cbBoxes[i]);
      }
      this.grpbMappings.Controls.Add(this.dgvTables);
      // Row 0, the row the combos cover, gets its own label and extra height (font size 12 gives
      // 12 + 15 = 27); the other rows are numbered from 1.
      this.dgvTables.Rows[0].HeaderCell.Value = "ColumnName";
      this.dgvTables.Rows[0].Height = Int32.Parse(this.dgvTables.Font.Size.ToString())+15;
      for(int i = 1; i < this.dgvTables.Rows.Count; i++)
      {
      	this.dgvTables.Rows[i].HeaderCell.Value = i.ToString();
      }
      this.grpbMappings.Controls.Add(this.lblRows);
      this.grpbMappings.Controls.Add(this.pbImportProgress);
      this.grpbMappings.Controls.Add(this.lblIntroduction);
      this.grpbMappings.Controls.Add(this.btnImportFile);
      this.grpbMappings.Controls.Add(this.tbllpbutton1);
      this.grpbMappings.Controls.Add(this.tbllpButtons);
      // A combo whose right edge passes the group box's width is hidden rather than drawn clipped.
      for(int i = 0; i < this.data.Table.Columns.Count; i++)
      {
      	if(this.cbBoxes[i].Location.X + this.cbBoxes[i].Width > this.grpbMappings.Size.Width)
      	{
      		this.cbBoxes[i].Visible = false;
      	}
      }
    }
		/// 
		/// Delete the selected rows
		/// 
		/// the control
		/// the event argument
    void btnDeleteRow_Click(object sender, System.EventArgs e)
    {
      if(this.dgvTables.DataSource == null)
      {
      	MessageBox.Show("Please load file in grid", "Import");
      	return;
      }
    	// Removes only the current row, even when several rows are selected; the removal goes
    	// through the binding to data.Table, since Mono's grid leaves the table alone when a row
    	// leaves its Rows.
    	this.dgvTables.BindingContext[this.dgvTables.DataSource].RemoveAt(this.dgvTables.CurrentRow.Index);	
    }
		/// 
		/// delete the exsisting value in the other combobox
		/// 
		/// the control
		/// the event argument
    void cbBoxes_List(object sender, System.EventArgs e)
    {
      // Runs whenever a mapping combo's selection changes, and makes sure each chosen name is
      // offered only by the combo that chose it.
      // Under Mono, removing an item above a combo's selection selects the item before it and
      // raises this handler again; such calls are ignored, and each combo keeps its text.
      if(this.listing) return;
      this.listing = true;
      System.Windows.Forms.ComboBox cbBox = (ComboBox)sender;    	
    	for(int i = 0; i < cbBoxes.Length; i++)
   		{
    		// Each other combo first gets back any name from the sender's list that it lacks, and
    		// the sender's own list never loses entries. For example, A and B both list City and
    		// CompanyName; A picks CompanyName and B loses it; when A then picks City, B regains
    		// CompanyName and loses City.
    		if(cbBoxes[i] != null && !cbBoxes[i].Equals(sender))
    		{
   				ArrayList arrayList = new ArrayList(cbBox.Items);
   				foreach (string obj in arrayList)
     			{
      				if (!cbBoxes[i].Items.Contains(obj))
      				{
	      				cbBoxes[i].Items.Add(obj);
	      				// Such a name is the sender's former pick, which is free again.
	      				if (!cbBoxesNames.Contains(obj)) cbBoxesNames.Add(obj);
      				}
      			}
    			
    		}	
    	}
     	// The chosen name then leaves the shared name list and the list of every other combo.
     	cbBoxesNames.Remove(cbBox.Text);
     	for(int i = 0; i < cbBoxes.Length; i++)
    	{
    		if(cbBoxes[i] != null && !cbBoxes[i].Equals(sender))
    		{
    			string text = cbBoxes[i].Text;
    			cbBoxes[i].Items.Remove(cbBox.Text);
    			cbBoxes[i].Text = text;
    		}
    	}
    	this.listing = false;
    	
    }
		/// 
		/// create the datatable and load in the datagridview
		/// 
		/// the control
		/// the event argument
    void btnLoad_Click(object sender, System.EventArgs e)
    {
    	if(this.txtbFileName.Text == "")
      {
      	MessageBox.Show("Please, select the file ","Import");
      	return;
      }
      // Unbinding first means a failed load does not leave the previous table showing.
      this.dgvTables.DataSource = null;
			System.Collections.ArrayList names;
      try
      {
      	// Any exception from here to the end of the try ends in the catch's "set the type of file"
      	// message; this includes a path shorter than three characters in the suffix check and an
      	// empty custom box.
      	this.parse = new WinForm.Parse.Parse(this.txtbFileName.Text);
      	// Each branch needs its separator selected and a path that does not end in "xls"; when
      	// none matches, the throw below sends control to the catch.
      	if(this.rbtnTab.Checked == true && this.txtbFileName.Text.Substring(this.txtbFileName.Text.Length-3,3) != "xls")
      	{
      		this.parse.createText('\t');
      		this.data = new Data(this.parse.Text,this.chkbFirstColumn.Checked);
      		// A null table returns without any message and leaves the grid unbound.
      		if(this.data.Table == null)
      		{	
      			return;
      		}
      		this.dgvTables.DataSource = this.data.Table;
      	}else if(this.rbtnSemicolon.Checked == true && this.txtbFileName.Text.Substring(this.txtbFileName.Text.Length-3,3) != "xls")
      	{
      		this.parse.createText(';');
      		this.data = new Data(this.parse.Text,this.chkbFirstColumn.Checked);
      		if(this.data.Table == null)
      		{	
      			return;
      		}
      		this.dgvTables.DataSource = this.data.Table;
			}else if(this.rbtnCustom.Checked == true && this.txtbFileName.Text.Substring(this.txtbFileName.Text.Length-3,3) != "xls")
      	{
      		// A period or comma is refused as a custom separator.
      		if(txtbCustom.Text[0] != '.' && txtbCustom.Text[0] != ',')
      		{
      			this.parse.createText(this.txtbCustom.Text[0]);	
      		}else
      		{
      				MessageBox.Show("This punctuation mark don't mapped");
      				return;
      		}
      		this.data = new Data(this.parse.Text,this.chkbFirstColumn.Checked);
      		if(this.data.Table == null)
      		{	
      			return;
      		}
      		this.dgvTables.DataSource = this.data.Table;
			}else
			{
				throw new System.Exception("File type");
			}
			// Data.names is a static field; cbBoxesNames gets its own copy before the static list
			// is sorted in place.
			names = WinForm.Parse.Data.names;
			cbBoxesNames = new ArrayList();
			cbBoxesNames.AddRange(names);
			this.dgvTables.Font = new Font("Arial", 10);
			names.Sort();
      object[] obj = new object[names.Count];
      for(int i = 0; i < names.Count; i++)
      {
     		obj[i] = names[i];
     	}
     	this.cbBoxes = new ComboBox[this.data.Table.Columns.Count];
     	this.grpbMappings.Controls.Clear();
      for(int i = 0; i < this.data.Table.Columns.Count; i++)
      {
      	this.cbBoxes[i] = new ComboBox();
      	this.cbBoxes[i].Name = "Combo" + i.ToString();
      	this.cbBoxes[i].Height= 0;
      	this.cbBoxes[i].Items.AddRange(obj);
      	this.cbBoxes[i].Width = this.dgvTables.Columns[i].Width;
      	this.cbBoxes[i].FlatStyle = FlatStyle.Popup;
      	this.cbBoxes[i].Text = "Select";
      	this.cbBoxes[i].SelectedValueChanged += new System.EventHandler(this.cbBoxes_List);
      	this.cbBoxes[i].Font = new Font(this.dgvTables.Font.Name, this.dgvTables.Font.Size);
      	System.Int32 width = 0;
      	// Same left-edge arithmetic as in btnDeleteColumn_Click; here font size 10 makes row 0 10
      	// + 15 = 25 pixels tall.
      	for(int j = 0;  j < this.dgvTables.Columns.IndexOf(this.dgvTables.Columns[i]); j++)
      	{
      		width += this.dgvTables.Columns[j].Width;
      	}
      	this.cbBoxes[i].Location = new Point(this.dgvTables.Location.X + this.dgvTables.RowHeadersWidth + width + 1,
      	                                    this.dgvTables.Location.Y + this.dgvTables.ColumnHeadersHeight + 1);
      	
				this.grpbMappings.Controls.Add(this.cbBoxes[i]);
      }
      this.grpbMappings.Controls.Add(this.dgvTables);
      this.dgvTables.Rows[0].Height = Int32.Parse(this.dgvTables.Font.Size.ToString())+15;
      this.dgvTables.Rows[0].HeaderCell.Value = "ColumnName";
      for(int i = 1; i < this.dgvTables.Rows.Count; i++)
      {
      	this.dgvTables.Rows[i].HeaderCell.Value = i.ToString();
      }
      this.grpbMappings.Controls.Add(this.lblRows);
      this.grpbMappings.Controls.Add(this.pbImportProgress);
      this.grpbMappings.Controls.Add(this.lblIntroduction);
      this.grpbMappings.Controls.Add(this.btnImportFile);
      this.grpbMappings.Controls.Add(this.tbllpbutton1);
      this.grpbMappings.Controls.Add(this.tbllpButtons);
      for(int i = 0; i < this.data.Table.Columns.Count; i++)
      {
      	if(this.cbBoxes[i].Location.X + this.cbBoxes[i].Width > this.grpbMappings.Size.Width)
      	{
      		this.cbBoxes[i].Visible = false;
      	}
      }
      this.grpbMappings.Invalidate();
      this.grpbMappings.Update();
      // Marks the next sort as the first one after this load, as read by dgvTables_Sorted.
      this.first = true;
      }catch
      {
      	// Removes combos by their "Combo"+index names, using whatever cbBoxes array exists; if the
      	// failure came before the new array was built, that is the previous load's array.
      	if(this.cbBoxes != null)
      	{
      		for(int i = 0; i < this.cbBoxes.Length; i++)
      		{
      			this.grpbMappings.Controls.RemoveByKey("Combo"+i.ToString());
      		}
      	}
      	MessageBox.Show("Please set the type of file","Import");
      	
      }
    }
		/// 
		/// Open the save file dialog
		/// 
		/// the control 
		/// the event argument
    void btnSaveGrid_Click(object sender, System.EventArgs e)
    {
    	this.sfdSave.ShowDialog();
		}
		
		
		/// 
		/// Starts the insert
		/// 
		/// the control
		/// the event argument
    void btnImportFile_Click(object sender, System.EventArgs e)
    {
    	// cbBoxes exists only after a successful load.
    	if(this.cbBoxes == null)
    	{
    		MessageBox.Show("Please load file in grid", "Import");
    		return;
    	}
    	this.dcClass = new DataClass();
     	System.Collections.ArrayList headers = new ArrayList();
     	for(int i = 0; i < this.cbBoxes.Length; i++)
     	{
     		headers.Add(this.cbBoxes[i].Text);
     	}
     	// Import needs a column mapped to CompanyName and at least one table in DataClass.Data; if
     	// either is missing, only the company-name warning is shown.
     	if(headers.Contains("CompanyName") && this.dcClass.Data.Tables.Count != 0)
     	{
	    	// Columns are renamed to the mapped names in column order before DataClass picks
	    	// vendor and contact names from the same header list.
	    	this.data.renameColumns(headers);	
	    	this.dcClass.DataT = this.data.createNeededTable(this.dcClass.returnNameVendors(headers),
	    	                                                 this.dcClass.returnNameContacts(headers),
	    	                                                headers.Contains("Category"));
	    	// Maximum is set from the row count: 50 rows give 50*2+20 = 120, or 50*4+20 = 220 when
	    	// Category is mapped; timer_Tick raises it if the counter runs past.
	    	if(!headers.Contains("Category"))                                        
	    	this.pbImportProgress.Maximum = this.dcClass.DataT.Rows.Count*2+20;
	    	else this.pbImportProgress.Maximum = this.dcClass.DataT.Rows.Count*4+20;
	    	// A Thread created this way is a foreground thread, so the process stays alive until
	    	// insert returns; the timer starts polling right after it starts.
	    	this.background = new Thread(this.dcClass.insert);
	    	this.background.Start();
	    	this.timer.Enabled = true;
   		}else
   		{
   			MessageBox.Show("The company name has to be mapped in order to import the data", "Import warning");
   		}
    }
		/// 
		/// Save the grid in a file in the pathfile
		/// 
		/// the control
		/// the event argument
    void sfdSave_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // File.CreateText creates the chosen file or overwrites it.
      StreamWriter file = File.CreateText(this.sfdSave.FileName);
    	char punctuation;
    	// The separator is chosen as on load, except that an empty, '.' or ',' custom value falls
    	// back to tab instead of stopping.
    	if(this.rbtnTab.Checked)
    	punctuation = '\t';
    	else if(this.rbtnSemicolon.Checked)
    	punctuation = ';';
    	else if(this.txtbCustom.Text.Length > 0 && this.txtbCustom.Text[0] != '.' && this.txtbCustom.Text[0] != ',')
    	punctuation = this.txtbCustom.Text[0];
    	else punctuation = '\t';
    	// The header line holds the mapping chosen in each combo, not the file's original names,
    	// and it needs one cbBoxes entry per grid column; it ends with WriteLine, while data rows
    	// end with a bare '\n'.
    	for(int i = 0; i < this.dgvTables.Columns.Count; i++)
			{
				file.Write(this.cbBoxes[i].Text);
				if(i != this.dgvTables.Columns.Count-1)
				{
					file.Write(punctuation);
				}
			}
			file.WriteLine();
			// Every grid row is written, row 0 included unless it is the filler row of a descending
			// sort; a null cell value writes nothing and leaves an empty field.
			for(int i = 0 ; i < this.dgvTables.Rows.Count; i++)
			{
				if(i == 0 && !this.first && !this.sort) continue;
				DataGridViewRow row = this.dgvTables.Rows[i];
				for(int j = 0; j < this.dgvTables.Columns.Count; j++)
				{
					file.Write(row.Cells[j].Value);
					if(j != this.dgvTables.Columns.Count-1)
						file.Write(punctuation);
				}
				file.Write('\n');
			}
			file.Close();
    }
		/// 
		/// Resizes the mappings combobox
		/// 
		/// the control
		/// the event argument
    void dgvTables_Resize(object sender, System.EventArgs e)
    {
    	// Visibility here is tested against the grid's width and the left edge of its data area.
    	if(this.dgvTables.DataSource != null)
    	for(int i = 0; i < this.data.Table.Columns.Count; i++)
      {
      	if(this.cbBoxes[i].Location.X + this.cbBoxes[i].Width > this.dgvTables.Size.Width ||
      	   this.cbBoxes[i].Location.X < this.dgvTables.Location.X + this.dgvTables.RowHeadersWidth -1)
      	{
      		this.cbBoxes[i].Visible = false;
      	}else
      	{
      		this.cbBoxes[i].Visible = true;
      	}
      }
    }
		/// 
		/// Moves the grid and the combo boxes when the user scroll
		/// 
		/// the grid control
		/// the event argument
    void dgvTables_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
    {
    	// Only horizontal scrolling moves the combos; vertical scrolling leaves them over row 0.
    	if(e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
    	{
    		for(int i = 0; i < this.cbBoxes.Length; i++)
    		{
    			// Each combo moves by the scroll delta from the offset saved after the last scroll;
    			// going from offset 0 to 40 moves every combo 40 pixels left.
    			this.cbBoxes[i].Location = new Point(this.cbBoxes[i].Location.X - e.NewValue + this.oldS,
    			                                    this.cbBoxes[i].Location.Y);
    			// A combo is hidden once its right edge passes the group box, or its left edge
    			// enters the row header below X = 6 + 130 - 1 = 135 in the designer layout.
    			if(this.cbBoxes[i].Location.X + this.cbBoxes[i].Width > this.grpbMappings.Size.Width ||
      	   this.cbBoxes[i].Location.X < this.dgvTables.Location.X + this.dgvTables.RowHeadersWidth -1)
      		{
      			this.cbBoxes[i].Visible = false;
      		}else
      		{
      			this.cbBoxes[i].Visible = true;
      		}
        }
    		// Saves the offset after this scroll for the next scroll and column width change.
    		this.oldS = this.dgvTables.HorizontalScrollingOffset;
    		
    	}
    }
		/// 
		/// Resize the combobox when the column resize width
		/// 
		/// the grid control
		/// the event control
    void dgvTables_ColumnWidthChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
    {
    	// diff is the old width minus the new one; the changed column is found by DisplayIndex,
    	// used as a column index.
    	System.Int32 oldWidth = this.cbBoxes[e.Column.DisplayIndex].Width;
    	this.cbBoxes[e.Column.DisplayIndex].Width = e.Column.Width;
    	System.Int32 diff = oldWidth - this.cbBoxes[e.Column.DisplayIndex].Width;
    	this.cbBoxes[e.Column.DisplayIndex].Invalidate();
    
    	for(int i = 0; i < this.data.Table.Columns.Count; i++)
    	{
    		// When the offset has dropped below the saved one, later combos move by new - old +
    		// (old - new), which is zero, while this combo and earlier ones move by old - new;
    		// widening from 100 to 120 moves them 20 pixels left.
    		if(this.oldS > this.dgvTables.HorizontalScrollingOffset)
    		{
    			if(i != e.Column.DisplayIndex && i > e.Column.DisplayIndex)
    			{
    				this.cbBoxes[i].Location = new Point(this.cbBoxes[i].Location.X +
    				                                     this.cbBoxes[e.Column.DisplayIndex].Width-oldWidth+diff,
    				                                    this.dgvTables.Location.Y + this.dgvTables.ColumnHeadersHeight+1);
    			this.cbBoxes[i].Invalidate();
   				}else
   				{
   					this.cbBoxes[i].Location = new Point(this.cbBoxes[i].Location.X -
    				                                     this.cbBoxes[e.Column.DisplayIndex].Width+oldWidth,
    				                                    this.dgvTables.Location.Y + this.dgvTables.ColumnHeadersHeight+1);
    			this.cbBoxes[i].Invalidate();
   				}
   				// Same visibility test as in dgvTables_Scroll.
   				if(this.cbBoxes[i].Location.X + this.cbBoxes[i].Width > this.grpbMappings.Size.Width ||
      	   this.cbBoxes[i].Location.X < this.dgvTables.Location.X + this.dgvTables.RowHeadersWidth -1)
      		{
      			this.cbBoxes[i].Visible = false;
      		}else
      		{
      			this.cbBoxes[i].Visible = true;
      		}
    		}else
    		{
    			// Otherwise only combos to the right of the changed column move, by new - old;
    			// widening from 100 to 120 shifts them 20 pixels right.
    			if(i != e.Column.DisplayIndex && i > e.Column.DisplayIndex)
    			{
    				this.cbBoxes[i].Location = new Point(this.cbBoxes[i].Location.X +
    				                                     this.cbBoxes[e.Column.DisplayIndex].Width-oldWidth,
    				                                    this.dgvTables.Location.Y + this.dgvTables.ColumnHeadersHeight+1);
    				this.cbBoxes[i].Invalidate();
    			}
    			if(this.cbBoxes[i].Location.X + this.cbBoxes[i].Width > this.grpbMappings.Size.Width ||
      	   this.cbBoxes[i].Location.X < this.dgvTables.Location.X + this.dgvTables.RowHeadersWidth -1)
      		{
      			this.cbBoxes[i].Visible = false;
      			
      		}else
      		{
      			this.cbBoxes[i].Visible = true;
      		}
    		}
    	}
    }
		/// 
		/// handles the header row and the cell row
		/// 
		/// the datagridview control
		/// the event argument
    void dgvTables_Sorted(object sender, System.EventArgs e)
    {
      // Freezing keeps row 0 at the top under the combos while the other rows scroll.
      this.dgvTables.Rows[0].Frozen = true; 	
      System.Windows.Forms.DataGridView grid = (System.Windows.Forms.DataGridView) sender;
    	if(grid.SortOrder == SortOrder.Ascending)
    	{
    		// Table row 0 is removed only after a descending sort, when it is the filler inserted
    		// below.
    		if(!this.first && !this.sort)
    			this.data.Table.Rows.RemoveAt(0);
      	this.dgvTables.Rows[0].HeaderCell.Value = "ColumnName";
      	this.dgvTables.Rows[0].Height = Int32.Parse(this.dgvTables.Font.Size.ToString()) + 15;
      	for(int i = 1; i < this.dgvTables.Rows.Count; i++)
      	{
      		this.dgvTables.Rows[i].HeaderCell.Value = i.ToString();
      	}
      	this.first = false;
      	this.sort = true;
    	}else
    	{
    		// A descending sort inserts a filler row with "z" in every cell at table position 0
    		// and rebinds the table; numbering starts at 0 before row 0 is relabelled.
    		DataRow row = this.data.Table.NewRow();
      	for(int i = 0; i < this.data.Table.Columns.Count; i++)
      	{
      		row[i] = "z";
      	}
      	this.data.Table.Rows.InsertAt(row,0);
      	this.dgvTables.DataSource = this.data.Table;
      	for(int i = 0; i < dgvTables.Rows.Count; i++)
      	{
      		this.dgvTables.Rows[i].HeaderCell.Value =i.ToString();
      	}
      	this.dgvTables.Rows[0].HeaderCell.Value = "ColumnName";
      	this.dgvTables.Rows[0].Height = Int32.Parse(this.dgvTables.Font.Size.ToString())+15;
      	this.first = false;
      	this.sort = false;
    	}
    }
		
		
		/// 
		/// Modify the progress bar 
		/// 
		/// the control 
		/// the event argument
    void timer_Tick(object sender, System.EventArgs e)
    {
    	// background stays null until the first import starts.
    	if(this.background != null )
    	{
 		 		if(this.background.IsAlive)
    		{
    			try{
    			// DataClass.record is a static counter read across threads. A value above Maximum
    			// makes the ProgressBar setter throw ArgumentOutOfRangeException, caught here as
    			// ArgumentException, and Maximum then grows by 20 so a later tick can show the
    			// value.
    			this.pbImportProgress.Value = DataClass.record;
    			}catch (System.ArgumentException ){this.pbImportProgress.Maximum +=20; }
    			
    		}else
    		{
    			// Once the thread has ended, the bar is filled, polling stops, and the count of
    			// the static Data.company entries is reported as skipped rows; the bar is reset
    			// only after the modal message box closes.
    			this.pbImportProgress.Value = this.pbImportProgress.Maximum;
    			this.timer.Enabled = false;
    			MessageBox.Show(WinForm.Parse.Data.company.Count + " rows were not imported because" +
    			                " no company name was provided","Import");
    			this.pbImportProgress.Value = 0;
    			this.lblRows.Text = "#Rows:" + DataClass.record + " added";
    		}
    	}
    }
		
	}
}
