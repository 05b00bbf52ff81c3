using System.Collections.Generic;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace QuateLio.Hardware
{
    /// <summary>
    /// A serial port offered to the user: its name, and its number (COM3 is 3) as the payload.
    /// </summary>
    public class CommPortItem
    {
        public string Name { get; }
        public int Payload { get; }

        public CommPortItem(string name, int payload)
        {
            Name = name;
            Payload = payload;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The serial ports loggers can be reached on.
    /// </summary>
    public static class CommPort
    {
        private const int FixedPortCount = 16;

        /// <summary>
        /// The COM ports present on this machine, in number order.
        /// </summary>
        public static List<CommPortItem> FindCommPorts()
        {
            List<CommPortItem> ports = new List<CommPortItem>();
            foreach (string name in SerialPort.GetPortNames())
            {
                Match m = Regex.Match(name, @"^COM(\d+)$");
                if (m.Success)
                    ports.Add(new CommPortItem(name, int.Parse(m.Groups[1].Value)));
            }
            ports.Sort((a, b) => a.Payload.CompareTo(b.Payload));
            return ports;
        }

        /// <summary>
        /// COM1 to COM16, whether present or not.
        /// </summary>
        public static List<CommPortItem> FixedComPortList()
        {
            List<CommPortItem> ports = new List<CommPortItem>();
            for (int i = 1; i <= FixedPortCount; i++)
                ports.Add(new CommPortItem("COM" + i, i));
            return ports;
        }
    }
}
