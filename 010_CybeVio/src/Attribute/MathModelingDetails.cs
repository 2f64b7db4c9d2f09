/*
 * Keeps one data string for an owning Attributes object and moves it in and out of a text form
 * "VERSION=1;DATA=<Base64>". Encode and Decode wrap the UTF-8 and Base64 steps for the
 * AttributeText getter and setter.
 */
using System;
using System.Linq;
using System.Text;

namespace CybeVio.Attribute {
	public class MathModelingDetails {
		private const string VersionToken = "VERSION";
		private const string MathModelingDataToken = "DATA";
		public MathModelingDetails(Attributes owner) {
			this.Owner = owner;
			this.ResetToDefaults();
		}
		public void ResetToDefaults() {
			MathModelingData = String.Empty;
		}
		public Attributes Owner { get; set; }
		public string MathModelingData { get; set; }
		public string Encode(string str) {
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
		}
		public string Decode(string str) {
			var bytes = Convert.FromBase64String(str);
			return Encoding.UTF8.GetString(bytes);
		}
		public String AttributeText {
			get {
				// For MathModelingData "ab", the UTF-8 bytes encode to YWI=, so the getter yields
				// VERSION=1;DATA=YWI=.
				return VersionToken + "=" + "1" + ";"
				+ MathModelingDataToken + "=" + Encode(MathModelingData);
			}
			set {
				string[] subAttributes = value.Split(';');
				if (subAttributes[0].Contains("=") && subAttributes[0].Split('=')[1] == "1") {
					for (int atIdx = 1; atIdx < subAttributes.Length; ++atIdx) {
						string key = subAttributes[atIdx].Substring(0, subAttributes[atIdx].IndexOf('='));
						// Cutting at the first '=' keeps Base64 padding, such as the trailing '='
						// in YWI=, inside the value.
						string val = subAttributes[atIdx].Substring(subAttributes[atIdx].IndexOf('=') + 1);
						if (key == MathModelingDataToken)
							MathModelingData = Decode(val);
					}

				}
			}
		}
	}
}
