using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

/// <summary>
/// Implements base functionality for an object that needs to notify clients about property value changes.
/// </summary>
public abstract class NotifyingObject : INotifyPropertyChanged, INotifyPropertyChanging
{
    private ISynchronizeInvoke synchronizeInvoke;

    private PropertyChangedEventHandler propertyChanged;
    private PropertyChangingEventHandler propertyChanging;
    private EventHandler changed;

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Event that occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            var handler = this.propertyChanged;
            while ( true )
            {
                var original = handler;
                var copy = ( PropertyChangedEventHandler )Delegate.Combine( original, value );
                handler = System.Threading.Interlocked.CompareExchange( ref this.propertyChanged, copy, original );
                if ( handler == original )
                    break;
            }
        }
        remove
        {
            var handler = this.propertyChanged;
            while ( true )
            {
                var original = handler;
                var copy = ( PropertyChangedEventHandler )Delegate.Remove( original, value );
                handler = System.Threading.Interlocked.CompareExchange( ref this.propertyChanged, copy, original );
                if ( handler == original )
                    break;
            }
        }
    }

    #endregion

    #region INotifyPropertyChanging Members

    /// <summary>
    /// Event that occurs when a property value is changing.
    /// </summary>
    public event PropertyChangingEventHandler PropertyChanging
    {
        add
        {
            var handler = this.propertyChanging;
            while( true )
            {
                var original = handler ;
                var copy = (PropertyChangingEventHandler)Delegate.Combine( original, value );
                handler = System.Threading.Interlocked.CompareExchange( ref this.propertyChanging, copy, original );
                if( handler ==  original)
                    break;
            }
        }
        remove
        {
            var handler = this.propertyChanging;
            while( true )
            {
                var original = handler;
                var copy = (PropertyChangingEventHandler)Delegate.Remove( original, value );
                handler = System.Threading.Interlocked.CompareExchange( ref this.propertyChanging, copy, original );
                if( handler ==  original)
                    break;
            }
        }
    }
    #endregion

    public void AddChangedHandler( EventHandler value)
    {
        var handler = this.changed;
        while (true)
        {
            var original = handler;
            var copy = (EventHandler)Delegate.Combine( original, value );
            handler = System.Threading.Interlocked.CompareExchange( ref this.changed, copy, original );
            if (handler == original)
                break;
        }
    }

    public void RemoveChangedHandler( EventHandler value )
    {
        var handler = this.changed;
        while (true)
        {
            var original = handler;
            var copy = ( EventHandler )Delegate.Remove( original, value );
            handler = System.Threading.Interlocked.CompareExchange( ref this.changed, copy, original );
            if (handler == original)
                break;
        }
    }

    /// <summary>
    /// Gets the <see cref="ISynchronizeInvoke"/> interface that is used to synchronize the asynchronous events that are raised thru the <see cref="NotifyingObject"/>.
    /// </summary>
    [Browsable( false )]
    public ISynchronizeInvoke SynchronizeInvoke
    {
        get { return this.synchronizeInvoke; }
        set
        {
            if( !ReferenceEquals( this.synchronizeInvoke, value ) )
            {
                this.synchronizeInvoke = value;
                OnChanged( EventArgs.Empty );
            }
        }
    }


    /// <summary>
    /// Invokes the specified delegate using the <see cref="SynchronizeInvoke"/> field, if it is not null.
    /// </summary>
    /// <param name="delegate">Delegate to invoke.</param>
    protected void RunOnSyncThread( Action @delegate )
    {
        if( this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired )
            this.synchronizeInvoke.Invoke( @delegate, null );
        else
            @delegate( );
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event with the provided <paramref name="e"/>.
    /// </summary>
    /// <param name="e">Propert changed arguments.</param>
    protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
    {
        var handler = this.propertyChanged;
        if( handler != null )
            this.RunOnSyncThread( () => handler( this, e ) );
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanging"/> event with the provided <paramref name="e"/>.
    /// </summary>
    /// <param name="e">Propert changed arguments.</param>
    protected virtual void OnPropertyChanging( PropertyChangingEventArgs e )
    {
        var handler = this.propertyChanging;
        if( handler != null )
            this.RunOnSyncThread( () => handler( this, e ) );
    }

    /// <summary>
    /// Notifies the changed handlers with the provided <paramref name="e"/>.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected virtual void OnChanged( EventArgs e )
    {
        var handler = this.changed;
        if (handler != null)
            this.RunOnSyncThread( () => handler( this, e ) );
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event with the provided property name.
    /// </summary>
    /// <param name="propertyName">Property name</param>
    protected void RaisePropertyChanged( string propertyName )
    {
        this.OnPropertyChanged( new PropertyChangedEventArgs( propertyName ) );
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanging"/> event with the provided property name.
    /// </summary>
    /// <param name="propertyName">Property name</param>
    protected void RaisePropertyChanging( string propertyName )
    {
        this.OnPropertyChanging( new PropertyChangingEventArgs( propertyName ) );
    }
}
