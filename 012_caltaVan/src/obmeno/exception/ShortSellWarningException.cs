/*
 * Warning that carries the quantity that would be sold short, under the resource key
 * "Error.ShortSellWarning". The quantity is serialized under the name "shortQty".
 */
using System;
using System.Runtime.Serialization;

using lib.exception;

namespace obmeno.exception
{
	[Serializable]
	public class ShortSellWarningException : AppWarningException
	{
		public decimal shortQty;

		public ShortSellWarningException( decimal a_qty ): base("Error.ShortSellWarning")
		{ shortQty = a_qty; }

		protected ShortSellWarningException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{ shortQty = info.GetDecimal("shortQty"); }

		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{ base.GetObjectData(info, context);
			info.AddValue("shortQty", shortQty);
		}
	}
}
