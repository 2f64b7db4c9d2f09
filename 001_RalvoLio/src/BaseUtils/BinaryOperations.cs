using System;

namespace BaseUtils
{
    /// <summary>
    /// A fixed-size byte buffer read from the front: bytes are appended at <see cref="Count"/>,
    /// read from <see cref="Position"/>; what is still unread is <see cref="Length"/> long.
    /// </summary>
    public class BinaryOperations
    {
        public BinaryOperations(int size)
        {
            Buffer = new byte[size];
        }

        public byte[] Buffer { get; }

        public int Size => Buffer.Length;

        /// <summary>
        /// The bytes held, read or not.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Where the next unread byte is.
        /// </summary>
        public int Position { get; set; }

        public int Length => Count - Position;

        /// <summary>
        /// Moves the unread bytes to the start of the buffer, making room at the end.
        /// </summary>
        public void ShiftToFront()
        {
            int unread = Length;
            if (unread > 0 && Position > 0)
            {
                System.Buffer.BlockCopy(Buffer, Position, Buffer, 0, unread);
            }
            Count = Math.Max(unread, 0);
            Position = 0;
        }
    }

    public static class Memory
    {
        /// <summary>
        /// Copies <paramref name="count"/> bytes from one array to another.
        /// </summary>
        public static void Copy(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int count)
        {
            System.Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, count);
        }
    }
}
