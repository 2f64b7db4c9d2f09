/*
 * Serializes two message types that carry supplemental fields for one dimension, numeric values in
 * one and text values in the other. Each type writes the base header first, then dimension type,
 * dimension key, the FastString symbol of size 32, symbol code and count, then count pairs.
 * VirtualReadData consumes the same sequence in the same order and returns the bytes it used, so
 * each read method must change together with its write method. The fixed members come first and
 * the variable list last, so a reader knows how many pairs follow before it reaches them.
 */
using System;
using BaseUtils;
using RalvoLio.Models.DataClient;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    /// <summary>
    /// Supplemental numeric fields of one dimension (a symbol, global, or the user): the dimension,
    /// the symbol it names, a count, then that many (field type, value) pairs.
    /// </summary>
    public class SupplementalNumericFields_MP : Header
    {
        /// <summary>
        /// Computed once, when the type is first used, by IOReady.SizeOf, and handed to the Header
        /// constructor together with the message type.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(SupplementalNumericFields_MP));

        public SupplementalNumericFields_MP()
            : base(_IOSize, MessageType.SYMBOL_SUPPLEMENTAL_NUMERIC_FIELDS_MP)
        {
        }

        public byte dimensionType;
        public uint DimensionKey;
        [IOSize(32)] public FastString symbol = new FastString(32);
        public uint symc;
        /// <summary>
        /// Number of pairs on the wire; VirtualWriteData loops on this rather than on
        /// Fields.Length, so it must be set to the field count before writing, and a count above
        /// Fields.Length throws IndexOutOfRangeException.
        /// </summary>
        public ushort count;

        /// <summary>
        /// Carries [IOExclude] and is filled and emitted by hand in the read and write loops; it
        /// starts empty, so a fresh message has no fields.
        /// </summary>
        [IOExclude] public SupplementalNumericFld[] Fields = new SupplementalNumericFld[0];
        public SupplementalFieldDimensionType DimensionType { get => (SupplementalFieldDimensionType)dimensionType; set => dimensionType = (byte)value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public override uint SymbolCode { get => symc; set => symc = value; }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out dimensionType);
            offset += IOReady.ReadMember(buffer, offset, out DimensionKey);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out count);
            // Replaces any previous array; a count of 0 leaves an empty array and reads no pairs.
            Fields = new SupplementalNumericFld[count];
            for (int i = 0; i < count; i++)
            {
                // Each pair is a ushort field type followed by a double value; the type is cast to
                // the enum without checking that it names a defined member.
                offset += IOReady.ReadMember(buffer, offset, out ushort fieldType);
                offset += IOReady.ReadMember(buffer, offset, out double value);
                Fields[i] = new SupplementalNumericFld { FieldType = (SupplementalNumericFieldType)fieldType, Value = value };
            }
            // Bytes consumed from start, which the caller adds to its own offset.
            return offset - start;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, dimensionType);
            offset += IOReady.WriteMember(buffer, offset, DimensionKey);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, count);
            for (int i = 0; i < count; i++)
            {
                // The field type goes out as a ushort to match the read side.
                offset += IOReady.WriteMember(buffer, offset, (ushort)Fields[i].FieldType);
                offset += IOReady.WriteMember(buffer, offset, Fields[i].Value);
            }
            return offset - start;
        }
    }

    /// <summary>
    /// Supplemental text fields of one dimension: as the numeric ones, with 64-byte texts.
    /// </summary>
    public class SupplementalStringFields_MP : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(SupplementalStringFields_MP));

        public SupplementalStringFields_MP()
            : base(_IOSize, MessageType.SYMBOL_SUPPLEMENTAL_STRING_FIELDS_MP)
        {
        }

        public byte dimensionType;
        public uint DimensionKey;
        [IOSize(32)] public FastString symbol = new FastString(32);
        public uint symc;
        public ushort count;

        /// <summary>
        /// Capacity of the single FastString used for every text value, on both read and write.
        /// </summary>
        private const int value_len = 64;
        [IOExclude] public SupplementalStringFld[] Fields = new SupplementalStringFld[0];
        public SupplementalFieldDimensionType DimensionType { get => (SupplementalFieldDimensionType)dimensionType; set => dimensionType = (byte)value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public override uint SymbolCode { get => symc; set => symc = value; }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out dimensionType);
            offset += IOReady.ReadMember(buffer, offset, out DimensionKey);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out count);
            Fields = new SupplementalStringFld[count];
            // One buffer serves all pairs: each text is read into it and copied out as a string
            // before the next read overwrites it.
            var text = new FastString(value_len);
            for (int i = 0; i < count; i++)
            {
                offset += IOReady.ReadMember(buffer, offset, out ushort fieldType);
                offset += text.VirtualReadData(buffer, offset);
                Fields[i] = new SupplementalStringFld { FieldType = (SupplementalStringFieldType)fieldType };
                Fields[i].ValueStr.Value = text.AsString;
            }
            return offset - start;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            int start = offset;
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, dimensionType);
            offset += IOReady.WriteMember(buffer, offset, DimensionKey);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, count);
            var text = new FastString(value_len);
            for (int i = 0; i < count; i++)
            {
                offset += IOReady.WriteMember(buffer, offset, (ushort)Fields[i].FieldType);
                // Each value passes through the shared FastString of capacity value_len before it
                // is written, matching how the read loop takes it back.
                text.CopyFrom(Fields[i].ValueStr.Value, true);
                offset += text.VirtualWriteData(buffer, offset);
            }
            return offset - start;
        }
    }
}
