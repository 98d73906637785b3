using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IPS7Lnk.Advanced;

namespace S7Watch
{
    /// <summary>
    /// Represents a node within the tree view control.
    /// </summary>
    public class WatchNode : NotifyingObject
    {
        #region Constructors

        public WatchNode( PlcWatchEntry entry )
        {
            this.entry = entry;
            this.entry.PropertyChanged += new PropertyChangedEventHandler( Entry_PropertyChanged );

            this.UpdateValueBuffer( );
        }

        #endregion

        #region PLC properties

        public PlcAddress Address
        {
            get { return this.entry.Address; }
            set { this.entry.Address = value; }
        }

        [Browsable( false )]
        public PlcWatchEntry Entry
        {
            get { return this.entry; }
        }

        [Browsable( false )]
        public bool HasValueChanged
        {
            get { return this.isDirty; }
        }

        public bool IsEditing
        {
            get { return this.isEditing; }
        }

        public WatchEntryType Type
        {
            get { return this.entry.Type; }
            set { this.entry.Type = value; }
        }

        public IPS7Lnk.Advanced.PlcStatus Status
        {
            get { return this.valueBuffer.Status; }
        }

        public int StatusCode
        {
            get { return ( int )this.valueBuffer.Status.Code; }
        }

        public Image StatusImage
        {
            get { return ( this.valueBuffer.Status.Code == default( IPS7Lnk.Advanced.PlcStatusCode ) ) ? Images.fs( ) : Images.fn( ); }
        }

        public string StatusText
        {
            get { return this.valueBuffer.Status.Text; }
        }

        public object Value
        {
            get { return this.value; }
            set
            {
                if( !ReferenceEquals( this.value, value ) )
                {
                    bool success = false;

                    // For boolean or numeric type is the value possibly a string.
                    WatchEntryType type = this.entry.Type;
                    if( type == WatchEntryType.Bool )
                    {
                        bool tmp;
                        success = bool.TryParse( ( string )value, out tmp );
                        if( !success )
                        {
                            int number;
                            success = int.TryParse( ( string )value, out number );
                            if( success )
                                tmp = number != 0;
                        }

                        if( success )
                            value = tmp;
                    }

                    // For certaint types we need to convert a string to a more meaningful type first.
                    if( type == WatchEntryType.Time || type == WatchEntryType.TimeOfDay )
                    {
                        TimeSpan tmp;
                        success = TimeSpan.TryParse( ( string )value, out tmp );

                        if( success )
                            value = tmp;
                    }
                    else if( type == WatchEntryType.Date || type == WatchEntryType.DateTime )
                    {
                        DateTime tmp;
                        success = DateTime.TryParse( ( string )value, out tmp );

                        if( success )
                            value = tmp;
                    }
                    else // No conversion needed, just try converting the type.
                    {
                        try
                        {
                            value = Convert.ChangeType( value, this.valueBuffer.Type.FrameworkType );
                            success = true;
                        }
                        catch( FormatException )
                        {
                            success = false;
                        }
                    }

                    // No conversion possible/needed and value is not the same type, so don't set this value.
                    if( success )
                    {
                        this.value = value;
                        this.isDirty = true;
                        this.RaisePropertyChanged( Constants.Value );
                    }
                }
            }
        }

        [Browsable( false )]
        public IPlcValue ValueBuffer
        {
            get { return this.valueBuffer; }
        }

        #endregion

        #region Methods

        public void AcceptValueChanges( )
        {
            this.valueBuffer.Value = this.value;
            this.isDirty = false;
        }

        public void BeginEdit( )
        {
            this.isEditing = true;
        }

        public void EndEdit( )
        {
            this.isEditing = false;
        }

        public byte[] GetValueBytes( )
        {
            WatchEntryType type = this.entry.Type;
            object value = this.value;

            if( type == WatchEntryType.Bool )
            {
                byte b = 0x00;

                if( ( bool )value )
                    b = ( byte )( 1 << this.Address.BitNumber );

                return new byte[] { b };
            }

            if( type == WatchEntryType.Byte )
                return new byte[] { ( byte )value };

            if( type == WatchEntryType.Char )
                return BitConverter.GetBytes( ( char )value );

            if( type == WatchEntryType.DInt )
                return BitConverter.GetBytes( ( int )value );

            if( type == WatchEntryType.Int )
                return BitConverter.GetBytes( ( short )value );

            if( type == WatchEntryType.DWord )
                return BitConverter.GetBytes( ( uint )value );

            if( type == WatchEntryType.Word )
                return BitConverter.GetBytes( ( ushort )value );

            if( type == WatchEntryType.Real )
                return BitConverter.GetBytes( ( float )value );

            if( type == WatchEntryType.Double )
                return BitConverter.GetBytes( ( double )value );

            if( type == WatchEntryType.String )
                return Encoding.ASCII.GetBytes( ( string )value );

            if( type == WatchEntryType.Time || type == WatchEntryType.TimeOfDay )
                return BitConverter.GetBytes( ( ( TimeSpan )value ).TotalMilliseconds );

            if( type == WatchEntryType.Date || type == WatchEntryType.DateTime )
                return BitConverter.GetBytes( ( ( DateTime )value ).ToBinary( ) );

            return new byte[ 0 ];
        }

        public void RejectValueChanges( )
        {
            this.value = this.valueBuffer.Value;
            this.isDirty = false;
            this.RaisePropertyChanged( Constants.Value );
        }

        private void Entry_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Determine whether and which visible properties changed, and raise an appropriate event.
            if( e.PropertyName == Constants.Address )
                this.RaisePropertyChanged( Constants.Address );
            else if( e.PropertyName == Constants.Comment )
                this.RaisePropertyChanged( Constants.Comment );

            if( e.PropertyName == Constants.Address || e.PropertyName == Constants.Comment )
                this.UpdateValueBuffer( );
        }

        private void ValueBuffer_Changed( object sender, ValueChangedEventArgs e )
        {
            if( !this.isDirty )
                this.RejectValueChanges( );
        }

        private void ValueBuffer_Status_Changed( object sender, EventArgs e )
        {
            this.RaisePropertyChanged( Constants.Status );
            this.RaisePropertyChanged( Constants.StatusImage );
            this.RaisePropertyChanged( Constants.StatusCode );
            this.RaisePropertyChanged( Constants.StatusText );
        }

        private void UpdateValueBuffer( )
        {
            // Create new value buffer based on address type.
            PlcAddress address = this.entry.Address;
            WatchEntryType type = this.entry.Type;

            IPlcValue buffer = this.valueBuffer;


                if( type == WatchEntryType.Bool ) buffer = new PlcBoolean( address ); // Boolean is special since it can have a bit number.
            else if( type == WatchEntryType.Byte ) buffer = new PlcByte( address );
            else if( type == WatchEntryType.Char ) buffer = new PlcChar( address );
            else if( type == WatchEntryType.Date ) buffer = new PlcDate( address );
            else if( type == WatchEntryType.DateTime ) buffer = new PlcDateTime( address );
            else if( type == WatchEntryType.DInt ) buffer = new PlcInt32( address );
            else if( type == WatchEntryType.DWord ) buffer = new PlcUInt32( address );
            else if( type == WatchEntryType.Int ) buffer = new PlcInt16( address );
            else if( type == WatchEntryType.Word ) buffer = new PlcUInt16( address );
            else if( type == WatchEntryType.Real ) buffer = new PlcReal( address );
            else if( type == WatchEntryType.Double ) buffer = new PlcDouble( address );
            else if( type == WatchEntryType.String ) buffer = new PlcString( address, 16 );
            else if( type == WatchEntryType.Time ) buffer = new PlcTime( address );
            else if( type == WatchEntryType.TimeOfDay ) buffer = new PlcTimeOfDay( address );

            // If there is a change, remove the event handlers from the old and attach them to the new value buffer.
            if( !ReferenceEquals( this.valueBuffer, buffer ) )
            {
                if( this.valueBuffer != null )
                {
                    this.valueBuffer.Changed -= new ValueChangedEventHandler( ValueBuffer_Changed );
                    this.valueBuffer.Status.Changed -= new EventHandler( ValueBuffer_Status_Changed );
                }

                this.valueBuffer = buffer;

                if( this.valueBuffer != null )
                {
                    this.valueBuffer.Changed += new ValueChangedEventHandler( ValueBuffer_Changed );
                    this.valueBuffer.Status.Changed += new EventHandler( ValueBuffer_Status_Changed );
                }

                // Retake value from current value buffer.
                this.RejectValueChanges( );
            }
        }

        #endregion

        #region Fields

        private PlcWatchEntry entry;
        private bool isDirty;
        private bool isEditing;
        private object value;
        private IPlcValue valueBuffer;

        #endregion
    }
}
