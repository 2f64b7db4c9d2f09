/*
 * Raised when a quantity does not fit a lot size. It carries the lot size and an optional product
 * code, keeps both through serialization, and adds them to the localized message.
 */
using System;
using System.Runtime.Serialization;

using lib.exception;

namespace obmeno.exception
{
	/// <summary>
	/// Both constructors use the resource key "Error.InvalidValue" with "=Qty" as its only
	/// argument.
	/// </summary>
	[Serializable]
	public class InvalidLotSizeQtyException : AppException
	{
		public decimal lotSize ;
		public string productCode = "" ;
		
		public InvalidLotSizeQtyException( decimal a_lot_size ): base("Error.InvalidValue", new string[] {"=Qty"}	)
		{ lotSize = a_lot_size;	}

		public InvalidLotSizeQtyException( decimal a_lot_size, string a_product_code ): base("Error.InvalidValue", new string[] {"=Qty"}	)
		{ lotSize = a_lot_size;	productCode = a_product_code;}

		/// <summary>
		/// Reads back the names written by GetObjectData; "lotSize" and "productCode" must match on
		/// both sides.
		/// </summary>
		protected InvalidLotSizeQtyException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{ lotSize = info.GetDecimal("lotSize"); productCode = info.GetString("productCode");}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{ 
			base.GetObjectData(info, context);
			info.AddValue("lotSize", lotSize);
			info.AddValue("productCode", productCode);
		}

		/// <summary>
		/// Example: lot size 1000 and product "0005" give the base message, then " (" plus the
		/// localized LotSize label and " 1,000)", then two newlines and "Product : 0005". The
		/// format drops trailing zeros, so 0.5 shows as 0.5. An empty product code adds nothing
		/// after the parenthesis.
		/// </summary>
		public override string getLocalizedExceptionMessage( string a_language )
		{	return base.getLocalizedExceptionMessage( a_language ) + " " + "(" + lib.util.Library.msg(a_language, "LotSize") +" "+ lotSize.ToString("#,##0.########") + ")" + ( lib.util.Library.isEmpty(productCode)? "" : "\n\n" + lib.util.Library.msg(a_language, "Product") + " : " + productCode)  ; }

	}
}
