using System.Drawing;
using System.Windows.Forms;

using IPS7Lnk.Advanced;
using S7Watch;


/// <summary>
/// Main window of the application
/// </summary>
public sealed partial class MainForm : Form
{
	#region Fields
	/// <summary>
	/// Column and row of the last data error shown; null means none was shown since the last edit
	/// ended.
	/// </summary>
	private int? lastErrorColumn = null;
	private int? lastErrorRow = null;
	private ISynchronizedSource watchNodes;
	private WatchConfiguration currentDocument;
	private Color statusColor;
	#endregion

	#region ctor
	public MainForm()
	{
		InitializeComponent();
		watchNodesDgv.LostFocus += EnsureEdit;
		Text = Application.ProductName;

		// Default status bar color
		statusColor = Color.Transparent;

		// Declare valid types on the grid
		typeColumn.DataSource = new EnumBindingList<WatchEntryType>();
		typeColumn.DisplayMember = "Key";
		typeColumn.ValueMember = "Value";

		// Declare an image template for the image column
		imageColumn.CellTemplate = new ImageCell();

		// Intercept plcList events
		IPS7Lnk.Advanced.PlcNotifications.ConnectionOpened += OnConnectionOpened;
		// This is a single delegate assignment, not an event subscription, so it replaces any
		// earlier status evaluator.
		PlcNotifications.EvaluateStatus = OnPlcStatusChanged;

		// Start by a new document
		LoadDocument(new WatchConfiguration());
	}
	#endregion

	private void LoadDocument(WatchConfiguration document)
	{
		statusColor = Color.Transparent;
		// The previous source is disposed before it is replaced, so its refresh stops and does not
		// write into the new binding.
		watchNodes?.Dispose();
		watchNodes = null;
		currentDocument = document;
		mainPag.SelectedObject = document;
		mainPag.ExpandAllGridItems();
		watchNodes = new ISynchronizedSource(document);
		watchNodes.SynchronizeInvoke = this;
		// The new source keeps the current Autorefresh toggle.
		watchNodes.IsEnabled = autoRefreshTsb.Checked;
		watchNodesBindingSource.DataSource = watchNodes.Nodes;
		// An empty document gets one blank row, so the grid always has a row to edit and to derive
		// the next address from.
		if (watchNodes.Nodes.Count == 0)
		{
			watchNodes.Nodes.Add(new WatchNode());
		}
	}
}
