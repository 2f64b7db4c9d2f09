/*
 * Turns message objects into fixed-layout bytes and back. Derived messages override
 * VirtualReadData and VirtualWriteData, move each field with the ReadMember/WriteMember overloads
 * or with the field classes FastString, ProtocolDecimal and ProtocolEnum, and add up the byte
 * count each call returns to advance the offset. SizeOf works out the layout size by reflection
 * over the fields, using IOSize for strings and arrays, and caches it per type. Clone uses that
 * size for the scratch buffer of a write-then-read round trip.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace BaseUtils
{
    /// <summary>
    /// The fixed wire size of a field: the byte length of a FastString or string, or the element
    /// count of an array.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class IOSizeAttribute : Attribute
    {
        public IOSizeAttribute(int size)
        {
            Size = size;
        }

        public int Size { get; }
    }

    /// <summary>
    /// A message with a fixed binary layout. Each message reads and writes its fields in wire order
    /// through ReadMember/WriteMember (little-endian; char and bool take one byte, DateTime its
    /// ticks); SizeOf gives the layout's size from the type's fields. Sequential, so the messages
    /// deriving from it may be sequential too.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public abstract class IOReady
    {
        /// <summary>
        /// Holds the layout size per message type, filled on the first SizeOf and shared across
        /// threads. Two racing callers may compute a size twice, but they always store the same
        /// value.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, int> Sizes = new ConcurrentDictionary<Type, int>();

        /// <summary>
        /// The base versions move nothing and return 0; an override returns the bytes it consumed
        /// or produced, starting at offset.
        /// </summary>
        public virtual int VirtualReadData(byte[] buffer, int offset)
        {
            return 0;
        }

        public virtual int VirtualWriteData(byte[] buffer, int offset)
        {
            return 0;
        }

        /// <summary>
        /// A copy made by writing this message out and reading it into a new T.
        /// </summary>
        public T Clone<T>() where T : IOReady, new()
        {
            // Twice the computed size and at least 2 bytes, so a 14-byte layout gets a 28-byte
            // buffer.
            byte[] buffer = new byte[Math.Max(SizeOf(GetType()), 1) * 2];
            VirtualWriteData(buffer, 0);
            T copy = new T();
            // The bytes are interpreted by T's read, not by this type's write, so the copy matches
            // only when both lay out their fields alike; fields the read leaves alone keep their
            // new T() defaults.
            copy.VirtualReadData(buffer, 0);
            return copy;
        }

        /// <summary>
        /// The bytes the type's instance fields take on the wire, its base types' fields included.
        /// </summary>
        public static int SizeOf(Type type)
        {
            return Sizes.GetOrAdd(type, ComputeSize);
        }

        private static int ComputeSize(Type type)
        {
            int size = 0;
            // Walks up the base chain and stops before IOReady and object. DeclaredOnly takes each
            // level's own fields, private ones of base classes included, so no field is counted
            // twice.
            for (Type current = type; current != null && current != typeof(object) && current != typeof(IOReady); current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Skips compiler-generated fields such as auto-property backing fields, so
                    // properties never add to the size; fields marked IOExclude are skipped too.
                    if (field.IsDefined(typeof(CompilerGeneratedAttribute), false) || field.IsDefined(typeof(IOExcludeAttribute), false))
                    {
                        continue;
                    }
                    // For example, an int, a FastString with IOSize(10) and a ProtocolDecimal give
                    // 4 + 10 + 16 = 30.
                    size += FieldSize(field.FieldType, field.GetCustomAttribute<IOSizeAttribute>());
                }
            }
            return size;
        }

        private static int FieldSize(Type fieldType, IOSizeAttribute ioSize)
        {
            if (fieldType.IsArray)
            {
                // Element size times the IOSize count, so int[] with IOSize(5) gives 20. An array
                // without IOSize counts 0, and an array of strings counts 0 per element.
                return ioSize == null ? 0 : ioSize.Size * FieldSize(fieldType.GetElementType(), null);
            }
            if (fieldType == typeof(FastString) || fieldType == typeof(string))
            {
                // The IOSize is the byte length; without it the field adds nothing.
                return ioSize?.Size ?? 0;
            }
            if (fieldType == typeof(ProtocolDecimal))
            {
                return ProtocolDecimal.Size;
            }
            if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(ProtocolEnum<,>))
            {
                // Sized by the raw type TRaw, so ProtocolEnum<E, byte> takes 1.
                return Marshal(fieldType.GetGenericArguments()[1]);
            }
            if (typeof(IOReady).IsAssignableFrom(fieldType))
            {
                // A nested message adds its own cached size.
                return SizeOf(fieldType);
            }
            if (fieldType.IsEnum)
            {
                // An enum counts as its underlying type, so an enum of int takes 4.
                return Marshal(Enum.GetUnderlyingType(fieldType));
            }
            return Marshal(fieldType);
        }

        private static int Marshal(Type type)
        {
            // These are wire sizes, not CLR sizes: bool and char take 1, and DateTime takes 8 for
            // its ticks. Any other type, such as a class field that is not a message, counts 0.
            if (type == typeof(bool) || type == typeof(char) || type == typeof(byte) || type == typeof(sbyte)) return 1;
            if (type == typeof(short) || type == typeof(ushort)) return 2;
            if (type == typeof(int) || type == typeof(uint) || type == typeof(float)) return 4;
            if (type == typeof(long) || type == typeof(ulong) || type == typeof(double) || type == typeof(DateTime)) return 8;
            if (type == typeof(decimal)) return 16;
            return 0;
        }

        /// <summary>
        /// Each overload stores the value and returns its byte count so the caller can add it to
        /// the offset; the buffer must hold that many bytes from offset, or BitConverter throws.
        /// </summary>
        public static int ReadMember(byte[] buffer, int offset, out byte value) { value = buffer[offset]; return 1; }
        public static int ReadMember(byte[] buffer, int offset, out sbyte value) { value = (sbyte)buffer[offset]; return 1; }
        /// <summary>
        /// Any non-zero byte reads as true.
        /// </summary>
        public static int ReadMember(byte[] buffer, int offset, out bool value) { value = buffer[offset] != 0; return 1; }
        /// <summary>
        /// One byte, so only chars 0 to 255 round-trip; the read gives the byte's code.
        /// </summary>
        public static int ReadMember(byte[] buffer, int offset, out char value) { value = (char)buffer[offset]; return 1; }
        public static int ReadMember(byte[] buffer, int offset, out short value) { value = BitConverter.ToInt16(buffer, offset); return 2; }
        public static int ReadMember(byte[] buffer, int offset, out ushort value) { value = BitConverter.ToUInt16(buffer, offset); return 2; }
        public static int ReadMember(byte[] buffer, int offset, out int value) { value = BitConverter.ToInt32(buffer, offset); return 4; }
        public static int ReadMember(byte[] buffer, int offset, out uint value) { value = BitConverter.ToUInt32(buffer, offset); return 4; }
        public static int ReadMember(byte[] buffer, int offset, out float value) { value = BitConverter.ToSingle(buffer, offset); return 4; }
        public static int ReadMember(byte[] buffer, int offset, out long value) { value = BitConverter.ToInt64(buffer, offset); return 8; }
        public static int ReadMember(byte[] buffer, int offset, out ulong value) { value = BitConverter.ToUInt64(buffer, offset); return 8; }
        public static int ReadMember(byte[] buffer, int offset, out double value) { value = BitConverter.ToDouble(buffer, offset); return 8; }
        /// <summary>
        /// Restores the ticks only; Kind is not on the wire, so the value reads back as
        /// Unspecified.
        /// </summary>
        public static int ReadMember(byte[] buffer, int offset, out DateTime value) { value = new DateTime(BitConverter.ToInt64(buffer, offset)); return 8; }

        public static int WriteMember(byte[] buffer, int offset, byte value) { buffer[offset] = value; return 1; }
        public static int WriteMember(byte[] buffer, int offset, sbyte value) { buffer[offset] = (byte)value; return 1; }
        /// <summary>
        /// True is written as 1.
        /// </summary>
        public static int WriteMember(byte[] buffer, int offset, bool value) { buffer[offset] = value ? (byte)1 : (byte)0; return 1; }
        public static int WriteMember(byte[] buffer, int offset, char value) { buffer[offset] = (byte)value; return 1; }
        public static int WriteMember(byte[] buffer, int offset, short value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 2; }
        public static int WriteMember(byte[] buffer, int offset, ushort value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 2; }
        public static int WriteMember(byte[] buffer, int offset, int value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 4; }
        public static int WriteMember(byte[] buffer, int offset, uint value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 4; }
        public static int WriteMember(byte[] buffer, int offset, float value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 4; }
        public static int WriteMember(byte[] buffer, int offset, long value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 8; }
        public static int WriteMember(byte[] buffer, int offset, ulong value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 8; }
        public static int WriteMember(byte[] buffer, int offset, double value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value); return 8; }
        /// <summary>
        /// Writes Ticks and drops Kind, matching the DateTime read.
        /// </summary>
        public static int WriteMember(byte[] buffer, int offset, DateTime value) { BitConverter.TryWriteBytes(buffer.AsSpan(offset), value.Ticks); return 8; }

        /// <summary>
        /// Fills the whole array element by element; returns the bytes read (4 per element).
        /// </summary>
        public static int ReadMember(byte[] buffer, int offset, int[] values)
        {
            int read = 0;
            for (int i = 0; i < values.Length; i++)
            {
                // Each element is read at the running offset. values.Length decides the count, so
                // the array must be sized before the call; 3 elements read 12 bytes.
                read += ReadMember(buffer, offset + read, out values[i]);
            }
            return read;
        }

        /// <summary>
        /// Writes the whole array element by element; returns the bytes written (4 per element).
        /// </summary>
        public static int WriteMember(byte[] buffer, int offset, int[] values)
        {
            int written = 0;
            foreach (int value in values)
            {
                // An empty array writes nothing and returns 0.
                written += WriteMember(buffer, offset + written, value);
            }
            return written;
        }
    }

    /// <summary>
    /// A string field of fixed byte length: ASCII, padded with zero bytes.
    /// </summary>
    public sealed class FastString
    {
        /// <summary>
        /// The wire bytes, always Capacity long; m_String mirrors their text up to the first zero
        /// byte.
        /// </summary>
        private readonly byte[] m_Bytes;
        private string m_String = string.Empty;

        public FastString(int capacity)
        {
            // Capacity is fixed for the object's life, and all bytes start at zero, so a new field
            // reads as empty.
            m_Bytes = new byte[capacity];
        }

        public int Capacity
        {
            get { return m_Bytes.Length; }
        }

        public string AsString
        {
            // Same text as Value and ToString.
            get { return m_String; }
        }

        /// <summary>
        /// The text; setting it stores the value cut to the field's length.
        /// </summary>
        public string Value
        {
            get { return m_String; }
            set { CopyFrom(value, true); }
        }

        /// <summary>
        /// Null stores an empty string; a value longer than the field is cut when truncate is set,
        /// else refused.
        /// </summary>
        public void CopyFrom(string value, bool truncate = false)
        {
            // Null becomes empty, which clears the field.
            value ??= string.Empty;
            // Compares characters with bytes, which match for ASCII; with capacity 4, "ABCDEF"
            // becomes "ABCD" when truncate is set.
            if (value.Length > m_Bytes.Length)
            {
                if (!truncate)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), $"'{value}' is longer than {m_Bytes.Length}");
                }
                value = value.Substring(0, m_Bytes.Length);
            }
            // Clears first so a shorter value leaves no bytes of the old one: "AB" over "ABCD"
            // gives A, B, 0, 0.
            Array.Clear(m_Bytes, 0, m_Bytes.Length);
            // The encoder stores characters outside ASCII as '?', while m_String keeps the value
            // as given until the next read.
            Encoding.ASCII.GetBytes(value, 0, value.Length, m_Bytes, 0);
            m_String = value;
        }

        /// <summary>
        /// Reads the field from buffer at offset into the field's bytes from index start on.
        /// </summary>
        public int VirtualReadData(byte[] buffer, int offset, int start = 0)
        {
            // Copies Capacity − start bytes. With capacity 8 and start 2, six bytes go to indices
            // 2 to 7, and the first two keep what they already held.
            Buffer.BlockCopy(buffer, offset, m_Bytes, start, m_Bytes.Length - start);
            // The text ends at the first zero byte anywhere in the field, including the kept
            // prefix; with no zero byte, the whole field is text.
            int length = Array.IndexOf(m_Bytes, (byte)0);
            m_String = Encoding.ASCII.GetString(m_Bytes, 0, length < 0 ? m_Bytes.Length : length);
            return m_Bytes.Length - start;
        }

        /// <summary>
        /// Writes the field's bytes from index start on to buffer at offset.
        /// </summary>
        public int VirtualWriteData(byte[] buffer, int offset, int start = 0)
        {
            // Mirrors the read: capacity 8 with start 2 writes six bytes and returns 6.
            Buffer.BlockCopy(m_Bytes, start, buffer, offset, m_Bytes.Length - start);
            return m_Bytes.Length - start;
        }

        public override string ToString()
        {
            return m_String;
        }
    }

    /// <summary>
    /// A decimal field: the 16 bytes of decimal.GetBits (low, mid, high, flags).
    /// </summary>
    public sealed class ProtocolDecimal
    {
        /// <summary>
        /// Always 16 bytes, whatever the value, which is what IOReady.SizeOf counts for this type.
        /// </summary>
        public const int Size = 16;

        public decimal Value { get; set; }

        /// <summary>
        /// Throws NullReferenceException on a null field.
        /// </summary>
        public static implicit operator decimal(ProtocolDecimal value)
        {
            return value.Value;
        }

        public int VirtualReadData(byte[] buffer, int offset)
        {
            // Rebuilds the value from the four ints; the decimal constructor throws
            // ArgumentException when the flags int holds an invalid scale or stray bits.
            Value = new decimal(new[]
            {
                BitConverter.ToInt32(buffer, offset), BitConverter.ToInt32(buffer, offset + 4),
                BitConverter.ToInt32(buffer, offset + 8), BitConverter.ToInt32(buffer, offset + 12),
            });
            return Size;
        }

        public int VirtualWriteData(byte[] buffer, int offset)
        {
            // For example, 1.5m gives {15, 0, 0, 65536}, where 65536 carries scale 1 in bits 16 to
            // 23.
            int[] bits = decimal.GetBits(Value);
            for (int i = 0; i < 4; i++)
            {
                // Each int goes in machine byte order at offset + 0, 4, 8 and 12.
                BitConverter.TryWriteBytes(buffer.AsSpan(offset + i * 4), bits[i]);
            }
            return Size;
        }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// An enum field carried on the wire as the raw type TRaw (byte or sbyte).
    /// </summary>
    public sealed class ProtocolEnum<TEnum, TRaw> where TEnum : struct, Enum where TRaw : struct
    {
        /// <summary>
        /// Bytes per value, taken from TRaw: 1 for byte or sbyte, 2 for short or ushort, and 4 for
        /// anything else.
        /// </summary>
        private static readonly int RawSize = typeof(TRaw) == typeof(byte) || typeof(TRaw) == typeof(sbyte) ? 1
            : typeof(TRaw) == typeof(short) || typeof(TRaw) == typeof(ushort) ? 2 : 4;

        public TEnum Enum { get; set; }

        public static implicit operator TEnum(ProtocolEnum<TEnum, TRaw> value)
        {
            return value.Enum;
        }

        public int VirtualReadData(byte[] buffer, int offset)
        {
            // sbyte and short are sign-extended, byte and ushort are not, and 4-byte values read
            // as Int32; byte 0xFF gives 255 under byte but −1 under sbyte.
            long raw = RawSize == 1 ? (typeof(TRaw) == typeof(sbyte) ? (sbyte)buffer[offset] : buffer[offset])
                : RawSize == 2 ? (typeof(TRaw) == typeof(short) ? BitConverter.ToInt16(buffer, offset) : BitConverter.ToUInt16(buffer, offset))
                : BitConverter.ToInt32(buffer, offset);
            // A number with no enum member still becomes that value, with no error.
            Enum = (TEnum)System.Enum.ToObject(typeof(TEnum), raw);
            return RawSize;
        }

        public int VirtualWriteData(byte[] buffer, int offset)
        {
            // Writes the low RawSize bytes, lowest first, whatever the machine order; −1 as sbyte
            // becomes 0xFF, and 300 as byte keeps only 44.
            long raw = Convert.ToInt64(Enum);
            for (int i = 0; i < RawSize; i++)
            {
                buffer[offset + i] = (byte)(raw >> (8 * i));
            }
            return RawSize;
        }

        public override string ToString()
        {
            return Enum.ToString();
        }
    }
}
