/*
 * Display-only Dapfor format that prints numbers through a space-separated custom pattern and
 * blanks out zero, while refusing every edit.
 */
using System;
using Dapfor.Net.Data;
using Dapfor.Net.Formats;

namespace obmeno.common.DapforBusinessData.Formats
{
    public class NumericFormat : IFormat
    {
        #region Implementation of IFormat

        public string Format(IDataField dataField)
        {
            // int.Equals(object) matches only a boxed int zero, so a zero decimal or long skips
            // this check and goes through the pattern.
            return 0.Equals(dataField.Value) ? string.Empty : String.Format("{0:### ### ### ### ###}", dataField.Value);
        }

        /// <summary>
        /// Returning false rejects all typed input, which is why Parse can be left empty.
        /// </summary>
        public bool CanParse(string text, IDataField dataField)
        {
            return false;
        }

        public void Parse(string text, IDataField dataField)
        {
        }
        #endregion
    }
}
