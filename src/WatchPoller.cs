/*
 * Keeps a list of watch nodes in step with a project's entries and exchanges their values with a
 * PLC over one connection. A threading timer, started only by Start, calls ApplyChanges every
 * project interval. Reads, writes, relays and reconnects all go through InvokeTimerAction. It
 * takes the Sync lock, suspends the timer, runs the work through RunOnSyncThread, and restarts the
 * timer if it had been running. Sync is static, so every instance shares one lock.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using IPS7Lnk.Advanced;
using S7Watch;

/// <summary>
/// Implements the core watch functionality.
/// </summary>
public sealed class WatchPoller: NotifyingObject, IDisposable {
  #region Variables

  /// <summary>
  /// Synchronization object for locking access to shared data.
  /// </summary>
  private static readonly object Sync = new object();

  /// <summary>
  /// The active connection used for exchanging data with PLC.
  /// </summary>
  private PlcDeviceConnection connection;

  /// <summary>
  /// The active PLC device.
  /// </summary>
  private IPlcDevice device;

  /// <summary>
  /// Indicates whether watching is enabled.
  /// </summary>
  private bool enabled;

  /// <summary>
  /// Holds the value of the <see cref="P:Project" /> property.
  /// </summary>
  private WatchConfig project;

  /// <summary>
  /// Holds the value of the <see cref="P:Nodes" /> property.
  /// </summary>
  private WatchNodeList nodes;

  /// <summary>
  /// The timer used for scheduling the update callback method.
  /// </summary>
  private Timer timer;

  #endregion

  #region Initialization

  /// <summary>
  /// Initializes a new instance of the <see cref="WatchPoller" /> class.
  /// </summary>
  public WatchPoller(WatchConfig project) {
    this.project = project;
    // Any property change on the project, not only its device settings, closes and reopens the
    // connection.
    this.project.PropertyChanged += this.HandleParentPropertyChanged;

    this.nodes = new WatchNodeList(this);
    foreach(PlcWatchEntry entry in project.Entries) {
      this.nodes.Add(new WatchNode(entry));
    }
    // Subscribed only after the initial nodes are added, so building the list does not rewrite the
    // project's entries.
    this.nodes.ListChanged += this.HandleNodesListChanged;

    // Created without a due time, so the timer never fires until Start gives it one.
    this.timer = new Timer(this.HandleTimerCallback);

    // Called directly rather than through InvokeTimerAction, which skips its action while no
    // connection exists yet.
    InitializeConnection();
  }

  #endregion

  #region Properties

  /// <summary>
  /// Gets or sets a value indicating whether watching is enabled.
  /// </summary>
  /// <value>
  /// True if watching is enabled; otherwise, false.
  /// </value>
  public bool IsEnabled {
    get { return this.enabled; }
    set {
      if(this.enabled!=value) {
        if(value) {
          Start();
        }
        else {
          Stop();
        }
        // Notifies only when Start or Stop actually changed the flag.
        if(this.enabled==value) {
          RaisePropertyChanged("IsEnabled");
        }
      }
    }
  }

  /// <summary>
  /// Gets the collection of watch nodes.
  /// </summary>
  /// <value>
  /// The collection of watch nodes.
  /// </value>
  public WatchNodeList Nodes {
    get { return this.nodes; }
  }

  /// <summary>
  /// Gets the project this watch poller instance is bound to.
  /// </summary>
  /// <value>
  /// The project this watch poller instance is bound to.
  /// </value>
  public WatchConfig Project {
    get { return this.project; }
  }

  #endregion

  #region Methods

  /// <summary>
  /// Releases resources held by this instance.
  /// </summary>
  public void Dispose() {
    this.DisposeResources(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Performs a one-time read of all watch variable values.
  /// </summary>
  public void ReadAllValues() {
    this.InvokeTimerAction(delegate { ReadUpdate(); });
  }

  /// <summary>
  /// Performs a one-time update of watch data.
  /// </summary>
  public void ApplyChanges() {
    this.InvokeTimerAction(delegate { RelayUpdate(); });
  }

  /// <summary>
  /// Enables cyclic watch data updating. Does nothing if watching is enabled already.
  /// </summary>
  public void Start() {
    if(!this.enabled) {
      // The timer change and the flag update happen together under Sync, so InvokeTimerAction
      // never sees one without the other. Due time and period are both the project interval.
      lock(Sync) {
        this.timer.Change(this.project.Interval, this.project.Interval);
        this.enabled = true;
      }
    }
  }

  /// <summary>
  /// Disables watch data updating.
  /// </summary>
  public void Stop() {
    if(this.enabled) {
      lock(Sync) {
        // Infinite due time and period halt callbacks without releasing the timer, so Start can
        // resume it.
        this.timer.Change(Timeout.Infinite, Timeout.Infinite);
        this.enabled = false;
      }
    }
  }

  /// <summary>
  /// Performs a one-time write of all watch variable values.
  /// </summary>
  public void WriteAllValues() {
    this.InvokeTimerAction(delegate { WriteUpdate(); });
  }

  /// <summary>
  /// Releases the managed and optionally the unmanaged resources used by this instance.
  /// </summary>
  /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
  protected void DisposeResources(bool disposing) {
    if(disposing) {
      lock(Sync) {
        // Stopping first keeps timer ticks from reaching the connection while it is being closed.
        this.Stop();
        var conn = this.connection;
        if(conn!=null) {
          conn.Close();
        }
        // With the connection null, InvokeTimerAction ignores every later read, write or reconnect
        // request.
        this.connection = null;
        this.device     = null;
        // The timer is released and the project no longer holds this poller through its event.
        this.timer.Dispose();
        this.project.PropertyChanged -= this.HandleParentPropertyChanged;
      }
    }
  }

  #endregion // Methods

  #region Event Handlers

  /// <summary>
  /// Writes the current watch nodes back to the project's entries when the
  /// list of nodes changes.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">A <see cref="T:System.ComponentModel.ListChangedEventArgs"/> that contains the event data.</param>
  private void HandleNodesListChanged(object sender, ListChangedEventArgs e) {
    // Rebuilds the entries from scratch on every list change, so their order always follows the
    // node list.
    var list = this.project.Entries;
    list.Clear();
    foreach(var node in this.nodes) {
      list.Add(node.Entry);
    }
  }

  /// <summary>
  /// Handles the change of a property in the parent project and initializes
  /// the connection to PLC anew.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">A <see cref="T:System.ComponentModel.PropertyChangedEventArgs"/> that contains the event data.</param>
  private void HandleParentPropertyChanged(object sender,
    PropertyChangedEventArgs e)
  {
    this.InvokeTimerAction(delegate { InitializeConnection(); });
  }

  /// <summary>
  /// Applies the watch data changes when the update interval timer elapses.
  /// </summary>
  /// <param name="state">An object containing application-specific information
  /// relevant to the method invoked by this timer callback.</param>
  private void HandleTimerCallback(object state) {
    // Every tick performs a relay, not a full read.
    this.ApplyChanges();
  }

  #endregion // Event Handlers

  #region Helpers

  /// <summary>
  /// Reads IO and updates monitored variables. This method must never be
  /// called manually but instead by one of the update helper methods.
  /// </summary>
  private void ReadUpdate() {
    foreach(var node in this.nodes) {
      // Pending edits are dropped before the read, so after a full read each node reflects the PLC
      // value.
      node.RejectValueChanges();
    }
    // The Select is lazy and is enumerated only when ReadValues consumes it.
    var writers = this.nodes.Select(n => n.WriteValue); //!deferred!
    this.connection.ReadValues(writers);
  }

  /// <summary>
  /// Reads and writes IO to perform a relay of monitored variables. This
  /// method must never be called manually but instead by one of the update
  /// helper methods.
  /// </summary>
  private void RelayUpdate() {
    // Only nodes that can relay take part, split by AllowWrite. Given a writable node A and a
    // read-only node B, A's edits are accepted, A is written and then read back, while B is only
    // read.
    var nv = from n in this.nodes where n.CanRelay() select n;

    foreach(var g in nv.GroupBy(n => n.AllowWrite)) {
      var list = g.Select(n => n.WriteValue);
      if(g.Key) {
        foreach(var node in g) {
          node.AcceptValueChanges();
        }
        this.connection.WriteValues(list);
      }
      // Reading after the write refreshes writable nodes with what the PLC now holds; the
      // read-only group reaches only this step.
      this.connection.ReadValues(list);
    }
  }

  /// <summary>
  /// Reads and writes IO to perform a re-initialization of monitored variables.
  /// This method must never be called manually but instead by one of the update
  /// helper methods.
  /// </summary>
  private void WriteUpdate() {
    foreach(var node in this.nodes) {
      // Unlike RelayUpdate, this takes every node regardless of CanRelay or AllowWrite and writes
      // without reading back.
      node.AcceptValueChanges();
    }
    var writers = this.nodes.Select(n => n.WriteValue); //!deferred!
    this.connection.WriteValues(writers);
  }

  /// <summary>
  /// Runs an action on the synchronization thread while the update timer is
  /// suspended. This eliminates the connection's need to be protected against
  /// multi-threaded access.
  /// </summary>
  /// <param name="action">The action to be invoked.</param>
  private void InvokeTimerAction(Action action) {
    lock(Sync) {
      if(this.connection!=null) {
        // The local copy remembers whether the timer was running, because Stop clears the field.
        bool enabled = this.enabled;
        try {
          // Monitor locks are re-entrant for the owning thread, so Stop and Start can lock Sync
          // again here.
          this.Stop();
          RunOnSyncThread(action);
        }
        catch { }
        if(enabled) {
          this.Start();
        }
      }
    }
  }

  /// <summary>
  /// Initializes the connection to PLC.
  /// </summary>
  private void InitializeConnection() {
    // close current connection
    if(this.connection!=null) {
      this.connection.Close();
    }
    // create and open new connection
    this.device = this.project.Device.CreateDevice();
    // If no connection is created, the field stays null and InvokeTimerAction skips later actions.
    this.connection = this.device!=null ? this.device.CreateConnection() : null;
    if(this.connection!=null) {
      this.connection.Open();
    }
  }

  #endregion // Helpers
} // class WatchPoller
