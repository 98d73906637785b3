/*
 * Exercises the watch model, its type converters, a string helper, settings ranges, project
 * loading and the main view through xUnit facts, each building its own objects. The model facts
 * check values and the order of change notifications. The last two facts show a real MainView and
 * reach its private members by name through the JobTests helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using IPS7Lnk.Advanced;
using Xunit;

namespace S7Watch.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void WatchEntry_AddressSetsTheTypeOfItsWidth()
        {
            var entry = new WatchEntry();
            var changes = new List<string>();
            // Names are recorded in raise order, so the assertion below also checks that RawType
            // and Type are announced before Address.
            entry.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            // A DBD address is a double word, so the entry takes DInt as its type and Int as its
            // raw type.
            entry.Address = "DB1.DBD 8";
            Assert.Equal(WatchEntryType.DInt, entry.Type);
            Assert.Equal(PlcRawType.Int, entry.RawType);
            Assert.Equal(new[] { "RawType", "Type", "Address" }, changes);

            // A type of the same width keeps the address.
            changes.Clear();
            entry.Type = WatchEntryType.Real;
            Assert.Equal("DB1.DBD 8", entry.Address.ToString());
            Assert.DoesNotContain("Address", changes);
        }

        [Fact]
        public void WatchEntry_TypeRebuildsTheAddressForItsWidth()
        {
            var entry = new WatchEntry { Address = "MW 4" };

            // The byte offset 4 is kept while the width changes: word MW 4 becomes bit M 4.0, and
            // then byte MB 4.
            entry.Type = WatchEntryType.Bool;
            Assert.Equal("M 4.0", entry.Address.ToString());

            entry.Type = WatchEntryType.Byte;
            Assert.Equal("MB 4", entry.Address.ToString());
        }

        [Fact]
        public void WatchNode_ParsesTextForItsType()
        {
            // A fresh node parses as Bool, so the text "1" becomes true and the change flag is
            // raised.
            var node = new WatchNode();
            node.Value = "1";
            Assert.Equal(true, node.Value);
            Assert.True(node.HasValueChanged);

            // Each type change switches the parser for the text assigned next: a span for Time, a
            // calendar date for Date.
            node.Type = WatchEntryType.Time;
            node.Value = "00:00:05";
            Assert.Equal(TimeSpan.FromSeconds(5), node.Value);

            node.Type = WatchEntryType.Date;
            node.Value = "2024-05-01";
            Assert.Equal(new DateTime(2024, 5, 1), node.Value);
        }

        [Fact]
        public void WatchNode_RejectsTextThatDoesNotParse()
        {
            // A DBW address gives a word entry, whose node value is a short that starts at 0.
            var node = new WatchNode(new WatchEntry { Address = "DB1.DBW 0" });
            // Failed parses leave the previous value in place and do not raise HasValueChanged.
            node.Value = "abc";
            Assert.Equal((short)0, node.Value);
            Assert.False(node.HasValueChanged);

            node.Type = WatchEntryType.TimeOfDay;
            node.Value = "noon";
            Assert.Equal(TimeSpan.Zero, node.Value);
            Assert.False(node.HasValueChanged);
        }

        [Fact]
        public void EnumConverter_ShowsLabelsAndTakesThemBack()
        {
            // The converter comes from the property descriptor of Type, as a property grid would
            // get it, so these labels are what the UI shows.
            var entryType = TypeDescriptor.GetProperties(typeof(WatchEntry))["Type"].Converter;
            Assert.Equal("Int (Int16)", entryType.ConvertToString(WatchEntryType.Int));
            Assert.Equal(WatchEntryType.DWord, entryType.ConvertFromString("DWord (UInt32)"));
            Assert.Equal(14, entryType.GetStandardValues().Count);
            // Only the full label is accepted, so the bare enum name is invalid.
            Assert.False(entryType.IsValid("DWord"));

            var deviceType = TypeDescriptor.GetProperties(typeof(WatchDevice))["Type"].Converter;
            Assert.Equal("S7-300/400", deviceType.ConvertToString(WatchDeviceType.S7300_400));
            Assert.Equal("S7-1200", deviceType.ConvertToString(WatchDeviceType.S71200));
        }

        [Fact]
        public void StringHelper_PartitionGroupsFoursFromTheRight()
        {
            // Digits are grouped in fours from the right, and the short leading group is padded to
            // four: "123456789" gives "   1", "2345", "6789".
            Assert.Equal("   1 2345 6789", StringHelper.Partition("123456789"));
            Assert.Equal("", StringHelper.Partition(""));
        }

        [Fact]
        public void Settings_OutOfRangeFallBack()
        {
            // Each out-of-range setting falls back to its own value: Interval -5 and Rack 70000
            // become 0, but Slot -1 becomes 2.
            var project = new WatchProject { Interval = -5 };
            project.Device.EndPoint.Rack = 70000;
            project.Device.EndPoint.Slot = -1;

            Assert.Equal(0, project.Interval);
            Assert.Equal(0, project.Device.EndPoint.Rack);
            Assert.Equal(2, project.Device.EndPoint.Slot);
        }

        [Fact]
        public void WatchProject_LoadGivesNullForNoFileOrAnotherRoot()
        {
            string path = Path.GetTempFileName();
            // A well-formed file whose root has a different name gives null, just as a missing
            // file does after the delete.
            File.WriteAllText(path, "<Config Interval=\"100\" />");

            Assert.Null(WatchProject.Load(path));
            File.Delete(path);
            Assert.Null(WatchProject.Load(path));
        }

        [Fact]
        public void WatchEntry_AddressThatDoesNotParseIsRefused()
        {
            // The area code DBQ is not recognised, so reading the element throws instead of
            // keeping a default address.
            var element = new XElement(WatchEntry.ElementName, new XAttribute("Address", "DB1.DBQ 0"));

            Assert.Throws<FormatException>(() => WatchEntry.FromXElement(element));
        }

        [Fact]
        public void Siemens_NotOnThisMachineGivesErrorStatus()
        {
            var project = new WatchProject();
            project.Entries.Add(new WatchEntry());
            using (var view = new MainView())
            {
                view.Show();
                JobTests.Open(view, project);
                var status = JobTests.Field<ToolStripStatusLabel>(view, "statusToolStripStatusLabel");
                Assert.StartsWith("Connection: ", status.Text);
                Assert.Contains("0.0.0.0", status.Text);

                var monitor = JobTests.Field<WatchMonitor>(view, "monitor");
                var node = monitor.Nodes[0];
                monitor.ReadValues();

                Assert.NotEqual(PlcStatusCode.NoError, node.Status.Code);
                // After a failed read, the status bar shows the node's address together with its
                // own status text.
                Assert.Equal("Value 'DB1.DBX 1.0': " + node.StatusText, status.Text);
            }
        }

        [Fact]
        public void MainView_OpeningAProjectStopsTheMonitorItReplaces()
        {
            using (var view = new MainView())
            {
                view.Show();
                // Long intervals, so that no timer call is in flight while the projects switch.
                JobTests.Open(view, new WatchProject { Interval = 5000 });
                // Clicking auto-update enables the first monitor, and the next Open must disable
                // it.
                JobTests.Field<ToolStripButton>(view, "autoUpdateToolStripButton").PerformClick();
                var first = JobTests.Field<WatchMonitor>(view, "monitor");
                Assert.True(first.IsEnabled);

                JobTests.Open(view, new WatchProject { Interval = 5000 });

                Assert.False(first.IsEnabled);
                view.Close();
            }
        }
    }
}
