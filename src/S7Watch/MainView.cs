/*
 * A window that edits a watch project in a property grid and lists its monitored nodes in a grid
 * with value, binary and hex columns. UpdateView is where a project is installed: it stops any
 * previous monitor, builds a new WatchMonitor for the project, gives it this form as its
 * SynchronizeInvoke and binds its Nodes to the grid. Toolbar buttons read, write or toggle
 * automatic updating through whichever monitor is current. PLC status and connection callbacks
 * reach the status label through the private Invoke helper.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IPS7Lnk.Advanced;
using S7Watch.ComponentModel;

namespace S7Watch
{
    public class MainView : Form
    {
        private WatchMonitor monitor;
        private WatchProject project;

        private IContainer components;
        private PropertyGrid projectPropertyGrid;
        private DataGridView monitorNodesDataGridView;
        private BindingSource monitorNodesBindingSource;
        private ToolStripButton openToolStripButton;
        private ToolStripButton saveToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton writeToPlcToolStripButton;
        private ToolStripButton autoUpdateToolStripButton;
        private ToolStripStatusLabel statusToolStripStatusLabel;
        private ToolStripButton readFromPlcToolStripButton;
        private ToolStripButton showAboutToolStripButton;
        private DataGridViewImageColumn statusDataGridViewImageColumn;
        private DataGridViewTextBoxColumn addressDataGridViewTextBoxColumn;
        private DataGridViewComboBoxColumn typeDataGridViewComboBoxColumn;
        private DataGridViewTextBoxColumn valueDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dualValueDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn hexValueDataGridViewTextBoxColumn;

        public MainView()
        {
            InitializeComponent();
            Text = Application.ProductName;
            typeDataGridViewComboBoxColumn.DataSource = new EnumBindingList<WatchEntryType>();
            typeDataGridViewComboBoxColumn.DisplayMember = "Name";
            typeDataGridViewComboBoxColumn.ValueMember = "Value";
            statusDataGridViewImageColumn.CellTemplate = new Controls.DataGridViewNullImageCell();
            PlcNotifications.ConnectionOpened += HandlePlcNotificationsConnectionOpened;
            PlcNotifications.EvaluateStatus = EvaluateStatus;
            // Must follow InitializeComponent, since it needs the grid and the auto-update button;
            // until it runs the monitor field is null, and OnClosing and the toolbar handlers call
            // it.
            UpdateView(new WatchProject());
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // A close cancelled by a handler keeps monitoring running.
            if (!e.Cancel)
                monitor.Stop();
        }

        /// <summary>
        /// The prefix depends on the provider kind: a connection gives "Connection: text", a value
        /// gives "Value 'address': text". The IPlcValue test runs second, so it wins if a provider
        /// is both.
        /// </summary>
        private bool EvaluateStatus(IPlcStatusProvider provider)
        {
            string status = "Ready";
            if (provider.Status.Code != PlcStatusCode.NoError)
            {
                string type = "General";
                if (provider is PlcDeviceConnection)
                    type = "Connection";
                if (provider is IPlcValue)
                    type = string.Format("Value '{0}'", ((IPlcValue)provider).Type.Address);
                status = string.Format("{0}: {1}", type, provider.Status.Text);
            }
            Invoke(() => statusToolStripStatusLabel.Text = status);
            return true;
        }

        /// <summary>
        /// Bytes are walked from last to first, so the last byte becomes the leftmost eight bits:
        /// bytes {0x01, 0x02} give "0000001000000001". The result is then left-padded to the size
        /// PlcRawTypes.GetSize reports for the raw type, and split by StringHelper.Partition.
        /// </summary>
        private string FormatToDual(WatchNode node)
        {
            var sb = new StringBuilder();
            var bytes = node.GetValueBytes();
            for (int i = bytes.Length - 1; i >= 0; i--)
                sb.Append(Convert.ToString(bytes[i], 2).PadLeft(8, '0'));
            string dual = sb.ToString();
            dual = dual.PadLeft(PlcRawTypes.GetSize(node.Entry.RawType, false), '0');
            return StringHelper.Partition(dual);
        }

        /// <summary>
        /// Same byte order as FormatToDual with two digits per byte: bytes {0x01, 0xAB} give
        /// "ab01". Upper-casing runs after Partition, so every letter is affected, and "0x" goes in
        /// front.
        /// </summary>
        private string FormatToHex(WatchNode node)
        {
            var sb = new StringBuilder();
            var bytes = node.GetValueBytes();
            for (int i = bytes.Length - 1; i >= 0; i--)
                sb.Append(Convert.ToString(bytes[i], 16).PadLeft(2, '0'));
            string hex = sb.ToString();
            hex = hex.PadLeft(PlcRawTypes.GetSize(node.Entry.RawType, false), '0');
            return "0x" + StringHelper.Partition(hex).ToUpper();
        }

        private void HandleAutoUpdateToolStripButtonCheckedChanged(object sender, EventArgs e)
        {
            // UpdateView copies this checked state onto each new monitor, so the setting survives
            // opening another project.
            monitor.IsEnabled = autoUpdateToolStripButton.Checked;
        }

        private void HandleDataGridViewCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var row = monitorNodesDataGridView.Rows[e.RowIndex];
            var node = row.DataBoundItem as WatchNode;
            // Rows with no WatchNode behind them, such as the grid's new-row placeholder, are
            // skipped.
            if (node != null)
                node.BeginEdit();
        }

        private void HandleDataGridViewCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            var row = monitorNodesDataGridView.Rows[e.RowIndex];
            var node = row.DataBoundItem as WatchNode;
            if (node != null)
                node.EndEdit();
        }

        /// <summary>
        /// The Bin and Hex columns are bound to Value like the Value column, but their text is
        /// replaced here from the node's bytes. Setting FormattingApplied stops the grid from
        /// formatting the value again. The status cell keeps its bound image and only gets a
        /// tooltip.
        /// </summary>
        private void HandleDataGridViewCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var row = monitorNodesDataGridView.Rows[e.RowIndex];
            var node = row.DataBoundItem as WatchNode;
            if (node != null)
            {
                var columnIndex = e.ColumnIndex;
                if (columnIndex == statusDataGridViewImageColumn.Index)
                {
                    row.Cells[columnIndex].ToolTipText = node.StatusText;
                }
                else if (columnIndex == valueDataGridViewTextBoxColumn.Index)
                {
                    e.Value = node.Value.ToString();
                    e.FormattingApplied = true;
                }
                else if (columnIndex == dualValueDataGridViewTextBoxColumn.Index)
                {
                    e.Value = FormatToDual(node);
                    e.FormattingApplied = true;
                }
                else if (columnIndex == hexValueDataGridViewTextBoxColumn.Index)
                {
                    e.Value = FormatToHex(node);
                    e.FormattingApplied = true;
                }
            }
        }

        private void HandleOpenToolStripButtonClick(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.AddExtension = true;
            dialog.AutoUpgradeEnabled = true;
            dialog.CheckFileExists = true;
            dialog.DefaultExt = ".wproj";
            dialog.Filter = "Watch Project File (*.wproj)|*.wproj";
            dialog.Title = "Open Project";
            // A cancelled dialog leaves the current project and monitor in place.
            if (dialog.ShowDialog() == DialogResult.OK)
                UpdateView(WatchProject.Load(dialog.FileName));
        }

        private void HandlePlcNotificationsConnectionOpened(object sender, PlcNotifications.PlcDeviceConnectionEventArgs e)
        {
            // UpdateStatus goes through Invoke, so the label is written on the form's thread once
            // its handle exists.
            UpdateStatus(string.Format("Monitoring - {0}.", e.Connection.Device.EndPoint));
        }

        private void HandleReadFromPlcToolStripButtonClick(object sender, EventArgs e)
        {
            Invoke(monitor.ReadValues);
        }

        private void HandleSaveToolStripButtonClick(object sender, EventArgs e)
        {
            var dialog = new SaveFileDialog();
            dialog.AddExtension = true;
            dialog.AutoUpgradeEnabled = true;
            dialog.DefaultExt = ".wproj";
            dialog.FileName = "New Project";
            dialog.Filter = "Watch Project File (*.wproj)|*.wproj";
            dialog.OverwritePrompt = true;
            dialog.Title = "Save Project";
            if (dialog.ShowDialog() == DialogResult.OK)
                project.Save(dialog.FileName);
        }

        private void HandleShowAboutToolStripButtonClick(object sender, EventArgs e)
        {
            var info = Resources.Info;
            var form = new Form()
            {
                BackgroundImage = info,
                ClientSize = info.Size,
                ControlBox = false,
                FormBorderStyle = FormBorderStyle.FixedSingle,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent
            };
            // The form has no control box, so a click anywhere on it is the way to close it.
            form.Click += (sender2, e2) => form.Close();
            form.ShowDialog();
            // Closing a form shown with ShowDialog only hides it, so the form and its image are
            // disposed here.
            form.Dispose();
            info.Dispose();
        }

        private void HandleWriteToPlcToolStripButtonClick(object sender, EventArgs e)
        {
            Invoke(monitor.WriteValues);
        }

        /// <summary>
        /// Before the window handle exists, Control.Invoke cannot marshal, so the action runs
        /// directly on the calling thread. After that, the call is marshaled to the form's thread
        /// and the caller waits for it. The cast to Delegate selects Control.Invoke instead of this
        /// overload.
        /// </summary>
        private void Invoke(Action method)
        {
            if (IsHandleCreated)
                Invoke((Delegate)method);
            else
                method.Invoke();
        }

        private void UpdateStatus(string status)
        {
            Invoke(() => statusToolStripStatusLabel.Text = status);
        }

        private void UpdateView(WatchProject project)
        {
            this.project = project;
            projectPropertyGrid.SelectedObject = project;
            projectPropertyGrid.ExpandAllGridItems();
            // The old monitor is stopped before the field is overwritten; otherwise nothing would
            // remain to stop it.
            if (monitor != null)
                monitor.Stop();
            monitor = new WatchMonitor(project);
            monitor.SynchronizeInvoke = this;
            monitor.IsEnabled = autoUpdateToolStripButton.Checked;
            // Binding comes last, after the new monitor is configured, and the grid then shows its
            // nodes.
            monitorNodesBindingSource.DataSource = monitor.Nodes;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the binding source and the error provider created in
            // InitializeComponent.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            Label monitorLabel;
            Label projectLabel;
            ToolStrip projectToolStrip;
            StatusStrip statusStrip;
            SplitContainer splitContainer;
            TableLayoutPanel projectTableLayoutPanel;
            TableLayoutPanel monitorTableLayoutPanel;
            DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle statusCellStyle = new DataGridViewCellStyle();
            ToolStrip monitorToolStrip;
            ErrorProvider errorProvider;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainView));
            this.openToolStripButton = new ToolStripButton();
            this.saveToolStripButton = new ToolStripButton();
            this.statusToolStripStatusLabel = new ToolStripStatusLabel();
            this.projectPropertyGrid = new PropertyGrid();
            this.monitorNodesDataGridView = new DataGridView();
            this.statusDataGridViewImageColumn = new DataGridViewImageColumn();
            this.addressDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.typeDataGridViewComboBoxColumn = new DataGridViewComboBoxColumn();
            this.valueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dualValueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.hexValueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.monitorNodesBindingSource = new BindingSource(this.components);
            this.readFromPlcToolStripButton = new ToolStripButton();
            this.writeToPlcToolStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.autoUpdateToolStripButton = new ToolStripButton();
            this.showAboutToolStripButton = new ToolStripButton();
            monitorLabel = new Label();
            projectLabel = new Label();
            projectToolStrip = new ToolStrip();
            statusStrip = new StatusStrip();
            splitContainer = new SplitContainer();
            projectTableLayoutPanel = new TableLayoutPanel();
            monitorTableLayoutPanel = new TableLayoutPanel();
            monitorToolStrip = new ToolStrip();
            errorProvider = new ErrorProvider(this.components);
            projectToolStrip.SuspendLayout();
            statusStrip.SuspendLayout();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            projectTableLayoutPanel.SuspendLayout();
            monitorTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)this.monitorNodesDataGridView).BeginInit();
            ((ISupportInitialize)this.monitorNodesBindingSource).BeginInit();
            monitorToolStrip.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            this.SuspendLayout();
            //
            // monitorLabel
            //
            monitorLabel.AutoSize = true;
            monitorLabel.BackColor = SystemColors.ActiveCaption;
            monitorLabel.Dock = DockStyle.Fill;
            monitorLabel.ForeColor = SystemColors.ActiveCaptionText;
            monitorLabel.Location = new Point(0, 0);
            monitorLabel.Margin = new Padding(0);
            monitorLabel.MaximumSize = new Size(0, 20);
            monitorLabel.MinimumSize = new Size(0, 20);
            monitorLabel.Name = "monitorLabel";
            monitorLabel.Padding = new Padding(3, 0, 0, 0);
            monitorLabel.Size = new Size(550, 20);
            monitorLabel.TabIndex = 4;
            monitorLabel.Text = "Monitor";
            monitorLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // projectLabel
            //
            projectLabel.AutoSize = true;
            projectLabel.BackColor = SystemColors.ActiveCaption;
            projectLabel.Dock = DockStyle.Fill;
            projectLabel.ForeColor = SystemColors.ActiveCaptionText;
            projectLabel.Location = new Point(0, 0);
            projectLabel.Margin = new Padding(0);
            projectLabel.MaximumSize = new Size(0, 20);
            projectLabel.MinimumSize = new Size(0, 20);
            projectLabel.Name = "projectLabel";
            projectLabel.Padding = new Padding(3, 0, 0, 0);
            projectLabel.Size = new Size(274, 20);
            projectLabel.TabIndex = 5;
            projectLabel.Text = "Project";
            projectLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // projectToolStrip
            //
            projectToolStrip.Dock = DockStyle.Fill;
            projectToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            projectToolStrip.Items.AddRange(new ToolStripItem[] {
                this.openToolStripButton,
                this.saveToolStripButton});
            projectToolStrip.Location = new Point(0, 20);
            projectToolStrip.Name = "projectToolStrip";
            projectToolStrip.Size = new Size(274, 25);
            projectToolStrip.TabIndex = 0;
            projectToolStrip.Text = "toolStrip";
            //
            // openToolStripButton
            //
            this.openToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = Resources.Open;
            this.openToolStripButton.ImageTransparentColor = Color.Magenta;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new Size(23, 22);
            this.openToolStripButton.Text = "Open";
            this.openToolStripButton.Click += new EventHandler(this.HandleOpenToolStripButtonClick);
            //
            // saveToolStripButton
            //
            this.saveToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = Resources.Save;
            this.saveToolStripButton.ImageTransparentColor = Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new Size(23, 22);
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.Click += new EventHandler(this.HandleSaveToolStripButtonClick);
            //
            // statusStrip
            //
            statusStrip.Items.AddRange(new ToolStripItem[] {
                this.statusToolStripStatusLabel});
            statusStrip.Location = new Point(0, 339);
            statusStrip.Name = "statusStrip";
            statusStrip.Size = new Size(834, 22);
            statusStrip.TabIndex = 2;
            statusStrip.Text = "statusStrip";
            //
            // statusToolStripStatusLabel
            //
            this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
            this.statusToolStripStatusLabel.Size = new Size(39, 17);
            this.statusToolStripStatusLabel.Text = "Ready";
            //
            // splitContainer
            //
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Location = new Point(0, 0);
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(projectTableLayoutPanel);
            splitContainer.Panel1.Padding = new Padding(3, 3, 0, 3);
            splitContainer.Panel2.Controls.Add(monitorTableLayoutPanel);
            splitContainer.Panel2.Padding = new Padding(0, 3, 3, 3);
            splitContainer.Size = new Size(834, 339);
            splitContainer.SplitterDistance = 277;
            splitContainer.TabIndex = 3;
            //
            // projectTableLayoutPanel
            //
            projectTableLayoutPanel.ColumnCount = 1;
            projectTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            projectTableLayoutPanel.Controls.Add(projectLabel, 0, 0);
            projectTableLayoutPanel.Controls.Add(this.projectPropertyGrid, 0, 2);
            projectTableLayoutPanel.Controls.Add(projectToolStrip, 0, 1);
            projectTableLayoutPanel.Dock = DockStyle.Fill;
            projectTableLayoutPanel.Location = new Point(3, 3);
            projectTableLayoutPanel.Name = "projectTableLayoutPanel";
            projectTableLayoutPanel.RowCount = 3;
            projectTableLayoutPanel.RowStyles.Add(new RowStyle());
            projectTableLayoutPanel.RowStyles.Add(new RowStyle());
            projectTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            projectTableLayoutPanel.Size = new Size(274, 333);
            projectTableLayoutPanel.TabIndex = 0;
            //
            // projectPropertyGrid
            //
            this.projectPropertyGrid.Dock = DockStyle.Fill;
            this.projectPropertyGrid.Location = new Point(0, 45);
            this.projectPropertyGrid.Margin = new Padding(0);
            this.projectPropertyGrid.Name = "projectPropertyGrid";
            this.projectPropertyGrid.Size = new Size(274, 288);
            this.projectPropertyGrid.TabIndex = 6;
            //
            // monitorTableLayoutPanel
            //
            monitorTableLayoutPanel.ColumnCount = 1;
            monitorTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            monitorTableLayoutPanel.Controls.Add(this.monitorNodesDataGridView, 0, 2);
            monitorTableLayoutPanel.Controls.Add(monitorLabel, 0, 0);
            monitorTableLayoutPanel.Controls.Add(monitorToolStrip, 0, 1);
            monitorTableLayoutPanel.Dock = DockStyle.Fill;
            monitorTableLayoutPanel.Location = new Point(0, 3);
            monitorTableLayoutPanel.Name = "monitorTableLayoutPanel";
            monitorTableLayoutPanel.RowCount = 3;
            monitorTableLayoutPanel.RowStyles.Add(new RowStyle());
            monitorTableLayoutPanel.RowStyles.Add(new RowStyle());
            monitorTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            monitorTableLayoutPanel.Size = new Size(550, 333);
            monitorTableLayoutPanel.TabIndex = 0;
            //
            // monitorNodesDataGridView
            //
            this.monitorNodesDataGridView.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = SystemColors.GradientInactiveCaption;
            this.monitorNodesDataGridView.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.monitorNodesDataGridView.AutoGenerateColumns = false;
            this.monitorNodesDataGridView.BackgroundColor = SystemColors.Control;
            this.monitorNodesDataGridView.BorderStyle = BorderStyle.Fixed3D;
            this.monitorNodesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.monitorNodesDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.statusDataGridViewImageColumn,
                this.addressDataGridViewTextBoxColumn,
                this.typeDataGridViewComboBoxColumn,
                this.valueDataGridViewTextBoxColumn,
                this.dualValueDataGridViewTextBoxColumn,
                this.hexValueDataGridViewTextBoxColumn});
            this.monitorNodesDataGridView.DataSource = this.monitorNodesBindingSource;
            this.monitorNodesDataGridView.Dock = DockStyle.Fill;
            this.monitorNodesDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.monitorNodesDataGridView.Location = new Point(0, 45);
            this.monitorNodesDataGridView.Margin = new Padding(0);
            this.monitorNodesDataGridView.Name = "monitorNodesDataGridView";
            this.monitorNodesDataGridView.Size = new Size(550, 288);
            this.monitorNodesDataGridView.TabIndex = 6;
            this.monitorNodesDataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.HandleDataGridViewCellBeginEdit);
            this.monitorNodesDataGridView.CellEndEdit += new DataGridViewCellEventHandler(this.HandleDataGridViewCellEndEdit);
            this.monitorNodesDataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.HandleDataGridViewCellFormatting);
            //
            // statusDataGridViewImageColumn
            //
            this.statusDataGridViewImageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.statusDataGridViewImageColumn.DataPropertyName = "StatusImage";
            statusCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.statusDataGridViewImageColumn.DefaultCellStyle = statusCellStyle;
            this.statusDataGridViewImageColumn.HeaderText = "";
            this.statusDataGridViewImageColumn.Image = Resources.Undefined;
            this.statusDataGridViewImageColumn.Name = "statusDataGridViewImageColumn";
            this.statusDataGridViewImageColumn.ReadOnly = true;
            this.statusDataGridViewImageColumn.Resizable = DataGridViewTriState.False;
            this.statusDataGridViewImageColumn.Width = 21;
            //
            // addressDataGridViewTextBoxColumn
            //
            this.addressDataGridViewTextBoxColumn.DataPropertyName = "Address";
            this.addressDataGridViewTextBoxColumn.HeaderText = "Address";
            this.addressDataGridViewTextBoxColumn.Name = "addressDataGridViewTextBoxColumn";
            //
            // typeDataGridViewComboBoxColumn
            //
            this.typeDataGridViewComboBoxColumn.DataPropertyName = "Type";
            this.typeDataGridViewComboBoxColumn.HeaderText = "Type";
            this.typeDataGridViewComboBoxColumn.Name = "typeDataGridViewComboBoxColumn";
            this.typeDataGridViewComboBoxColumn.Resizable = DataGridViewTriState.True;
            this.typeDataGridViewComboBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.typeDataGridViewComboBoxColumn.Width = 120;
            //
            // valueDataGridViewTextBoxColumn
            //
            this.valueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            this.valueDataGridViewTextBoxColumn.HeaderText = "Value";
            this.valueDataGridViewTextBoxColumn.Name = "valueDataGridViewTextBoxColumn";
            //
            // dualValueDataGridViewTextBoxColumn
            //
            this.dualValueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            this.dualValueDataGridViewTextBoxColumn.HeaderText = "Bin";
            this.dualValueDataGridViewTextBoxColumn.Name = "dualValueDataGridViewTextBoxColumn";
            this.dualValueDataGridViewTextBoxColumn.ReadOnly = true;
            //
            // hexValueDataGridViewTextBoxColumn
            //
            this.hexValueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            this.hexValueDataGridViewTextBoxColumn.HeaderText = "Hex";
            this.hexValueDataGridViewTextBoxColumn.Name = "hexValueDataGridViewTextBoxColumn";
            this.hexValueDataGridViewTextBoxColumn.ReadOnly = true;
            //
            // monitorNodesBindingSource
            //
            this.monitorNodesBindingSource.DataSource = typeof(WatchNode);
            //
            // monitorToolStrip
            //
            monitorToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            monitorToolStrip.Items.AddRange(new ToolStripItem[] {
                this.readFromPlcToolStripButton,
                this.writeToPlcToolStripButton,
                this.toolStripSeparator1,
                this.autoUpdateToolStripButton,
                this.showAboutToolStripButton});
            monitorToolStrip.Location = new Point(0, 20);
            monitorToolStrip.Name = "monitorToolStrip";
            monitorToolStrip.Size = new Size(550, 25);
            monitorToolStrip.TabIndex = 5;
            monitorToolStrip.Text = "toolStrip";
            //
            // readFromPlcToolStripButton
            //
            this.readFromPlcToolStripButton.Image = Resources.ReadFromPlc;
            this.readFromPlcToolStripButton.ImageTransparentColor = Color.Magenta;
            this.readFromPlcToolStripButton.Name = "readFromPlcToolStripButton";
            this.readFromPlcToolStripButton.Size = new Size(106, 22);
            this.readFromPlcToolStripButton.Text = "Read from PLC";
            this.readFromPlcToolStripButton.Click += new EventHandler(this.HandleReadFromPlcToolStripButtonClick);
            //
            // writeToPlcToolStripButton
            //
            this.writeToPlcToolStripButton.Image = Resources.WriteToPlc;
            this.writeToPlcToolStripButton.ImageTransparentColor = Color.Magenta;
            this.writeToPlcToolStripButton.Name = "writeToPlcToolStripButton";
            this.writeToPlcToolStripButton.Size = new Size(93, 22);
            this.writeToPlcToolStripButton.Text = "Write to PLC";
            this.writeToPlcToolStripButton.Click += new EventHandler(this.HandleWriteToPlcToolStripButtonClick);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            //
            // autoUpdateToolStripButton
            //
            this.autoUpdateToolStripButton.CheckOnClick = true;
            this.autoUpdateToolStripButton.Image = Resources.AutoUpdate;
            this.autoUpdateToolStripButton.ImageTransparentColor = Color.Magenta;
            this.autoUpdateToolStripButton.Name = "autoUpdateToolStripButton";
            this.autoUpdateToolStripButton.Size = new Size(94, 22);
            this.autoUpdateToolStripButton.Text = "Auto Update";
            this.autoUpdateToolStripButton.ToolTipText = "Auto Update (every 1s)";
            this.autoUpdateToolStripButton.CheckedChanged += new EventHandler(this.HandleAutoUpdateToolStripButtonCheckedChanged);
            //
            // showAboutToolStripButton
            //
            this.showAboutToolStripButton.Alignment = ToolStripItemAlignment.Right;
            this.showAboutToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.showAboutToolStripButton.Image = Resources.About;
            this.showAboutToolStripButton.ImageTransparentColor = Color.Magenta;
            this.showAboutToolStripButton.Name = "showAboutToolStripButton";
            this.showAboutToolStripButton.Size = new Size(23, 22);
            this.showAboutToolStripButton.Text = "About";
            this.showAboutToolStripButton.Click += new EventHandler(this.HandleShowAboutToolStripButtonClick);
            //
            // errorProvider
            //
            errorProvider.ContainerControl = this;
            errorProvider.DataSource = this.monitorNodesBindingSource;
            //
            // MainView
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(834, 361);
            this.Controls.Add(splitContainer);
            this.Controls.Add(statusStrip);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "MainView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MainView";
            projectToolStrip.ResumeLayout(false);
            projectToolStrip.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            projectTableLayoutPanel.ResumeLayout(false);
            projectTableLayoutPanel.PerformLayout();
            monitorTableLayoutPanel.ResumeLayout(false);
            monitorTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)this.monitorNodesDataGridView).EndInit();
            ((ISupportInitialize)this.monitorNodesBindingSource).EndInit();
            monitorToolStrip.ResumeLayout(false);
            monitorToolStrip.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
