/*
 * Handles the main window's events. Closing stops the watch source, and PLC status callbacks set
 * the shared statusColor and the status label. Grid events format each row's value as text, binary
 * and hex, prefill new rows and append a node after Enter on the last row. Toolbar clicks open,
 * save, add or remove nodes. Label updates from any thread go through ExecuteInThread, and the
 * last-error cell fields keep data-error dialogs from repeating.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using IPS7Lnk.Advanced;
using S7Watch;

public sealed partial class MainForm
{

    #region Frame events

    protected override void OnClosing(CancelEventArgs e)
    {
        // Base handlers run first, so the watch source is stopped only when none of them cancelled
        // the close; otherwise polling would end while the window stays open.
        base.OnClosing(e);
        if (!e.Cancel)
        {
            watchNodes.Stop();
        }
    }

    #endregion

    #region PlcDevice Events

    /// <summary>
    /// Always returns true. NoError gives "Ready" on light green; any other code gives a
    /// translucent red (alpha 110) and a prefix naming the source. The IPlcValue test runs after
    /// the PlcDeviceConnection test, so an object matching both is reported as a variable with its
    /// address.
    /// </summary>
    private bool OnPlcStatusChanged(IPlcStatusProvider e)
    {
        var statusText = "Ready";
        statusColor = Color.LightGreen;
        if (e.Status.Code != PlcStatusCode.NoError)
        {
            statusColor = Color.FromArgb(110, 255, 100, 100);
            var device = "Device";
            if (e is PlcDeviceConnection) device = "Connection";
            if (e is IPlcValue) device = $"Variable '{((IPlcValue)e).Type.Address}'";
            statusText = $"{device} error: {e.Status.Text}";
        }
        // The callback may arrive off the UI thread, so the label is changed through
        // ExecuteInThread; statusColor is also read by mainStatusSsp_Paint for the strip itself.
        ExecuteInThread(() =>
                             {
                                 statusLbl.BackColor = statusColor;
                                 statusLbl.Text = statusText;
                             });
        return true;
    }
    #endregion

    #region Document Events

    private void autoRefreshTsb_CheckedChanged(object sender, EventArgs e)
    {
        watchNodes.IsEnabled = autoRefreshTsb.Checked;
        // The icon is chosen from watchNodes.IsEnabled after the assignment, so it shows the state
        // the source accepted.
        autoRefreshTsb.Image = watchNodes.IsEnabled
                                      ? ImageResources.AutoRefreshOn()
                                      : ImageResources.AutoRefreshOff();
    }

    #endregion

    #region DataGridView Events

    /// <summary>
    /// Hooks the Enter handler only while a cell of the last row is edited, which is where
    /// watchNodesDgv_PreviewKeyDown appends a new node.
    /// </summary>
    private void watchNodesDgv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
        // Retrieve the current row
        var rowIndex = watchNodesDgv.CurrentRow.Index;

        // The editing control is reused, so never intercept twice
        e.Control.PreviewKeyDown -= watchNodesDgv_PreviewKeyDown;

        // If it was the last row
        if (rowIndex == watchNodesDgv.Rows.Count - 1)
        {

            // Start intercepting the PreviewKeyDown
            e.Control.PreviewKeyDown += watchNodesDgv_PreviewKeyDown;
        }
    }

    private void watchNodesDgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
        // Pairs with EndEdit in watchNodesDgv_CellEndEdit; rows not bound to a WatchNode are
        // skipped in both.
        var item = (watchNodesDgv.Rows[e.RowIndex].DataBoundItem as WatchNode);
        if (item != null) item.BeginEdit();
    }

    private void watchNodesDgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        var dgvRow = watchNodesDgv.Rows[e.RowIndex];
        try
        {
            var node = dgvRow.DataBoundItem as WatchNode;
            if (node != null) node.EndEdit();

            // Stop intercepting the PreviewKeyDown
            var control = sender as Control;
            if (control != null) control.PreviewKeyDown -= watchNodesDgv_PreviewKeyDown;
            // Clearing the last-error cell lets a later data error on the same cell show its
            // dialog again.
            lastErrorColumn = null;
            lastErrorRow = null;
        }
        catch (IndexOutOfRangeException)
        {
        }
    }

    /// <summary>
    /// Columns binaryColumn and hexColumn bind the same Value as valueColumn, so each gets its own
    /// text here; FormattingApplied stops the grid from converting the value again. The image
    /// column only gets the node's StatusText as tooltip.
    /// </summary>
    private void watchNodesDgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        var dgvRow = watchNodesDgv.Rows[e.RowIndex];
        var node = dgvRow.DataBoundItem as WatchNode;
        if (node == null) return;

        var columnIndex = e.ColumnIndex;
        if (columnIndex == imageColumn.Index)
        {
            dgvRow.Cells[columnIndex].ToolTipText = node.StatusText;
        }
        else if (columnIndex == valueColumn.Index)
        {
            var value = node.Value;
            if (value is DateTime)
            {
                // "G" is the general date pattern with long time, and "c" below is the constant
                // TimeSpan format.
                e.Value = ((DateTime)value).ToString("G");
            }
            else if (value is TimeSpan)
            {
                e.Value = ((TimeSpan)value).ToString("c");
            }
            else
            {
                e.Value = node.Value.ToString();
            }
            e.FormattingApplied = true;
        }
        else if (columnIndex == binaryColumn.Index)
        {
            e.Value = RenderBinary(node);
            e.FormattingApplied = true;
        }
        else if (columnIndex == hexColumn.Index)
        {
            e.Value = RenderHexa(node);
            e.FormattingApplied = true;
        }
    }

    /// <summary>
    /// Bytes are read from last to first, eight binary digits each. Example: bytes {0x01, 0x80}
    /// give "10000000" then "00000001", so "1000000000000001" before chunking.
    /// </summary>
    private string RenderBinary(WatchNode node)
    {
        var builder = new StringBuilder();
        var bytes = node.GetValueBytes();
        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            builder.Append(Convert.ToString(bytes[i], 2).PadLeft(8, '0'));
        }
        return StringChunker.ChunkDefault(builder.ToString().PadLeft(bytes.Length * 8, '0'));
    }

    /// <summary>
    /// Same reversed byte order, two uppercase hex digits per byte: {0x01, 0x80} gives "8001",
    /// which is chunked, stripped of leading whitespace and prefixed with "0x".
    /// </summary>
    private string RenderHexa(WatchNode node)
    {
        var builder = new StringBuilder();
        var bytes = node.GetValueBytes();
        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            builder.Append(bytes[i].ToString("X2"));
        }
        var str = builder.ToString();
        return "0x" + StringChunker.ChunkDefault(str).TrimStart().ToUpper();
    }

    /// <summary>
    /// Builds the node that follows the given one, with the same Type. A null node or address gives
    /// a default WatchNode.
    /// </summary>
    private WatchNode GetNextNode(WatchNode node)
    {
        var result = new WatchNode();
        if (node == null || node.Address == null) return result;

        result.Type = node.Type;
        // Calculation of the size of the node
        if (node.Address.RawType == PlcRawType.Bit)
        {
            result.Address = node.Address.Offset(0, 0, 1);
        }
        else if (node.Type == WatchEntryType.Byte || node.Type == WatchEntryType.Char)
        {
            result.Address = node.Address.Offset(0, 1);
        }
        else if (node.Type == WatchEntryType.Word ||
                 node.Type == WatchEntryType.Int ||
                 node.Type == WatchEntryType.Date)
        {
            result.Address = node.Address.Offset(0, 2);
        }
        else if (node.Type == WatchEntryType.String)
        {
            result.Address = node.Address.Offset(0, 16);
        }
        else if (node.Type == WatchEntryType.DateTime)
        {
            result.Address = node.Address.Offset(0, 8);
        }
        else
        {
            result.Address = node.Address.Offset(0, 4);
        }

        return result;
    }

    /// <summary>
    /// Prefills a new row with the type of the row above and the address after it; row 0 gets no
    /// defaults, and any exception here leaves the row unfilled.
    /// </summary>
    private void watchNodesDgv_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
    {
        if (sender is DataGridView)
        {
            var previousNode = new WatchNode();
            try
            {
                if (e.Row.Index > 0)
                {
                    previousNode = watchNodesDgv.Rows[e.Row.Index - 1].DataBoundItem as WatchNode;
                    if (previousNode != null)
                    {
                        e.Row.Cells[addressColumn.Name].Value = GetNextNode(previousNode).Address;
                        e.Row.Cells[typeColumn.Name].Value = previousNode.Type;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    private void watchNodesDgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        // The box appears unless the column and the row are both those of the last reported
        // cell, so repeated errors from one edit do not stack dialogs.
        if (lastErrorColumn != e.ColumnIndex || lastErrorRow != e.RowIndex)
        {
            lastErrorColumn = e.ColumnIndex;
            lastErrorRow = e.RowIndex;
            // The row number shown is the grid's zero-based e.RowIndex.
            MessageBox.Show(string.Format("Please check the syntax of your entry in row{0}.\r\n{1}",
                                          e.RowIndex,
                                          e.Exception.Message),
                            "Syntax Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// In normal usage, if the user takes it to commit the value in the case that dataGridView.EndEdit,
    /// When you press the return key again, endEdit only throws an exception because endEdit does not work for the second time.
    /// </summary>
    private void EnsureEdit(object sender, EventArgs e)
    {
        // Runs on the grid's LostFocus, so an edit left open is pushed into the node before
        // another control such as a toolbar button acts.
        if (watchNodesDgv.IsCurrentCellInEditMode)
        {
            watchNodesDgv.EndEdit();
        }
    }

    private void watchNodesDgv_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            // The typed value is committed first, so GetNextNode works from the address and type
            // just entered.
            watchNodesDgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (watchNodesDgv.CurrentRow.Index == watchNodesDgv.Rows.Count - 1)
            {
                var dgvRow = watchNodesDgv.Rows[watchNodesDgv.Rows.Count - 1];
                var lastNode = dgvRow.DataBoundItem as WatchNode;
                // Nodes is the binding source's data, so adding here makes the grid show the new
                // row.
                watchNodes.Nodes.Add(GetNextNode(lastNode));
            }
        }
    }
    #endregion

    #region Enhanced events
    private void openDocumentTsb_Click(object sender, EventArgs e)
    {
        OpenFileDialog ofd = new OpenFileDialog
        {
            AddExtension = true,
            AutoUpgradeEnabled = true,
            CheckFileExists = true,
            DefaultExt = "Extensible markup file(*.xml)",
            Filter = "Extensible markup file(*.xml)|*.xml",
            Title = "Open a document",
        };

        if (ofd.ShowDialog() == DialogResult.OK)
        {
            StatusOut("Loading...");
            // LoadDocument disposes the old watch source and builds a new one for the loaded
            // configuration.
            LoadDocument(WatchConfiguration.Load(ofd.FileName));
            StatusOut("Ready");
        }
    }


    #endregion

    #region PlcDevice Events

    private void OnConnectionOpened(object sender, PlcNotifications.PlcDeviceConnectionEventArgs e)
    {
        // Reports the endpoint of the device whose connection opened.
        StatusOut(string.Format("Connected to '{0}'", e.Connection.Device.EndPoint));
    }
    #endregion

    private void removeNodesTsb_Click(object sender, EventArgs e)
    {
        // Commits any open cell edit before nodes are removed. The status text stays "Removing
        // nodes..." until another status update replaces it.
        watchNodesDgv.EndEdit();
        StatusOut("Removing nodes...");
        ExecuteInThread(watchNodes.RemoveNodes);
    }

    private void saveDocumentTsb_Click(object sender, EventArgs e)
    {
        // Ending the edit first lets the last typed value reach currentDocument before it is
        // saved.
        watchNodesDgv.EndEdit();
        SaveFileDialog sfd = new SaveFileDialog
        {
            AddExtension = true,
            AutoUpgradeEnabled = true,
            DefaultExt = "Extensible markup file(*.xml)",
            FileName = "document.xml",
            Filter = "Extensible markup file(*.xml)|*.xml",
            OverwritePrompt = true,
            Title = "Save a document",
        };

        if (sfd.ShowDialog() == DialogResult.OK)
        {
            currentDocument.Save(sfd.FileName);
        }
    }

    private void aboutTsb_Click(object sender, EventArgs e)
    {
        var popupImage = ImageResources.AboutPopup();
        var popupForm = new Form
        {
            BackgroundImage = popupImage,
            ClientSize = popupImage.Size,
            ControlBox = false,
            FormBorderStyle = FormBorderStyle.FixedSingle,
            ShowInTaskbar = false,
            StartPosition = FormStartPosition.CenterParent,
        };
        // The popup has no control box, so a click on it closes it.
        popupForm.Click += (s, args) => popupForm.Close();
        popupForm.ShowDialog();
        // Closing a form shown with ShowDialog only hides it, so the form and its image are
        // disposed here.
        popupForm.Dispose();
        popupImage.Dispose();
    }

    private void mainStatusSsp_Paint(object sender, PaintEventArgs e)
    {
        ((StatusStrip)sender).BackColor = statusColor;
    }

    private void addNodesTsb_Click(object sender, EventArgs e)
    {
        // Commits any open cell edit before AddNodes runs.
        watchNodesDgv.EndEdit();
        StatusOut("Filling memory nodes...");
        ExecuteInThread(watchNodes.AddNodes);
    }

    #region Helpers
    private void ExecuteInThread(Action op)
    {
        // Before the window handle exists Invoke cannot be used, so op runs directly on the
        // caller's thread; afterwards Invoke runs it on the UI thread and waits for it to finish.
        if (!this.IsHandleCreated) op();
        else Invoke(op);
    }

    private void StatusOut(string currentStatus)
    {
        ExecuteInThread(() =>
        {
            // A plain message clears the label's red or green background, but statusColor is left
            // as is, so the strip keeps its status color.
            statusLbl.BackColor = Color.Transparent;
            statusLbl.Text = currentStatus;
        });
    }
    #endregion

}
