using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using IPS7Lnk.Advanced;
using Xunit;

// The views share the PLC notifications and one UI thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace S7Watch.Tests
{
    /// <summary>
    /// One test a job of the program, run through MainView, WatchMonitor and WatchProject as the
    /// program joins them.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Reads a private instance field declared on the owner's runtime type. A field of a base
        /// class is not found this way. A wrong name leaves GetField with null, so GetValue throws,
        /// and a wrong T fails at the cast.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// What the Open button does with the project it loads.
        /// </summary>
        internal static void Open(MainView view, WatchProject project)
        {
            // An exception thrown inside UpdateView reaches the test wrapped in a
            // TargetInvocationException, since Invoke wraps it.
            typeof(MainView).GetMethod("UpdateView", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { project });
        }

        /// <summary>
        /// A project on the stand-in PLC's virtual device; each rack has a memory of its own.
        /// </summary>
        private static WatchProject VirtualProject(int rack)
        {
            var project = new WatchProject();
            project.Device.Provider = WatchDeviceProvider.Virtual;
            project.Device.EndPoint.Rack = rack;
            return project;
        }

        /// <summary>
        /// Another connection to the same PLC, as another program would have.
        /// </summary>
        private static void OnPlc(int rack, Action<PlcDeviceConnection> action)
        {
            var connection = new VirtualDevice(new IPDeviceEndPoint(IPAddress.Any, rack, 2)).CreateConnection();
            connection.Open();
            action(connection);
            connection.Close();
        }

        private static WatchNode AddNode(WatchMonitor monitor, string address)
        {
            var node = monitor.Nodes.AddNew();
            node.Address = address;
            return node;
        }

        private static IEnumerable<string> Labels(GridItem item)
        {
            // Flattens the tree depth first, each item's label ahead of its children's, to any
            // depth, so nested rows such as those under End Point are included.
            return new[] { item.Label }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Labels));
        }

        [Fact]
        public void StartOpensMainViewOnANewProject()
        {
            using (var view = new MainView())
            {
                view.Show();
                var propertyGrid = Field<PropertyGrid>(view, "projectPropertyGrid");
                Assert.IsType<WatchProject>(propertyGrid.SelectedObject);
                var root = propertyGrid.SelectedGridItem;
                // The selected item may sit deep in the tree, so the loop climbs to the root
                // before labels are collected from the whole grid.
                while (root.Parent != null)
                    root = root.Parent;
                // xUnit's Subset takes the larger set first: every listed label must appear in the
                // grid, which may show more.
                Assert.Subset(new HashSet<string>(Labels(root)), new HashSet<string>
                    { "Device", "Provider", "Type", "Channel", "End Point", "Address", "Rack", "Slot", "Interval" });
                var grid = Field<DataGridView>(view, "monitorNodesDataGridView");
                // A new project has no entries, so the only row is the grid's placeholder row for
                // adding one.
                Assert.True(Assert.Single(grid.Rows.Cast<DataGridViewRow>()).IsNewRow);
                Assert.NotEmpty(Field<ToolStripStatusLabel>(view, "statusToolStripStatusLabel").Text);
            }
        }

        [Fact]
        public void DeviceSettingsReconnectAndReportInTheStatusBar()
        {
            using (var view = new MainView())
            {
                view.Show();
                var project = Field<WatchProject>(view, "project");
                var status = Field<ToolStripStatusLabel>(view, "statusToolStripStatusLabel");
                Assert.StartsWith("Connection: ", status.Text);

                // Setting a device property on the project is enough: the test expects the view to
                // reconnect and update the status with no further call.
                project.Device.Provider = WatchDeviceProvider.Virtual;
                Assert.Equal("Monitoring - 0.0.0.0, Rack 0, Slot 2.", status.Text);

                project.Device.Provider = WatchDeviceProvider.Siemens;
                project.Device.EndPoint.Address = IPAddress.Loopback;
                Assert.Equal("Monitoring - 127.0.0.1, Rack 0, Slot 2.", status.Text);

                // A provider that CreateDevice does not handle, as a file with Provider="2" gives:
                // no device and no connection, and the project opens all the same.
                var other = new WatchProject();
                other.Device.Provider = (WatchDeviceProvider)2;
                Open(view, other);
                Assert.Same(other, Field<WatchMonitor>(view, "monitor").Project);
            }
        }

        [Fact]
        public void WatchListRowsAreAddedAndEditedInTheGrid()
        {
            using (var view = new MainView())
            {
                view.Show();
                var grid = Field<DataGridView>(view, "monitorNodesDataGridView");
                var monitor = Field<WatchMonitor>(view, "monitor");

                // Entering the grid's new row adds a node.
                grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["addressDataGridViewTextBoxColumn"];
                var node = monitor.Nodes[0];
                // Nodes follow the project's entries one to one and in the same order, so adding a
                // node through the grid also adds its entry to the project.
                Assert.Equal(monitor.Nodes.Select(each => each.Entry), monitor.Project.Entries);

                EditCell(grid, "addressDataGridViewTextBoxColumn", editor => editor.Text = "DB1.DBW 2");
                // A word address with no type chosen yet is expected to take the signed 16-bit Int
                // type, which the combo box shows as "Int (Int16)".
                Assert.Equal(WatchEntryType.Int, node.Type);
                Assert.Equal("Int (Int16)", grid.Rows[0].Cells["typeDataGridViewComboBoxColumn"].FormattedValue);

                EditCell(grid, "typeDataGridViewComboBoxColumn",
                    editor => ((ComboBox)editor).SelectedIndex = ((ComboBox)editor).FindStringExact("Real"));
                // Choosing Real, a 4-byte type, turns the word address into a double word at the
                // same byte (DBW 2 into DBD 2) and the node's buffer into a PlcReal.
                Assert.Equal("DB1.DBD 2", node.Address.ToString());
                Assert.IsType<PlcReal>(node.ValueBuffer);
            }
        }

        /// <summary>
        /// Edits a cell of the grid's first row as a user does.
        /// </summary>
        private static void EditCell(DataGridView grid, string column, Action<Control> edit)
        {
            grid.CurrentCell = grid.Rows[0].Cells[column];
            // EditingControl is null until an edit begins, so BeginEdit must come before the edit
            // action.
            grid.BeginEdit(true);
            edit(grid.EditingControl);
            // EndEdit returns false when the grid does not commit the edit, for example when
            // validation refuses the value, and that fails the test here.
            Assert.True(grid.EndEdit());
        }

        [Fact]
        public void ReadFromPlcShowsValueBinAndHex()
        {
            var project = VirtualProject(4);
            project.Entries.Add(new WatchEntry { Address = "DB1.DBW 0", Type = WatchEntryType.Word });
            using (var view = new MainView())
            {
                view.Show();
                Open(view, project);
                // The value is written after the project is opened, so only the Read button can
                // bring it into the node. 258 is stored big-endian as the bytes 01 02.
                OnPlc(4, plc => plc.WriteValues(new IPlcValue[] { new PlcUInt16("DB1.DBW 0") { Value = (ushort)258 } }));

                Field<ToolStripButton>(view, "readFromPlcToolStripButton").PerformClick();

                var node = Field<WatchMonitor>(view, "monitor").Nodes[0];
                Assert.Equal((ushort)258, node.Value);
                Assert.Equal(PlcStatusCode.NoError, node.Status.Code);
                var row = Field<DataGridView>(view, "monitorNodesDataGridView").Rows[0];
                Assert.Equal("258", row.Cells["valueDataGridViewTextBoxColumn"].FormattedValue);
                // 258 = 0x0102, so the bits are shown in nibbles of four: 0000 0001 for the high
                // byte and 0000 0010 for the low one.
                Assert.Equal("0000 0001 0000 0010", row.Cells["dualValueDataGridViewTextBoxColumn"].FormattedValue);
                Assert.Equal("0x0102", row.Cells["hexValueDataGridViewTextBoxColumn"].FormattedValue);
            }
        }

        [Fact]
        public void WriteToPlcWritesTheEditedValues()
        {
            var monitor = new WatchMonitor(VirtualProject(5));
            var node = AddNode(monitor, "DB2.DBD 4");
            // The value is entered as text, as in the grid. DBD spans 4 bytes, and the test
            // expects it to reach the PLC as a signed 32-bit value.
            node.Value = "-123456";

            monitor.WriteValues();

            var value = new PlcInt32("DB2.DBD 4");
            OnPlc(5, plc => plc.ReadValues(new IPlcValue[] { value }));
            Assert.Equal(-123456, value.Value);
            // Once a write succeeds, the node is expected to no longer count as edited.
            Assert.False(node.HasValueChanged);
        }

        [Fact]
        public void AutoUpdateWritesChangedValuesAndReadsAll()
        {
            var monitor = new WatchMonitor(VirtualProject(6));
            var changed = AddNode(monitor, "DB1.DBW 0");
            var unchanged = AddNode(monitor, "DB1.DBW 2");
            var editing = AddNode(monitor, "DB1.DBW 4");
            changed.Value = "42";
            editing.BeginEdit();
            OnPlc(6, plc => plc.WriteValues(new IPlcValue[]
                { new PlcInt16("DB1.DBW 2") { Value = (short)7 }, new PlcInt16("DB1.DBW 4") { Value = (short)9 } }));

            // The work of the Auto Update timer.
            monitor.Synchronize();

            var written = new PlcInt16("DB1.DBW 0");
            OnPlc(6, plc => plc.ReadValues(new IPlcValue[] { written }));
            Assert.Equal((short)42, written.Value);
            // The PLC's 7 showing here means Synchronize read this unedited node rather than
            // writing it. Writing it would have put 0 over the 7.
            Assert.Equal((short)7, unchanged.Value);
            // The node in edit is neither written nor read: it keeps its initial 0 while the PLC
            // holds 9.
            Assert.Equal((short)0, editing.Value);
        }

        [Fact]
        public void SaveThenOpenGivesTheProjectBack()
        {
            var project = new WatchProject { Interval = 250 };
            project.Device.Provider = WatchDeviceProvider.Virtual;
            project.Device.Type = WatchDeviceType.S71200;
            project.Device.Channel = WatchConnectionType.ProgrammerDevice;
            project.Device.EndPoint.Address = IPAddress.Loopback;
            project.Device.EndPoint.Rack = 1;
            project.Device.EndPoint.Slot = 3;
            project.Entries.Add(new WatchEntry { Address = "DB3.DBW 6", Type = WatchEntryType.Word });
            project.Entries.Add(new WatchEntry { Address = "M 0.1" });
            string path = Path.GetTempFileName();

            project.Save(path);
            var loaded = WatchProject.Load(path);
            // The file is deleted before the asserts, so a failed assertion leaves no temporary
            // file behind.
            File.Delete(path);

            Assert.Equal(250, loaded.Interval);
            Assert.Equal(WatchDeviceProvider.Virtual, loaded.Device.Provider);
            Assert.Equal(WatchDeviceType.S71200, loaded.Device.Type);
            Assert.Equal(WatchConnectionType.ProgrammerDevice, loaded.Device.Channel);
            Assert.Equal(IPAddress.Loopback, loaded.Device.EndPoint.Address);
            Assert.Equal(1, loaded.Device.EndPoint.Rack);
            Assert.Equal(3, loaded.Device.EndPoint.Slot);
            // "M 0.1" was added without a type and comes back as Bool, and the entries keep their
            // order.
            Assert.Equal(new[] { "DB3.DBW 6 Word", "M 0.1 Bool" },
                loaded.Entries.Select(entry => entry.Address + " " + entry.Type));
        }

        [Fact]
        public void AboutShowsTheInfoImageUntilClicked()
        {
            // A Windows Forms timer ticks on the UI thread, so its handler runs in the message
            // loop that stays active while the About form is shown. The test expects PerformClick
            // to return only once that form closes.
            using (var view = new MainView())
            using (var timer = new Timer { Interval = 100 })
            {
                view.Show();
                Form about = null;
                Size imageSize = Size.Empty, clientSize = Size.Empty;
                bool clicked = false, closedByTest = false;
                timer.Tick += (sender, e) =>
                {
                    // The first open form other than the main view is taken as the About form and
                    // kept for later ticks.
                    about = about ?? Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != view);
                    if (about == null)
                        return;
                    // A second tick with the form still open means the simulated click left it
                    // open. Closing it here ends the wait instead of hanging the test, and the
                    // flag makes the test fail.
                    if (clicked)
                    {
                        // The click did not close it.
                        closedByTest = true;
                        about.Close();
                        return;
                    }
                    clicked = true;
                    imageSize = about.BackgroundImage.Size;
                    clientSize = about.ClientSize;
                    // OnClick is protected, so it is invoked by reflection to raise Click as a
                    // user's click would.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(about, new object[] { EventArgs.Empty });
                };
                timer.Start();

                Field<ToolStripButton>(view, "showAboutToolStripButton").PerformClick();

                timer.Stop();
                Assert.NotNull(about);
                // The form is expected to show the Info image at its own size, with a client area
                // of exactly that size.
                Assert.Equal(Resources.Info.Size, imageSize);
                Assert.Equal(Resources.Info.Size, clientSize);
                Assert.False(closedByTest);
            }
        }
    }
}
