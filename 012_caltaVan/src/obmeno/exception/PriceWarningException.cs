/*
 * Warning for a price spread. Four boolean flags are serialized under short key names. The
 * localized message is rebuilt from the first three values given to the constructor.
 */
using System;
using System.Runtime.Serialization;

using lib.exception;

namespace obmeno.exception
{
	[Serializable]
	public class PriceWarningException : AppWarningException
	{
		/// <summary>
		/// The constructor sets none of these flags, so they stay false unless assigned.
		/// </summary>
		public bool nominalWarning ;
		public bool nominalPercentWarning ;
		public bool rangeWarning ;
		public bool noNominalWarning ;

		public PriceWarningException( string[] a_nominal ): base("Error.PriceSpread", a_nominal)
		{ }

		protected PriceWarningException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{ 
			// These keys must match the names that GetObjectData writes; their order does not
			// matter.
			nominalWarning = info.GetBoolean("nominal");
			nominalPercentWarning = info.GetBoolean("nominal_percent");
			rangeWarning = info.GetBoolean("range");
			noNominalWarning = info.GetBoolean("no_nominal");
		}

		public override void  GetObjectData(SerializationInfo info, StreamingContext context) 
		{ base.GetObjectData(info, context);

			info.AddValue("range", rangeWarning);
			info.AddValue("nominal", nominalWarning);
			info.AddValue("nominal_percent", nominalPercentWarning);
			info.AddValue("no_nominal", noNominalWarning);
		}

		public override string getLocalizedExceptionMessage( string a_language )
		{
			// Reads values[0] to values[2], so at least three values are expected. The first value
			// becomes "(v0)", and the next two become "(v1/v2)" only when both are non-empty. For
			// example, {"0.5","10","12"} gives "(0.5)" and "(10/12)", while {"","10",""} gives two
			// empty strings.
			string[] values = base.getValues() ;
			string[] vals = new string [2] ;
			if ( ! lib.util.Library.isEmpty(values[0]) )  vals[0] = "(" + values[0] + ")" ;
			else  vals[0] = string.Empty ;

			if ( ! ( lib.util.Library.isEmpty(values[1]) || lib.util.Library.isEmpty(values[2]) ) )
					vals[1] = "(" + values[1] + "/" + values[2] + ")" ;
			else  vals[1] = string.Empty ;

			return lib.util.Library.msg(a_language, base.getReskey(), vals) ;

		}


	}
}
