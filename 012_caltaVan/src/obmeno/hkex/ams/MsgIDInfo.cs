/*
 * Maps message ids to fixed routing details: a code, a throttle kind, a send destination, whether
 * acknowledgement is set, and an optional comma-separated tag sequence. getInfo is the only public
 * entry point. On its first call it creates the shared table and fills it through
 * createDictionary, which calls put once per row, and later calls only look ids up. The table is
 * static and shared by all callers, and a lookup returns the same instance each time. An id not in
 * the table gives null.
 */
using lib.util;
using System;
using System.Collections;

namespace obmeno.hkex.ams
{
    /// <summary>
    /// Each instance is one row of the table. Its fields are public and writable, so a change made
    /// through a returned instance is seen by every later getInfo for that id.
    /// </summary>
    public class MsgIDInfo
    {
        /// <summary>
        /// Holds the first constructor argument. getInfo keys rows by the id passed to put, not by
        /// this field.
        /// </summary>
        public string code;
        /// <summary>
        /// Throttle kind; rows in the table use Rate, Turnaround, Free or NotApply.
        /// </summary>
        public AMSConstants.Throttle control;

        /// <summary>
        /// Destination; rows use Host, OG, ORS, BSS or NoDestination.
        /// </summary>
        public AMSConstants.SendDestination sendto;
        /// <summary>
        /// Comma-separated tag list kept as one string and not split here. It is null for rows
        /// built with the four-argument constructor.
        /// </summary>
        public string tagSequence;
        /// <summary>
        /// True for the Host, OG and NoDestination rows, the first ORS group, and the six BSS rows
        /// 2203 to 2221. False for all other rows.
        /// </summary>
        public bool acknowledge;

        /// <summary>
        /// Stays null until the first getInfo call. After that it holds every row and is never
        /// replaced.
        /// </summary>
        private static IDictionary map = null;
        /// <summary>
        /// Guards both the one-time build and every read of the table. It is readonly, so all
        /// threads lock the same object.
        /// </summary>
        private static readonly object mapLock = new object();
        /// <summary>
        /// Used for rows that carry a tag sequence.
        /// </summary>
        public MsgIDInfo(String a_code, AMSConstants.Throttle a_control, AMSConstants.SendDestination a_send_to, bool a_acknowledge, String a_tagSequence)
        {
            code = a_code;
            control = a_control;
            sendto = a_send_to;
            acknowledge = a_acknowledge;
            tagSequence = a_tagSequence;
        }

        /// <summary>
        /// Leaves tagSequence at its default of null; used for rows without a tag list.
        /// </summary>
        public MsgIDInfo(String a_code, AMSConstants.Throttle a_control, AMSConstants.SendDestination a_send_to, bool a_acknowledge)
        {
            code = a_code;
            control = a_control;
            sendto = a_send_to;
            acknowledge = a_acknowledge;
        }

        /// <summary>
        /// A null id makes the Hashtable indexer throw ArgumentNullException. An id not in the
        /// table returns null, since the indexer gives null for a missing key and the cast keeps
        /// it. Keys match by string equality, so case matters: "a592" does not find "A592".
        /// </summary>
        public static MsgIDInfo getInfo(String a_id)
        {
            // The null check, the build and the lookup all run under one lock, so the table is
            // built only once and no caller sees it while it is only partly filled.
            lock (mapLock)
            {
                if (map == null)
                {
                    // map must be assigned before createDictionary runs, because put writes into
                    // it and would fail on a null table.
                    map = new Hashtable();
                    createDictionary();
                }
                return (MsgIDInfo)map[a_id];
            }
        }

        /// <summary>
        /// Writes without locking and relies on running inside getInfo's lock during the build.
        /// Assigning by index replaces any earlier row for the same id instead of throwing, as
        /// Hashtable.Add would.
        /// </summary>
        private static void put(String a_id, MsgIDInfo a_info)
        {
            map[a_id] = a_info;
        }

        /// <summary>
        /// Fills the table in groups that share settings. The order of calls does not affect
        /// lookups unless an id repeats, in which case the last put wins.
        /// </summary>
        private static void createDictionary()
        {
            // First group: rows with acknowledgement on, mostly sent to Host with a tag sequence.
            // 1500 and 9023 are the only rows in the table with Rate throttling.
            put("1500", new MsgIDInfo("O-COI", AMSConstants.Throttle.Rate, AMSConstants.SendDestination.Host, true,
                "2035B,99191,99192,3035A,1032L,99007,99296,99295,99297,1072,4020,99041,99646,99045,99298,99206,3020,99423,99320,99199"));
            put("1570", new MsgIDInfo("O-ECO", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "99032,2020,2035B,99191,99094,99206,99298,99132,1018A"));
            put("1592", new MsgIDInfo("O-CTL", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99659,99453,2032L,99296,99295,99297,9020,99646"));
            // Both OG rows, 2401 here and 9016 below, use NotApply throttling.
            put("2401", new MsgIDInfo("O-MGA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.OG, true,
                "99442,99443"));
            put("2500", new MsgIDInfo("O-CLI", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99191,3035A,1032L,99296,99295,99297,1072,4020,99041,99646,99045"));
            put("2570", new MsgIDInfo("O-ECT", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "99032,99206,99298,99132,1018A,4035B,99377,0E20"));
            put("2592", new MsgIDInfo("O-CLC", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,0C20,1072,99646"));
            put("3500", new MsgIDInfo("O-CLT", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99191,99045,3035A,1032L,99296,99295,99297,99032,0C20,1072,6020,99041,99646"));
            put("3570", new MsgIDInfo("O-EOA", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "99132,2035B,1032L,99273,99112,1018A"));
            put("3592", new MsgIDInfo("O-COB", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99191,99132,9020,99646"));
            put("4500", new MsgIDInfo("O-CTI", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99453,99301,4035A,2032L,99032,99063,99247,99296,99295,99297,3072,99045,99002,6020,99041,99646"));
            put("4570", new MsgIDInfo("O-EOM", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "99132,2035B,4035B,99110,8032L,8035A,99112,1018A"));
            put("4592", new MsgIDInfo("O-COC", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "0C20,2035B,99191,99566,99296,99295,99297,1072,99646,99373,3020,99199"));
            put("5592", new MsgIDInfo("O-CTR", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99659,4035A,2032L,9020,99646"));
            put("6592", new MsgIDInfo("O-CXC", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "0C20,2035B,99191,99298,99206,99032,99646"));
            // From 9001 to 9029 throttling varies. It is Free for 9001, 9002, 9006, 9008, 9013,
            // 9014 and 9017, NotApply for 9009 and 9016, Rate for 9023, and Turnaround for 9003,
            // 9018, 9022 and 9029.
            put("9001", new MsgIDInfo("O-CGL", AMSConstants.Throttle.Free, AMSConstants.SendDestination.Host, true,
                "99298,99206,99364,99128,99032,99127"));
            // This tag sequence has a single tag, so the string contains no comma.
            put("9002", new MsgIDInfo("O-CGO", AMSConstants.Throttle.Free, AMSConstants.SendDestination.Host, true,
                "99298"));
            put("9003", new MsgIDInfo("O-CSU", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "99298,99589,99588"));
            put("9006", new MsgIDInfo("O-EPG", AMSConstants.Throttle.Free, AMSConstants.SendDestination.Host, true,
                "99205"));
            put("9008", new MsgIDInfo("O-ESD", AMSConstants.Throttle.Free, AMSConstants.SendDestination.Host, true,
                "2035B"));
            // The only row with NoDestination, and the only row in this group built without a tag
            // sequence, so its tagSequence is null.
            put("9009", new MsgIDInfo("O-ESL", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.NoDestination, true));
            put("9013", new MsgIDInfo("O-EMA", AMSConstants.Throttle.Free, AMSConstants.SendDestination.Host, true,
                "99132"));
            put("9014", new MsgIDInfo("O-ENB", AMSConstants.Throttle.Free, AMSConstants.SendDestination.Host, true,
                "99387,99416"));
            put("9016", new MsgIDInfo("O-EDR", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.OG, true,
                "99565,99132"));
            put("9017", new MsgIDInfo("O-CNR", AMSConstants.Throttle.Free, AMSConstants.SendDestination.Host, true,
                "99032,99445,99115"));
            put("9018", new MsgIDInfo("O-CUR", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99646"));
            put("9022", new MsgIDInfo("O-CQI", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99128,99191,3035A,1032L,99127,1072,99646,99045,99298,99206"));
            put("9023", new MsgIDInfo("O-COM", AMSConstants.Throttle.Rate, AMSConstants.SendDestination.Host, true,
                "0C20,2035B,99191,5035A,3032L,99296,99295,99297,1072,4020,99646,99045,99298,99206,3020,99199"));
            put("9029", new MsgIDInfo("O-ECP", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "99132,4035B,1018A"));
            put("A592", new MsgIDInfo("O-CQC", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99191,99646"));
            put("B592", new MsgIDInfo("O-CXB", AMSConstants.Throttle.Turnaround, AMSConstants.SendDestination.Host, true,
                "2035B,99191,99132,99032,99298,99206,9020,99646"));

            // Nine ORS rows with NotApply throttling, acknowledgement on and no tag sequence.
            put("8001", new MsgIDInfo("O-CEO", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            put("8002", new MsgIDInfo("O-CTA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            put("8003", new MsgIDInfo("O-CTU", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            put("8101", new MsgIDInfo("O-RBA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            put("8572", new MsgIDInfo("O-RIE", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            put("B572", new MsgIDInfo("O-RNE", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            // C519 and D519 go to ORS, while 1519, 6519, 7519, 8519, E519, F519 and G519 later go
            // to BSS. Destination follows each row, not the id pattern.
            put("C519", new MsgIDInfo("O-CTN", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            put("C572", new MsgIDInfo("O-RNF", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));
            put("D519", new MsgIDInfo("O-CON", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, true));



            // BSS rows with NotApply throttling, acknowledgement off and no tag sequence. These
            // settings continue through G592, except for the block from 2203 to 2221.
            put("1519", new MsgIDInfo("O-UOR", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("1572", new MsgIDInfo("O-ROA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("2101", new MsgIDInfo("O-BCS", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2102", new MsgIDInfo("O-BCD", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2103", new MsgIDInfo("O-BIN", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2104", new MsgIDInfo("O-BMA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2106", new MsgIDInfo("O-BTM", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2107", new MsgIDInfo("O-BNS", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2110", new MsgIDInfo("O-BPG", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2111", new MsgIDInfo("O-BPI", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2112", new MsgIDInfo("O-BBD", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2113", new MsgIDInfo("O-BTA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2119", new MsgIDInfo("O-BSP", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2120", new MsgIDInfo("O-BTT", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2122", new MsgIDInfo("O-BMS", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2123", new MsgIDInfo("O-BSM", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2124", new MsgIDInfo("O-BPM", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2125", new MsgIDInfo("O-BMC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2126", new MsgIDInfo("O-BMG", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));


            // Six BSS rows with acknowledgement on, the only BSS rows that differ from the
            // surrounding ones.
            put("2203", new MsgIDInfo("O-MDA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, true));
            put("2204", new MsgIDInfo("O-MEL", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, true));
            put("2208", new MsgIDInfo("O-MLO", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, true));
            put("2215", new MsgIDInfo("O-MHA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, true));
            put("2220", new MsgIDInfo("O-MOA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, true));
            put("2221", new MsgIDInfo("O-MOC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, true));

            // Back to acknowledgement off for BSS, as in the 2101 to 2126 block.
            put("2304", new MsgIDInfo("O-UON", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2306", new MsgIDInfo("O-UQA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2309", new MsgIDInfo("O-UTL", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("2312", new MsgIDInfo("O-UFL", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("2574", new MsgIDInfo("O-ROM", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            // The ids ending in 596 (4596, 5596, 6596, 7596, 8596) all go to BSS with
            // acknowledgement off.
            put("4596", new MsgIDInfo("O-ROI", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("5596", new MsgIDInfo("O-RQI", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));


            put("6519", new MsgIDInfo("O-UOU", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("6572", new MsgIDInfo("O-RCO", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("6596", new MsgIDInfo("O-RVC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));


            put("7519", new MsgIDInfo("O-UTU", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("7572", new MsgIDInfo("O-RCT", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("7596", new MsgIDInfo("O-RWN", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));


            put("8519", new MsgIDInfo("O-UFU", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("8596", new MsgIDInfo("O-RMO", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("9010", new MsgIDInfo("O-ETI", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9021", new MsgIDInfo("O-ETF", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));


            // A run of 91xx ids, all BSS with acknowledgement off.
            put("9105", new MsgIDInfo("O-RIC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9106", new MsgIDInfo("O-RMA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9108", new MsgIDInfo("O-RNR", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9109", new MsgIDInfo("O-RPG", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9111", new MsgIDInfo("O-RSD", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9113", new MsgIDInfo("O-RGL", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9114", new MsgIDInfo("O-RNB", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9115", new MsgIDInfo("O-ROC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9116", new MsgIDInfo("O-RQC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9117", new MsgIDInfo("O-RXC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("9121", new MsgIDInfo("O-RCP", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("E519", new MsgIDInfo("O-UTR", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("F519", new MsgIDInfo("O-UFR", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("G519", new MsgIDInfo("O-UOI", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            // 7500, 8006 and 8007 go to BSS with acknowledgement off, although 8001 to 8003 above
            // go to ORS.
            put("7500", new MsgIDInfo("O-CIP", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("8006", new MsgIDInfo("O-CNE", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("8007", new MsgIDInfo("O-CNF", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));


            put("8103", new MsgIDInfo("O-RTA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("8104", new MsgIDInfo("O-RTU", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));






            // Letter-prefixed BSS rows; as with A592, a lookup must use the same uppercase letter.
            put("B570", new MsgIDInfo("O-EME", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));

            put("C570", new MsgIDInfo("O-ENE", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("D570", new MsgIDInfo("O-ENF", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));


            put("E592", new MsgIDInfo("O-CIM", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("F592", new MsgIDInfo("O-CIC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            put("G592", new MsgIDInfo("O-CNC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.BSS, false));
            // Last group: ORS rows with acknowledgement off and a tag sequence, unlike the first
            // ORS group, which has acknowledgement on and no tags.
            put("7008", new MsgIDInfo("O-POL", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, false, "99251,99447,99102"));
            put("7009", new MsgIDInfo("O-PSE", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, false, "4035B,99132,1018A"));

            // 7570, 6500, D592 and C592 each begin with 99821,99717 and end with 99647,99820, but
            // every list is stored as its own string.
            put("7570", new MsgIDInfo("O-PME", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, false, "99821,99717,4020,99423,99320,2035B,99191,99192,99073,99352,8020,99072,99238,99071,99647,99820"));
            put("6500", new MsgIDInfo("O-POI", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, false, "99821,99717,99423,99320,2035B,99191,99192,99007,99296,99295,99297,1072,3035A,1032L,99647,99820"));
            put("D592", new MsgIDInfo("O-POC", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, false, "99821,99717,4020,99423,99320,2035B,99191,99192,99296,99295,99297,1072,3035A,99566,99373,1032L,99647,99820"));
            put("C592", new MsgIDInfo("O-POM", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, false, "99821,99717,4020,99423,99320,2035B,99191,99192,99296,99295,99297,1072,3035A,5035A,1032L,99647,99820"));
            // The last row; once createDictionary returns, getInfo performs the lookup on the full
            // table.
            put("7102", new MsgIDInfo("O-PNA", AMSConstants.Throttle.NotApply, AMSConstants.SendDestination.ORS, false, "4076,3076"));
        }
    }
}
