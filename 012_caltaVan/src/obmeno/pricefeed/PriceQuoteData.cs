/*
 * Holds one price quote as an array of field values indexed by PQField. Most slots hold strings,
 * and list slots hold IList collections of nested PriceQuoteData items. The data converts to and
 * from a tab-separated text record: an exchange, product and command header followed by
 * "tag=value" pairs, with list items joined by '@' and their subfields by ','. The static
 * toPriceQuoteData methods parse that text, and toRawString and toRawBytes produce it. After
 * startTrackChange, every setter marks its slot in a bit array, and getTrackedChange writes only
 * the marked slots into a ByteBufferInfo. The same slots can also be written as a FlatBuffers
 * table, with list items nested as tables of their own.
 */
namespace obmeno.pricefeed
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using System.Text;
    using Google.FlatBuffers;
    using lib.util;
    using lib.util.extensions;
    using static lib.util.Library;

    /// <summary>
    /// Mutable data object containg price information. 
    /// </summary>
    [Serializable]
    public class PriceQuoteData : IPriceQuoteData
    {
        /// <summary>
        /// Encoded "index=" prefix for every tag index, shared by all instances. writeByteBuffer
        /// uses it to append a tag prefix without formatting and encoding it on each call.
        /// </summary>
        protected static List<byte[]> tagHeader = null;
        protected static Encoding ENCODING = Encoding.UTF8;

        /// <summary>
        /// One slot per PQField index, allocated by init. A null slot means the field is absent,
        /// and every serializer skips it.
        /// </summary>
        protected object[] data;
        /// <summary>
        /// One bit per field, set by the setters. It stays null, and no changes are recorded, until
        /// startTrackChange is called.
        /// </summary>
        protected BitArray changedDataFields;
        string _command;
        public string exchange_code;
        public string product_code;
        protected const char FieldDelimiter = '\t';
        protected const char ItemDelimiter = '@';
        protected const char ItemFieldDelimiter = ',';
        /// <summary>
        /// When true, setValue formats values divided by a price factor with a decimal count
        /// derived from that factor, instead of a generic format.
        /// </summary>
        bool formatByPriceFactor;

        public PriceQuoteData(bool formatPriceByFactor = false)
        {
            // The first constructor that finds the cache null builds it, and later instances reuse
            // it. Entry i holds the UTF-8 bytes of i followed by '=', so index 12 gives "12=".
            if (tagHeader == null)
            {
                List<byte[]> a_list = new List<byte[]>();
                for (int i = 0; i < (int)PQField.TotalCount; i++)
                {
                    a_list.Add(ENCODING.GetBytes(i.ToString() + '='));
                }

                tagHeader = a_list;
            }

            this.formatByPriceFactor = formatPriceByFactor;
            // init is virtual, so a subclass override runs here, before that subclass's
            // constructor body.
            init();
        }

        public int k_threshold
        {
            get
            {
                // Both comparisons are exact and case-sensitive; every other exchange and product
                // pair gets 999999.
                if (exchange_code == "HKEX" || product_code == "PRE-IPO")
                {
                    return 1000;
                }
                else
                {
                    return 999999;
                }
            }
        }

        public void displayData()
        {
            // Logs each non-null field under its mapped field name, between start and end markers.
            debugOut("summary data start");
            for (int i = 0; i < (int)PQField.TotalCount; i++)
            {
                if (this.getObject(i) != null)
                    debugOut(PQMapping.getAttribute(i).fieldName + "=" + this.getObject(i));
            }
            debugOut("summary data end");
        }

        public string command
        {
            get
            {
                // An unset or null command reads as "QUOTE", so the serialized header always
                // carries a command word.
                if (_command != null)
                    return _command;
                else
                    return "QUOTE";
            }
            set
            {
                _command = value;
            }
        }

        public string product_id
        {
            get
            {
                // Joins with ':', the reverse of the setter below.
                return exchange_code + ":" + product_code;
            }
            set
            {
                // Splits on ':' and takes the first two pieces, so "EX:P1" sets exchange "EX" and
                // product "P1". Pieces after a second ':' are dropped, and a value without ':'
                // throws at arr[1].
                string[] arr = value.Split(':');
                exchange_code = arr[0];
                product_code = arr[1];
            }
        }

        public bool isCompleteData()
        {
            // Completeness is judged solely by the name field having a value.
            return !Library.isEmpty(getValue(PQField.name));
        }

        public void startTrackChange()
        {
            // Repeated calls keep the existing bit array, so changes recorded so far are not lost.
            if (changedDataFields == null)
            {
                changedDataFields = new BitArray((int)PQField.TotalCount);
            }
        }

        public virtual void getTrackedChange(ref ByteBufferInfo a_buffer)
        {
            // Must follow startTrackChange, because the bit array is only created there. The
            // buffer is reset, then receives the header and each marked field in index order, in
            // the same layout as toLongVolRawString.
            a_buffer.reset();

            writeByteBufferHeader(ref a_buffer);

            for (int i = 0; i < (int)PQField.TotalCount; i++)
            {
                if (changedDataFields.Get(i))
                {
                    if (PQMapping.getAttribute(i).isListOfField)
                        writeByteBuffer(ref a_buffer, (PQFieldList)i, (IList)this.getObject(i), true);
                    else
                        writeByteBuffer(ref a_buffer, (PQField)i, Library.toString(this.getObject(i)));
                    // Clearing the bit after writing means that a second call with no new sets
                    // produces only the header.
                    changedDataFields.Set(i, false);
                }
            }
        }

        public void updateFromPriceQuoteData(PriceQuoteData a_new_data)
        {
            // Copying a quote onto itself would only re-mark every field, so it returns at once.
            if (this == a_new_data)
                return;

            for (int i = 0; i < (int)PQField.TotalCount; i++)
            {
                // Null fields in the source are skipped, so an update never clears a field here;
                // clearAllData does that.
                object fieldValue = a_new_data.getObject(i);
                if (fieldValue != null)
                {
                    // In this class a list value is stored by reference, so both objects share one
                    // list afterwards. Scalar values go through setValue with factor 1.0, so they
                    // are stored as text without division.
                    if (PQMapping.getAttribute(i).isListOfField)
                        setValueList((PQFieldList)i, (IList)fieldValue);
                    else
                        setValue((PQField)i, Library.toString(fieldValue), 1.0m);

                    if (changedDataFields != null)
                    {
                        changedDataFields.Set(i, true);
                    }
                }
            }
        }

        public string getValue(PQField a_key)
        {
            // Reads any slot as text through Library.toString; list fields are meant to be read
            // with getValueList.
            return Library.toString(this.getObject((int)a_key));
        }

        public IList getValueList(PQFieldList a_key)
        {
            // The "as" cast yields null when the slot is empty or holds a non-list value.
            return this.getObject((int)a_key) as IList;
        }

        /// <summary>
        /// Stores a scalar field, optionally dividing a numeric value by price_factor first, and
        /// marks the field changed when tracking is on.
        /// </summary>
        public void setValue(PQField a_key, string a_value, decimal price_factor = 1.0m)
        {
            string value = a_value;

            switch (a_key)
            {
                case PQField.name:
                case PQField.news:
                case PQField.remark:
                    // Tabs and commas are removed from these free-text fields, because they would
                    // otherwise split the record or a list item in the raw text format.
                    if (!isEmpty(value))
                    {
                        value = value.Replace(FieldDelimiter.ToString(), string.Empty).Replace(ItemFieldDelimiter.ToString(), string.Empty);
                    }
                    break;
            }

            // Null is stored as an empty string, so setValue always leaves a non-null slot, which
            // the serializers then write as "tag=".
            if (value == null)
            {
                value = String.Empty;
            }

            int tagInt = (int)a_key;

            // A factor of 0 or 1, or an empty value, is stored as given, with no division.
            if (price_factor == 0.0m || price_factor == 1.0m || value.IsEmpty())
            {
                setString(tagInt, value);
            }
            else if (formatByPriceFactor)
            {
                // The decimal count comes from the factor's power of ten. For factor 1000,
                // floor(log10) is 3, giving format "0.000". For 0.01 it is -2, made positive,
                // giving "0.00". For 5 it is 0, giving plain "0".
                int precision = Math.Abs(Math.Floor(Math.Log10((double)price_factor)).ToInt());
                var format = "0" + (precision > 0 ? "." + string.Empty.PadLeft(precision, '0') : string.Empty);

                setString(tagInt, value.divideBy(price_factor, format));
            }
            else
            {
                // Without formatByPriceFactor, the .NET custom format "0.##########" allows up to
                // ten optional decimals.
                setString(tagInt, value.divideBy(price_factor, "0.##########"));
            }

            if (changedDataFields != null)
            {
                changedDataFields.Set(tagInt, true);
            }
        }

        /// <summary>
        /// Subclasses may override this to supply another store; getObject copes with data left
        /// null.
        /// </summary>
        protected virtual void init()
        {
            data = new object[(int)PQField.TotalCount];
        }

        public void clearAllData()
        {
            // Only the value slots are cleared; exchange, product, command and the change bits are
            // kept. Going through setObject directly also means no change bits are set.
            for (int i = 0; i < (int)PQField.TotalCount; i++)
            {
                this.setObject(i, null);
            }
        }

        public virtual object[] getAllData()
        {
            // Returns the live array, not a copy, so writes through it bypass change tracking.
            return data;
        }

        protected virtual void setString(int a_idx, string a_value)
        {
            this.setObject(a_idx, a_value);
        }

        protected virtual void setList(int a_idx, IList a_value)
        {
            this.setObject(a_idx, a_value);
        }

        /// <summary>
        /// setString and setList both store through here, so a subclass can redirect all storage by
        /// overriding this one method.
        /// </summary>
        protected virtual void setObject(int a_idx, object a_value)
        {
            data[a_idx] = a_value;
        }

        protected virtual object getObject(int a_idx)
        {
            // Returns null instead of throwing when no store was allocated.
            if (data != null)
            {
                return data[a_idx];
            }
            else
            {
                return null;
            }
        }

        public void setValueList(PQFieldList a_key, IList a_value)
        {
            IList final_value = a_value;
            // A null list becomes an empty ArrayList. It then serializes as "tag=" followed by a
            // tab rather than being omitted.
            if (final_value == null)
            {
                final_value = new ArrayList();
            }

            setList((int)a_key, final_value);

            if (changedDataFields != null)
            {
                changedDataFields.Set((int)a_key, true);
            }
        }

        /// <summary>
        /// Reads the first tab-terminated words of a raw record straight from bytes, without
        /// decoding the whole message. Comparing single bytes against the tab is valid for UTF-8,
        /// since byte 0x09 never occurs inside a multi-byte sequence.
        /// </summary>
        private static string[] getWords(byte[] a_data, int a_data_offset, int a_word_count)
        {
            string[] words = new string[a_word_count];
            // At most 60 bytes after the offset are scanned. A word with no closing tab inside
            // that window stays null in the result.
            int scan_length = Math.Min(60, a_data.Length - a_data_offset);
            int word_start = a_data_offset;

            for (int i = a_data_offset; i < a_data_offset + scan_length && a_word_count > 0; i++)
            {
                if (a_data[i] == (byte)FieldDelimiter)
                {
                    // The slot index counts up from 0 as a_word_count counts down. Asking for 3
                    // words from "EX\tP1\tQUOTE\t..." fills "EX", "P1" and "QUOTE" in that order.
                    words[words.Length - a_word_count] = ENCODING.GetString(a_data, word_start, i - word_start).Trim();
                    a_word_count--;
                    word_start = i + 1;
                }
            }

            return words;
        }

        /// <summary>
        /// These helpers pick header words by position: exchange first, product second, command
        /// third.
        /// </summary>
        public static string getExchange(byte[] a_data)
        {
            return getWords(a_data, 0, 1)[0];
        }

        public static string getProductCode(byte[] a_data)
        {
            return getWords(a_data, 0, 2)[1];
        }

        public static string getCommand(byte[] a_data)
        {
            return getWords(a_data, 0, 3)[2];
        }

        public static string getProductId(byte[] a_data)
        {
            return getProductId(a_data, 0);
        }

        public static string getProductId(byte[] a_data, int a_data_offset)
        {
            // A missing word is null and concatenates as empty, so a short header still yields a
            // string containing ':'.
            string[] words = getWords(a_data, a_data_offset, 2);
            return words[0] + ":" + words[1];
        }

        public virtual byte[] toRawBytes()
        {
            return ENCODING.GetBytes(toRawString());
        }

        public virtual byte[] toLongVolRawBytes()
        {
            return ENCODING.GetBytes(toLongVolRawString());
        }

        public byte[] toRawBytes(string a_raw_string)
        {
            // Encodes any string with the class encoding; it uses no instance state.
            return ENCODING.GetBytes(a_raw_string);
        }

        private static void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut("PriceQuoteData", a_msg, a_param);
        }

        public static PriceQuoteData toPriceQuoteData(byte[] a_raw_data)
        {
            // Decodes the whole array as UTF-8 and parses it as a full record, header included.
            return toPriceQuoteData(ENCODING.GetString(a_raw_data));
        }

        public static PriceQuoteData toPriceQuoteData(byte[] a_raw_data, int a_index, int a_count)
        {
            return toPriceQuoteData(ENCODING.GetString(a_raw_data, a_index, a_count));
        }

        /// <summary>
        /// Parses one "tag=value" token into a_data. A non-numeric tag makes Convert.ToInt32 throw,
        /// and the calling parser reports and rethrows that exception.
        /// </summary>
        static void writePriceQuoteDataField(PriceQuoteData a_data, string a_field_raw_str)
        {
            if (!Library.isEmpty(a_field_raw_str))
            {
                int tag;
                string value;
                // A token without '=' is read as a tag with an empty value.
                int delim_idx = a_field_raw_str.IndexOf('=');
                if (delim_idx >= 0)
                {
                    tag = Convert.ToInt32(a_field_raw_str.Substring(0, delim_idx));
                    value = a_field_raw_str.Substring(delim_idx + 1);
                }
                else
                {
                    tag = Convert.ToInt32(a_field_raw_str);
                    value = string.Empty;
                }

                PQFieldAttribute tagMapping = PQMapping.getAttribute(tag);

                // Tags whose mapping has no field name are ignored.
                if (!Library.isEmpty(tagMapping.fieldName))
                {
                    if (tagMapping.isListOfField)
                    {
                        IList item_list = new ArrayList();
                        PQFieldList a_list_field = (PQFieldList)tag;
                        // A list value splits into items on '@', and each item splits into
                        // positional subfields on ','. Empty items, such as those between adjacent
                        // '@', are skipped.
                        string[] raw_items = value.Split(ItemDelimiter);
                        foreach (String raw_item in raw_items)
                        {
                            if (!Library.isEmpty(raw_item))
                            {
                                // Subfields are assigned in the order the writers emit them, each
                                // only if present, so a short item leaves its trailing fields
                                // unset. The PD_bid item "3,12.5,1000" sets count 3, price 12.5
                                // and volume 1000, with no long volume. Extra subfields are
                                // ignored.
                                int i_item = 0;
                                string[] item_fields = raw_item.Split(ItemFieldDelimiter);
                                PriceQuoteData item = new PriceQuoteData();

                                switch (a_list_field)
                                {
                                    case PQFieldList.PD_bid:
                                    case PQFieldList.PD_ask:
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.PD_item_order_cnt, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.PD_item_price, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.PD_item_vol, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.PD_item_long_vol, item_fields[i_item++]);

                                        break;
                                    case PQFieldList.OD_bid:
                                    case PQFieldList.OD_ask:
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_broker, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_price, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_vol, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_spread_order, item_fields[i_item++]);
                                        break;
                                    case PQFieldList.OD_action:
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_bs, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_action_code, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_order_id, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_price, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_vol, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.OD_item_broker, item_fields[i_item++]);
                                        break;
                                    case PQFieldList.TT:
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.TT_time, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.TT_price, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.TT_vol, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.TT_id, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.TT_buy_broker, item_fields[i_item++]);
                                        if (i_item < item_fields.Length)
                                            item.setValue(PQField.TT_sell_broker, item_fields[i_item++]);
                                        break;
                                }
                                // A list field that the switch does not name still gets an item,
                                // holding no values.
                                item_list.Add(item);
                            }
                        }
                        // Replaces the whole list, so a parsed list never merges with items set
                        // earlier.
                        a_data.setValueList(a_list_field, item_list);
                    }
                    else
                        a_data.setValue((PQField)tag, value);
                }
            }
        }

        /// <summary>
        /// Parses a full record: the first three tab-separated tokens are exchange, product and
        /// command, and each later token is one field. The resulting object has change tracking
        /// off.
        /// </summary>
        public static PriceQuoteData toPriceQuoteData(string a_raw_str)
        {
            try
            {
                PriceQuoteData pqd = new PriceQuoteData();

                // A trailing tab leaves an empty last token, which writePriceQuoteDataField skips.
                // A repeated tag overwrites the earlier value.
                string[] tokens = a_raw_str.Split(FieldDelimiter);
                pqd.exchange_code = tokens[0].ToString().Trim();
                pqd.product_code = tokens[1].ToString().Trim();
                pqd.command = tokens[2].ToString().Trim();

                for (int i = 3; i < tokens.Length; i++)
                {
                    writePriceQuoteDataField(pqd, tokens[i]);
                }

                return pqd;
            }
            catch (Exception e)
            {
                // Fewer than three tokens, or a bad field, lands here. The input is passed to
                // debugOut and errHandle, and the exception is rethrown with its original stack.
                debugOut("Invalid PriceQuoteData raw data " + a_raw_str);
                errHandle("PriceQuoteData", e);
                throw;
            }
        }

        /// <summary>
        /// Parses the headerless single-field text made by toRawStringBidAskQueue. Only the first
        /// tab-separated token is read.
        /// </summary>
        public static PriceQuoteData toPriceQuoteDataBidAskQueue(string a_raw_str)
        {
            try
            {
                PriceQuoteData pqd = new PriceQuoteData();

                string[] tokens = a_raw_str.Split(FieldDelimiter);
                if (!Library.isEmpty(tokens[0]))
                {
                    writePriceQuoteDataField(pqd, tokens[0]);
                }

                return pqd;
            }
            catch (Exception e)
            {
                debugOut("Invalid PriceQuoteData raw data " + a_raw_str);
                errHandle("PriceQuoteData", e);
                throw;
            }
        }

        public PriceFeedData toPriceFeedData()
        {
            // Builds a PriceFeedData from a fixed set of fields. An empty field leaves the target
            // member as PriceFeedData initializes it.
            PriceFeedData pfd = new PriceFeedData();
            pfd.exchange_code = this.exchange_code;
            pfd.product_code = this.product_code;
            if (!Library.isEmpty(this.getObject((int)PQField.bid)))
            {
                pfd.bid = Library.toDecimal(this.getObject((int)PQField.bid));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.ask)))
            {
                pfd.ask = Library.toDecimal(this.getObject((int)PQField.ask));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.nominal)))
            {
                pfd.nominal = Library.toDecimal(this.getObject((int)PQField.nominal));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.last)))
            {
                pfd.last = Library.toDecimal(this.getObject((int)PQField.last));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.day_open)))
            {
                pfd.open = Library.toDecimal(this.getObject((int)PQField.day_open));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.day_high)))
            {
                pfd.high = Library.toDecimal(this.getObject((int)PQField.day_high));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.day_low)))
            {
                pfd.low = Library.toDecimal(this.getObject((int)PQField.day_low));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.prev_close)))
            {
                pfd.prev_close = Library.toDecimal(this.getObject((int)PQField.prev_close));
            }
            // Prices above are converted with Library.toDecimal, while volumes are converted from
            // their text by Library.fromShortFormString.
            if (!Library.isEmpty(this.getObject((int)PQField.day_volume)))
            {
                pfd.day_volume = Library.fromShortFormString(Library.toString(this.getObject((int)PQField.day_volume)));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.bid_vol)))
            {
                pfd.bid_vol = Library.fromShortFormString(Library.toString(this.getObject((int)PQField.bid_vol)));
            }
            if (!Library.isEmpty(this.getObject((int)PQField.ask_vol)))
            {
                pfd.ask_vol = Library.fromShortFormString(Library.toString(this.getObject((int)PQField.ask_vol)));
            }

            return pfd;
        }

        public string toLongVolRawString()
        {
            return toRawString(true);
        }

        public string toRawString()
        {
            return toRawString(false);
        }

        /// <summary>
        /// Writes the header, then every non-null slot in index order, ending with a tab, as in
        /// "EX\tP1\tQUOTE\t&lt;tag&gt;=&lt;value&gt;\t". a_include_long_vol affects only PD_bid and
        /// PD_ask items, adding a fourth subfield to each.
        /// </summary>
        string toRawString(bool a_include_long_vol)
        {
            StringBuilder str = new StringBuilder();

            writeRawStringHeader(str);

            for (int i = 0; i < (int)PQField.TotalCount; i++)
            {
                object objVal = this.getObject(i);
                if (objVal != null)
                {
                    // Here the list writer is chosen by the value's runtime type; getTrackedChange
                    // and the FlatBuffers path consult PQMapping instead.
                    if (objVal is IList)
                    {
                        writeRawString(str, (PQFieldList)i, (IList)objVal, a_include_long_vol);
                    }
                    else
                        writeRawString(str, (PQField)i, Library.toString(objVal));
                }
            }

            return str.ToString();
        }

        void writeRawStringHeader(StringBuilder a_str)
        {
            // A null exchange or product appends nothing, leaving an empty word before the tab.
            a_str.Append(this.exchange_code).Append(FieldDelimiter);
            a_str.Append(this.product_code).Append(FieldDelimiter);
            a_str.Append(this.command).Append(FieldDelimiter);
        }

        /// <summary>
        /// Byte-buffer counterpart of writeRawStringHeader, which getTrackedChange calls before
        /// writing the changed fields.
        /// </summary>
        protected void writeByteBufferHeader(ref ByteBufferInfo a_buffer)
        {
            a_buffer.appendASCIIString(this.exchange_code);
            a_buffer.appendASCIIChar(FieldDelimiter);
            a_buffer.appendASCIIString(this.product_code);
            a_buffer.appendASCIIChar(FieldDelimiter);
            a_buffer.appendASCIIString(this.command);
            a_buffer.appendASCIIChar(FieldDelimiter);
        }

        void writeRawString(StringBuilder a_str, PQField a_field, string a_value)
        {
            // Null values are skipped, but an empty string still writes "tag=" and a tab.
            if (a_value != null)
            {
                a_str.Append((int)a_field).Append('=').Append(a_value).Append(FieldDelimiter);
            }
        }

        protected void writeByteBuffer(ref ByteBufferInfo a_buffer, PQField a_field, string a_value)
        {
            if (a_value != null)
            {
                // The cached prefix stands in for formatting "tag=" on each call; the value itself
                // is encoded as UTF-8.
                a_buffer.appendBytes(tagHeader[(int)a_field]);
                a_buffer.appendBytes(ENCODING.GetBytes(a_value));
                a_buffer.appendASCIIChar(FieldDelimiter);
            }
        }

        /// <summary>
        /// Writes one list field as "tag=", then items joined by '@' with subfields joined by ',',
        /// then a closing tab. Two PD_bid items give "tag=3,12.5,1000@1,12.4,500" and a tab, or a
        /// fourth subfield per item when long volume is included. An empty list writes just "tag="
        /// and the tab.
        /// </summary>
        protected void writeRawString(StringBuilder a_str, PQFieldList a_field, IList a_list, bool a_include_long_vol)
        {
            if (a_list != null)
            {
                a_str.Append((int)a_field).Append('=');
                for (int i = 0; i < a_list.Count; i++)
                {
                    if (i > 0) a_str.Append(ItemDelimiter);

                    // Every element must be a PriceQuoteData, or this cast throws.
                    PriceQuoteData item = (PriceQuoteData)a_list[i];

                    switch (a_field)
                    {
                        case PQFieldList.PD_bid:
                        case PQFieldList.PD_ask:
                            a_str.Append(item.getValue(PQField.PD_item_order_cnt)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.PD_item_price)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.PD_item_vol));
                            // The parser accepts PD items both with and without this fourth
                            // subfield.
                            if (a_include_long_vol)
                            {
                                a_str.Append(ItemFieldDelimiter).Append(item.getValue(PQField.PD_item_long_vol));
                            }

                            break;
                        case PQFieldList.OD_bid:
                        case PQFieldList.OD_ask:
                            a_str.Append(item.getValue(PQField.OD_item_broker)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_price)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_vol)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_spread_order));
                            break;
                        case PQFieldList.OD_action:
                            a_str.Append(item.getValue(PQField.OD_item_bs)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_action_code)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_order_id)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_price)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_vol)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.OD_item_broker));
                            break;
                        case PQFieldList.TT:
                            a_str.Append(item.getValue(PQField.TT_time)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.TT_price)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.TT_vol)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.TT_id)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.TT_buy_broker)).Append(ItemFieldDelimiter);
                            a_str.Append(item.getValue(PQField.TT_sell_broker));
                            break;
                    }
                }

                a_str.Append(FieldDelimiter);
            }
        }

        /// <summary>
        /// Byte-buffer version of the list writer with the same layout, which getTrackedChange
        /// calls with long volume included. List subfields go through appendASCIIString, while
        /// scalar values in writeByteBuffer are UTF-8 encoded.
        /// </summary>
        protected void writeByteBuffer(ref ByteBufferInfo a_buffer, PQFieldList a_field, IList a_list, bool a_include_long_vol)
        {
            if (a_list != null)
            {
                a_buffer.appendBytes(tagHeader[(int)a_field]);

                for (int i = 0; i < a_list.Count; i++)
                {
                    if (i > 0) a_buffer.appendASCIIChar(ItemDelimiter);

                    PriceQuoteData item = (PriceQuoteData)a_list[i];

                    switch (a_field)
                    {
                        case PQFieldList.PD_bid:
                        case PQFieldList.PD_ask:
                            a_buffer.appendASCIIString(item.getValue(PQField.PD_item_order_cnt));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.PD_item_price));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.PD_item_vol));
                            if (a_include_long_vol)
                            {
                                a_buffer.appendASCIIChar(ItemFieldDelimiter);
                                a_buffer.appendASCIIString(item.getValue(PQField.PD_item_long_vol));
                            }
                            break;
                        case PQFieldList.OD_bid:
                        case PQFieldList.OD_ask:
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_broker));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_price));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_vol));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_spread_order));
                            break;
                        case PQFieldList.OD_action:
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_bs));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_action_code));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_order_id));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_price));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_vol));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.OD_item_broker));
                            break;
                        case PQFieldList.TT:
                            a_buffer.appendASCIIString(item.getValue(PQField.TT_time));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.TT_price));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.TT_vol));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.TT_id));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.TT_buy_broker));
                            a_buffer.appendASCIIChar(ItemFieldDelimiter);
                            a_buffer.appendASCIIString(item.getValue(PQField.TT_sell_broker));
                            break;
                    }
                }

                a_buffer.appendASCIIChar(FieldDelimiter);
            }
        }

        /// <summary>
        /// a_index is a field index. The result is that one list field with long volume and no
        /// header, or an empty string when the slot is empty or not a list.
        /// </summary>
        public string toRawStringBidAskQueue(int a_index)
        {
            StringBuilder str = new StringBuilder();
            int i = a_index;
            object objVal = this.getObject(i);
            if (objVal != null && objVal is IList)
            {
                writeRawString(str, (PQFieldList)i, (IList)objVal, true);
            }

            return str.ToString();
        }

        // -----------
        // FLATBUFFER
        // -----------

        public byte[] toFlatBufferBytes()
        {
            // 1000 is only the builder's starting capacity, and it grows as needed. SizedByteArray
            // returns just the finished bytes, not the whole backing buffer.
            FlatBufferBuilder builder = new FlatBufferBuilder(1000);
            Offset<PriceQuoteData_FBS> offset = toFlatBufferOffset(builder);
            builder.Finish(offset.Value);
            return builder.SizedByteArray();
        }

        public Offset<PriceQuoteData_FBS> toFlatBufferOffset(FlatBufferBuilder builder)
        {
            // The builder allows no nested objects, so every string and vector is created first
            // and the table is opened only to add their offsets.
            int[] valueOffsets = new int[(int)PQField.TotalCount];
            for (var i = 0; i < (int)PQField.TotalCount; i++)
            {
                PQFieldAttribute attribute = PQMapping.getAttribute(i);
                object valueObj = getObject(i);
                int valueOffset = 0;
                if (valueObj == null)
                {
                    // Absent values get the default offset 0. AddOffset below treats that as equal
                    // to its default and leaves the field out of the table.
                    valueOffset = attribute.isListOfField ? new VectorOffset().Value : new StringOffset().Value;
                }
                else
                {
                    if (attribute.isListOfField)
                    {
                        valueOffset = getFlatBufferListOffset(builder, (PQFieldList)i, (IList)valueObj, false);
                    }
                    else
                    {
                        // Non-list values must be strings here, or the cast throws.
                        valueOffset = builder.CreateString((string)valueObj).Value;
                    }
                }
                valueOffsets[i] = valueOffset;
            }

            // The table is opened with 85 slots and each field index is used as its slot number,
            // so PQField.TotalCount must not exceed 85.
            builder.StartTable(85);
            for (var i = 0; i < (int)PQField.TotalCount; i++)
            {
                builder.AddOffset(i, valueOffsets[i], 0);
            }
            return new Offset<PriceQuoteData_FBS>(builder.EndTable());
        }


        /// <summary>
        /// Serializes each item as a complete PriceQuoteData table of its own and returns the
        /// offset of a vector that references them.
        /// </summary>
        private int getFlatBufferListOffset(FlatBufferBuilder builder, PQFieldList a_field, IList a_list, bool a_include_long_vol)
        {
            // The item tables are built before the vector is opened, since the builder allows no
            // nested objects.
            int[] itemOffsets = new int[a_list.Count];
            for (int i = 0; i < a_list.Count; i++)
            {
                PriceQuoteData item = (PriceQuoteData)a_list[i];
                itemOffsets[i] = item.toFlatBufferOffset(builder).Value;
            }

            // Each element is a 4-byte offset with 4-byte alignment.
            builder.StartVector(4, a_list.Count, 4);

            // FlatBuffers builds from the end backwards, so adding offsets in reverse keeps the
            // vector in the list's original order.
            for (int i = a_list.Count - 1; i >= 0; i--)
            {
                builder.AddOffset(itemOffsets[i]);
            }

            return builder.EndVector().Value;
        }
    }
}
