/*
 * Turns audit log parameters into the rows of one SQL transaction object named
 * "BRIBEVIKAuditTrailLogger.Add", with one row for each parameter. It also decides which requests
 * need logging at all. isLoggingRequired is the filter. logAuditTrail builds the rows, cutting
 * text fields to fixed lengths and using toFnType to map the action to a one-letter code.
 */
using System;

using lib.data;
using lib.util;

namespace obmeno.data
{
	/// <summary>
	/// Summary description for BRIBEVIKAuditTrailLogger.
	/// </summary>
	public class BRIBEVIKAuditTrailLogger : AuditTrailLogger
	{
		/// <summary>
		/// Matches the action name exactly and case-sensitively. Any other action, such as "add",
		/// gives null for fn_type.
		/// </summary>
		private string toFnType( AuditLogParameter a_audit_param )
		{
			if ( a_audit_param.action == "Add" )
				return "A" ;
			if ( a_audit_param.action == "Cancel" )
				return "D" ;
			if ( a_audit_param.action == "Update" )
				return "E" ;
			if ( a_audit_param.action == "Enquiry" )
				return "Q";
			if ( a_audit_param.action == "Report" )
				return "R";
			if ( a_audit_param.action == "Login" )
				return "L";
			if ( a_audit_param.action == "Logout" )
				return "X";
			return null;          
		}

		public SqlStatementTransactionObject logAuditTrail( Exception a_exception, params AuditLogParameter[] a_audit_params)
		{
			SqlStatementTransactionObject trn_obj = new SqlStatementTransactionObject( "BRIBEVIKAuditTrailLogger.Add") ;
			// A single exception status applies to every row. An empty params array gives a
			// transaction with no rows.
			foreach ( AuditLogParameter audit_param in a_audit_params )
			{
				ParameterRow new_row = new ParameterRow() ;
				new_row.addParameter("proj_code", "AiBS") ;
				new_row.addParameter("user_id", Library.leftString(audit_param.sys_user,20)) ;
				new_row.addParameter("proc_datetime", audit_param.sys_updtime) ;
				new_row.addParameter("client_ip", Library.leftString(audit_param.ip,15)) ;
				new_row.addParameter("fn_type", toFnType(audit_param)) ;
				new_row.addParameter("fn_name", Library.leftString(audit_param.func_code,200)) ;

				// A null exception records "Y". Otherwise the English localized message is stored,
				// cut to 200 characters.
				new_row.addParameter("fn_stts", a_exception == null ? "Y" : Library.leftString(Library.getLocalizedExceptionMessage("eng", a_exception),200)) ;
				new_row.addParameter("fn_keyvalue", Library.leftString(audit_param.control_key_value,20)) ;
				new_row.addParameter("fn_proc", Library.leftString(audit_param.remark,500)) ;
				trn_obj.addParameter( new_row ) ;
			}
			return trn_obj ;
		}

		/// <summary>
		/// Logging is required for any CLIENT_ACC control, any report, CaccPosition calls that
		/// carry a key value, and the AEOrderJournal function. Every other request is skipped.
		/// </summary>
		public bool isLoggingRequired( AuditLogParameter a_param )
		{ if ( 	a_param.control_id == "CLIENT_ACC" ||
					a_param.action == "Report" ||
					( a_param.func_code == "OBMENO.CaccPosition" && ! Library.isEmpty(a_param.control_key_value) ) ||
					a_param.func_code == "OBMENO.AEOrderJournal" )
				return true ;
			return false ;
		}
	}
}
