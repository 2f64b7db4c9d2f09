// Stand-in for Snappy.NET (Snappy block decompression): SnappyCodec reads the uncompressed length
// preamble and decodes a Snappy block (literals and back-references).
using System;

namespace Snappy
{
    public static class SnappyCodec
    {
        /// <summary>
        /// The uncompressed length, a little-endian base-128 varint at the start of the block.
        /// </summary>
        public static int GetUncompressedLength(byte[] input)
        {
            return GetUncompressedLength(input, 0, input.Length);
        }

        public static int GetUncompressedLength(byte[] input, int offset, int length)
        {
            var position = offset;
            return ReadLength(input, ref position, offset + length);
        }

        /// <summary>
        /// Decodes the block input[offset, offset + length) into output from outOffset and returns
        /// the number of bytes written.
        /// </summary>
        public static int Uncompress(byte[] input, int offset, int length, byte[] output, int outOffset)
        {
            var end = offset + length;
            var position = offset;
            var expected = ReadLength(input, ref position, end);
            if (output.Length - outOffset < expected)
                throw new ArgumentOutOfRangeException(nameof(output), "The output buffer is too small.");

            var written = outOffset;
            while (position < end)
            {
                int tag = input[position++];
                int copyLength;
                int copyOffset;
                switch (tag & 3)
                {
                    case 0: // literal
                        var literal = tag >> 2;
                        if (literal >= 60)
                        {
                            var bytes = literal - 59;
                            literal = 0;
                            for (var i = 0; i < bytes; i++)
                                literal |= Byte(input, position++, end) << (8 * i);
                        }
                        literal++;
                        if (position + literal > end || written + literal > outOffset + expected)
                            throw new InvalidOperationException("Corrupt Snappy block: literal runs past the end.");
                        Buffer.BlockCopy(input, position, output, written, literal);
                        position += literal;
                        written += literal;
                        continue;
                    case 1: // copy with 1-byte offset
                        copyLength = ((tag >> 2) & 7) + 4;
                        copyOffset = ((tag >> 5) << 8) | Byte(input, position++, end);
                        break;
                    case 2: // copy with 2-byte offset
                        copyLength = (tag >> 2) + 1;
                        copyOffset = Byte(input, position, end) | (Byte(input, position + 1, end) << 8);
                        position += 2;
                        break;
                    default: // copy with 4-byte offset
                        copyLength = (tag >> 2) + 1;
                        copyOffset = Byte(input, position, end) | (Byte(input, position + 1, end) << 8) | (Byte(input, position + 2, end) << 16) | (Byte(input, position + 3, end) << 24);
                        position += 4;
                        break;
                }

                if (copyOffset <= 0 || copyOffset > written - outOffset || written + copyLength > outOffset + expected)
                    throw new InvalidOperationException("Corrupt Snappy block: bad back-reference.");
                // Byte by byte, since a copy may overlap the bytes it is producing.
                for (var i = 0; i < copyLength; i++, written++)
                    output[written] = output[written - copyOffset];
            }

            return written - outOffset;
        }

        private static int ReadLength(byte[] input, ref int position, int end)
        {
            var result = 0;
            for (var shift = 0; shift < 35; shift += 7)
            {
                int b = Byte(input, position++, end);
                result |= (b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                    return result;
            }
            throw new InvalidOperationException("Corrupt Snappy block: bad length preamble.");
        }

        private static int Byte(byte[] input, int position, int end)
        {
            if (position >= end)
                throw new InvalidOperationException("Corrupt Snappy block: unexpected end.");
            return input[position];
        }
    }
}
