/*
 * Serializable bag of fields for entering a new order: identifiers, side, type, class, validity,
 * references, exchange details, price, quantity and check switches. It has no logic; defaults set
 * the channel to TradingStation, turn the checks on and set the "N" flags.
 */
using System;
using lib.util;

namespace obmeno.order {

[Serializable]
public class OrderInputInfo {
	public string exchange_code;
	public string product_code;
	public string client_acc_code;
	public string bs_flag;
	
	/// <summary>
	/// Defaults to the trading station channel, so callers from other channels must set it.
	/// </summary>
	public string input_channel = OrderInputChannel.TradingStation;
	
	public string order_type;
	public string auto_price;
	public string order_class;
	public string order_validity;
	
	public string hold_release_condition;
	public string reference;
	
	public string reference1;
	
	public string approve_reason;
	public string exch_order_no;
	public string exch_device;
	public string exch_order_info;
	public string exch_broker_code;
	
	public string cacc_order_id;
	public string fix_order_remark;
	public string ip;
	public string sett_ccy;	
	
	public string routing_id;
	public string order_channel;
	public string order_expiry_date;
	public string order_trade_date;
	public DateTime? order_trade_time;
	
	public decimal price;
	public decimal qty;
	public bool enableApprovalWarning;
	public string batch_id;
	public bool validationOnly;
	
	/// <summary>
	/// These three check switches have the same names and true defaults as the fields in
	/// OrderAction.
	/// </summary>
	public bool enableLargeLot = true;
	public bool enablePriceWarningChecking = true;
  public bool enableValidateTriggerPrice = true;
  public decimal numerator;
	public decimal denominator;
  /// <summary>
  /// Yes/no flags kept as "N" strings rather than bool.
  /// </summary>
  public string t1_session ="N";		
  
  public string sgx_shortsell = "N";
  public string sgx_forcekey = "N";
  public string sgx_amalgamation = "N";
  public string generic_conditional_order;
  public string generic_good_till_order;
  public string routing_cacc_id;
  public string api_order_remark;


	public OrderInputInfo(){
	}
}
}
