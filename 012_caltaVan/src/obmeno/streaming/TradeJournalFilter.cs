/*
 * Decides which trade-journal and trade-amend messages reach a subscriber. A trade must first
 * match a managed AE code or client account. It then passes the buy/sell flag from the setting
 * row, productId, the create-user include and exclude lists, and the input-channel list. filter
 * checks only the first row of each message through the virtual isJournalTrade(DataRow), so
 * subclasses can change how row columns map to the checks. A null list places no restriction.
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
	public class TradeJournalFilter : StreamingFilter
	{
		private StringCollection ae = new StringCollection();
		private StringCollection cacc = new StringCollection();

		private StringCollection viewExcludeCreateUser;
		private StringCollection viewCreateUser;
		private StringCollection viewInputChannel;
		
		
		/// <summary>
		/// Until setSetting runs, bs_flag defaults to All, so either side passes.
		/// </summary>
		private ParameterRow settingRow = new ParameterRow();
		
		public string productId;
		
		public TradeJournalFilter()
		{
			base.addBroadcastType(typeof(TradeJournalMessage));
			base.addBroadcastType(typeof(TradeJournalAmendMessage));
			settingRow.addParameter("bs_flag",OrderJournal_BSFlag.All);
		}
		/// <summary>
		/// Returns null for an empty or blank list, because the checks read null as "no
		/// restriction"; e.g. "u1, u2" gives {"u1","u2"}.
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
		public void setCreateUsers(string a_str)
		{
			this.viewCreateUser = this.convertToStringCollection(a_str);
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
		/// Refreshes only settingRow and the input-channel list; the create-user lists and
		/// productId are kept. Whichever of this method or setInputChannel runs last sets the
		/// channel list.
		/// </summary>
		public void setSetting(DSTradeJournalSetting a_setting)
		{
			if(a_setting.setting.Rows.Count > 0)
				this.settingRow = ParameterRow.createParameterRow(a_setting.setting.Rows[0]);
			else
				this.settingRow = new ParameterRow();
			this.setInputChannel((string)settingRow["input_channel"]);
		}
		
		public void setInputChannel(string a_channel_list)
		{
			this.viewInputChannel = this.convertToStringCollection(a_channel_list);
		}
		
		public void setExcludeCreateUsers(string a_user_list)
		{
			this.viewExcludeCreateUser = this.convertToStringCollection(a_user_list);
		}
		
		
		private void debugOut(object a_msg,params object[] a_param)
		{
			Library.debugOut(this,a_msg,a_param);
		}
		/// <summary>
		/// The base mapping uses create_user and input_channel as they stand.
		/// </summary>
		public virtual bool isJournalTrade(DataRow a_row)
		{
			return this.isJournalTrade(
									a_row["client_acc_id"].ToString()
									,a_row["ae_code"].ToString()
									,a_row["product_id"].ToString()
									,a_row["bs_flag"].ToString()
									,a_row["create_user"].ToString()
									,a_row["input_channel"].ToString()
									);
		}
		
		protected bool isJournalTrade(string client_acc_id, string ae_code, string product_id, string bs, string create_user, string input_channel)
		{
		
			// Without a managed AE or account the trade is always rejected.
			// Stored codes are trimmed, so the message's codes are trimmed before matching.
			if(this.ae.Contains(ae_code.Trim()) || this.cacc.Contains(client_acc_id.Trim()))
			{	
				string bsFlag = (string)this.settingRow["bs_flag"];
				if(Library.isEmpty(bsFlag) || bsFlag == OrderJournal_BSFlag.All || bsFlag == bs)
				{
					if(this.productId == null || this.productId == product_id)
					{
						// A user in both the include and the exclude list is rejected.
						if(this.viewCreateUser == null || this.viewCreateUser.Contains(create_user))
						{
							if(this.viewExcludeCreateUser == null || !this.viewExcludeCreateUser.Contains(create_user))
								return this.viewInputChannel == null || this.viewInputChannel.Contains(input_channel);
						}
					}
				}
				return false;
			}
			return false;
		}
		/// <summary>
		/// Each message must hold at least one row, since only Rows[0] is checked; types other than
		/// the two registered ones are rejected.
		/// </summary>
		public override bool filter(StreamingMessage a_obj)
		{
			TradeJournalMessage m = a_obj as TradeJournalMessage;
			if (m != null)
			{
				DataRow row = m.data.Rows[0];
				if (isJournalTrade(row))
				{
					return true;
				}
				return false;
			}
			TradeJournalAmendMessage amendM = a_obj as TradeJournalAmendMessage;
			if (amendM != null)
			{
				DataRow row = amendM.data.Rows[0];
				if(isJournalTrade(row))
				{
					debugOut("filter amend msg return true");
					return true;
				}
				debugOut("filter amend msg return false");
				return false;
			}
			return false;
		}
	}
}
