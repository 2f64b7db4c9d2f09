/*
 * Signals an order action that is not allowed in the order's current status. Both codes are kept
 * private and go through serialization.
 */
using System;
using System.Runtime.Serialization;

using lib.exception;

namespace obmeno.exception
{
	[Serializable]
	public class InvalidOrderActionException : AppException
	{
		private string actionCode ;
		private string statusCode ;

		/// <summary>
		/// The message arguments are lookup keys. For example, action "Cancel" and status "F"
		/// become "=Lookup.ORDER_ACTION.Cancel" and "=Lookup.ORDER_STATUS.F".
		/// </summary>
		public InvalidOrderActionException( string a_action, string a_status ): base("Error.InvalidOrderAction", new string[] {"=Lookup.ORDER_ACTION." + a_action, "=Lookup.ORDER_STATUS." + a_status} )
		{
			actionCode = a_action ;
			statusCode = a_status;
		}

		protected InvalidOrderActionException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			actionCode = info.GetString("actionCode") ;
			statusCode = info.GetString("statusCode") ;
		}

		public override void  GetObjectData(SerializationInfo info, StreamingContext context) 
		{ 
			base.GetObjectData(info, context);
			info.AddValue("actionCode", actionCode);
			info.AddValue("statusCode", statusCode);
		}
	}
}
