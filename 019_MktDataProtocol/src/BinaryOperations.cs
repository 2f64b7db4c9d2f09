using System;

namespace MktDataProtocol
{
    /// <summary>
    /// A fixed byte buffer read from the front: Count bytes are filled, the ones before Position
    /// are consumed, Length is what is left to read.
    /// </summary>
    public class BinaryOperations
    {
        public BinaryOperations(int size)
        {
            Buffer = new byte[size];
        }

        public byte[] Buffer { get; }
        public int Size => Buffer.Length;
        public int Count { get; set; }
        public int Position { get; set; }
        public int Length => Count - Position;

        /// <summary>
        /// Moves the unread bytes to the start of the buffer, so Position becomes 0.
        /// </summary>
        public void ShiftToFront()
        {
            int length = Length;
            if (Position > 0 && length > 0)
                Array.Copy(Buffer, Position, Buffer, 0, length);
            Count = Math.Max(length, 0);
            Position = 0;
        }
    }
}
