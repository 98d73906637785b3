/*
 * Hosts the watch editor: a property grid edits the loaded WatchConfig while a DataGridView, bound
 * through _sourceWatch to the node list of a WatchPoller built from that config, edits and shows
 * the watched entries. LoadConfig runs at startup and after every Open; it disposes the old poller
 * and rebinds both grids, so the fields _config and _poller always belong together. Read and Write
 * first commit the grid edit and then run the poller's bulk call through InvokeIfRequired. Status
 * text and the status strip colour come from the PLC notification callbacks and are applied on the
 * UI thread or on the next strip repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IPS7Lnk.Advanced;
using S7Watch;

public sealed class MainForm : Form
{
    /// <summary>
    /// Cell of the last data error shown in a message box; CellGridDataError compares against it
    /// and CellGridCellEndEdit clears it.
    /// </summary>
    private int? _lastErrorColumnIndex;
    private int? _lastErrorRowIndex;
    /// <summary>
    /// Replaced on every LoadConfig; the previous instance is disposed first, and OnClosing stops
    /// the current one.
    /// </summary>
    private WatchPoller _poller;
    private WatchConfig _config;
    /// <summary>
    /// Written by EvaluateStatus and LoadConfig, but only copied to the strip in StatusStripPaint,
    /// so the colour changes on the strip's next repaint.
    /// </summary>
    private Color _statusBack;
    private IContainer components;
    private PropertyGrid _propGrid;
    private DataGridView _cellGrid;
    private BindingSource _sourceWatch;
    private ToolStripButton _openButton;
    private ToolStripButton _saveButton;
    private ToolStripSeparator _separator;
    private ToolStripButton _writeButton;
    private ToolStripButton _watchButton;
    private ToolStripStatusLabel _statusLabel;
    private ToolStripButton _readButton;
    private ToolStripButton _aboutButton;
    private DataGridViewImageColumn _colStatus;
    private DataGridViewTextBoxColumn _colAddress;
    private DataGridViewComboBoxColumn _colWatchType;
    private DataGridViewTextBoxColumn _colWatchValue;
    private DataGridViewTextBoxColumn _colValueBinary;
    private DataGridViewTextBoxColumn _colValueHex;

    public MainForm()
    {
        // Must run first, because every control and column field used below is created there.
        InitializeComponent();

        _cellGrid.LostFocus += new EventHandler(LeaveCellControl);
        Text = Application.ProductName;
        _statusBack = Color.Transparent;

        _colWatchType.DataSource = new EnumBindingList<WatchEntryType>();
        _colWatchType.DisplayMember = RuntimeInit.jo(398038670);
        _colWatchType.ValueMember = RuntimeInit.jo(398038683);

        _colStatus.CellTemplate = new ImageCellWithoutNewRow();

        // These are static hooks on PlcNotifications; the delegate assignment replaces any earlier
        // EvaluateStatus handler rather than adding one.
        PlcNotifications.ConnectionOpened +=
            new EventHandler<PlcNotifications.PlcDeviceConnectionEventArgs>(PlcConnectionOpened);

        PlcNotifications.EvaluateStatus =
            new PlcNotifications.EvaluateStatusDelegate(EvaluateStatus);

        // Runs last because it needs _propGrid, _watchButton and _sourceWatch; it also guarantees
        // the grid starts with one row.
        LoadConfig(new WatchConfig());
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
        // The poller is stopped only when no handler cancelled the close.
        if (!e.Cancel)
        {
            _poller.Stop();
        }
    }

    /// <summary>
    /// Always returns true. With no error the strip turns light green; otherwise it turns red with
    /// alpha 110, and the message names a default owner, a connection, or a value with its address.
    /// The value check runs last, so a provider that is also an IPlcValue is reported by address.
    /// </summary>
    private bool EvaluateStatus(IPlcStatusProvider provider)
    {
        string tip = RuntimeInit.jo(398038759);
        this._statusBack = Color.LightGreen;
        if (provider.Status.Code != PlcStatusCode.NoError)
        {
            this._statusBack = Color.FromArgb(0x6e, 0xff, 100, 100);
            string owner = RuntimeInit.jo(398038771);
            if (provider is PlcDeviceConnection)
            {
                owner = RuntimeInit.jo(398038781);
            }
            IPlcValue value = provider as IPlcValue;
            if (value != null)
            {
                owner = string.Format(RuntimeInit.jo(398038732), value.Type.Address);
            }
            tip = string.Format(RuntimeInit.jo(398038562), owner, provider.Status.Text);
        }
        // Only the label goes through the form; _statusBack is a plain field write.
        this.InvokeIfRequired(new Action(() => this._statusLabel.Text = tip));
        return true;
    }

    private string FormatBinary(WatchNode node)
    {
        StringBuilder builder = new StringBuilder();
        byte[] bytes = node.GetValueBytes();
        // Walks the bytes from last to first, so for {0x01, 0x80} the text is "10000000" followed
        // by "00000001".
        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            builder.Append(Convert.ToString(bytes[i], 2).PadLeft(8, '0'));
        }
        return TextChunker.Chunk(builder.ToString().PadLeft(bytes.Length * 8, '0'));
    }

    private string FormatHex(WatchNode node)
    {
        StringBuilder builder = new StringBuilder();
        byte[] bytes = node.GetValueBytes();
        // Uses the same reversed byte order as FormatBinary, so both columns line up digit for
        // digit.
        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            builder.Append(bytes[i].ToString(RuntimeInit.jo(398038579)));
        }
        string str = builder.ToString();
        return RuntimeInit.jo(398038586) + TextChunker.Chunk(str).TrimStart().ToUpper();
    }

    /// <summary>
    /// Builds the entry that follows previous: it copies the type and offsets the address. An
    /// address with RawType 0 moves by 1 in the third Offset argument. Otherwise the second
    /// argument moves by 1 for Byte and Char, 2 for Word, Int and Date, 16 for String, 8 for
    /// DateTime and 4 for any other type. A null previous or address gives a blank node.
    /// </summary>
    private WatchNode CreateNextNode(WatchNode previous)
    {
        WatchNode node = new WatchNode();
        if ((previous == null) || (previous.Address == null))
        {
            return node;
        }
        node.Type = previous.Type;
        if (previous.Address.RawType == 0)
        {
            node.Address = previous.Address.Offset(0, 0, 1);
            return node;
        }
        if ((previous.Type == WatchEntryType.Byte) ||
            (previous.Type == WatchEntryType.Char))
        {
            node.Address = previous.Address.Offset(0, 1);
            return node;
        }
        if (((previous.Type == WatchEntryType.Word) ||
             (previous.Type == WatchEntryType.Int)) ||
             (previous.Type == WatchEntryType.Date))
        {
            node.Address = previous.Address.Offset(0, 2);
            return node;
        }
        if (previous.Type == WatchEntryType.String)
        {
            node.Address = previous.Address.Offset(0, 16);
            return node;
        }
        if (previous.Type == WatchEntryType.DateTime)
        {
            node.Address = previous.Address.Offset(0, 8);
            return node;
        }
        node.Address = previous.Address.Offset(0, 4);
        return node;
    }

    private void WatchButtonCheckedChanged(object sender, EventArgs e)
    {
        // The poller's enabled state mirrors the toggle; LoadConfig copies the same state into
        // each new poller.
        _poller.IsEnabled = _watchButton.Checked;
        _watchButton.Image = ((_poller.IsEnabled) ? Images.fj() : Images.fi());
    }

    private void CellGridEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
        // Only the last row's editor gets the Enter handler, since the grid itself never adds rows
        // (AllowUserToAddRows is false). The editing control is reused, so it never gets the
        // handler twice.
        e.Control.PreviewKeyDown -=
            new PreviewKeyDownEventHandler(this.EditingControlPreviewKeyDown);
        if (_cellGrid.CurrentRow.Index == (_cellGrid.Rows.Count - 1))
        {
            e.Control.PreviewKeyDown += 
                new PreviewKeyDownEventHandler(this.EditingControlPreviewKeyDown);
        }
    }

    private void CellGridCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
        WatchNode node = _cellGrid.Rows[e.RowIndex].DataBoundItem as WatchNode;
        if (node != null)
        {
            // Paired with node.EndEdit in CellGridCellEndEdit, so each grid edit is bracketed on
            // the bound node.
            node.BeginEdit();
        }
    }

    private void CellGridCellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        DataGridViewRow row = _cellGrid.Rows[e.RowIndex];
        WatchNode node = null;
        try
        {
            WatchNode boundItem = row.DataBoundItem as WatchNode;
            if (boundItem != null)
            {
                node = boundItem;
            }
            if (node != null)
            {
                node.EndEdit();
            }
            Control control = sender as Control;
            if (control != null)
            {
                control.PreviewKeyDown -= 
                    new PreviewKeyDownEventHandler(this.EditingControlPreviewKeyDown);
            }
            // Clearing these lets the next data error show a message again.
            this._lastErrorColumnIndex = null;
            this._lastErrorRowIndex = null;
        }
        catch (IndexOutOfRangeException)
        {
        }
    }

    private void CellGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        DataGridViewRow row = _cellGrid.Rows[e.RowIndex];
        WatchNode node = row.DataBoundItem as WatchNode;
        if (node != null)
        {
            int index = e.ColumnIndex;
            // The binary and hex columns share the value column's data property; their text is
            // rebuilt here from the node's bytes, and FormattingApplied keeps the grid from
            // converting the bound value itself.
            if (index == _colStatus.Index)
            {
                row.Cells[index].ToolTipText = node.StatusText;
            }
            else if (index == _colWatchValue.Index)
            {
                object value = node.Value;
                if (value is DateTime)
                {
                    DateTime time = (DateTime)value;
                    e.Value = time.ToString(RuntimeInit.jo(398038529));
                }
                else if (value is TimeSpan)
                {
                    TimeSpan span = (TimeSpan)value;
                    e.Value = span.ToString(RuntimeInit.jo(398038627));
                }
                else
                {
                    e.Value = node.Value.ToString();
                }
                e.FormattingApplied = true;
            }
            else if (index == _colValueBinary.Index)
            {
                e.Value = this.FormatBinary(node);
                e.FormattingApplied = true;
            }
            else if (index == _colValueHex.Index)
            {
                e.Value = this.FormatHex(node);
                e.FormattingApplied = true;
            }
        }
    }

    private void EditingControlPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Enter))
        {
            // Commits first so the last row's node holds the typed address and type before the
            // next entry is derived from it.
            _cellGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (_cellGrid.CurrentRow.Index == _cellGrid.Rows.Count - 1)
            {
                DataGridViewRow row = _cellGrid.Rows[_cellGrid.Rows.Count - 1];
                // Appending to the poller's list adds the grid row through the binding source.
                _poller.Nodes.Add(this.CreateNextNode(row.DataBoundItem as WatchNode));
            }
        }
    }

    private void CellGridDefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
    {
        if (sender is DataGridView)
        {
            WatchNode node = new WatchNode();
            try
            {
                if (e.Row.Index > 0)
                {
                    node = _cellGrid.Rows[e.Row.Index - 1].DataBoundItem as WatchNode;
                    if (node != null)
                    {
                        // These column names match the Name values given to _colAddress and
                        // _colWatchType, so the new row gets the next address and the previous
                        // row's type. Any exception is swallowed and leaves the row blank.
                        e.Row.Cells[RuntimeInit.jo(398038645)].Value =
                            this.CreateNextNode(node).Address;
                        e.Row.Cells[RuntimeInit.jo(398038622)].Value =
                            node.Type;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    private void CellGridDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        // A message box appears unless the row and the column are both those of the last
        // reported error, so a repeatedly failing cell does not reopen the box.
        if ((e.ColumnIndex != this._lastErrorColumnIndex) ||
            (e.RowIndex != this._lastErrorRowIndex))
        {
            this._lastErrorColumnIndex = e.ColumnIndex;
            this._lastErrorRowIndex = e.RowIndex;
            MessageBox.Show(string.Format(RuntimeInit.jo(398038913),
                                          e.RowIndex, e.Exception.Message),
                            RuntimeInit.jo(398038933), 
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
        }
    }

    private void LeaveCellControl(object sender, EventArgs e)
    {
        // Commits a pending cell edit when the grid loses focus, for example when a toolbar button
        // is clicked.
        if (_cellGrid.IsCurrentCellInEditMode)
        {
            this._cellGrid.EndEdit();
        }
    }

    private void OpenButtonClick(object sender, EventArgs e)
    {
        OpenFileDialog dialog = new OpenFileDialog
        {
            AddExtension = true,
            AutoUpgradeEnabled = true,
            CheckFileExists = true,
            DefaultExt = RuntimeInit.jo(398039021),
            Filter = RuntimeInit.jo(398039032),
            Title = RuntimeInit.jo(398038821)
        };
        if (dialog.ShowDialog() == DialogResult.OK)
        {
            this.SetStatus(RuntimeInit.jo(398038842));
            // Replaces the poller and both bindings; the status text is set before and after the
            // load.
            this.LoadConfig(WatchConfig.Load(dialog.FileName));
            this.SetStatus(RuntimeInit.jo(398038759));
        }
    }

    private void PlcConnectionOpened(object sender, PlcNotifications.PlcDeviceConnectionEventArgs e)
    {
        this.SetStatus(string.Format(RuntimeInit.jo(398038801),
                                     e.Connection.Device.EndPoint));
    }

    private void ReadButtonClick(object sender, EventArgs e)
    {
        // Ends the edit first so a value still being typed reaches its node before the read.
        _cellGrid.EndEdit();
        this.SetStatus(RuntimeInit.jo(398038889));
        this.InvokeIfRequired(new Action(_poller.ReadAllValues));
    }

    private void SaveButtonClick(object sender, EventArgs e)
    {
        _cellGrid.EndEdit();
        SaveFileDialog dialog = new SaveFileDialog
        {
            AddExtension = true,
            AutoUpgradeEnabled = true,
            DefaultExt = RuntimeInit.jo(398039021),
            FileName = RuntimeInit.jo(398038904),
            Filter = RuntimeInit.jo(398039032),
            OverwritePrompt = true,
            Title = RuntimeInit.jo(398038862)
        };
        if (dialog.ShowDialog() == DialogResult.OK)
        {
            // Only the current _config is saved; the grid edit has already been ended above.
            this._config.Save(dialog.FileName);
        }
    }

    private void AboutButtonClick(object sender, EventArgs e)
    {
        Image image = Images.fo();
        Form form = new Form
        {
            BackgroundImage = image,
            ClientSize = image.Size,
            ControlBox = false,
            FormBorderStyle = FormBorderStyle.FixedSingle,
            ShowInTaskbar = false,
            StartPosition = FormStartPosition.CenterParent
        };
        // The borderless box has no control box, so a click anywhere is its only way to close.
        form.Click += new EventHandler((clickSender, clickArgs) => form.Close());
        form.ShowDialog();
        // Closing a form shown with ShowDialog only hides it, so the form and its image are
        // disposed here.
        form.Dispose();
        image.Dispose();
    }

    private void StatusStripPaint(object sender, PaintEventArgs e)
    {
        StatusStrip strip = (StatusStrip)sender;
        strip.BackColor = this._statusBack;
    }

    private void WriteButtonClick(object sender, EventArgs e)
    {
        // Ends the edit first so the value being typed is among those written.
        _cellGrid.EndEdit();
        this.SetStatus(RuntimeInit.jo(398038179));
        this.InvokeIfRequired(new Action(_poller.WriteAllValues));
    }

    /// <summary>
    /// Decides by IsHandleCreated alone: with a handle, Invoke runs the action on the UI thread and
    /// blocks until it finishes. Before a handle exists, for example during construction, the
    /// action runs directly because Invoke would throw.
    /// </summary>
    private void InvokeIfRequired(Action action)
    {
        if (base.IsHandleCreated)
        {
            base.Invoke(action);
        }
        else
        {
            action.Invoke();
        }
    }

    private void SetStatus(string text)
    {
        this.InvokeIfRequired(new Action(() => this._statusLabel.Text = text));
    }

    private void LoadConfig(WatchConfig config)
    {
        // Clears the error colour left by the previous configuration.
        _statusBack = Color.Transparent;
        if (this._poller != null)
        {
            // The old poller is disposed before the new one is made, so the two never run at once.
            this._poller.Dispose();
        }
        this._poller = null;
        this._config = config;
        this._propGrid.SelectedObject = config;
        this._propGrid.ExpandAllGridItems();
        this._poller = new WatchPoller(config);
        // Gives the poller the form as its synchronizing object.
        this._poller.SynchronizeInvoke = this;
        this._poller.IsEnabled = this._watchButton.Checked;
        this._sourceWatch.DataSource = this._poller.Nodes;
        // Adds one empty node when the list is empty, so there is always a row to type into.
        if (this._poller.Nodes.Count == 0)
        {
            this._poller.Nodes.Add(new WatchNode());
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Columns are not generated automatically. The value, binary and hex columns all bind the same
    /// node property, and only the value column is editable. The error provider also reads from
    /// _sourceWatch.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        SplitContainer splitContainer;
        TableLayoutPanel configLayout, watchLayout;
        Label watchHeaderLabel, configHeaderLabel;
        StatusStrip statusStrip;
        ToolStrip configToolStrip, watchToolStrip;
        ErrorProvider errorProvider;
        DataGridViewCellStyle alternatingRowStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle statusCellStyle = new DataGridViewCellStyle();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
        _openButton = new ToolStripButton();
        _saveButton = new ToolStripButton();
        _propGrid = new PropertyGrid();
        _cellGrid = new DataGridView();
        _colStatus = new DataGridViewImageColumn();
        _colAddress = new DataGridViewTextBoxColumn();
        _colWatchType = new DataGridViewComboBoxColumn();
        _colWatchValue = new DataGridViewTextBoxColumn();
        _colValueBinary = new DataGridViewTextBoxColumn();
        _colValueHex = new DataGridViewTextBoxColumn();
        _sourceWatch = new BindingSource(components);
        _readButton = new ToolStripButton();
        _writeButton = new ToolStripButton();
        _separator = new ToolStripSeparator();
        _watchButton = new ToolStripButton();
        _aboutButton = new ToolStripButton();
        _statusLabel = new ToolStripStatusLabel();
        watchHeaderLabel = new Label();
        configHeaderLabel = new Label();
        configToolStrip = new ToolStrip();
        splitContainer = new SplitContainer();
        configLayout = new TableLayoutPanel();
        watchLayout = new TableLayoutPanel();
        watchToolStrip = new ToolStrip();
        errorProvider = new ErrorProvider(components);
        statusStrip = new StatusStrip();
        configToolStrip.SuspendLayout();
        ((ISupportInitialize)splitContainer).BeginInit();
        splitContainer.Panel1.SuspendLayout();
        splitContainer.Panel2.SuspendLayout();
        splitContainer.SuspendLayout();
        configLayout.SuspendLayout();
        watchLayout.SuspendLayout();
        ((ISupportInitialize)_cellGrid).BeginInit();
        ((ISupportInitialize)_sourceWatch).BeginInit();
        watchToolStrip.SuspendLayout();
        ((ISupportInitialize)errorProvider).BeginInit();
        statusStrip.SuspendLayout();
        SuspendLayout();
        //
        // watchHeaderLabel
        //
        watchHeaderLabel.AutoSize = true;
        watchHeaderLabel.BackColor = SystemColors.ActiveCaption;
        watchHeaderLabel.Dock = DockStyle.Fill;
        watchHeaderLabel.ForeColor = SystemColors.ActiveCaptionText;
        watchHeaderLabel.Location = new Point(0, 0);
        watchHeaderLabel.Margin = new Padding(0);
        watchHeaderLabel.MaximumSize = new Size(0, 20);
        watchHeaderLabel.MinimumSize = new Size(0, 20);
        watchHeaderLabel.Name = RuntimeInit.jo(398038194);
        watchHeaderLabel.Padding = new Padding(3, 0, 0, 0);
        watchHeaderLabel.Size = new Size(550, 20);
        watchHeaderLabel.TabIndex = 4;
        watchHeaderLabel.Text = RuntimeInit.jo(398038151);
        watchHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // configHeaderLabel
        //
        configHeaderLabel.AutoSize = true;
        configHeaderLabel.BackColor = SystemColors.ActiveCaption;
        configHeaderLabel.Dock = DockStyle.Fill;
        configHeaderLabel.ForeColor = SystemColors.ActiveCaptionText;
        configHeaderLabel.Location = new Point(0, 0);
        configHeaderLabel.Margin = new Padding(0);
        configHeaderLabel.MaximumSize = new Size(0, 20);
        configHeaderLabel.MinimumSize = new Size(0, 20);
        configHeaderLabel.Name = RuntimeInit.jo(398038161);
        configHeaderLabel.Padding = new Padding(3, 0, 0, 0);
        configHeaderLabel.Size = new Size(274, 20);
        configHeaderLabel.TabIndex = 5;
        configHeaderLabel.Text = RuntimeInit.jo(398038246);
        configHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // configToolStrip
        //
        configToolStrip.Dock = DockStyle.Fill;
        configToolStrip.GripStyle = ToolStripGripStyle.Hidden;
        configToolStrip.Items.AddRange(new ToolStripItem[] { _openButton, _saveButton });
        configToolStrip.Location = new Point(0, 20);
        configToolStrip.Name = RuntimeInit.jo(398038256);
        configToolStrip.Size = new Size(274, 25);
        configToolStrip.TabIndex = 0;
        configToolStrip.Text = RuntimeInit.jo(398038217);
        //
        // _openButton
        //
        _openButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        _openButton.Image = Images.fp();
        _openButton.ImageTransparentColor = Color.Magenta;
        _openButton.Name = RuntimeInit.jo(398038233);
        _openButton.Size = new Size(23, 22);
        _openButton.Text = RuntimeInit.jo(398038071);
        _openButton.Click += new EventHandler(OpenButtonClick);
        //
        // _saveButton
        //
        _saveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        _saveButton.Image = Images.fr();
        _saveButton.ImageTransparentColor = Color.Magenta;
        _saveButton.Name = RuntimeInit.jo(398038076);
        _saveButton.Size = new Size(23, 22);
        _saveButton.Text = RuntimeInit.jo(398038042);
        _saveButton.Click += new EventHandler(SaveButtonClick);
        //
        // splitContainer
        //
        splitContainer.Dock = DockStyle.Fill;
        splitContainer.Location = new Point(0, 0);
        splitContainer.Name = RuntimeInit.jo(398038119);
        splitContainer.Panel1.Controls.Add(configLayout);
        splitContainer.Panel1.Padding = new Padding(3, 3, 0, 3);
        splitContainer.Panel2.Controls.Add(watchLayout);
        splitContainer.Panel2.Padding = new Padding(0, 3, 3, 3);
        splitContainer.Size = new Size(834, 339);
        splitContainer.SplitterDistance = 277;
        splitContainer.TabIndex = 3;
        //
        // configLayout
        //
        configLayout.ColumnCount = 1;
        configLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        configLayout.Controls.Add(configHeaderLabel, 0, 0);
        configLayout.Controls.Add(_propGrid, 0, 2);
        configLayout.Controls.Add(configToolStrip, 0, 1);
        configLayout.Dock = DockStyle.Fill;
        configLayout.Location = new Point(3, 3);
        configLayout.Name = RuntimeInit.jo(398038138);
        configLayout.RowCount = 3;
        configLayout.RowStyles.Add(new RowStyle());
        configLayout.RowStyles.Add(new RowStyle());
        configLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        configLayout.Size = new Size(274, 333);
        configLayout.TabIndex = 0;
        //
        // _propGrid
        //
        _propGrid.CategoryForeColor = SystemColors.InactiveCaptionText;
        _propGrid.Dock = DockStyle.Fill;
        _propGrid.Location = new Point(0, 45);
        _propGrid.Margin = new Padding(0);
        _propGrid.Name = RuntimeInit.jo(398038100);
        _propGrid.Size = new Size(274, 288);
        _propGrid.TabIndex = 6;
        //
        // watchLayout
        //
        watchLayout.ColumnCount = 1;
        watchLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        watchLayout.Controls.Add(_cellGrid, 0, 2);
        watchLayout.Controls.Add(watchHeaderLabel, 0, 0);
        watchLayout.Controls.Add(watchToolStrip, 0, 1);
        watchLayout.Dock = DockStyle.Fill;
        watchLayout.Location = new Point(0, 3);
        watchLayout.Name = RuntimeInit.jo(398038450);
        watchLayout.RowCount = 3;
        watchLayout.RowStyles.Add(new RowStyle());
        watchLayout.RowStyles.Add(new RowStyle());
        watchLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        watchLayout.Size = new Size(550, 333);
        watchLayout.TabIndex = 0;
        //
        // _cellGrid
        //
        _cellGrid.AllowUserToAddRows = false;
        _cellGrid.AllowUserToResizeRows = false;
        alternatingRowStyle.BackColor = SystemColors.GradientInactiveCaption;
        _cellGrid.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
        _cellGrid.AutoGenerateColumns = false;
        _cellGrid.BackgroundColor = SystemColors.Control;
        _cellGrid.BorderStyle = BorderStyle.Fixed3D;
        _cellGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        _cellGrid.Columns.AddRange(new DataGridViewColumn[] { _colStatus, _colAddress, _colWatchType, _colWatchValue, _colValueBinary, _colValueHex });
        _cellGrid.DataSource = _sourceWatch;
        _cellGrid.Dock = DockStyle.Fill;
        _cellGrid.EditMode = DataGridViewEditMode.EditOnEnter;
        _cellGrid.Location = new Point(0, 45);
        _cellGrid.Margin = new Padding(0);
        _cellGrid.Name = RuntimeInit.jo(398038412);
        _cellGrid.RowHeadersWidth = 21;
        _cellGrid.Size = new Size(550, 288);
        _cellGrid.TabIndex = 6;
        _cellGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(CellGridCellBeginEdit);
        _cellGrid.CellEndEdit += new DataGridViewCellEventHandler(CellGridCellEndEdit);
        _cellGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(CellGridCellFormatting);
        _cellGrid.DataError += new DataGridViewDataErrorEventHandler(CellGridDataError);
        _cellGrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(CellGridDefaultValuesNeeded);
        _cellGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(CellGridEditingControlShowing);
        //
        // _colStatus
        //
        _colStatus.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        _colStatus.DataPropertyName = RuntimeInit.jo(398038509);
        statusCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        _colStatus.DefaultCellStyle = statusCellStyle;
        _colStatus.HeaderText = string.Empty;
        _colStatus.Image = Images.ft();
        _colStatus.Name = RuntimeInit.jo(398038467);
        _colStatus.ReadOnly = true;
        _colStatus.Resizable = DataGridViewTriState.False;
        _colStatus.Width = 5;
        //
        // _colAddress
        //
        _colAddress.DataPropertyName = RuntimeInit.jo(398038311);
        _colAddress.HeaderText = RuntimeInit.jo(398038311);
        _colAddress.Name = RuntimeInit.jo(398038645);
        //
        // _colWatchType
        //
        _colWatchType.DataPropertyName = RuntimeInit.jo(398038321);
        _colWatchType.HeaderText = RuntimeInit.jo(398038321);
        _colWatchType.Name = RuntimeInit.jo(398038622);
        _colWatchType.Resizable = DataGridViewTriState.True;
        _colWatchType.SortMode = DataGridViewColumnSortMode.Automatic;
        _colWatchType.Width = 120;
        //
        // _colWatchValue
        //
        _colWatchValue.DataPropertyName = RuntimeInit.jo(398038683);
        _colWatchValue.HeaderText = RuntimeInit.jo(398038683);
        _colWatchValue.Name = RuntimeInit.jo(398038334);
        //
        // _colValueBinary
        //
        _colValueBinary.DataPropertyName = RuntimeInit.jo(398038683);
        _colValueBinary.HeaderText = RuntimeInit.jo(398038369);
        _colValueBinary.Name = RuntimeInit.jo(398038383);
        _colValueBinary.ReadOnly = true;
        //
        // _colValueHex
        //
        _colValueHex.DataPropertyName = RuntimeInit.jo(398038683);
        _colValueHex.HeaderText = RuntimeInit.jo(398038358);
        _colValueHex.Name = RuntimeInit.jo(398038364);
        _colValueHex.ReadOnly = true;
        //
        // _sourceWatch
        //
        _sourceWatch.DataSource = typeof(WatchNode);
        //
        // watchToolStrip
        //
        watchToolStrip.GripStyle = ToolStripGripStyle.Hidden;
        watchToolStrip.Items.AddRange(new ToolStripItem[] { _readButton, _writeButton, _separator, _watchButton, _aboutButton });
        watchToolStrip.Location = new Point(0, 20);
        watchToolStrip.Name = RuntimeInit.jo(398037636);
        watchToolStrip.Size = new Size(550, 25);
        watchToolStrip.TabIndex = 5;
        watchToolStrip.Text = RuntimeInit.jo(398038217);
        //
        // _readButton
        //
        _readButton.Image = Images.fq();
        _readButton.ImageTransparentColor = Color.Magenta;
        _readButton.Name = RuntimeInit.jo(398037661);
        _readButton.Size = new Size(106, 22);
        _readButton.Text = RuntimeInit.jo(398037756);
        _readButton.Click += new EventHandler(ReadButtonClick);
        //
        // _writeButton
        //
        _writeButton.Image = Images.fu();
        _writeButton.ImageTransparentColor = Color.Magenta;
        _writeButton.Name = RuntimeInit.jo(398037712);
        _writeButton.Size = new Size(93, 22);
        _writeButton.Text = RuntimeInit.jo(398037552);
        _writeButton.Click += new EventHandler(WriteButtonClick);
        //
        // _separator
        //
        _separator.Name = RuntimeInit.jo(398037509);
        _separator.Size = new Size(6, 25);
        //
        // _watchButton
        //
        _watchButton.CheckOnClick = true;
        _watchButton.Image = Images.fi();
        _watchButton.ImageTransparentColor = Color.Magenta;
        _watchButton.Name = RuntimeInit.jo(398037603);
        _watchButton.Size = new Size(94, 22);
        _watchButton.Text = RuntimeInit.jo(398037571);
        _watchButton.ToolTipText = RuntimeInit.jo(398037585);
        _watchButton.CheckedChanged += new EventHandler(WatchButtonCheckedChanged);
        //
        // _aboutButton
        //
        _aboutButton.Alignment = ToolStripItemAlignment.Right;
        _aboutButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        _aboutButton.Image = Images.fg();
        _aboutButton.ImageTransparentColor = Color.Magenta;
        _aboutButton.Name = RuntimeInit.jo(398037932);
        _aboutButton.Size = new Size(23, 22);
        _aboutButton.Text = RuntimeInit.jo(398037901);
        _aboutButton.Click += new EventHandler(AboutButtonClick);
        //
        // errorProvider
        //
        errorProvider.ContainerControl = this;
        errorProvider.DataSource = _sourceWatch;
        //
        // statusStrip
        //
        statusStrip.AccessibleName = RuntimeInit.jo(398037913);
        statusStrip.BackColor = Color.Transparent;
        statusStrip.Items.AddRange(new ToolStripItem[] { _statusLabel });
        statusStrip.Location = new Point(0, 339);
        statusStrip.MinimumSize = new Size(834, 22);
        statusStrip.Name = RuntimeInit.jo(398037913);
        statusStrip.Size = new Size(834, 22);
        statusStrip.TabIndex = 2;
        statusStrip.Text = RuntimeInit.jo(398037913);
        statusStrip.Paint += new PaintEventHandler(StatusStripPaint);
        //
        // _statusLabel
        //
        _statusLabel.BackColor = Color.Transparent;
        _statusLabel.Name = RuntimeInit.jo(398037999);
        _statusLabel.Size = new Size(39, 17);
        _statusLabel.Text = RuntimeInit.jo(398038759);
        _statusLabel.TextAlign = ContentAlignment.TopLeft;
        //
        // MainForm
        //
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(834, 361);
        Controls.Add(splitContainer);
        Controls.Add(statusStrip);
        Icon = (Icon)resources.GetObject(RuntimeInit.jo(398037966));
        Name = RuntimeInit.jo(398037981);
        StartPosition = FormStartPosition.CenterScreen;
        Text = RuntimeInit.jo(398037981);
        configToolStrip.ResumeLayout(false);
        configToolStrip.PerformLayout();
        splitContainer.Panel1.ResumeLayout(false);
        splitContainer.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer).EndInit();
        splitContainer.ResumeLayout(false);
        configLayout.ResumeLayout(false);
        configLayout.PerformLayout();
        watchLayout.ResumeLayout(false);
        watchLayout.PerformLayout();
        ((ISupportInitialize)_cellGrid).EndInit();
        ((ISupportInitialize)_sourceWatch).EndInit();
        watchToolStrip.ResumeLayout(false);
        watchToolStrip.PerformLayout();
        ((ISupportInitialize)errorProvider).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
