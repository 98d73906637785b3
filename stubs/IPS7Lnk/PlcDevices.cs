/*
 * Stand-in for the PLC library IPS7Lnk.Advanced: devices, their end points and connections, and
 * the PLC itself, held in memory. Each end point has one memory image in the process, so what one
 * connection writes another reads. A VirtualDevice always opens; a SimaticDevice stands in for a
 * PLC on this machine and opens only at a loopback address.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace IPS7Lnk.Advanced
{
    public abstract class PlcDeviceEndPoint
    {
    }

    public class IPDeviceEndPoint : PlcDeviceEndPoint
    {
        private readonly IPAddress address;
        private readonly int rack;
        private readonly int slot;

        public IPDeviceEndPoint(IPAddress address, int rack, int slot)
        {
            this.address = address;
            this.rack = rack;
            this.slot = slot;
        }

        public IPAddress Address
        {
            get { return address; }
        }

        public override string ToString()
        {
            return string.Format("{0}, Rack {1}, Slot {2}", address, rack, slot);
        }
    }

    public interface IPlcDevice
    {
        PlcDeviceEndPoint EndPoint { get; }

        PlcDeviceConnection CreateConnection();
    }

    /// <summary>
    /// Numbered as the program's WatchDeviceType, which is cast to it.
    /// </summary>
    public enum SimaticDeviceType
    {
        Logo,
        S7200,
        S7300_400,
        S71200,
        S71500
    }

    public class SimaticDevice : IPlcDevice
    {
        public SimaticDevice(PlcDeviceEndPoint endPoint)
        {
            EndPoint = endPoint;
            Type = SimaticDeviceType.S7300_400;
        }

        public PlcDeviceEndPoint EndPoint { get; private set; }

        public SimaticDeviceType Type { get; set; }

        public PlcDeviceConnection CreateConnection()
        {
            var endPoint = EndPoint as IPDeviceEndPoint;
            // Unlike the real library's SimaticDevice, which connects to a PLC at its IP address
            // over the network, this stub lets a connection open only when the end point is an IP
            // end point with a loopback address.
            bool reachable = endPoint != null && IPAddress.IsLoopback(endPoint.Address);
            return new PlcDeviceConnection(this, reachable);
        }
    }

    public class VirtualDevice : IPlcDevice
    {
        public VirtualDevice(PlcDeviceEndPoint endPoint)
        {
            EndPoint = endPoint;
        }

        public PlcDeviceEndPoint EndPoint { get; private set; }

        public PlcDeviceConnection CreateConnection()
        {
            return new PlcDeviceConnection(this, true);
        }
    }

    public class PlcDeviceConnection : IPlcStatusProvider
    {
        private readonly PlcStatus status = new PlcStatus();
        private readonly bool reachable;
        private PlcMemory memory;

        internal PlcDeviceConnection(IPlcDevice device, bool reachable)
        {
            Device = device;
            this.reachable = reachable;
        }

        public IPlcDevice Device { get; private set; }

        public PlcStatus Status
        {
            get { return status; }
        }

        public void Open()
        {
            if (reachable)
            {
                // In this stub the values are read from and written to a memory image held in this
                // process for the end point, not to a PLC.
                memory = PlcMemory.Of(Device.EndPoint);
                status.Clear();
            }
            else
            {
                status.Update(PlcStatusCode.ConnectionFailed,
                    string.Format("No PLC answers at {0}.", Device.EndPoint));
            }

            PlcNotifications.Evaluate(this);
            if (memory != null)
                PlcNotifications.RaiseConnectionOpened(this);
        }

        public void Close()
        {
            memory = null;
        }

        public void ReadValues(IEnumerable<IPlcValue> values)
        {
            Transfer(values, (value, memory) => value.Read(memory));
        }

        public void WriteValues(IEnumerable<IPlcValue> values)
        {
            Transfer(values, (value, memory) => value.Write(memory));
        }

        private void Transfer(IEnumerable<IPlcValue> values, Action<IPlcImageValue, PlcMemory> transfer)
        {
            foreach (var value in values)
            {
                if (memory == null)
                    value.Status.Update(PlcStatusCode.NotConnected, "The connection is not open.");
                else
                    transfer((IPlcImageValue)value, memory);
                PlcNotifications.Evaluate(value);
            }
        }
    }

    /// <summary>
    /// The memory of the stand-in PLC at one end point: an area a data block or the M, I or Q
    /// area, each growing as it is reached.
    /// </summary>
    internal sealed class PlcMemory
    {
        private static readonly Dictionary<string, PlcMemory> Images = new Dictionary<string, PlcMemory>();
        private readonly Dictionary<string, byte[]> areas = new Dictionary<string, byte[]>();

        public static PlcMemory Of(PlcDeviceEndPoint endPoint)
        {
            lock (Images)
            {
                PlcMemory memory;
                if (!Images.TryGetValue(endPoint.ToString(), out memory))
                    Images.Add(endPoint.ToString(), memory = new PlcMemory());
                return memory;
            }
        }

        public byte[] Read(PlcAddress address, int count)
        {
            lock (areas)
            {
                var data = new byte[count];
                Array.Copy(Reach(address, count), address.ByteNumber, data, 0, count);
                return data;
            }
        }

        public void Write(PlcAddress address, byte[] data)
        {
            lock (areas)
            {
                var area = Reach(address, data.Length);
                if (address.RawType == PlcRawType.Bit)
                {
                    int mask = 1 << address.BitNumber;
                    area[address.ByteNumber] = (byte)((area[address.ByteNumber] & ~mask) | (data[0] & mask));
                }
                else
                {
                    Array.Copy(data, 0, area, address.ByteNumber, data.Length);
                }
            }
        }

        private byte[] Reach(PlcAddress address, int count)
        {
            string name = address.Operand.ToString();
            byte[] area;
            if (!areas.TryGetValue(name, out area))
                area = new byte[0];
            if (area.Length < address.ByteNumber + count)
                Array.Resize(ref area, address.ByteNumber + count);
            areas[name] = area;
            return area;
        }
    }

    public static class PlcNotifications
    {
        public delegate bool EvaluateStatusDelegate(IPlcStatusProvider provider);

        public static event EventHandler<PlcDeviceConnectionEventArgs> ConnectionOpened;

        /// <summary>
        /// Called with a connection after it opens or fails to, and with each value after a read
        /// or a write.
        /// </summary>
        public static EvaluateStatusDelegate EvaluateStatus { get; set; }

        internal static void Evaluate(IPlcStatusProvider provider)
        {
            var evaluate = EvaluateStatus;
            if (evaluate != null)
                evaluate(provider);
        }

        internal static void RaiseConnectionOpened(PlcDeviceConnection connection)
        {
            var handler = ConnectionOpened;
            if (handler != null)
                handler(null, new PlcDeviceConnectionEventArgs(connection));
        }

        public class PlcDeviceConnectionEventArgs : EventArgs
        {
            internal PlcDeviceConnectionEventArgs(PlcDeviceConnection connection)
            {
                Connection = connection;
            }

            public PlcDeviceConnection Connection { get; private set; }
        }
    }
}
