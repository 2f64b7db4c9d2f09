/*
 * Holds an order's trigger condition: a condition code plus the trigger, stop, target and trailing
 * prices that the code uses. setCondition parses the stored space-separated text form, and
 * getCondition writes the same form back. getSPCondition gives a shorter display form, with
 * Chinese labels for TCLS outside "eng". validateCondition checks the prices against the order
 * side, order price, nominal, bid and ask, and throws AppException on the first rule broken.
 * compareOperator comes either from parsing or from resetCompareOperator, and it must be set
 * before rendering because it is embedded in the text.
 */
using System;
using lib.util;
using lib.exception;

namespace obmeno.order {
/// <summary>
/// Every field is public and mutable; setCondition assigns only the fields present in the text, so
/// reusing an instance keeps earlier values for the rest.
/// </summary>
public class OrderCondition {
	public string conditionCode;
	public string compareOperator;
	public string timeToSend;
	public decimal targetPrice;
	public decimal triggerPrice;
	public decimal stopPrice;
	/// <summary>
	/// Trailing amounts are rendered in a parenthesised suffix together with
	/// nextTrailStopTriggerPrice, and only when trailingStopPrice is above zero.
	/// </summary>
	public decimal trailingStopPrice;
	public decimal nextTrailStopTriggerPrice;
	public decimal triggerVolume;
	public string triggerProductId;
	/// <summary>
	/// When true, the stop price is shown as "Mkt", stopPrice is skipped in validation, and
	/// rendering an OCO resets trailingStopPrice to zero.
	/// </summary>
	public bool marketStop;
	private const string MKT_PRICE = "Mkt";
	public OrderCondition() {
	}
	public OrderCondition(string a_cond) {
		setCondition(a_cond);
	}
	public bool isHoldOrder() {
		return isHoldOrder(conditionCode);
	}
	/// <summary>
	/// True for every hold code plus OCO, OCLS and TCLS; NORM, null and unknown codes give false.
	/// setCondition uses this to reject codes it cannot parse.
	/// </summary>
	public static bool isConditionalOrder(string a_cond_code) {
		string cond = a_cond_code;
		return isHoldOrder(a_cond_code) || (cond == OrderConditionCode.OCO) || (cond == OrderConditionCode.TradeCloseByOCO) || (cond == OrderConditionCode.OrderCloseByOCO);
	}
	
	/// <summary>
	/// Hold codes are DT, HOLD, MIT, SL, UT, TIME and TNT.
	/// </summary>
	public static bool isHoldOrder(string a_cond_code) {
		string cond = a_cond_code;
		return (cond == OrderConditionCode.DownTrigger) ||
				(cond == OrderConditionCode.Hold) ||
				(cond == OrderConditionCode.MIT) ||
				(cond == OrderConditionCode.StopLimit) ||
				(cond == OrderConditionCode.UpTrigger) ||	
				(cond == OrderConditionCode.TimeToSend) ||
        (cond == OrderConditionCode.TradeNominalTrigger);
	}
	/// <summary>
	/// SL, OCO and TNT get "&lt;=" for a sell and "&gt;=" for a buy; OCLS and TCLS get the reverse.
	/// Any other side gives "?=", and other codes leave the operator unchanged.
	/// </summary>
	public void resetCompareOperator(string a_bs) {
		if ((conditionCode == OrderConditionCode.StopLimit)||(conditionCode == OrderConditionCode.OCO) || (conditionCode == OrderConditionCode.TradeNominalTrigger)) {
			if (a_bs == BSFlag.Sell) {
				compareOperator = "<=";
			} else if (a_bs == BSFlag.Buy) {
				compareOperator = ">=";
			} else {
				compareOperator = "?=";
			}
		} else if ((conditionCode == OrderConditionCode.OrderCloseByOCO) || (conditionCode == OrderConditionCode.TradeCloseByOCO)) {
			if (a_bs == BSFlag.Sell) {
				compareOperator = ">=";
			} else if (a_bs == BSFlag.Buy) {
				compareOperator = "<=";
			} else {
				compareOperator = "?=";
			}
		}
	}
	
	private void debugOut(object a_msg,params object[] a_param) {
		Library.debugOut(this, a_msg,a_param);
	}
	/// <summary>
	/// A zero nominal or order price means the value was not supplied, so the checks that depend on
	/// it are skipped.
	/// </summary>
	public void validateCondition(string a_bs,decimal a_order_price,decimal a_nominal,decimal a_bid,decimal a_ask,bool a_validate_trigger_price) {
		string cond = this.conditionCode;
		// The literal "OCLS" here is the same value as OrderConditionCode.OrderCloseByOCO. TCLS,
		// HOLD, TIME and TNT are not covered by these zero checks.
		if ((cond == OrderConditionCode.DownTrigger)||
		    (cond == OrderConditionCode.UpTrigger)||
		    (cond == OrderConditionCode.MIT)||
		    (cond == OrderConditionCode.OCO)|| 
		    (cond == OrderConditionCode.StopLimit)||
		    (cond == "OCLS")) {
			if (this.triggerPrice == decimal.Zero) {
				// A market-stop OCO names the stop price in the message, because for that order
				// the trigger is shown to the user as the stop.
				if (conditionCode == OrderConditionCode.OCO && marketStop) {
					 throw new AppException("Error.InvalidValue","=ViewOrderInputCond.StopPrice");
				} else {
					throw new AppException("Error.InvalidValue","=TriggerPrice");
				}
			}
			if (this.stopPrice == decimal.Zero && (!marketStop)) {
				if (conditionCode == OrderConditionCode.OCO || conditionCode == "OCLS") {
					throw new AppException("Error.InvalidValue","=ViewOrderInputCond.StopPrice");
				}
			}
			if (this.targetPrice == decimal.Zero) {
				if (conditionCode == "OCLS") {
					throw new AppException("Error.InvalidValue","=TargetPrice");
				}
			}			
		}
		// Example for a stop-limit buy at nominal 100 and trigger 101: an order price of 102
		// passes, 100.5 fails because it is below the trigger, and a trigger of 100 fails against
		// the nominal.
		if (cond == OrderConditionCode.StopLimit) {
			string stopOrderPriceName = marketStop?"=ViewOrderInputCond.StopPrice":"=TriggerPrice";
			if (a_nominal != decimal.Zero) {
				if (a_validate_trigger_price) {
					if (a_bs == BSFlag.Sell && this.triggerPrice >=  a_nominal) {
						throw new AppException("Error.Value1<Value2",stopOrderPriceName,"=Nominal");
					} else if  (a_bs == BSFlag.Buy && this.triggerPrice <=  a_nominal) {
						throw new AppException("Error.Value1>Value2",stopOrderPriceName,"=Nominal");
					} 
				}
			}
			if  (a_order_price != decimal.Zero) {
				if (a_bs ==BSFlag.Sell && a_order_price > this.triggerPrice) {
					throw new AppException("Error.Value1<=Value2","[Order] [Price]",stopOrderPriceName);
				} else if (a_bs==BSFlag.Buy && a_order_price < this.triggerPrice) {
					throw new AppException("Error.Value1>=Value2","[Order] [Price]",stopOrderPriceName);
				}
			}
		} else if (cond == OrderConditionCode.OCO) {
			string stopOrderPriceName = marketStop?"=ViewOrderInputCond.StopPrice":"=TriggerPrice";
			if (a_nominal != decimal.Zero) {
				if (a_validate_trigger_price) {
					if (a_bs == BSFlag.Sell && this.triggerPrice >=  a_nominal) {
						throw new AppException("Error.Value1<Value2",stopOrderPriceName,"=Nominal");
					} else if  (a_bs == BSFlag.Buy && this.triggerPrice <=  a_nominal) {
						throw new AppException("Error.Value1>Value2",stopOrderPriceName,"=Nominal");
					} 
				}
			}
			// The OCO order-price rule is the opposite of the stop-limit rule: a sell needs an
			// order price above the trigger, and a buy needs one below it.
			if (a_order_price != decimal.Zero) {
				if (a_bs ==BSFlag.Sell && a_order_price <= this.triggerPrice) {
					throw new AppException("Error.Value1<Value2",stopOrderPriceName,"[Order] [Price]");
				} else if (a_bs==BSFlag.Buy && a_order_price >= this.triggerPrice) {
					throw new AppException("Error.Value1>Value2",stopOrderPriceName,"[Order] [Price]");
				}
			}
			// The limit stop price may not go past the trigger: at most the trigger for a sell, at
			// least the trigger for a buy.
			if (a_bs ==BSFlag.Sell && (!marketStop) && this.stopPrice > this.triggerPrice) {
				throw new AppException("Error.Value1<=Value2","=ViewOrderInputCond.StopPrice","=TriggerPrice");
			} else if (a_bs==BSFlag.Buy && (!marketStop) && this.stopPrice < this.triggerPrice) {
				throw new AppException("Error.Value1>=Value2","=ViewOrderInputCond.StopPrice","=TriggerPrice");
			}  
		} else if (cond ==OrderConditionCode.OrderCloseByOCO) {
			// OCLS reverses the OCO stop rule by side: for a buy the stop must be at most the
			// trigger, for a sell at least the trigger.
			if (a_bs ==BSFlag.Buy && (!marketStop) && this.stopPrice > this.triggerPrice) {
				throw new AppException("Error.Value1<=Value2","=ViewOrderInputCond.StopPrice","=TriggerPrice");
			} else if (a_bs==BSFlag.Sell && (!marketStop) && this.stopPrice < this.triggerPrice) {
				throw new AppException("Error.Value1>=Value2","=ViewOrderInputCond.StopPrice","=TriggerPrice");
			}
		} else if (cond ==OrderConditionCode.TradeCloseByOCO) {
			// TCLS requires stop at least trigger whatever the side, matching setCondition, which
			// builds stop as trigger plus a non-negative delta.
			if ((!marketStop) && this.stopPrice < this.triggerPrice) {
				throw new AppException("Error.Value1>=Value2","=ViewOrderInputCond.StopPrice","=TriggerPrice");
			}
		} else if (cond ==OrderConditionCode.MIT) {
			if (a_validate_trigger_price && a_nominal != decimal.Zero && this.triggerPrice == a_nominal) {
				throw new AppException("Error.Value1<>Value2","=TriggerPrice","=Nominal");
			}
		} else if (cond ==OrderConditionCode.TradeNominalTrigger) {
			//seeding logic, allow to enter order when nominal is 0
			if (a_nominal != decimal.Zero) {
				// A TNT trigger must equal the current bid for a sell or the ask for a buy,
				// exactly and not just within a range.
				if (a_bs == BSFlag.Sell && this.triggerPrice != a_bid) {
					throw new AppException("Error.Value1=Value2","=TriggerPrice","=BidRate");
				} else if (a_bs == BSFlag.Buy && this.triggerPrice != a_ask) {
					throw new AppException("Error.Value1=Value2","=TriggerPrice","=AskRate");
				}
			}
		}
	}
	/// <summary>
	/// Renders stop minus trigger, so trigger 10 and stop 10.5 give "0.5"; setCondition for TCLS
	/// adds this delta back to rebuild the stop.
	/// </summary>
	private string slippage {
		get {
			if (!marketStop) {
				// The format "0.##########" keeps up to ten decimals and drops trailing zeros, so
				// 100.50 prints as "100.5".
				return (this.stopPrice - this.triggerPrice).ToString("0.##########");
			}
			return "Mkt";
		}
	}

	private string getStopPriceString() {
		if (!marketStop) {
			return this.stopPrice.ToString("0.##########");
		}
		return MKT_PRICE;
	}
    /// <summary>
    /// Display form only: its trailing suffix starts with "(Tr", which setCondition does not read
    /// back. Use getCondition for stored text.
    /// </summary>
    public string getSPCondition(string a_bs, string a_lang) {
    	string cond = this.conditionCode;
    	if (cond == OrderConditionCode.StopLimit || cond == OrderConditionCode.OCO) {
    		string _s = null;
    		if (cond == OrderConditionCode.StopLimit) {
    			// No space after the code, so a buy trigger of 101 renders as "SL>=101".
    			_s = cond + this.compareOperator + this.triggerPrice.ToString("0.##########");
    		} else if (cond == OrderConditionCode.OCO){
    			// A sell OCO with stop 99.5 and trigger 100 renders as "OCO SL:99.5(<=100)".
    			// Rendering a market-stop OCO also sets trailingStopPrice to zero on this object.
    			_s = "OCO " + "SL:" + getStopPriceString() + "(" + this.compareOperator + this.triggerPrice.ToString("0.##########") + ")";
    			if (marketStop) {
    				trailingStopPrice = decimal.Zero;
    			}
    		} else {
    			throw new Exception("Unknown condition code " + cond);
    		}
    		if (this.trailingStopPrice > decimal.Zero) {
    			// The suffix sign follows the operator: ">=" gives "(Tr<=next,-ts)", "<=" gives
    			// "(Tr>=next,+ts)", and any other operator gives "(Tr?=next,+ts)".
    			if (this.compareOperator == ">=") {
    				_s = _s + "(Tr<=" + this.nextTrailStopTriggerPrice.ToString("0.##########") + ",-" + this.trailingStopPrice.ToString("0.##########") + ")";
    			} else if (this.compareOperator == "<=") {
    				_s = _s + "(Tr>=" + this.nextTrailStopTriggerPrice.ToString("0.##########") + ",+" + this.trailingStopPrice.ToString("0.##########") + ")";
    			} else {
    				_s = _s + "(Tr?=" + this.nextTrailStopTriggerPrice.ToString("0.##########") + ",+" + this.trailingStopPrice.ToString("0.##########") + ")";
    			}
    		}
    		return _s;
    	} else if (cond == OrderConditionCode.MIT) {
    		return cond + " " + (Library.isEmpty(compareOperator) ? "?=" : compareOperator) + this.triggerPrice.ToString("0.##########");
    	} else if (cond == OrderConditionCode.UpTrigger) {
    		return "UP>=" + this.triggerPrice.ToString("0.##########");
    	} else if (cond == OrderConditionCode.DownTrigger) {
    		return "DN<=" + this.triggerPrice.ToString("0.##########");
    	} else if (cond ==OrderConditionCode.OrderCloseByOCO) {
    		return cond + " " + this.compareOperator + this.triggerPrice.ToString("0.##########") + " $" + getStopPriceString() + " $" + this.targetPrice.ToString("0.##########");
    	} else if (cond ==OrderConditionCode.TradeCloseByOCO) {
        // For a buy with target 105, trigger 95 and stop 95.5, "eng" gives "Bull=P105 L95(+0.5)".
        // Other languages give the same layout with Chinese labels, and an unknown side falls back
        // to the full stored form.
        if (a_lang == "eng") {
          if (a_bs == BSFlag.Buy) {
            return "Bull=P" + this.targetPrice.ToString("0.##########") + " L" + this.triggerPrice.ToString("0.##########") + "(+" + slippage + ")";
          } else if (a_bs == BSFlag.Sell) {
            return "Bear=P" + this.targetPrice.ToString("0.##########") + " L" + this.triggerPrice.ToString("0.##########") + "(+" + slippage + ")";
          }
          return cond + " -" + this.triggerPrice.ToString("0.##########") + " +" + this.targetPrice.ToString("0.##########")+ " TS=" + this.trailingStopPrice.ToString("0.##########") + " M=" + slippage;
        } else {
          if (a_bs == BSFlag.Buy) {
            return "牛市=賺" + this.targetPrice.ToString("0.##########") + " 損" + this.triggerPrice.ToString("0.##########") + "(+" + slippage + ")";
          } else if (a_bs == BSFlag.Sell) {
            return "熊市=賺" + this.targetPrice.ToString("0.##########") + " 損" + this.triggerPrice.ToString("0.##########") + "(+" + slippage + ")";
          }
          return cond + " -" + this.triggerPrice.ToString("0.##########") + " +" + this.targetPrice.ToString("0.##########") + " TS=" + this.trailingStopPrice.ToString("0.##########") + " M=" + slippage;
        }
    	} else if (cond == OrderConditionCode.TimeToSend) {
    		return ">=" + this.timeToSend;
    	} else if (cond == OrderConditionCode.Normal) {
    		// NORM renders as null, and an unlisted code such as HOLD or TNT is returned as the
    		// bare code.
    		return null;
    	} else {
    		return cond;
    	}
    }
	/// <summary>
	/// Produces the stored form that setCondition parses: the code, then space-separated tokens
	/// whose first character tells setCondition what each token holds.
	/// </summary>
	public string getCondition() {
		string cond = this.conditionCode;
		if (cond == OrderConditionCode.StopLimit || cond == OrderConditionCode.OCO) {
			string _s = null;
			if (cond == OrderConditionCode.StopLimit) {
				// Unlike the display form, a space separates the code and operator, so
				// setCondition reads "SL >=101" as operator ">=" and price 101.
				_s = cond + " " + this.compareOperator + this.triggerPrice.ToString("0.##########");
			} else if (cond == OrderConditionCode.OCO){
				// Gives "OCO <=100 $99.5" or "OCO <=100 $Mkt"; the "$" prefix marks the token as a
				// stop price for setCondition.
				_s = cond + " " + this.compareOperator + this.triggerPrice.ToString("0.##########") + " $" + getStopPriceString();
				if (marketStop) {
					trailingStopPrice = decimal.Zero;
				}
			} else {
				throw new Exception("Unknown condition code " + cond);
			}
			// The parenthesised token, for example " (P<=98,-2)", lands at token 2 for SL and
			// token 3 for OCO, so setCondition checks both positions for "(".
			if (this.trailingStopPrice > decimal.Zero) {
				if (this.compareOperator == ">=") {
					_s = _s + " (P<=" + this.nextTrailStopTriggerPrice.ToString("0.##########") + ",-" + this.trailingStopPrice.ToString("0.##########") + ")";
				} else if (this.compareOperator == "<=") {
					_s = _s + " (P>=" + this.nextTrailStopTriggerPrice.ToString("0.##########") + ",+" + this.trailingStopPrice.ToString("0.##########") + ")";
				} else {
					_s = _s + " (P?=" + this.nextTrailStopTriggerPrice.ToString("0.##########") + ",+" + this.trailingStopPrice.ToString("0.##########") + ")";
				}
			}
			return _s;
		} else if (cond == OrderConditionCode.MIT) {
			return cond + " " + (Library.isEmpty(compareOperator) ? "?=" : compareOperator) + this.triggerPrice.ToString("0.##########");
		} else if (cond == OrderConditionCode.UpTrigger) {
			return cond + " >=" + this.triggerPrice.ToString("0.##########");
		} else if (cond == OrderConditionCode.DownTrigger) {
			return cond + " <=" + this.triggerPrice.ToString("0.##########");
		} else if (cond ==OrderConditionCode.OrderCloseByOCO) {
			return cond + " " + this.compareOperator + this.triggerPrice.ToString("0.##########") + " $" + getStopPriceString() + " $" + this.targetPrice.ToString("0.##########");
		} else if (cond ==OrderConditionCode.TradeCloseByOCO) {
			// Gives "TCLS -95 +105 TS=2 M=0.5"; setCondition takes absolute values, so the signs
			// here are only for display.
			return cond + " -" + this.triggerPrice.ToString("0.##########") + " +" + this.targetPrice.ToString("0.##########")+ " TS=" + this.trailingStopPrice.ToString("0.##########") + " M=" + slippage;
		} else if (cond == OrderConditionCode.TimeToSend) {
			// setCondition rebuilds timeToSend from exactly two tokens, so the value must contain
			// exactly one space to round-trip.
			return cond + " " + this.timeToSend;
		} else if (cond == OrderConditionCode.TradeNominalTrigger) {
			// Gives "TNT id >=1.5 1000": product id, then operator with price, then volume.
			return cond + " " + this.triggerProductId + " " + this.compareOperator + this.triggerPrice.ToString("0.##########")+ " " + this.triggerVolume.ToString("0.##########");
		} else if (cond == OrderConditionCode.Normal) {
			return null;
		} else {
			return cond;
		}
	}

    /// <summary>
    /// Returns the first space-separated token, or NORM for empty input, without checking that the
    /// code is known.
    /// </summary>
    public static string getConditionCode(string a_condition) {
      if (Library.isEmpty(a_condition)) {
        return OrderConditionCode.Normal;
      } else {
        string[] tokens = a_condition.Split(' ');
        if (tokens.Length > 0) {
          return tokens[0];
        } else {
          return OrderConditionCode.Normal;
        }
      }
    }

	/// <summary>
	/// Empty input resets only conditionCode to NORM and leaves every price field as it was.
	/// </summary>
	public void setCondition(string a_value) {
		if (Library.isEmpty(a_value)) {
			this.conditionCode = OrderConditionCode.Normal;
		} else {
			string[] tokens = a_value.Split(' ');
			if (tokens.Length > 0) {
				this.conditionCode = tokens[0];
			}
			if (this.conditionCode == OrderConditionCode.TimeToSend) {
				// Reads two tokens, so a TIME value with fewer than two parts throws
				// IndexOutOfRangeException.
				this.timeToSend = tokens[1] + " " + tokens[2];
				return;
			} else if (this.conditionCode ==OrderConditionCode.TradeCloseByOCO) {
				this.triggerPrice =Math.Abs(Library.toDecimal(tokens[1]));
				this.targetPrice = Math.Abs(Library.toDecimal(tokens[2]));
				// Substring(3) strips "TS=" and Substring(2) strips "M=". With trigger 95 and
				// "M=0.5", stopPrice becomes 95.5.
				this.trailingStopPrice =Math.Abs(Library.toDecimal(tokens[3].Substring(3))); //TS=
				string _stopPriceStr =tokens[4].Substring(2);//M=
				if (_stopPriceStr == MKT_PRICE) {
					this.marketStop = true;
				} else {
					this.marketStop = false;
					decimal _stopPriceDelta = Math.Abs(Library.toDecimal(_stopPriceStr));
					this.stopPrice = this.triggerPrice + _stopPriceDelta;
				}
				return;
			} else if (this.conditionCode ==OrderConditionCode.TradeNominalTrigger) {
				this.triggerProductId = tokens[1];
				// The first two characters of the token are the operator and the rest is the
				// price, so "<=1.5" gives "<=" and 1.5; every operator is exactly two characters.
				this.compareOperator =tokens[2].Substring(0,2);
				this.triggerPrice =  Math.Abs(Library.toDecimal(tokens[2].Substring(2)));
				this.triggerVolume =Math.Abs(Library.toDecimal(tokens[3]));
				return;
			}
			// TCLS and TNT returned above, so this check applies only to the remaining codes; an
			// unknown one throws a plain Exception, not an AppException.
			if (!isConditionalOrder(this.conditionCode)) {
				throw new Exception("Invalid Condition Code: " +this.conditionCode);
			}
			if (tokens.Length > 1) {
				this.compareOperator = tokens[1].Substring(0,2);
				this.triggerPrice = Library.toDecimal(tokens[1].Substring(2));
			}
			if (tokens.Length > 2) {
				string _stopPriceStr = tokens[2].Substring(0,1);
				if (_stopPriceStr == "$") {
					string _stopPriceValue = tokens[2].Substring(1);
					if (_stopPriceValue == MKT_PRICE) {
						this.marketStop = true;
					} else {
						this.marketStop = false;
						this.stopPrice = Library.toDecimal(_stopPriceValue);
					}
				} else if (_stopPriceStr == "(") {
					// Substring(4, length - 5) drops a four-character prefix and the closing ")".
					// "(P<=98,-2)" becomes "98,-2", giving next trigger 98 and trailing amount 2.
					string[] trailPrices = tokens[2].Trim().Substring(4,tokens[2].Trim().Length - 5).Split(',');
					//ignore compare operator, cause it is same as <-- condition's compare operator 
					this.nextTrailStopTriggerPrice = Library.toDecimal(trailPrices[0]);
					this.trailingStopPrice = Math.Abs(Library.toDecimal(trailPrices[1]));
				}
			}
			// Token 3 is the target price for OCLS ("$105") or the trailing token for OCO.
			if (tokens.Length > 3) {
				string _targetPriceStr = tokens[3].Substring(0,1);
				if (_targetPriceStr == "$") {
					this.targetPrice = Library.toDecimal(tokens[3].Substring(1));
				} else if (_targetPriceStr == "(") {
					string[] trailPrices = tokens[3].Trim().Substring(4,tokens[3].Trim().Length - 5).Split(',');
					//ignore compare operator, cause it is same as <-- condition's compare operator 
					this.nextTrailStopTriggerPrice = Library.toDecimal(trailPrices[0]);
					this.trailingStopPrice = Math.Abs(Library.toDecimal(trailPrices[1]));
				}
			}
		}
	}
}
}
