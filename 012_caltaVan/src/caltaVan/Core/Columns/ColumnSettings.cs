/*
 * Holds one grid column's saved layout for JSON serialization with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace caltaVan.Core.Columns
{
    public class ColumnSettings
    {
        public string Binding { get; set; }
        public int Index { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// With DefaultValueHandling.Ignore, the value named by DefaultValue is left out of the
        /// JSON: SortOrder None, Visible true and SortIndex -1 are not written, and on reading the
        /// initializers supply them.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(SortOrder.None)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public SortOrder SortOrder { get; set; }

        [System.ComponentModel.DefaultValueAttribute(true)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool Visible { get; set; } = true;

        [System.ComponentModel.DefaultValueAttribute(-1)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int SortIndex { get; set; } = -1;

        /// <summary>
        /// Null is omitted, so an unset choice stays distinct from false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? ShowHumanized { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Format { get; set; }
    }
}
