/*
 * Stores one data string for an owning Attributes object and serializes it as a version token plus
 * a Base64 data token joined by ';'. The AttributeText setter accepts only version 1 and reads
 * back the DATA segment.
 */
using System;
using System.Text;
using System.Linq;

namespace CybeVio.Attribute {
	public class OptimizationDetails {
		private const string VersionToken = "VERSION";
		private const string OptimizationDataToken = "DATA";
		public OptimizationDetails(Attributes owner) {
			this.Owner = owner;
			this.ResetToDefaults();
		}
		public void ResetToDefaults() {
			OptimizationData = String.Empty;
		}
		public Attributes Owner { get; set; }

		public string OptimizationData { get; set; }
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
				+ OptimizationDataToken + "=" + Encode(OptimizationData);
			}
			set {
				// Base64 output holds no ';', so the encoded data always stays within one segment.
				string[] subAttributes = value.Split(';');
				if (subAttributes[0].Contains("=") && subAttributes[0].Split('=')[1] == "1") {
					for (int atIdx = 1; atIdx < subAttributes.Length; ++atIdx) {
						string key = subAttributes[atIdx].Substring(0, subAttributes[atIdx].IndexOf('='));
						string val = subAttributes[atIdx].Substring(subAttributes[atIdx].IndexOf('=') + 1);
						// Segments with other keys are skipped, and Decode throws a
						// FormatException when the value is not valid Base64.
						if (key == OptimizationDataToken)
							OptimizationData = Decode(val);
					}

				}
			}
		}
	}
}
