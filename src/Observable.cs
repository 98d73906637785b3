/*
 * Base for objects that raise property notifications and run their handlers through an optional
 * ISynchronizeInvoke target. Derived classes call RaisePropertyChanged or RaisePropertyChanging,
 * which build the event arguments and pass through the virtual On methods into InvokeSafely. A
 * separate system-handler chain is raised through OnGenericChanged whenever SynchronizeInvoke is
 * set to a different target.
 */
using System;
using System.ComponentModel;
using System.Threading;

public abstract class Observable : INotifyPropertyChanged, INotifyPropertyChanging
{
    private ISynchronizeInvoke synchronizeInvoke;
    private EventHandler systemHandler;

    public event PropertyChangedEventHandler PropertyChanged;
    public event PropertyChangingEventHandler PropertyChanging;

    public void AddSystemHandler(System.EventHandler handler)
    {
        EventHandler current = this.systemHandler;
        EventHandler previous;
        do
        {
            previous = current;
            // If another thread changed the field between the read and the swap, CompareExchange
            // stores nothing and returns the newer chain, so the loop retries with it.
            // Delegate.Combine keeps duplicates, so adding one handler twice calls it twice.
            current = Interlocked.CompareExchange(ref this.systemHandler, (EventHandler)Delegate.Combine(previous, handler), previous);
        }
        while (current != previous);
    }

    public void RemoveSystemHandler(System.EventHandler handler)
    {
        EventHandler current = this.systemHandler;
        EventHandler previous;
        do
        {
            previous = current;
            // Removing a handler that is not in the chain leaves the chain as it was.
            current = Interlocked.CompareExchange(ref this.systemHandler, (EventHandler)Delegate.Remove(previous, handler), previous);
        }
        while (current != previous);
    }

    [Browsable(false)]
    public ISynchronizeInvoke SynchronizeInvoke
    {
        get
        {
            return this.synchronizeInvoke;
        }
        set
        {
            // Assigning the current target again raises nothing.
            if (this.synchronizeInvoke != value)
            {
                this.synchronizeInvoke = value;

                this.OnGenericChanged(EventArgs.Empty);
            }
        }
    }

    protected void InvokeSafely(System.Action action)
    {
        // Invoke blocks until the action has run on the target's thread. With no target, or when
        // already on that thread, the action runs inline.
        if ((this.synchronizeInvoke != null) && (this.synchronizeInvoke.InvokeRequired))
        {
            this.synchronizeInvoke.Invoke(action, null);
        }
        else
        {
            action();
        }
    }

    protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Copying the delegate to a local keeps the null check and the call on the same chain,
        // even if subscribers change in between.
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            this.InvokeSafely(() => handler(this, e));
        }
    }

    protected virtual void OnPropertyChanging(System.ComponentModel.PropertyChangingEventArgs e)
    {
        PropertyChangingEventHandler handler = this.PropertyChanging;
        if (handler != null)
        {
            this.InvokeSafely(() => handler(this, e));
        }
    }

    protected virtual void OnGenericChanged(System.EventArgs e)
    {
        EventHandler handler = this.systemHandler;
        if (handler != null)
        {
            this.InvokeSafely(() => handler(this, e));
        }
    }

    protected void RaisePropertyChanged(string propertyName)
    {
        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    protected void RaisePropertyChanging(string propertyName)
    {
        this.OnPropertyChanging(new PropertyChangingEventArgs(propertyName));
    }
}
