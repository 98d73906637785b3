using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using S7Watch.ComponentModel;
using IPS7Lnk.Advanced;

namespace S7Watch {
    /// <summary>
    /// Represents a monitor that periodically synchronizes the watched PLC
    /// nodes with the PLC device.
    /// </summary>
    public class WatchMonitor : Observable {
        /// <summary>
        /// Returns a <see cref="WatchMonitor"/> object initialized using the
        /// specified project.
        /// </summary>
        /// <param name="project">
        /// A <see cref="WatchProject"/> that contains the settings for
        /// initialization.
        /// </param>
        public WatchMonitor(WatchProject project) {
            // The monitor subscribes to project changes so any device or interval edit rebuilds
            // the driver objects through UpdateDriverObjects.
            this.project = project;
            this.project.PropertyChanged += HandlePropertyChanged;
            nodes        = new WatchNodeCollection(this);

            foreach (WatchEntry entry in this.project.Entries)
                nodes.Add(new WatchNode(entry));
            // Subscribing only after the initial fill keeps the loop above from rewriting the
            // project's entry list while it is being read.
            nodes.ListChanged += HandleNodesListChanged;

            // The timer is created with no due time, so nothing runs until Start sets the period
            // from the project interval.
            timer = new Timer(HandleTimerElapsed);
            UpdateDriverObjects();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the object is enabled or
        /// disabled.
        /// </summary>
        /// <value>
        /// <para>
        /// true if the object is enabled; otherwise, false.
        /// </para>
        /// </value>
        public bool IsEnabled {
            get { return isEnabled; }
            set {
                if (isEnabled != value) {
                    if (value) Start(); else Stop();
                    // Start and Stop only change the flag when it differs, so the event is raised
                    // only once the new state has actually been reached.
                    if (isEnabled == value) RaisePropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="WatchNodeCollection"/> that represents the
        /// collection of nodes for the watch monitor.
        /// </summary>
        public WatchNodeCollection Nodes {
            get { return nodes; }
        }

        /// <summary>
        /// Returns the <see cref="WatchProject"/> currently being used.
        /// </summary>
        public WatchProject Project {
            get { return project; }
        }

        /// <summary>
        /// Reads the latest values from the PLC device.
        /// </summary>
        public void ReadValues() {
            // Pending edits are discarded first so the values read back are not overwritten by
            // stale local changes.
            Invoke(delegate {
                foreach (WatchNode node in nodes)
                    node.RejectValueChanges();
                
                var buffers = from node in nodes select node.ValueBuffer;
                connection.ReadValues(buffers);
            });
        }

        /// <summary>
        /// Starts the monitoring process.
        /// </summary>
        public void Start() {
            if (!isEnabled) lock (SyncRoot) {
                // The project interval is used both as the first delay and as the period; an
                // interval of 0 makes the callback fire back to back.
                timer.Change(project.Interval, project.Interval);
                isEnabled = true;
            }
        }

        /// <summary>
        /// Stops the monitoring process.
        /// </summary>
        public void Stop() {
            if (isEnabled) lock (SyncRoot) {
                // An infinite due time and period disable the timer without disposing it, so Start
                // can reuse it.
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                isEnabled = false;
            }
        }

        /// <summary>
        /// Synchronizes the monitoring node list with the PLC device.
        /// </summary>
        public void Synchronize() {
            Invoke(delegate {
                // Nodes being edited are skipped so a poll never overwrites a value the user is
                // still typing.
                var groups = from node in nodes
                             where !node.IsEditing
                             group node by node.HasValueChanged;

                foreach (var nodeGroup in groups) {
                    var buffers = from node in nodeGroup
                                  select node.ValueBuffer;

                    // Changed nodes are accepted and written before the shared read below, so the
                    // values read back already include the write.
                    if (nodeGroup.Key) {
                        foreach (WatchNode node in nodeGroup)
                            node.AcceptValueChanges();

                        connection.WriteValues(buffers);
                    }

                    // Every group is read, including the written one, so each node ends the cycle
                    // holding the device's current value.
                    connection.ReadValues(buffers);
                }
            });
        }

        /// <summary>
        /// Writes the edited values to the PLC device.
        /// </summary>
        public void WriteValues() {
            Invoke(delegate {
                foreach (WatchNode node in nodes)
                    node.AcceptValueChanges();

                var buffers = from node in nodes select node.ValueBuffer;
                connection.WriteValues(buffers);
            });
        }

        private void HandleNodesListChanged(object sender, ListChangedEventArgs e) {
            // The project entry list is rebuilt in node order on every list change, so it always
            // mirrors the node collection exactly.
            WatchEntryCollection entries = project.Entries;
            entries.Clear();

            foreach (WatchNode node in nodes)
                entries.Add(node.Entry);
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Any project property change, including nested device and endpoint changes, reopens
            // the connection; polling is paused meanwhile by Invoke.
            Invoke(UpdateDriverObjects);
        }

        private void HandleTimerElapsed(object state) {
            Synchronize();
        }

        private void Invoke(Action method) {
            // The state is captured before Stop so monitoring resumes only if it was running when
            // the call began.
            bool isStarted = isEnabled;

            try {
                Stop();
                // Stopping first keeps a timer callback from running the driver concurrently with
                // this call.
                InvokeSafely(method);
            }
            catch { /* do nothing in this particular case */ }

            // Start runs even after an exception, because the catch above swallows every failure
            // from the driver call.
            if (isStarted) Start();
        }

        private void UpdateDriverObjects() {
            // The previous connection is closed before new device objects replace it, so only one
            // connection is open at a time.
            if (connection != null)
                connection.Close();

            // CreateDevice returns null for a provider it does not handle; then there is no
            // connection either.
            device     = project.Device.CreateDevice();
            connection = device != null ? device.CreateConnection() : null;
            
            // CreateConnection may return null, in which case no connection is opened.
            if (connection != null)
                connection.Open();
        }

        /// <summary>
        /// The lock object is static, so every monitor instance shares one lock.
        /// </summary>
        private static readonly object SyncRoot = new object();

        private PlcDeviceConnection connection;
        private IPlcDevice device;
        private bool isEnabled;
        private WatchProject project;
        private WatchNodeCollection nodes;
        private Timer timer;
    }
}
