/*
 * Decides which order-journal streaming messages reach a subscriber. An order is in scope only
 * when its AE code or client account appears in the managed lists set by setManagedAE or
 * setManagedCacc. setSetting then loads the enabled statuses, the acknowledge and buy/sell flags,
 * and the view lists from the first setting row. productId, user_code and the include and exclude
 * order-class lists are set separately. A null view list places no restriction. In filter, an
 * OrderJournalMessage passes if either the order's current state or its previous status and
 * acknowledged value match.
 */
using System;
using System.Data;
using System.Collections.Specialized;

using lib.util;
using lib.data;
using lib.streaming;

using obmeno.order;

namespace obmeno.streaming
{
	[Serializable]
	public class OrderJournalFilter : OrderJournalMessageFilter
	{
		/// <summary>
		/// Hold trimmed codes; when both are empty no order is in scope.
		/// </summary>
		private StringCollection ae = new StringCollection();
		private StringCollection cacc = new StringCollection();
	
		/// <summary>
		/// Holds the statuses whose setting column was "Y"; it starts empty, so status-checked
		/// orders fail until setSetting or addStatus fills it.
		/// </summary>
		private StringCollection status = new StringCollection();
		private StringCollection viewAe;
		private StringCollection viewCreateUser;
		private StringCollection viewExchange;
		private StringCollection viewInputChannel;
		
		private StringCollection includeOrderClass;
		private StringCollection excludeOrderClass;
		
		/// <summary>
		/// Until setSetting runs, both flags default to All, so neither flag restricts anything.
		/// </summary>
		private ParameterRow settingRow = new ParameterRow();
		
		public string productId;
		public string user_code;
		
		public OrderJournalFilter()
		{
			settingRow.addParameter("acknowledge_flag",OrderJournal_AcknowledgeFlag.All);
			settingRow.addParameter("bs_flag",OrderJournal_BSFlag.All);
		}
		public void setManagedAE(DataTable a_table)
		{
			this.ae.Clear();
			foreach(DataRow row in a_table.Rows)
			{
				this.ae.Add(row["ae_code"].ToString().Trim());
			}
		}
		public void setManagedCacc(DataTable a_table)
		{
			this.cacc.Clear();
			foreach(DataRow row in a_table.Rows)
			{
				this.cacc.Add(row["client_acc_id"].ToString().Trim());
			}
		}
		public void setManagedCacc(params string[] a_cacc)
		{
			this.cacc.Clear();
			foreach(string s in a_cacc)
			{
				if(s != null)
				{
					this.cacc.Add(s.Trim());
				}
			}
		}
		/// <summary>
		/// Reads the column whose name is the status value itself, and setSetting calls this before
		/// its row-count check, so the setting table needs at least one row.
		/// </summary>
		private void setStatus(DSOrderJournalSetting a_setting,string a_status)
		{
			if(a_setting.setting.Rows[0][a_status].ToString() == "Y")
			{
				addStatus(a_status);
			}
		}
		
		public void addStatus(string a_status)
		{
			this.status.Add(a_status);
		}
		
		public void addIncludeOrderClass(string a_class)
		{
			if(includeOrderClass == null)
			{
				includeOrderClass = new StringCollection();
			}
			
			includeOrderClass.Add(a_class);
		}
		
		public void addExcludeOrderClass(string a_class)
		{
			if(excludeOrderClass == null)
			{
				excludeOrderClass = new StringCollection();
			}
			
			excludeOrderClass.Add(a_class);
		}
	
		/// <summary>
		/// Replaces the status set, settingRow and the AE, exchange, create-user and input-channel
		/// view lists; productId and the order-class lists are kept.
		/// </summary>
		public void setSetting(DSOrderJournalSetting a_setting)
		{
			status.Clear();
			this.setStatus(a_setting,obmeno.order.OrderStatus.Cancelled);
			this.setStatus(a_setting,obmeno.order.OrderStatus.FullyExec);
			this.setStatus(a_setting,obmeno.order.OrderStatus.New);
			this.setStatus(a_setting,obmeno.order.OrderStatus.PartialExec);
			this.setStatus(a_setting,obmeno.order.OrderStatus.Processing);
			this.setStatus(a_setting,obmeno.order.OrderStatus.Queued);
			this.setStatus(a_setting,obmeno.order.OrderStatus.Rejected);
			this.setStatus(a_setting,obmeno.order.OrderStatus.WaitForApprove);
			
			if(a_setting.setting.Rows.Count > 0)
				this.settingRow = ParameterRow.createParameterRow(a_setting.setting.Rows[0]);
			else
				this.settingRow = new ParameterRow();
			// The setting values are comma-separated lists; e.g. "A1, B2,,C3" becomes
			// {"A1","B2","C3"}.
			this.viewAe = this.convertToStringCollection((string)this.settingRow["ae_code"]);
			this.viewExchange = this.convertToStringCollection((string)this.settingRow["exchange_code"]);
			
			this.setCreateUsers((string)this.settingRow["create_user"]);
			
			this.viewInputChannel = this.convertToStringCollection((string)this.settingRow["input_channel"]);
			
		}
		public void setCreateUsers(string a_str)
		{
			this.viewCreateUser = this.convertToStringCollection(a_str);
		}
		/// <summary>
		/// Returns null instead of an empty collection, because the checks read null as "no
		/// restriction".
		/// </summary>
		private StringCollection convertToStringCollection(string a_str)
		{
			StringCollection result = new StringCollection();
			if(!Library.isEmpty(a_str))
			{
				foreach(string s in a_str.Split(new char[]{','}))
				{
					if(!Library.isEmpty(s))
					{
						result.Add(s.Trim());
					}
				}
			}
			if(result.Count == 0)
			{
				return null;
			}
			return result;
		}
		
		private void debugOut(object a_msg,params object[] a_param)
		{
			Library.debugOut(this,a_msg,a_param);
		}
		public bool isJournalOrder(bool a_check_status,DataRow a_order)
		{
			string acknowledged = a_order["acknowledged"].ToString();
			
			// When both user_code and last_acknowledge_user are set and differ, the order is
			// rejected before any other check.
			if(!Library.isEmpty(user_code) && !Library.isEmpty(a_order["last_acknowledge_user"]) && user_code != a_order["last_acknowledge_user"].ToString())
			{
				return false;
			}
			return this.isJournalOrder(a_check_status,
				a_order["client_acc_id"].ToString(),
				a_order["ae_code"].ToString(),
				a_order["order_status"].ToString(),
				a_order["create_user"].ToString(),
				acknowledged,
				a_order["product_id"].ToString(),
				a_order["bs_flag"].ToString(),
				a_order["exchange_code"].ToString(),
				a_order["order_class"].ToString(),
			    a_order["input_channel"].ToString());
		}
		
		/// <summary>
		/// With a_check_status false, a match on AE or account alone is enough; otherwise every
		/// later check must pass in turn. The incoming codes are compared as given, without
		/// trimming.
		/// </summary>
		public bool isJournalOrder(bool a_check_status
		, string client_acc_id, string ae_code, string order_status, string create_user, string acknowledged,string product_id,string bs,string exchange_code,string order_class,string input_channel)
		{
		
			if(this.ae.Contains(ae_code) || this.cacc.Contains(client_acc_id))
			{	
				if(a_check_status)
				{
					string ackFlag = (string)this.settingRow["acknowledge_flag"];
					string bsFlag = (string)this.settingRow["bs_flag"];
					if(this.status.Contains(order_status))
					{
						if(this.viewAe == null || viewAe.Contains(ae_code))
						{
							if(this.viewCreateUser == null || this.viewCreateUser.Contains(create_user))
							{
								if(this.viewExchange == null || this.viewExchange.Contains(exchange_code))
								{
									// An empty or All flag accepts any value; any other flag must
									// equal the order's value exactly, and the buy/sell check
									// below works the same way.
									if(Library.isEmpty(ackFlag) || ackFlag == OrderJournal_AcknowledgeFlag.All || ackFlag == acknowledged)
									{
										if(Library.isEmpty(bsFlag) || bsFlag == OrderJournal_BSFlag.All || bsFlag == bs)
										{
											if(this.productId == null || this.productId == product_id)
											{
												if(this.includeOrderClass == null || includeOrderClass.Contains(order_class))
												{
													// A class listed for both inclusion and exclusion is
													// rejected.
													if(this.excludeOrderClass == null || !excludeOrderClass.Contains(order_class))
														return this.viewInputChannel == null || viewInputChannel.Contains(input_channel);				
												}
											}
										}
										
									}
								}
							}
						}
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}
		
		public override bool filter(StreamingMessage a_obj)
		{
			OrderJournalMessage m = a_obj as OrderJournalMessage;
			
			
			if(m != null)
			{
				obmeno.order.DSOrders.ordersRow order = m.dsOrder.orders[0];
				
				// The second call swaps in the previous status and acknowledged value from the
				// message, and it goes through the string overload, so the user_code check is not
				// applied to it.
				if(isJournalOrder(m.checkStatus,order) || isJournalOrder(m.checkStatus
															,order.client_acc_id
															,order.ae_code
															,m.old_order_status
															,order.create_user
															,m.old_acknowledged
															,order.product_id
															,order.bs_flag
															,order.exchange_code
															,order["order_class"].ToString(),
															order.input_channel)
															)
				{
					return true;
				}
				return false;
			}
			
			ExternalOrderJournalMessage m2 = a_obj as ExternalOrderJournalMessage;
			
			if(m2 != null)
			{
				// External messages skip the status and view checks but still get the user_code
				// check.
				obmeno.order.DSOrders.ordersRow order = m2.dsOrder.orders[0];
				
				if(isJournalOrder(false,order))
				{
					return true;
				}
				return false;
			}
			
			return false;
		}
		
		
	}
}
