/*
 * Decides which order journal messages belong on an approval view. An order must first have a
 * managed ae code or account. When the message asks for status checking, the order must also be
 * awaiting approval, or have an amendment awaiting approval or rejected. It must then match the
 * view's ae and creator lists, have a largest exposure inside the configured range and, when a
 * limit code is set, list one of those limits. setSetting, setManagedAE and setManagedCacc load
 * this state before filtering. filter tries the current order values, then the old status values
 * from the message, and passes other message types to the inherited filter.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using lib.util;
    using obmeno.order;
    using System.Data;
    using System.Collections.Specialized;
    using lib.data;

    [System.Serializable]
    public class OrderApprovalJournalFilter : OrderJournalMessageFilter
    {
        #region instance member
        /// <summary>
        /// Null means the view has no ae restriction; setSetting fills it from a comma-separated
        /// setting.
        /// </summary>
        private StringCollection viewAe;
        /// <summary>
        /// Null means no restriction on the order's create user, filled the same way.
        /// </summary>
        private StringCollection viewCreateUser;
        /// <summary>
        /// Stored as read from the row, without trimming.
        /// </summary>
        private StringCollection ae = new StringCollection();
        private StringCollection cacc = new StringCollection();
        /// <summary>
        /// Starts as an empty parameter row until setSetting replaces it.
        /// </summary>
        private ParameterRow settingRow = new ParameterRow();
        #endregion

        public void setManagedAE(DataTable a_table)
        {
            this.ae.Clear();
            foreach (DataRow row in a_table.Rows)
            {
                this.ae.Add(row["ae_code"].ToString());
            }
        }

        public void setSetting(DSOrderJournalSetting a_setting)
        {

            // Only the first settings row is used; with no rows, an empty parameter row is used.
            if (a_setting.setting.Rows.Count > 0)
                this.settingRow = lib.data.ParameterRow.createParameterRow(a_setting.setting.Rows[0]);
            else
                this.settingRow = new ParameterRow();

            // A blank or empty list comes back null and so means no restriction.
            viewAe = this.convertToStringCollection((string)this.settingRow["ae_code"]);
            viewCreateUser = this.convertToStringCollection((string)this.settingRow["create_user"]);
        }

        #region Method
        /// <summary>
        /// Splits on commas, drops empty parts, trims the rest and returns null when nothing is
        /// left. For example, "A1,,B2" gives {A1, B2}.
        /// </summary>
        private StringCollection convertToStringCollection(string a_str)
        {
            StringCollection aeCol = new StringCollection();

            if (!Library.isEmpty(a_str))
            {
                string[] aeArray = a_str.Split(new char[] { ',' });
                foreach (string s in aeArray)
                {
                    if (!Library.isEmpty(s))
                        aeCol.Add(s.Trim());
                }
            }

            if (aeCol.Count > 0)
                return aeCol;
            else
                return null;
        }

        public void setManagedCacc(DataTable a_table)
        {
            this.cacc.Clear();
            foreach (DataRow row in a_table.Rows)
            {
                this.cacc.Add(row["client_acc_id"].ToString());
            }
        }

        /// <summary>
        /// Splits the exposure text on spaces into key=value pairs, skips CASH and NAV, cuts each
        /// value at its first '(' and returns the largest value. Pairs without exactly one '=' are
        /// ignored. For example, "CASH=500 FUT=120(30%) OPT=80" gives 120.
        /// </summary>
        private decimal getMaxExposure(string a_exposure_str)
        {
            string exposures = a_exposure_str;
            // Starting from 0 means that when no values are found or all are negative, the result
            // is 0.
            decimal maxExp = 0;

            //convert to hashtable
            foreach (string line in exposures.Split(new char[] { ' ' }))
            {
                if (line != null)
                {
                    string[] keyVal = line.Split(new char[] { '=' });
                    if ((keyVal.Length == 2) && (keyVal[0] != "CASH") && (keyVal[0] != "NAV"))
                    {
                        string valStr = keyVal[1];
                        int endPos = valStr.IndexOf('(');
                        if (endPos >= 0)
                        {
                            valStr = valStr.Substring(0, endPos);
                        }

                        // The value text is converted to a number, and the larger of the two is
                        // kept.
                        decimal val = Library.toDecimal(valStr);
                        maxExp = System.Math.Max(maxExp, val);
                    }
                }
            }

            return maxExp;
        }

        /// <summary>
        /// Returns true when any key in the space-separated exposure text is among the
        /// comma-separated limit codes. For example, codes "FUT, OPT" and exposures "CASH=500
        /// OPT=80" give true through OPT.
        /// </summary>
        private bool isContainLimit(string a_chk_limits, string a_exposure_limits)
        {
            System.Collections.IDictionary exp = new System.Collections.Hashtable();
            //convert to hashtable
            foreach (string key in a_chk_limits.Split(new char[] { ',' }))
            {
                // The limit codes are trimmed before they are used as keys, while exposure keys
                // are compared as split.
                exp[key.Trim()] = key;
            }

            foreach (string line in a_exposure_limits.Split(new char[] { ' ' }))
            {
                if (line != null)
                {
                    string key = line.Split(new char[] { '=' })[0];
                    if (exp.Contains(key))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The checks run in this order: managed set, then, if check_status is set, status, view
        /// ae, view creator, exposure range and limit codes. Without status checking, being in a
        /// managed set is enough.
        /// </summary>
        private bool isApprovalOrder(bool check_status, string client_acc_id, string ae_code, string create_user, string order_status, string cr_amend_status, string exposures)
        {
            if (this.ae.Contains(ae_code) || this.cacc.Contains(client_acc_id))
            {
                if (check_status)
                {


                    // The order qualifies if the order itself awaits approval, or if its amendment
                    // is awaiting approval or was rejected.
                    if ((order_status == OrderStatus.WaitForApprove) ||
                        (cr_amend_status == AmendStatus.WaitForApprove) ||
                        (cr_amend_status == AmendStatus.Rejected)
                        )
                    {
                        if ((viewAe == null) || viewAe.Contains(ae_code))
                        {
                            if ((viewCreateUser == null) || viewCreateUser.Contains(create_user))
                            {                                

                                decimal maxExpo = this.getMaxExposure(exposures);
                                // Each bound applies only when the setting has a value. For
                                // example, with from_exposure 100 and to_exposure 500, a largest
                                // exposure of 120 passes and 80 fails.
                                if (this.settingRow["from_exposure"] != null)
                                {
                                    decimal fromExpo = Library.toDecimal(this.settingRow["from_exposure"]);                                    
                                    if (maxExpo < fromExpo)
                                    {
                                        return false;
                                    }
                                }

                                if (this.settingRow["to_exposure"] != null)
                                {
                                    decimal toExpo = Library.toDecimal(this.settingRow["to_exposure"]);                                    
                                    if (maxExpo > toExpo)
                                    {
                                        return false;
                                    }
                                }

                                // The limit check applies only when limit_code is set.
                                if (this.settingRow["limit_code"] != null)
                                {
                                    string limitCode = this.settingRow["limit_code"].ToString();
                                    if (!isContainLimit(limitCode, exposures))
                                        return false;
                                }

                                return true;
                            }
                        } 
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        public bool isApprovalOrder(bool a_check_status, DSOrders.ordersRow a_order)
        {
            // Every field is read with ToString, so a DBNull value becomes an empty string.
            return this.isApprovalOrder(a_check_status, a_order["client_acc_id"].ToString(), a_order["ae_code"].ToString(), a_order["create_user"].ToString(), a_order["order_status"].ToString(), a_order["cr_amend_status"].ToString(), a_order["exposures"].ToString());
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        public override bool filter(StreamingMessage a_obj)
        {
            OrderJournalMessage objMsg = a_obj as OrderJournalMessage;
            if (objMsg != null)
            {
                DSOrders.ordersRow orderRow = objMsg.dsOrder.orders[0];
                // The second call reuses the current account, ae and creator, but takes the old
                // order and amendment status kept on the message, so an order that has just left
                // an approval state still passes.
                return isApprovalOrder(objMsg.checkStatus, orderRow) || 
                    this.isApprovalOrder(objMsg.checkStatus, orderRow.client_acc_id, orderRow.ae_code, orderRow.create_user, objMsg.old_order_status, objMsg.old_cr_amend_status, orderRow["exposures"].ToString());
            }            
            // Messages that are not an OrderJournalMessage are decided by the inherited filter.
            return base.filter(a_obj);
        }
        #endregion
    }
}
