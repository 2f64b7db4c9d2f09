/*
 * Holds one FIX 4.2 message as an ordered list of tag/value strings, and pairs a tag with its
 * repeating group for listing. Outgoing messages are made with the public constructor and filled
 * through SetField; buildMessage then takes the header values from the session, numbers and stamps
 * the message, and adds the body length and checksum. Incoming text goes through Parse, which
 * splits the fields, checks the framing and picks out the type and sequence number; SendingTime is
 * filled only after DecodeSendingTime is called. All typed getters read the first field with the
 * tag and parse its text with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BaseUtils;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// A tag of a message with the repeating group it stands in (0 outside any group).
    /// </summary>
    public class FixFieldGroupPair : IFixFieldGroupPair
    {
        public FixFieldGroupPair(int fieldId, int groupId)
        {
            FieldId = fieldId;
            GroupId = groupId;
        }

        /// <summary>
        /// Casts the raw tag to FixField; a tag with no named member still casts, giving an unnamed
        /// value.
        /// </summary>
        public FixField Field
        {
            get { return (FixField)FieldId; }
        }
        public int FieldId { get; }
        public int GroupId { get; }

        public override string ToString()
        {
            // Outside a group this is just the tag, such as "44"; inside a group it is
            // "group.tag", so GroupId 453 with FieldId 448 gives "453.448".
            return GroupId == 0 ? FieldId.ToString(CultureInfo.InvariantCulture) : $"{GroupId}.{FieldId}";
        }

        public override bool Equals(object o)
        {
            // Equal to any IFixFieldGroupPair with the same tag and group, whatever its class.
            return o is IFixFieldGroupPair other && other.FieldId == FieldId && other.GroupId == GroupId;
        }

        public override int GetHashCode()
        {
            // The group goes in the upper bits and the tag in the lower, so equal pairs hash
            // alike; group 1 with tag 55 gives 65536 ^ 55 = 65591.
            return (GroupId << 16) ^ FieldId;
        }
    }

    /// <summary>
    /// A FIX tag=value message: built from fields set on it, or decoded from the wire.
    /// </summary>
    public class FixMessage : IFixMessage
    {
        /// <summary>
        /// Field terminator: every tag=value, the last one included, ends with it.
        /// </summary>
        public const char Soh = '\u0001';
        public const string BeginString = "FIX.4.2";
        private const string TimeFormat = "yyyyMMdd-HH:mm:ss.fff";
        /// <summary>
        /// Tags owned by the header and trailer: BeginString, BodyLength, CheckSum, MsgSeqNum,
        /// MsgType, the comp and sub IDs, and SendingTime. buildMessage writes these itself and
        /// skips them among the set fields.
        /// </summary>
        private static readonly HashSet<int> HeaderTags = new HashSet<int> { 8, 9, 10, 34, 35, 49, 50, 52, 56, 57 };

        /// <summary>
        /// Fields in arrival or setting order. A list rather than a map keeps wire order and lets a
        /// parsed message hold a tag twice.
        /// </summary>
        private readonly List<KeyValuePair<int, string>> m_Fields = new List<KeyValuePair<int, string>>();

        /// <summary>
        /// A new message to send on the session.
        /// </summary>
        public FixMessage(IFixSession session, FixMsgType msgType)
        {
            Session = session;
            MsgType = msgType;
            // A message built here counts as valid; only Parse can mark one invalid.
            ValidMessage = true;
        }

        private FixMessage(IFixSession session)
        {
            // Used by Parse and CloneMessage, which set the type and validity themselves.
            Session = session;
        }

        /// <summary>
        /// Decode one whole message as the stream decoder hands it over; ValidMessage tells whether
        /// its body length and checksum hold.
        /// </summary>
        public static FixMessage Parse(string raw, IFixSession session)
        {
            FixMessage message = new FixMessage(session);
            message.ReceiveTime = DateTime.UtcNow;
            message.MessageRaw = raw;
            // The message is invalid unless the text opens with "8=", but splitting still goes on
            // so the fields can be inspected.
            bool valid = raw.StartsWith("8=", StringComparison.Ordinal);
            int position = 0;
            while (position < raw.Length)
            {
                // Every field must end with SOH; when the last field lacks it, parsing stops here
                // and the message is invalid.
                int end = raw.IndexOf(Soh, position);
                if (end < 0)
                {
                    valid = false;
                    break;
                }
                // The '=' is searched only inside this field. If there is none, or the tag is not
                // plain digits (NumberStyles.None allows no sign or spaces), parsing ends, the
                // message is invalid, and the fields already split are kept.
                int equal = raw.IndexOf('=', position, end - position);
                if (equal < 0 || !int.TryParse(raw.AsSpan(position, equal - position), NumberStyles.None, CultureInfo.InvariantCulture, out int tag))
                {
                    valid = false;
                    break;
                }
                // The value is everything between the first '=' and the SOH, so a value may itself
                // contain '='.
                message.m_Fields.Add(new KeyValuePair<int, string>(tag, raw.Substring(equal + 1, end - equal - 1)));
                position = end + 1;
            }
            if (valid)
            {
                // Framing is checked only when splitting succeeded, since the check indexes fields
                // by position.
                valid = message.CheckFraming(raw);
            }
            // MsgType must be one character, whose code becomes the FixMsgType; a missing or
            // longer type marks the message invalid even when the framing held.
            if (message.GetField((int)FixField.MsgType, out string msgType) && msgType.Length == 1)
            {
                message.MsgType = (FixMsgType)msgType[0];
            }
            else
            {
                valid = false;
            }
            // SequenceNumber stays 0 when tag 34 is absent or not an integer.
            if (message.GetField((int)FixField.MsgSeqNum, out int sequenceNumber))
            {
                message.SequenceNumber = sequenceNumber;
            }
            message.ValidMessage = valid;
            return message;
        }

        /// <summary>
        /// Body length counts from the field after tag 9 up to the checksum field; the checksum is
        /// the byte sum of everything before it, modulo 256.
        /// </summary>
        private bool CheckFraming(string raw)
        {
            // BodyLength must be the second field and CheckSum the last, where FIX framing places
            // them.
            if (m_Fields.Count < 4 || m_Fields[1].Key != (int)FixField.BodyLength || m_Fields[m_Fields.Count - 1].Key != (int)FixField.CheckSum)
            {
                return false;
            }
            // Points just past the second SOH, the first character after the 9= field.
            int bodyStart = raw.IndexOf(Soh, raw.IndexOf(Soh) + 1) + 1;
            // Points just past the SOH before the last 10=. With | standing for SOH,
            // 8=FIX.4.2|9=5|35=0|10=xxx| has bodyStart 14 and checkSumStart 19, so the body length
            // must read 5.
            int checkSumStart = raw.LastIndexOf(Soh + "10=", StringComparison.Ordinal) + 1;
            if (!int.TryParse(m_Fields[1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out int bodyLength) || bodyLength != checkSumStart - bodyStart)
            {
                return false;
            }
            // The checksum text must be digits and equal the sum over the text before 10=; leading
            // zeros are allowed, so 007 reads as 7.
            return int.TryParse(m_Fields[m_Fields.Count - 1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out int checkSum)
                && checkSum == CheckSum(raw, checkSumStart);
        }

        /// <summary>
        /// Sums the first length characters, each cut to its low byte, and keeps the remainder mod
        /// 256, so the result is 0 to 255; characters summing to 1000 give 232.
        /// </summary>
        private static int CheckSum(string text, int length)
        {
            int sum = 0;
            for (int i = 0; i < length; i++)
            {
                sum += (byte)text[i];
            }
            return sum % 256;
        }

        public IFixSessionParameters SessionParameters
        {
            // The session also serves as the parameters; null when the message has no session.
            get { return Session; }
        }
        public IFixSession Session { get; }
        public int FieldCount
        {
            get { return m_Fields.Count; }
        }
        public DateTime SendingTime { get; private set; }
        public DateTime ReceiveTime { get; private set; }
        /// <summary>
        /// Set by the caller once handling is done; TimeToProcess measures from ReceiveTime to this
        /// time.
        /// </summary>
        public DateTime ProcessedTime { get; set; }
        public FixMsgType MsgType { get; private set; }

        public string MsgTypeVerbose
        {
            get
            {
                // Only the listed types get a readable name; all others fall back to the enum
                // member name, or to its number when the value is undefined.
                switch (MsgType)
                {
                    case FixMsgType.NewOrderSingle: return "New Order";
                    case FixMsgType.OrderCancelRequest: return "Cancel Order";
                    case FixMsgType.OrderCancelReplaceRequest: return "Replace Order";
                    case FixMsgType.ExecutionReport: return "Execution Report";
                    case FixMsgType.OrderCancelReject: return "Cancel Reject";
                    case FixMsgType.TestRequest: return "Test Request";
                    case FixMsgType.ResendRequest: return "Resend Request";
                    case FixMsgType.SequenceReset: return "Sequence Reset";
                    default: return MsgType.ToString();
                }
            }
        }

        public string SenderCompId
        {
            // The tag on the message wins; without it the session's value is used, and the result
            // is null when there is no session either.
            get { return GetField((int)FixField.SenderCompID, out string value) ? value : Session?.SenderCompId; }
        }
        public string TargetCompId
        {
            get { return GetField((int)FixField.TargetCompID, out string value) ? value : Session?.TargetCompId; }
        }
        public int SequenceNumber { get; private set; }
        public string MessageRaw { get; private set; }
        public List<IFixFieldGroupPair> AllMessageFields
        {
            // Every field is reported with group 0, since the flat list keeps no group structure;
            // a new list is built on each call.
            get { return m_Fields.Select(f => (IFixFieldGroupPair)new FixFieldGroupPair(f.Key, 0)).ToList(); }
        }
        public TimeSpan TimeToProcess
        {
            // Meaningful only after ProcessedTime is set; for a built message, ReceiveTime stays
            // at its default.
            get { return ProcessedTime - ReceiveTime; }
        }
        public bool ValidMessage { get; private set; }

        public void DecodeSendingTime()
        {
            // Accepts the time with or without milliseconds and reads it as UTC; a missing or
            // unreadable field leaves SendingTime unchanged.
            if (GetField((int)FixField.SendingTime, out string value)
                && DateTime.TryParseExact(value, new[] { TimeFormat, "yyyyMMdd-HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime sendingTime))
            {
                SendingTime = sendingTime;
            }
        }

        public bool ContainsField(FixField id)
        {
            // Checks presence only, so an empty value still counts.
            return GetField((int)id, out string _);
        }

        public bool GetField(FixField id, out string value) { return GetField((int)id, out value); }
        public bool GetField(FixField id, out int value) { return GetField((int)id, out value); }
        public bool GetField(FixField id, out double value) { return GetField((int)id, out value); }
        public bool GetField(FixField id, out char value) { return GetField((int)id, out value); }

        public bool GetField(int id, out string value)
        {
            // A linear scan that returns the first match, so later copies of a duplicated tag are
            // never seen; value is null when the tag is absent.
            for (int i = 0; i < m_Fields.Count; i++)
            {
                if (m_Fields[i].Key == id)
                {
                    value = m_Fields[i].Value;
                    return true;
                }
            }
            value = null;
            return false;
        }

        public bool GetField(int id, out int value)
        {
            value = 0;
            // An absent and an unparsable field both give false with value 0; the text may carry a
            // sign, such as "-5".
            return GetField(id, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public bool GetField(int id, out double value)
        {
            value = 0;
            // NumberStyles.Float allows a decimal point, a sign and an exponent but no thousands
            // separators, so "1e3" reads as 1000.
            return GetField(id, out string text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public bool GetField(int id, out char value)
        {
            value = '\0';
            // Only a value of exactly one character counts; an empty or longer value gives false
            // and '\0'.
            if (GetField(id, out string text) && text.Length == 1)
            {
                value = text[0];
                return true;
            }
            return false;
        }

        public string GetStringField(FixField id) { return GetStringField((int)id); }
        public int GetIntegerField(FixField id) { return GetIntegerField((int)id); }
        public double GetDoubleField(FixField id) { return GetDoubleField((int)id); }
        public char GetCharField(FixField id) { return GetCharField((int)id); }

        public string GetStringField(int id)
        {
            // The Get*Field methods throw for callers that require the field, where GetField would
            // return false.
            return GetField(id, out string value) ? value : throw new KeyNotFoundException($"FIX field {id} not in message");
        }

        public int GetIntegerField(int id)
        {
            return GetField(id, out int value) ? value : throw new KeyNotFoundException($"FIX field {id} not in message or not an integer");
        }

        public double GetDoubleField(int id)
        {
            return GetField(id, out double value) ? value : throw new KeyNotFoundException($"FIX field {id} not in message or not a number");
        }

        public char GetCharField(int id)
        {
            return GetField(id, out char value) ? value : throw new KeyNotFoundException($"FIX field {id} not in message or not a character");
        }

        public void SetField(FixField id, string value) { SetField((int)id, value); }
        public void SetField(FixField id, double value) { SetField((int)id, value); }
        public void SetField(FixField id, char value) { SetField((int)id, value); }
        public void SetField(FixField id, int value) { SetField((int)id, value); }
        public void SetField(FixField id, bool value) { SetField((int)id, value); }
        public void SetEnumField(FixField id, int value) { SetEnumField((int)id, value); }

        /// <summary>
        /// Replaces the tag's value when it is already on the message, else appends it.
        /// </summary>
        public void SetField(int id, string value)
        {
            // Replaces only the first copy, so a parsed message holding the tag twice keeps the
            // later copy. The field stays in its place, so body order follows the first setting.
            for (int i = 0; i < m_Fields.Count; i++)
            {
                if (m_Fields[i].Key == id)
                {
                    m_Fields[i] = new KeyValuePair<int, string>(id, value);
                    return;
                }
            }
            m_Fields.Add(new KeyValuePair<int, string>(id, value));
        }

        /// <summary>
        /// Up to eight decimals, rounded, with no exponent and no trailing zeros: 1.5 gives "1.5",
        /// 2.0 gives "2", and 0.123456789 gives "0.12345679".
        /// </summary>
        public void SetField(int id, double value) { SetField(id, value.ToString("0.########", CultureInfo.InvariantCulture)); }
        public void SetField(int id, char value) { SetField(id, value.ToString()); }
        public void SetField(int id, int value) { SetField(id, value.ToString(CultureInfo.InvariantCulture)); }
        /// <summary>
        /// FIX booleans are written as Y or N.
        /// </summary>
        public void SetField(int id, bool value) { SetField(id, value ? "Y" : "N"); }

        /// <summary>
        /// Enum values of FIX are their wire characters, so the value is written as that character.
        /// </summary>
        public void SetEnumField(int id, int value) { SetField(id, ((char)value).ToString()); }

        /// <summary>
        /// Header (from the session), then the body fields in the order they were set, then the
        /// checksum. A sequence number of 0 or less keeps the one already on the message.
        /// </summary>
        public string buildMessage(ITimeProvider timeProvider, int outSequenceNumber)
        {
            // 0 or less reuses SequenceNumber as set by Parse or an earlier build, so building a
            // parsed message with 0 keeps its number.
            if (outSequenceNumber <= 0)
            {
                outSequenceNumber = SequenceNumber;
            }
            SequenceNumber = outSequenceNumber;
            // The stamp comes from timeProvider when one is given, else from the system clock, and
            // is also kept in SendingTime.
            SendingTime = timeProvider != null ? timeProvider.UtcNow : DateTime.UtcNow;
            StringBuilder body = new StringBuilder();
            // Header order after 8 and 9 is: type, sender, optional sender sub ID, target,
            // optional target sub ID, sequence number, sending time. The sub IDs are written only
            // when the session has a non-empty one.
            Append(body, (int)FixField.MsgType, ((char)MsgType).ToString());
            Append(body, (int)FixField.SenderCompID, Session.SenderCompId);
            if (!string.IsNullOrEmpty(Session.SenderSubId))
            {
                Append(body, (int)FixField.SenderSubID, Session.SenderSubId);
            }
            Append(body, (int)FixField.TargetCompID, Session.TargetCompId);
            if (!string.IsNullOrEmpty(Session.TargetSubId))
            {
                Append(body, (int)FixField.TargetSubID, Session.TargetSubId);
            }
            Append(body, (int)FixField.MsgSeqNum, outSequenceNumber.ToString(CultureInfo.InvariantCulture));
            Append(body, (int)FixField.SendingTime, SendingTime.ToString(TimeFormat, CultureInfo.InvariantCulture));
            // Set fields follow in setting order, and any header or trailer tag among them is
            // skipped; a 49 set on the message never reaches the wire, even though SenderCompId
            // reports it.
            foreach (KeyValuePair<int, string> field in m_Fields)
            {
                if (!HeaderTags.Contains(field.Key))
                {
                    Append(body, field.Key, field.Value);
                }
            }
            StringBuilder message = new StringBuilder();
            Append(message, (int)FixField.BeginString, BeginString);
            // BodyLength counts the characters from MsgType through the SOH before the checksum,
            // which is exactly what CheckFraming checks on receipt.
            Append(message, (int)FixField.BodyLength, body.Length.ToString(CultureInfo.InvariantCulture));
            message.Append(body);
            string text = message.ToString();
            // The checksum covers all the text so far, from 8= through the last body SOH, and is
            // written as three digits, so 7 becomes "007".
            text += "10=" + CheckSum(text, text.Length).ToString("000", CultureInfo.InvariantCulture) + Soh;
            // Kept so that ToString shows what was sent.
            MessageRaw = text;
            return text;
        }

        private static void Append(StringBuilder builder, int tag, string value)
        {
            builder.Append(tag.ToString(CultureInfo.InvariantCulture)).Append('=').Append(value).Append(Soh);
        }

        public IFixMessage CloneMessage()
        {
            // The clone shares the session but has its own field list, so setting fields on it
            // leaves this message unchanged; the copied pairs and strings are immutable.
            FixMessage clone = new FixMessage(Session);
            clone.m_Fields.AddRange(m_Fields);
            clone.MsgType = MsgType;
            clone.SequenceNumber = SequenceNumber;
            clone.MessageRaw = MessageRaw;
            clone.SendingTime = SendingTime;
            clone.ReceiveTime = ReceiveTime;
            clone.ProcessedTime = ProcessedTime;
            clone.ValidMessage = ValidMessage;
            return clone;
        }

        /// <summary>
        /// The fields other than the header and trailer, in message order.
        /// </summary>
        public IEnumerable<KeyValuePair<int, string>> BodyFields
        {
            // A lazy view over the live list, filtered when enumerated; changing any field while
            // enumerating makes List throw InvalidOperationException.
            get { return m_Fields.Where(f => !HeaderTags.Contains(f.Key)); }
        }

        public override string ToString()
        {
            // The wire text once built or parsed, else the readable type.
            return MessageRaw ?? MsgTypeVerbose;
        }
    }
}
