using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace lib.util
{
    /// <summary>
    /// Shared helpers of the lib/obmeno services: value conversions that treat null, DBNull and
    /// blank text as empty, the little-endian field readers of the exchange feeds, and the
    /// per-language message tables.
    /// </summary>
    public static partial class Library
    {
        /// <summary>Null, DBNull, and text that is empty or blank are empty.</summary>
        public static bool isEmpty(object a_value)
        {
            return a_value == null || a_value is DBNull || (a_value is string s && s.Trim().Length == 0);
        }

        public static string toString(object a_value)
        {
            return isEmpty(a_value) ? string.Empty : Convert.ToString(a_value, CultureInfo.InvariantCulture);
        }

        /// <summary>An empty value, or text that is no number, is 0; text may carry thousands separators.</summary>
        public static decimal toDecimal(object a_value)
        {
            if (isEmpty(a_value)) return 0m;
            if (a_value is string s) return decimal.TryParse(s.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var number) ? number : 0m;
            return Convert.ToDecimal(a_value, CultureInfo.InvariantCulture);
        }

        public static int toInt(object a_value)
        {
            return (int)toDecimal(a_value);
        }

        public static double toDouble(object a_value)
        {
            return (double)toDecimal(a_value);
        }

        public static decimal round(decimal a_value, int a_decimals)
        {
            return Math.Round(a_value, a_decimals, MidpointRounding.AwayFromZero);
        }

        public static DateTime toDateTime(object a_value)
        {
            return a_value is DateTime d ? d : DateTime.Parse(toString(a_value), CultureInfo.InvariantCulture);
        }

        public static DateTime toDateTime(string a_value, string a_format)
        {
            return DateTime.ParseExact(a_value, a_format, CultureInfo.InvariantCulture);
        }

        public static string leftString(string a_value, int a_length)
        {
            if (a_value == null) return null;
            return a_value.Length <= a_length ? a_value : a_value.Substring(0, a_length);
        }

        public static string padLeft(string a_value, int a_length, char a_pad)
        {
            return (a_value ?? string.Empty).PadLeft(a_length, a_pad);
        }

        /// <summary>Joins the non-empty parts with the separator.</summary>
        public static string joinString(string a_separator, string[] a_parts)
        {
            var builder = new StringBuilder();
            foreach (var part in a_parts)
            {
                if (isEmpty(part)) continue;
                if (builder.Length > 0) builder.Append(a_separator);
                builder.Append(part);
            }
            return builder.ToString();
        }

        /// <summary>Appends a part to a joined text.</summary>
        public static string joinString(string a_joined, string a_separator, string a_part)
        {
            return joinString(a_separator, new[] { a_joined, a_part });
        }

        /// <summary>Appends the part to the builder, after the separator when both hold text.</summary>
        public static void joinString(StringBuilder a_joined, string a_separator, string a_part)
        {
            if (isEmpty(a_part)) return;
            if (a_joined.Length > 0) a_joined.Append(a_separator);
            a_joined.Append(a_part);
        }

        // Little-endian readers of the binary feed messages: a_length bytes from a_offset.
        public static ulong convertByteArrayToULong(byte[] a_data, int a_offset, int a_length)
        {
            ulong value = 0;
            for (int i = a_length - 1; i >= 0; i--)
                value = (value << 8) | a_data[a_offset + i];
            return value;
        }

        public static uint convertByteArrayToUInt(byte[] a_data, int a_offset, int a_length)
        {
            return (uint)convertByteArrayToULong(a_data, a_offset, a_length);
        }

        /// <summary>Signed: the top bit of the last byte read is the sign.</summary>
        public static long convertByteArrayToLong(byte[] a_data, int a_offset, int a_length)
        {
            var value = convertByteArrayToULong(a_data, a_offset, a_length);
            int shift = 64 - 8 * a_length;
            return shift > 0 ? ((long)(value << shift)) >> shift : (long)value;
        }

        public static int convertByteArrayToInt(byte[] a_data, int a_offset, int a_length)
        {
            return (int)convertByteArrayToLong(a_data, a_offset, a_length);
        }

        public static string convertByteArrayToString(byte[] a_data)
        {
            return Encoding.UTF8.GetString(a_data);
        }

        public static byte[] convertStringToByteArray(string a_data)
        {
            return Encoding.UTF8.GetBytes(a_data);
        }

        /// <summary>A length header: the number in a_size bytes, little-endian.</summary>
        public static byte[] convertNumberToByteArray(long a_number, int a_size)
        {
            var bytes = new byte[a_size];
            for (int i = 0; i < a_size; i++)
                bytes[i] = (byte)(a_number >> (8 * i));
            return bytes;
        }

        public static byte[] mergeBytes(byte[][] a_parts)
        {
            var merged = new byte[a_parts.Sum(p => p.Length)];
            int offset = 0;
            foreach (var part in a_parts)
            {
                Buffer.BlockCopy(part, 0, merged, offset, part.Length);
                offset += part.Length;
            }
            return merged;
        }

        public static string newGuid()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static readonly (decimal factor, string suffix)[] shortFormUnits = { (1000000000m, "B"), (1000000m, "M"), (1000m, "K") };

        /// <summary>
        /// A volume in short form: 1500 gives "1.5K", 2000000 gives "2M"; below 1000 the plain
        /// number.
        /// </summary>
        public static string toShortFormString(decimal a_value)
        {
            foreach (var (factor, suffix) in shortFormUnits)
            {
                if (Math.Abs(a_value) >= factor)
                    return (a_value / factor).ToString("0.###", CultureInfo.InvariantCulture) + suffix;
            }
            return a_value.ToString("0.##########", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a volume written by toShortFormString ("1.5K" gives 1500); an empty value gives 0.
        /// </summary>
        public static decimal fromShortFormString(string a_value)
        {
            if (isEmpty(a_value)) return 0m;
            var text = a_value.Trim().Replace(",", string.Empty);
            foreach (var (factor, suffix) in shortFormUnits)
            {
                if (text.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                    return decimal.Parse(text.Substring(0, text.Length - suffix.Length), NumberStyles.Number, CultureInfo.InvariantCulture) * factor;
            }
            return decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>Copies each column of the row into the dictionary under the column name.</summary>
        public static void copyDataRow(System.Data.DataRow a_row, IDictionary a_data)
        {
            foreach (System.Data.DataColumn column in a_row.Table.Columns)
                a_data[column.ColumnName] = a_row[column];
        }

        /// <summary>Copies the columns the target row also has, by name.</summary>
        public static void copyDataRow(System.Data.DataRow a_row, System.Data.DataRow a_target)
        {
            foreach (System.Data.DataColumn column in a_row.Table.Columns)
            {
                if (a_target.Table.Columns.Contains(column.ColumnName))
                    a_target[column.ColumnName] = a_row[column];
            }
        }

        /// <summary>
        /// Packs an object graph of [Serializable] types for a remote call: binary form, then
        /// deflated when a_compressed, then AES-encrypted with AppInfo.remotingDataKey when
        /// a_encrypted. Null packs to null.
        /// </summary>
        public static byte[] serializeToByteArray(object a_data, bool a_compressed, bool a_encrypted)
        {
            if (a_data == null) return null;
            allowBinaryFormatter();
            byte[] bytes;
            using (var stream = new System.IO.MemoryStream())
            {
#pragma warning disable SYSLIB0011
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, a_data);
#pragma warning restore SYSLIB0011
                bytes = stream.ToArray();
            }
            if (a_compressed) bytes = deflate(bytes);
            if (a_encrypted) bytes = encrypt(bytes);
            return bytes;
        }

        /// <summary>Unpacks what serializeToByteArray packed with the same flags.</summary>
        public static object deserializeFromByteArray(byte[] a_data, bool a_compressed, bool a_encrypted)
        {
            if (a_data == null) return null;
            var bytes = a_data;
            if (a_encrypted) bytes = decrypt(bytes);
            if (a_compressed) bytes = inflate(bytes);
            allowBinaryFormatter();
            using (var stream = new System.IO.MemoryStream(bytes))
            {
#pragma warning disable SYSLIB0011
                return new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);
#pragma warning restore SYSLIB0011
            }
        }

        // The remote calls' binary form is the serialization package's formatter, which runs only
        // when the application opts in.
        private static void allowBinaryFormatter()
        {
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        }

        private static byte[] deflate(byte[] a_data)
        {
            using (var output = new System.IO.MemoryStream())
            {
                using (var deflater = new System.IO.Compression.DeflateStream(output, System.IO.Compression.CompressionLevel.Fastest))
                    deflater.Write(a_data, 0, a_data.Length);
                return output.ToArray();
            }
        }

        private static byte[] inflate(byte[] a_data)
        {
            using (var input = new System.IO.Compression.DeflateStream(new System.IO.MemoryStream(a_data), System.IO.Compression.CompressionMode.Decompress))
            using (var output = new System.IO.MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>A deep copy of a [Serializable] object graph; null copies to null.</summary>
        public static object cloneObject(object a_data)
        {
            return deserializeFromByteArray(serializeToByteArray(a_data, false, false), false, false);
        }

        /// <summary>Unpacks data the sender deflated (the feed's one-way compression).</summary>
        public static byte[] decompressByteArray(byte[] a_data)
        {
            return inflate(a_data);
        }

        /// <summary>
        /// A login token for a time: the time (yyyyMMddHHmmss) and the hex HMAC-SHA256 of it under
        /// the key, joined by '.'; the server, holding the same key, checks both.
        /// </summary>
        public static string createValidToken(DateTime a_time, string a_key)
        {
            var time = a_time.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            using (var hmac = new System.Security.Cryptography.HMACSHA256(Encoding.UTF8.GetBytes(a_key ?? string.Empty)))
                return time + "." + Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(time)));
        }

        private static System.Security.Cryptography.Aes remotingCipher()
        {
            var key = lib.info.AppInfo.remotingDataKey ?? throw new InvalidOperationException("No remoting data key is set for encrypted remote data.");
            var aes = System.Security.Cryptography.Aes.Create();
            aes.Key = key;
            return aes;
        }

        // The random IV goes in front of the cipher text.
        private static byte[] encrypt(byte[] a_data)
        {
            using (var aes = remotingCipher())
            {
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(a_data, aes.IV);
                return mergeBytes(new[] { aes.IV, cipher });
            }
        }

        private static byte[] decrypt(byte[] a_data)
        {
            using (var aes = remotingCipher())
            {
                var iv = new byte[16];
                Buffer.BlockCopy(a_data, 0, iv, 0, 16);
                return aes.DecryptCbc(new ReadOnlySpan<byte>(a_data, 16, a_data.Length - 16), iv);
            }
        }

        /// <summary>
        /// Whether the time of day lies in a period written "HH:mm-HH:mm" (ends included); a
        /// period that ends before it starts runs over midnight. An empty period matches always.
        /// </summary>
        public static bool isBetweenTimePeriod(DateTime a_time, string a_period)
        {
            if (isEmpty(a_period)) return true;
            var parts = a_period.Split('-');
            var from = TimeSpan.Parse(parts[0].Trim(), CultureInfo.InvariantCulture);
            var to = TimeSpan.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
            var time = a_time.TimeOfDay;
            return from <= to ? time >= from && time <= to : time >= from || time <= to;
        }

        /// <summary>An object as XML text.</summary>
        public static string toXml(object a_value)
        {
            if (a_value == null) return null;
            var serializer = new System.Xml.Serialization.XmlSerializer(a_value.GetType());
            using (var writer = new System.IO.StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, a_value);
                return writer.ToString();
            }
        }

        /// <summary>Reads an object of the type from XML text; empty text gives the default.</summary>
        public static object readObjectFromXml(string a_xml, Type a_type, object a_default)
        {
            if (isEmpty(a_xml)) return a_default;
            var serializer = new System.Xml.Serialization.XmlSerializer(a_type);
            using (var reader = new System.IO.StringReader(a_xml))
                return serializer.Deserialize(reader);
        }

        public static void debugOut(object a_source, object a_msg, params object[] a_param)
        {
            var text = a_param == null || a_param.Length == 0 ? Convert.ToString(a_msg) : string.Format(Convert.ToString(a_msg), a_param);
            Trace.WriteLine($"{DateTime.Now:HH:mm:ss.fff} [{(a_source as string) ?? a_source?.GetType().Name}] {text}");
        }

        public static void errHandle(object a_source, Exception a_exception)
        {
            debugOut(a_source, a_exception.ToString());
        }

        // The message tables, one per language: a Hashtable class named by setMsgClassName.
        private static readonly Hashtable msgClassNames = new Hashtable();
        private static readonly Hashtable msgTables = new Hashtable();

        public static void setMsgClassName(string a_language, string a_class_name)
        {
            lock (msgTables)
            {
                msgClassNames[a_language] = a_class_name;
                msgTables.Remove(a_language);
            }
        }

        private static IDictionary getMsgTable(string a_language)
        {
            lock (msgTables)
            {
                if (msgTables[a_language] is IDictionary table) return table;
                var name = msgClassNames[a_language] as string;
                var type = name == null ? null : Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
                table = type == null ? new Hashtable() : (IDictionary)Activator.CreateInstance(type);
                msgTables[a_language] = table;
                return table;
            }
        }

        /// <summary>
        /// The text of a key in a language, with {0}, {1}, ... filled from the values. A value that
        /// starts with "=" is itself a key, looked up in the same language. A key with no text is
        /// returned as it is.
        /// </summary>
        /// <summary>The text of a key in a language, or null when the table has none.</summary>
        public static string findMsg(string a_language, string a_key)
        {
            return getMsgTable(a_language ?? "eng")[a_key] as string;
        }

        public static string msg(string a_language, string a_key, params string[] a_values)
        {
            var text = getMsgTable(a_language ?? "eng")[a_key] as string ?? a_key;
            if (a_values == null || a_values.Length == 0) return text;
            var values = a_values.Select(v => v != null && v.StartsWith("=") ? getLocalizedString(a_language, v) : v).ToArray();
            return string.Format(text, values);
        }

        /// <summary>"=Key" is looked up; any other text is already localized.</summary>
        public static string getLocalizedString(string a_language, string a_value)
        {
            if (a_value == null || !a_value.StartsWith("=")) return a_value;
            return msg(a_language, a_value.Substring(1));
        }

        public static string getLocalizedExceptionMessage(string a_language, Exception a_exception)
        {
            return a_exception is lib.exception.AppException app ? app.getLocalizedExceptionMessage(a_language) : a_exception.Message;
        }
    }
}
