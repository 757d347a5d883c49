using System;

namespace DraroNex
{
    /// <summary>
    /// One line read from a device, or a command sent to it.
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Output lines keep the time the line was read, not the time it was written.
        /// </summary>
        public DateTime DateTime { get; }

        public string Data { get; }

        /// <summary>
        /// False for a command the program sent.
        /// </summary>
        public bool Received { get; }

        public Line(DateTime dateTime, string data, bool received)
        {
            DateTime = dateTime;
            Data = data;
            Received = received;
        }
    }
}
