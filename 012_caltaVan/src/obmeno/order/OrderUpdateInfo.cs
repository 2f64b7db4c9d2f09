/*
 * Serializable set of fields that can be changed on an existing order, keyed by order_id, with
 * price and warning checks switched on by default.
 */
using System;

namespace obmeno.order {

[Serializable]
public class OrderUpdateInfo {
	public string order_id;
	public string reference;
	public string reference1;
	
	public string hold_release_condition;
	public string fix_order_remark;
	public string ip;
	public string sett_ccy;
	
	public string auto_price;
	public string order_validity;
	public string order_expiry_date;
	public string update_channel;
	
	public decimal price;
	public decimal qty;
	public bool enableApprovalWarning;
	public string generic_conditional_order;

	public bool enablePriceWarningChecking = true;
	public bool enableValidateTriggerPrice = true;
	/// <summary>
	/// The channel is required at construction, so every update records which channel it came from.
	/// </summary>
	public OrderUpdateInfo(string a_channel){
		this.update_channel = a_channel;
	}
}
}
