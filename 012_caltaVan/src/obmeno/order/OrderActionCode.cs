/*
 * Action codes naming what is done to an order, such as add, amend, cancel, execute, approve or
 * hold. OrderAction.actionCode carries one of them and defaults to Add. The values are plain
 * strings, so matching is by string equality on the value.
 */
namespace obmeno.order {
public class OrderActionCode {
	public OrderActionCode() {
	}
	
	public static string Acknowledge = "Acknowledge";
	public static string Activate = "Activate";
	public static string Add = "Add";
	public static string AddReject = "AddReject";
	public static string AddSplit = "AddSplit";
	public static string AddMkt = "AddMkt";
	public static string Allocate = "Allocate";
	public static string Approve = "Approve";
	public static string ApproveCR = "ApproveCR";
	public static string Cancel = "Cancel";
	public static string CancelExec = "CancelExec";
	public static string ConfirmCR = "ConfirmCR";
	public static string ChangeCondition = "ChangeCondition";
	public static string DayEndCancel = "DayEndCancel";
	public static string Exec = "Exec";
	public static string ExchangeCancel = "ExchangeCancel";
	public static string ExchangeStatus = "ExchangeStatus";
	public static string Hold = "Hold";
	public static string Inactivate = "Inactivate";
	public static string Pause = "Pause";
	public static string Process = "Process";
	public static string ProgramTradeEnd = "ProgramTradeEnd";
	public static string ProgramTradeTrigger = "ProgramTradeTrigger";
	public static string Queued = "Queued";
	public static string Reject = "Reject";
	public static string RejectCR = "RejectCR";
	public static string RejectWA = "RejectWA";
	public static string ReleaseHold = "ReleaseHold";
	/// <summary>
	/// The only code whose value differs from its member name ("ReleasePro"), so compare against
	/// the field rather than a literal built from the name.
	/// </summary>
	public static string ReleaseProcessing = "ReleasePro";
	public static string ResetUnknown = "ResetUnknown";
	public static string Resume = "Resume";
	public static string SentCR = "SentCR";
	public static string SetUnknown = "SetUnknown";
	public static string SysReject = "SysReject";
	public static string Unacknowledge = "Unacknowledge";
	public static string Update = "Update";
  public static string AssignCD= "AssignCD";
  public static string UnassignCD= "UnassignCD";
}
}
