/*
 * Describes one summary result as a group key reference, a value and a summary index, with each
 * setter storing the value and reporting the property name through MarkDirty. The companion
 * metadata class builds a static name-to-type-string dictionary once, marks it seen on a context
 * that does not already have it, and registers both a constructor and that dictionary under
 * "SummaryResult", the same string that Type returns.
 */
using System;
using System.Collections.Generic;
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.Description
{
	[DontHide()]
	[DontObfuscate()]
	public class SummaryResultDescription : Description
	{
		public SummaryResultDescription()
		{
		}

		private string _groupKeyRef;
		[ClientName("groupKeyRef")]
		public string GroupKeyRef
		{
			get { return this._groupKeyRef; }
			set
			{
				this._groupKeyRef = value;
				this.MarkDirty("GroupKeyRef");
			}
		}

		private object _value;
		[ClientName("value")]
		public object Value
		{
			get { return this._value; }
			set
			{
				this._value = value;
				this.MarkDirty("Value");
			}
		}

		private int _summaryIndex;
		[ClientName("summaryIndex")]
		public int SummaryIndex
		{
			get { return this._summaryIndex; }
			set
			{
				this._summaryIndex = value;
				this.MarkDirty("SummaryIndex");
			}
		}

		[DontObfuscate()]
		static private bool __marshalByValue= true;

		[DontObfuscate()]
		static private String __marshalByValueAlias = "DefaultSummaryResult";

		public virtual string Type { get { return "SummaryResult"; } }
	}

	public class SummaryResultDescriptionMetadata
	{
		private static System.Collections.Generic.Dictionary<string, string> _metadata;

		/// <summary>
		/// The dictionary is built only on the first call and then shared by every context; the
		/// HasMetadata check keeps MarkSeen from running again for a context that already holds it.
		/// </summary>
		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (null == _metadata)
			{
				_metadata = new System.Collections.Generic.Dictionary<string, string>();
				FillMetadata(_metadata);
			}



			if (context.HasMetadata(_metadata))
				return;

			context.MarkSeen(_metadata);
		}
		internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
		{
			metadata["GroupKeyRef"] = "(w:GroupKey,wf:GroupKey)DataRef:object";
			// Value is typed object, so its entry is "Unknown" rather than a concrete type string.
			metadata["Value"] = "Unknown";
			metadata["SummaryIndex"] = "Number:int";
		}
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);



			// The factory returns a new, empty description on each call.
			context.RegisterDescriptionConstructor("SummaryResult", () => new SummaryResultDescription());

			context.Register("SummaryResult", _metadata);
		}
	}
}
