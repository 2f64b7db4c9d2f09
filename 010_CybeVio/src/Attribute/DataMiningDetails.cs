/*
 * Holds one data string for an owning Attributes object and converts it to and from a versioned,
 * semicolon-separated text form. The AttributeText getter writes the version and the data,
 * Base64-encoded from UTF-8. The setter parses that form back through Decode.
 */
using System;
using System.Text;

namespace CybeVio.Attribute {
	public class DataMiningDetails {
		private const string VersionToken = "VERSION";
		private const string DataMiningDataToken = "DATA";
		public DataMiningDetails(Attributes owner) {
			this.Owner = owner;
			this.ResetToDefaults();
		}
		public void ResetToDefaults() {
			DataMiningData = String.Empty;
		}
		public Attributes Owner { get; set; }

		public string DataMiningData { get; set; }

		public string Encode(string str) {
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
		}
		public string Decode(string str) {
			var bytes = Convert.FromBase64String(str);
			return Encoding.UTF8.GetString(bytes);
		}
		public String AttributeText {
			get {
				return VersionToken + "=" + "1" + ";"
				+ DataMiningDataToken + "=" + Encode(DataMiningData);
			}
			set {
				string[] subAttributes = value.Split(';');
				// Only a first segment whose text after '=' is exactly 1 is read; any other
				// version leaves DataMiningData unchanged.
				if (subAttributes[0].Contains("=") && subAttributes[0].Split('=')[1] == "1") {
					for (int atIdx = 1; atIdx < subAttributes.Length; ++atIdx) {
						string key = subAttributes[atIdx].Substring(0, subAttributes[atIdx].IndexOf('='));
						string val = subAttributes[atIdx].Substring(subAttributes[atIdx].IndexOf('=') + 1);
						if (key == DataMiningDataToken)
							DataMiningData = Decode(val);

					}
				}
			}
		}
	}
}
