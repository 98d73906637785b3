/*
 * A binding list of watch nodes that copies the owner monitor's SynchronizeInvoke onto every node
 * on each list change and whenever the handler registered with the owner is called.
 */
using System;
using System.ComponentModel;

namespace S7Watch
{
    public class WatchNodeCollection : BindingList<WatchNode>
    {
        private WatchMonitor owner;

        public WatchNodeCollection(WatchMonitor owner)
        {
            this.owner = owner;
            this.owner.AddSystemHandler(HandleOwnerSynchronizeInvokeChanged);
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Linking runs before the base call, so ListChanged listeners see nodes that are
            // already linked.
            LinkSynchronizeInvoke();
            base.OnListChanged(e);
        }

        private void HandleOwnerSynchronizeInvokeChanged(object sender, EventArgs e)
        {
            LinkSynchronizeInvoke();
        }

        private void LinkSynchronizeInvoke()
        {
            for (int i = 0; i < Count; i++)
                Items[i].SynchronizeInvoke = owner.SynchronizeInvoke;
        }
    }
}
