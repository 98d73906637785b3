using System.ComponentModel;
using IPS7Lnk.Advanced;
using System.Windows.Forms;
using System;
using System.Drawing;
using S7Watch;

public sealed partial class MainForm
{
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
        SplitContainer mainSpc;
        TableLayoutPanel tableLayoutPanel1, tableLayoutPanel2;
        Label label1, label2;
        StatusStrip mainStatusSsp;
        ToolStrip toolStrip4, toolStrip3;
        ErrorProvider mainErrP;
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
        openDocumentTsb = new ToolStripButton();
        saveDocumentTsb = new ToolStripButton();
        mainPag = new PropertyGrid();
        watchNodesDgv = new DataGridView();
        imageColumn = new DataGridViewImageColumn();
        addressColumn = new DataGridViewTextBoxColumn();
        typeColumn = new DataGridViewComboBoxColumn();
        valueColumn = new DataGridViewTextBoxColumn();
        binaryColumn = new DataGridViewTextBoxColumn();
        hexColumn = new DataGridViewTextBoxColumn();
        watchNodesBindingSource = new BindingSource(components);
        removeNodesTsb = new ToolStripButton();
        addNodesTsb = new ToolStripButton();
        toolStripSeparator = new ToolStripSeparator();
        autoRefreshTsb = new ToolStripButton();
        aboutTsb = new ToolStripButton();
        statusLbl = new ToolStripStatusLabel();
        label1 = new Label();
        label2 = new Label();
        toolStrip4 = new ToolStrip();
        mainSpc = new SplitContainer();
        tableLayoutPanel1 = new TableLayoutPanel();
        tableLayoutPanel2 = new TableLayoutPanel();
        toolStrip3 = new ToolStrip();
        mainErrP = new ErrorProvider(components);
        mainStatusSsp = new StatusStrip();
        toolStrip4.SuspendLayout();
        ((ISupportInitialize)mainSpc).BeginInit();
        mainSpc.Panel1.SuspendLayout();
        mainSpc.Panel2.SuspendLayout();
        mainSpc.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        tableLayoutPanel2.SuspendLayout();
        ((ISupportInitialize)watchNodesDgv).BeginInit();
        ((ISupportInitialize)watchNodesBindingSource).BeginInit();
        toolStrip3.SuspendLayout();
        ((ISupportInitialize)mainErrP).BeginInit();
        mainStatusSsp.SuspendLayout();
        SuspendLayout();
        // 
        // label1
        // 
        label1.BackColor = SystemColors.ActiveCaption;
        label1.Dock = DockStyle.Fill;
        label1.ForeColor = SystemColors.ActiveCaptionText;
        label1.AutoSize = true;
        label1.Location = new Point(0, 0);
        label1.Margin = new Padding(0);
        label1.MaximumSize = new Size(0, 20);
        label1.MinimumSize = new Size(0, 20);
        label1.Name = "label1";
        label1.Padding = new Padding(3, 0, 0, 0);
        label1.Size = new Size(550, 20);
        label1.TabIndex = 4;
        label1.Text = @"Workspace";
        label1.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label2
        // 
        label2.BackColor = SystemColors.ActiveCaption;
        label2.Dock = DockStyle.Fill;
        label2.ForeColor = SystemColors.ActiveCaptionText;
        label2.AutoSize = true;
        label2.Location = new Point(0, 0);
        label2.Margin = new Padding(0);
        label2.MaximumSize = new Size(0, 20);
        label2.MinimumSize = new Size(0, 20);
        label2.Name = "label2";
        label2.Padding = new Padding(3, 0, 0, 0);
        label2.Size = new Size(274, 20);
        label2.TabIndex = 5;
        label2.Text = @"Properties";
        label2.TextAlign = ContentAlignment.MiddleLeft;
        //
        // toolStrip4
        //
        toolStrip4.Dock = DockStyle.Fill;
        toolStrip4.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip4.Items.AddRange(new ToolStripItem[] { openDocumentTsb, saveDocumentTsb });
        toolStrip4.Location = new Point(0, 20);
        toolStrip4.Name = "toolStrip4";
        toolStrip4.Size = new Size(274, 25);
        toolStrip4.TabIndex = 0;
        toolStrip4.Text = @"toolStrip4";
        // 
        // openDocumentTsb
        // 
        openDocumentTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
        openDocumentTsb.Image = ImageResources.OpenDocument();
        openDocumentTsb.ImageTransparentColor = Color.Magenta;
        openDocumentTsb.Name = "openDocumentTsb";
        openDocumentTsb.Size = new Size(23, 22);
        openDocumentTsb.Text = @"Open Document";
        openDocumentTsb.Click += openDocumentTsb_Click;
        // 
        // saveDocumentTsb
        // 
        saveDocumentTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
        saveDocumentTsb.Image = ImageResources.SaveDocument();
        saveDocumentTsb.ImageTransparentColor = Color.Magenta;
        saveDocumentTsb.Name = "saveDocumentTsb";
        saveDocumentTsb.Size = new Size(23, 22);
        saveDocumentTsb.Text = @"Save Document";
        saveDocumentTsb.Click += saveDocumentTsb_Click;
        // 
        // mainSpc
        // 
        mainSpc.Dock = DockStyle.Fill;
        mainSpc.Location = new Point(0, 0);
        mainSpc.Name = "mainSpc";
        // 
        // mainSpc.Panel1
        // 
        mainSpc.Panel1.Controls.Add(tableLayoutPanel1);
        mainSpc.Panel1.Padding = new Padding(3, 3, 0, 3);
        // 
        // mainSpc.Panel2
        // 
        mainSpc.Panel2.Controls.Add(tableLayoutPanel2);
        mainSpc.Panel2.Padding = new Padding(0, 3, 3, 3);
        mainSpc.Size = new Size(834, 339);
        mainSpc.SplitterDistance = 277;
        mainSpc.TabIndex = 3;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 1;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Controls.Add(label2, 0, 0);
        tableLayoutPanel1.Controls.Add(mainPag, 0, 2);
        tableLayoutPanel1.Controls.Add(toolStrip4, 0, 1);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(3, 3);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 3;
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Size = new Size(274, 333);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // mainPag
        // 
        mainPag.CategoryForeColor = SystemColors.InactiveCaptionText;
        mainPag.Dock = DockStyle.Fill;
        mainPag.Location = new Point(0, 45);
        mainPag.Margin = new Padding(0);
        mainPag.Name = "mainPag";
        mainPag.Size = new Size(274, 288);
        mainPag.TabIndex = 6;
        //
        // tableLayoutPanel2
        // 
        tableLayoutPanel2.ColumnCount = 1;
        tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel2.Controls.Add(watchNodesDgv, 0, 2);
        tableLayoutPanel2.Controls.Add(label1, 0, 0);
        tableLayoutPanel2.Controls.Add(toolStrip3, 0, 1);
        tableLayoutPanel2.Dock = DockStyle.Fill;
        tableLayoutPanel2.Location = new Point(0, 3);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        tableLayoutPanel2.RowCount = 3;
        tableLayoutPanel2.RowStyles.Add(new RowStyle());
        tableLayoutPanel2.RowStyles.Add(new RowStyle());
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel2.Size = new Size(550, 333);
        tableLayoutPanel2.TabIndex = 0;
        // 
        // watchNodesDgv
        // 
        watchNodesDgv.AllowUserToAddRows = false;
        watchNodesDgv.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.BackColor = SystemColors.GradientInactiveCaption;
        watchNodesDgv.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        watchNodesDgv.AutoGenerateColumns = false;
        watchNodesDgv.BackgroundColor = SystemColors.Control;
        watchNodesDgv.BorderStyle = BorderStyle.Fixed3D;
        watchNodesDgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        watchNodesDgv.Columns.AddRange(new DataGridViewColumn[] { imageColumn, addressColumn, typeColumn, valueColumn, binaryColumn, hexColumn });
        watchNodesDgv.DataSource = watchNodesBindingSource;
        watchNodesDgv.Dock = DockStyle.Fill;
        watchNodesDgv.EditMode = DataGridViewEditMode.EditOnEnter;
        watchNodesDgv.Location = new Point(0, 45);
        watchNodesDgv.Margin = new Padding(0);
        watchNodesDgv.Name = "watchNodesDgv";
        watchNodesDgv.RowHeadersWidth = 21;
        watchNodesDgv.Size = new Size(550, 288);
        watchNodesDgv.TabIndex = 6;
        watchNodesDgv.CellBeginEdit += watchNodesDgv_CellBeginEdit;
        watchNodesDgv.CellEndEdit += watchNodesDgv_CellEndEdit;
        watchNodesDgv.CellFormatting += watchNodesDgv_CellFormatting;
        watchNodesDgv.DataError += watchNodesDgv_DataError;
        watchNodesDgv.DefaultValuesNeeded += watchNodesDgv_DefaultValuesNeeded;
        watchNodesDgv.EditingControlShowing += watchNodesDgv_EditingControlShowing;
        // 
        // statusImageColumn
        // 
        imageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        imageColumn.DataPropertyName = "StatusImage";
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
        imageColumn.DefaultCellStyle = dataGridViewCellStyle2;
        imageColumn.HeaderText = string.Empty;
        imageColumn.Image = ImageResources.Undefined();
        imageColumn.Name = "statusImageColumn";
        imageColumn.ReadOnly = true;
        imageColumn.Resizable = DataGridViewTriState.False;
        imageColumn.Width = 5;
        // 
        // addressColumn
        // 
        addressColumn.DataPropertyName = "Address";
        addressColumn.HeaderText = @"Address";
        addressColumn.Name = "addressColumn";
        // 
        // typeColumn
        // 
        typeColumn.DataPropertyName = "Type";
        typeColumn.HeaderText = @"Type";
        typeColumn.Name = "typeColumn";
        typeColumn.Resizable = DataGridViewTriState.True;
        typeColumn.SortMode = DataGridViewColumnSortMode.Automatic;
        typeColumn.Width = 120;
        // 
        // valueColumn
        // 
        valueColumn.DataPropertyName = "Value";
        valueColumn.HeaderText = @"Value";
        valueColumn.Name = "valueColumn";
        // 
        // binaryColumn
        // 
        binaryColumn.DataPropertyName = "Value";
        binaryColumn.HeaderText = @"Dezimal";
        binaryColumn.Name = "binaryColumn";
        binaryColumn.ReadOnly = true;
        // 
        // hexColumn
        // 
        hexColumn.DataPropertyName = "Value";
        hexColumn.HeaderText = @"Hex";
        hexColumn.Name = "hexColumn";
        hexColumn.ReadOnly = true;
        // 
        // watchNodesBindingSource
        // 
        watchNodesBindingSource.DataSource = typeof(WatchNode);
        // 
        // toolStrip3
        // 
        toolStrip3.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip3.Items.AddRange(new ToolStripItem[] { removeNodesTsb, addNodesTsb, toolStripSeparator, autoRefreshTsb, aboutTsb });
        toolStrip3.Location = new Point(0, 20);
        toolStrip3.Name = "toolStrip3";
        toolStrip3.Size = new Size(550, 25);
        toolStrip3.TabIndex = 5;
        toolStrip3.Text = @"toolStrip4";
        // 
        // removeNodesTsb
        // 
        removeNodesTsb.Image = ImageResources.RemoveNodes();
        removeNodesTsb.ImageTransparentColor = Color.Magenta;
        removeNodesTsb.Name = "removeNodesTsb";
        removeNodesTsb.Size = new Size(106, 22);
        removeNodesTsb.Text = @"Remove Nodes";
        removeNodesTsb.Click += removeNodesTsb_Click;
        // 
        // addNodesTsb
        // 
        addNodesTsb.Image = ImageResources.AddNodes();
        addNodesTsb.ImageTransparentColor = Color.Magenta;
        addNodesTsb.Name = "addNodesTsb";
        addNodesTsb.Size = new Size(93, 22);
        addNodesTsb.Text = @"Add Nodes";
        addNodesTsb.Click += addNodesTsb_Click;
        // 
        // toolStripSeparator
        // 
        toolStripSeparator.Name = "toolStripSeparator";
        toolStripSeparator.Size = new Size(6, 25);
        // 
        // autoRefreshTsb
        // 
        autoRefreshTsb.CheckOnClick = true;
        autoRefreshTsb.Image = ImageResources.AutoRefreshOff();
        autoRefreshTsb.ImageTransparentColor = Color.Magenta;
        autoRefreshTsb.Name = "autoRefreshTsb";
        autoRefreshTsb.Size = new Size(94, 22);
        autoRefreshTsb.Text = @"Autorefresh";
        autoRefreshTsb.ToolTipText = "Determines wether or not the values will be automatically refreshed.";
        autoRefreshTsb.CheckedChanged += autoRefreshTsb_CheckedChanged;
        // 
        // aboutTsb
        // 
        aboutTsb.Alignment = ToolStripItemAlignment.Right;
        aboutTsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
        aboutTsb.Image = ImageResources.About();
        aboutTsb.ImageTransparentColor = Color.Magenta;
        aboutTsb.Name = "aboutTsb";
        aboutTsb.Size = new Size(23, 22);
        aboutTsb.Text = @"About";
        aboutTsb.Click += aboutTsb_Click;
        // 
        // mainErrP
        // 
        mainErrP.ContainerControl = this;
        mainErrP.DataSource = watchNodesBindingSource;
        // 
        // mainStatusSsp
        // 
        mainStatusSsp.AccessibleName = @"mainStatusSsp";
        mainStatusSsp.BackColor = Color.Transparent;
        mainStatusSsp.Items.AddRange(new ToolStripItem[] { statusLbl });
        mainStatusSsp.Location = new Point(0, 339);
        mainStatusSsp.MinimumSize = new Size(834, 22);
        mainStatusSsp.Name = "mainStatusSsp";
        mainStatusSsp.Size = new Size(834, 22);
        mainStatusSsp.TabIndex = 2;
        mainStatusSsp.Text = @"mainStatusSsp";
        mainStatusSsp.Paint += mainStatusSsp_Paint;
        // 
        // statusLbl
        // 
        statusLbl.BackColor = Color.Transparent;
        statusLbl.Name = "statusLbl";
        statusLbl.Size = new Size(39, 17);
        statusLbl.Text = @"Ready";
        statusLbl.TextAlign = ContentAlignment.TopLeft;
        // 
        // MainForm
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(834, 361);
        Controls.Add(mainSpc);
        Controls.Add(mainStatusSsp);
        Icon = (Icon)resources.GetObject("$this.Icon");
        Name = "WatchFrm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = @"WatchFrm";
        toolStrip4.ResumeLayout(false);
        toolStrip4.PerformLayout();
        mainSpc.Panel1.ResumeLayout(false);
        mainSpc.Panel2.ResumeLayout(false);
        ((ISupportInitialize)mainSpc).EndInit();
        mainSpc.ResumeLayout(false);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        tableLayoutPanel2.ResumeLayout(false);
        tableLayoutPanel2.PerformLayout();
        ((ISupportInitialize)watchNodesDgv).EndInit();
        ((ISupportInitialize)watchNodesBindingSource).EndInit();
        toolStrip3.ResumeLayout(false);
        toolStrip3.PerformLayout();
        ((ISupportInitialize)mainErrP).EndInit();
        mainStatusSsp.ResumeLayout(false);
        mainStatusSsp.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #region Generated Fields

    private IContainer components;
    private PropertyGrid mainPag;
    private DataGridView watchNodesDgv;
    private BindingSource watchNodesBindingSource;
    private ToolStripButton openDocumentTsb;
    private ToolStripButton saveDocumentTsb;
    private ToolStripButton removeNodesTsb;
    private ToolStripButton addNodesTsb;
    private ToolStripStatusLabel statusLbl;
    private DataGridViewImageColumn imageColumn;
    private DataGridViewTextBoxColumn addressColumn;
    private DataGridViewComboBoxColumn typeColumn;
    private DataGridViewTextBoxColumn valueColumn;
    private DataGridViewTextBoxColumn binaryColumn;
    private DataGridViewTextBoxColumn hexColumn;
    private ToolStripButton autoRefreshTsb;
    private ToolStripSeparator toolStripSeparator;
    private ToolStripButton aboutTsb;
    #endregion
}
