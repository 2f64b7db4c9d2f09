/*
 * Reads a text performance log one line at a time and turns each line into time, thread id, name,
 * value and data fields for the base loader. StartReader opens the file and sets up the readers.
 * ReadLine is then called repeatedly until it returns FileEnd, and EndReader disposes the streams.
 * Lines starting with '$' only set the logger version. Other lines are split on tabs, or on
 * control character 2 once the separator probe has detected it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

using BaseUtils;

namespace RalvoLio.Logging.Viewer
{
    public class PerfLoggingOriginalLoader : PerfLoggingLoaderBase
    {
        private bool IsNewSeparators { get; set; }
        private StringBuilder Builder { get; set; }
        internal string[] LineItems { get; set; }
        private FileStream FileStream { get; set; }
        private BufferedStream BufferedStream { get; set; }
        private StreamReader StreamReader { get; set; }
        /// <summary>
        /// Above this field count the middle fields are joined into one value; it starts at 5 and
        /// becomes 7 once the new separator is detected.
        /// </summary>
        private int MaxFields { get; set; } = 5;

        /// <summary>
        /// Captured once, so every line's time of day is anchored to the same UTC date.
        /// </summary>
        private readonly DateTime TodaysDate = DateTime.UtcNow.Date;

        public PerfLoggingOriginalLoader()
        {
            this.LoggerFormat = LoggerFormat.Original;
        }

        protected override bool StartReader()
        {
            if (File.Exists(this.FileName))
            {
                // ReadWrite sharing lets the log be opened even while another handle has it open
                // for writing; LogLength is refreshed per line in ReadLine.
                FileStream = File.Open(this.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);

                BufferedStream = new(FileStream, 8192 * 1024);
                StreamReader = new(BufferedStream);

                Builder = new();
                LogLength = FileStream.Length;
                return true;
            }

            return false;
        }

        protected override ReadLineStatus ReadLine()
        {
            LineItems = null;

            var stringLine = StreamReader.ReadLine();
            if (stringLine == null)
                return ReadLineStatus.FileEnd;

            // Empty lines return before LogPosition is updated.
            if (string.Empty == stringLine)
                return ReadLineStatus.SkipLine;

            // This is the FileStream position, which with the 8 MiB buffer reflects how far the
            // buffer has read ahead rather than the end of this line.
            LogPosition = FileStream.Position;
            LogLength = FileStream.Length;

            if (stringLine[0] == '$')
            {
                if (stringLine.StartsWith("$V1$"))
                {
                    this.LoggerVersion = LoggerVersion.V1;
                }
                else if (stringLine.StartsWith("$V2$"))
                {
                    this.LoggerVersion = LoggerVersion.V2;
                }

                // Any line starting with '$', including unrecognised ones, yields no record.
                return ReadLineStatus.SkipLine;
            }

            char[] ControlChar2;

            if (!IsNewSeparators)
            {
                // The separator probe looks only at characters 10..19; shorter lines are probed up
                // to their end. Once true it stays set for the rest of the file,
                // so later lines are never re-checked.
                IsNewSeparators = stringLine.Length > 10 && stringLine.IndexOf((char)2, 10, Math.Min(10, stringLine.Length - 10)) > 0;
            }

            if (IsNewSeparators)
            {
                MaxFields = 7;
            }

            ControlChar2 = IsNewSeparators ? CharArrayConst.ControlChar2 : CharArrayConst.Tab;

            CurrentElapsed = TimeSpan.Zero;

            LineItems = stringLine.Split(ControlChar2);
            this.LineItemsLength = LineItems.Length;
            // Fields 0 to 2 are always read, so lines with fewer than three fields are skipped.
            if (this.LineItemsLength < 3)
                return ReadLineStatus.SkipLine;

            CurrentTime = ConvertUtils.ToTimeSpan(LineItems[0]);

            if (IsNotWithinTimeRange()) 
                return ReadLineStatus.SkipLine;

            CurrentDateTime = TodaysDate.Add(CurrentTime);
            CurrentThreadId = ConvertUtils.ToInt(LineItems[1], 0);
            // Interning shares one string instance for names, values and data that repeat across
            // many lines.
            CurrentName = string.Intern(LineItems[2]);
            CurrentValue = string.Empty;
            CurrentData = string.Empty;

            // Example: with MaxFields 5 and 7 fields, items 3 to 5 are concatenated with no
            // separator into CurrentValue and item 6 becomes CurrentData.
            if (LineItemsLength > MaxFields)
            {
                Builder.Clear();
                for (var i = 3; i < LineItemsLength - 1; i++)
                {
                    Builder.Append(LineItems[i]);
                }

                CurrentValue = string.Intern(Builder.ToString());
                CurrentData = string.Intern(LineItems[LineItemsLength - 1]);
            }
            else
            {
                // Here only positions 3 and 4 are used, so with MaxFields 7 a line of 6 or 7
                // fields drops items 5 and 6.
                CurrentValue = this.LineItemsLength > 3 ? string.Intern(this.LineItems[3]) : string.Empty;
                CurrentData = this.LineItemsLength > 4 ? string.Intern(this.LineItems[4]) : string.Empty;
            }

            return ReadLineStatus.Success;
        }
        
        protected override void EndReader()
        {
            FileStream.Dispose();
            BufferedStream.Dispose();
            StreamReader.Dispose();
            Builder.Clear();
        }
    }
}
