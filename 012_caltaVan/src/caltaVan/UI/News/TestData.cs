/*
 * Builds in-memory sample data for the news screens with System.Data: headline tables, filtered
 * headline views, a top-ten quote view, a fixed story body and per-ID keyword tables. Every method
 * that returns a table or view builds a new one on each call, except GetKeywords, whose tables
 * live in a static cache shared by all instances and calls. GetTestHeadlinesView relies on
 * getFilterQuery to turn a symbol list into a DataView RowFilter expression. Row values are
 * literals repeated across rows, and at most the ID, date and symbol vary from row to row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace caltaVan.UI.News
{
    /// <summary>
    /// Holds no instance state; only HashKewords outlives a call, so any number of instances give
    /// the same results.
    /// </summary>
    public class TestData
    {
        /// <summary>
        /// Maps a story ID to its keyword table and is filled lazily by GetKeywords. Because it is
        /// static and public, it lasts for the life of the process and any code can read, replace
        /// or clear its entries. A cleared entry is rebuilt empty on the next lookup.
        /// </summary>
        public static Hashtable HashKewords = new Hashtable();

        /// <summary>
        /// Returns 13 rows that all carry the given symbol and the same category and headline, with
        /// each row dated one day earlier than the previous one.
        /// </summary>
        public DataTable GetTestHeadlines(string symbol)
        {
            DataTable table1 = new DataTable();

            // ID is unique and auto-increments from 1, but the rows below pass explicit IDs 1 to
            // 13. Because of Unique, a duplicate explicit ID would make Rows.Add throw a
            // ConstraintException. ReadOnly does not block Rows.Add; it only blocks later edits to
            // a stored row.
            DataColumn column2 = table1.Columns.Add("ID",
                typeof(int));
            column2.ReadOnly = true;
            column2.Unique = true;
            column2.AutoIncrement = true;
            column2.AutoIncrementSeed = 1;
            column2.AutoIncrementStep = 1;

            // Date is typed string here, unlike the DateTime column in GetTestHeadlinesView, so
            // sorting or comparing this column follows text order, not date order.
            table1.Columns.Add("Date", typeof(string)).ReadOnly = true;
            table1.Columns.Add("Symbol", typeof(string)).ReadOnly = true;
            table1.Columns.Add("Category", typeof(string)).ReadOnly = true;
            table1.Columns.Add("Headline", typeof(string)).ReadOnly = true;

            // Rows.Count is read while the value array is built, before Add runs. The first row
            // therefore gets today minus 0 days, the second today minus 1, and the thirteenth
            // today minus 12, so dates run backward as IDs rise.
            table1.Rows.Add(new object[] { 1, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 2, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 3, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 4, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 5, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 6, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 7, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 8, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 9, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 10, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 11, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 12, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });
            table1.Rows.Add(new object[] { 13, DateTime.Today.AddDays(-table1.Rows.Count), symbol, "DJB1494", "DJ UPDATE: Connecticut AG Asks FERC To Compel" });

            return table1;
        }

        /// <summary>
        /// Returns a view over 13 rows spread across four symbols, narrowed to the requested
        /// symbols by RowFilter. An empty list yields an empty filter, which leaves every row
        /// visible. A null list throws inside getFilterQuery before any filter is set.
        /// </summary>
        public DataView GetTestHeadlinesView(List<string> symbols)
        {
            DataTable dataTable = new DataTable();
            // The view is created over the still-empty table. It reads the table live, so the
            // columns and rows added afterward appear in it without rebuilding.
            DataView dataView = new DataView(dataTable);
            DataColumn column2 = dataTable.Columns.Add("ID", typeof(int));
            column2.ReadOnly = true;
            column2.Unique = true;
            column2.AutoIncrement = true;
            column2.AutoIncrementSeed = 1;
            column2.AutoIncrementStep = 1;
            // Date is a real DateTime column here, so the view sorts and filters it as dates.
            dataTable.Columns.Add("Date", typeof(DateTime)).ReadOnly = true;
            dataTable.Columns.Add("Symbol", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Category", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Headline", typeof(string)).ReadOnly = true;
            // Here Rows.Count is added, not subtracted, so dates run forward: ID 1 is today and ID
            // 13 is twelve days ahead. Four symbols recur, so a filter on one symbol returns only
            // part of the rows; the symbol in IDs 1, 3, 6, 9 and 12, for example, matches five
            // rows.
            dataTable.Rows.Add(new object[]
            {
                1,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "IBM",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                2,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "DELL",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                3,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "IBM",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                4,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "INTC",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                5,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "MSFT",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                6,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "IBM",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                7,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "MSFT",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                8,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "DELL",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                9,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "IBM",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                10,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "MSFT",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                11,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "INTC",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                12,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "IBM",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            dataTable.Rows.Add(new object[]
            {
                13,
                DateTime.Today.AddDays(dataTable.Rows.Count),
                "DELL",
                "DJB1494",
                "DJ UPDATE: Connecticut AG Asks FERC To Compel"
            });
            // Assigning RowFilter parses the expression immediately, so a malformed expression
            // would throw here and not later, when rows are read.
            dataView.RowFilter = this.getFilterQuery(symbols);
            return dataView;
        }

        /// <summary>
        /// Builds a DataView filter from equality tests on Symbol joined by OR. Every element
        /// except the last is skipped when it is null or empty. The last element is always emitted,
        /// with null treated as empty. Single quotes are doubled so that a symbol cannot end the
        /// string literal early. For example, ["AB", "", "C'D"] gives Symbol='AB' OR Symbol='C''D',
        /// and an empty list gives an empty string.
        /// </summary>
        public string getFilterQuery(List<string> symbols)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < symbols.Count; i++)
            {
                // The last element closes the expression with no trailing OR, which is why it is
                // emitted even when empty: skipping it would leave the expression ending in OR.
                if (i < symbols.Count - 1)
                {
                    if (!string.IsNullOrEmpty(symbols[i]))
                    {
                        stringBuilder.Append("Symbol='" + symbols[i].Replace("'", "''") + "' OR ");
                    }
                }
                else
                {
                    // An empty or null last symbol yields Symbol='', which no row with a non-empty
                    // symbol matches. A single-element list [""] therefore leaves the headline
                    // view with no visible rows.
                    stringBuilder.Append("Symbol='" + (symbols[i] ?? string.Empty).Replace("'", "''") + "'");
                }
            }

            return stringBuilder.ToString();
        }


        /// <summary>
        /// Returns the given id placed directly in front of one fixed story text. The id does not
        /// select the story, so every id gets the same body. The body starts with a space, which is
        /// the only separator between the id and the text, and a null id adds nothing to the
        /// concatenation.
        /// </summary>
        public static string GetStory(string id)
        {
            string strBody = " =DJ Moody's Cuts OfficeMax's Ratings Further Into Junk >OMX\r\n4/23/2009 15:21:01\r\n\r\n  \r\n DOW JONES NEWSWIRES  \r\n Moody's Investors Service lowered its credit ratings on OfficeMax Inc. (OMX) further into junk territory, following the company's weak performance in the second half of 2008, which is expected to continue in 2009. \r\n With a likely continuation of tough operating conditions for 2009, OfficeMax will be challenged to improve its credit metrics to a level more representative of a higher rating category, Moody's Senior Analyst Pat Doe said Thursday. \r\n The nation's No. 3 office-supply retailer struggled in 2008, as sales dropped along with consumer spending. The lower sales have forced the company to boost liquidity, including suspending its quarterly dividend, eliminating jobs and delaying new-store openings and suspending remodelings. The company did, however, initiate a semi-annual dividend payment in February for its preferred stockholders. \r\n The credit agency downgraded OfficeMax by two notches to B1, or four steps below investment grade. The ratings outlook is negative, meaning further downgrades aren't out of the question because of the potential for more struggles this year. OfficeMax was put on watch for downgrade in December. \r\n The new rating takes into account the company's solid competitive position and revenue being split nearly equal between contract and retail customers. That mix is seen as beneficial for OfficeMax once the economy beings to recover. \r\n Moody's also weighed the highly competitive and fragmented office supply segment, with competition from larger rivals such as Staples Inc. (SPLS) and Office Depot Inc. (ODP), as well as discounters and warehouse clubs. \r\n Shares were down 4.4% to $6.05 in recent trading. The stock is down nearly 60% from September but has more than tripled since hitting an all-time low last month.  -By Sam Roe, Dow Jones Newswires, 555-0100, sam.roe@newsdesk.example  \r\n Click here to go to Dow Jones NewsPlus, a web front page of today's most important business and market news, analysis and commentary: http://www.djnewsplus.com/access/al?rnd=GkIz17osQJufzhTfqirNCw%3D%3D. You can use this link on the day this article is published and the following day.   \r\n (END) Dow Jones Newswires\r\n April 23, 2009 15:21 ET (19:21 GMT)\r\n Copyright (c) 2009 Dow Jones & Company, Inc.";
            return id + strBody;
        }





        /// <summary>
        /// Returns the keyword table cached for ID. On the first request for an ID, it creates an
        /// empty table with ID, Symbol and Keyword string columns and caches it. Every later call
        /// with that ID returns the same DataTable instance, so rows one caller adds are seen by
        /// every later caller. A null ID makes Hashtable.Contains throw ArgumentNullException.
        /// </summary>
        public static DataTable GetKeywords(string ID)
        {
            DataTable table1;
            if (HashKewords.Contains(ID))
            {
                table1 = (DataTable)HashKewords[ID];
            }
            else
            {
                // The new table has no rows. All three columns are strings, so the ID here is text
                // even though the headline tables use an int ID.
                table1 = new DataTable();
                table1.Columns.Add("ID", typeof(string)).ReadOnly = true;
                table1.Columns.Add("Symbol", typeof(string)).ReadOnly = true;
                table1.Columns.Add("Keyword", typeof(string)).ReadOnly = true;
                // Add is reached only after Contains found no entry for ID in this call.
                HashKewords.Add(ID, table1);
            }
            return table1;
        }


        /// <summary>
        /// Returns a view over ten rows that differ only in their generated ID. The exchange
        /// argument fills the Exchange column of every row and affects nothing else. No RowFilter
        /// is set, so all ten rows are visible.
        /// </summary>
        public DataView GetTestTopTenView(string exchange)
        {
            DataTable dataTable = new DataTable();
            DataView dataView = new DataView(dataTable);
            // Unlike the headline tables, the rows below pass null for ID, so AutoIncrement
            // supplies it as 1 through 10 in insertion order.
            DataColumn column2 = dataTable.Columns.Add("ID", typeof(int));
            column2.ReadOnly = true;
            column2.Unique = true;
            column2.AutoIncrement = true;
            column2.AutoIncrementSeed = 1;
            column2.AutoIncrementStep = 1;

            dataTable.Columns.Add("Symbol", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Exchange", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Company Name", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Last", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Change", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("% Chng", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Previous", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Volume", typeof(string)).ReadOnly = true;
            dataTable.Columns.Add("Traded", typeof(string)).ReadOnly = true;
            // Values fill columns by position: ID, Symbol, Exchange, Company Name, Last, Change, %
            // Chng, Previous, Volume, Traded. Adding, removing or reordering a column above would
            // shift each later value into a different column.
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            dataTable.Rows.Add(new object[]
            {
                null,
                "DOVR",
                exchange,
                "Dover Saddlery",
                "2.160",
                "-0.820",
                "-27.5168",
                "2.980",
                "4.100",
                "USD"
            });
            // The view was created before any columns or rows, and because it reads the table live
            // it returns all of them.
            return dataView;
        }
    }
}
