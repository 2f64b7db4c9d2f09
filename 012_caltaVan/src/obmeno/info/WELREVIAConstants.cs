/*
 * Holds cash deposit and withdrawal codes and sets the cheque flag on a withdrawal from its
 * remark.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using lib.util;
using obmeno.order;

namespace obmeno.info
{
    public class WELREVIAConstants
    {
        public const string CashDepositSupporting = "R";
        public const string CashDepositBackDate = "BackDate";
        public const string CashDepositBillPay = "BillPay";
        public const string CashWithdrawCheque = "CHQ";
        public const string CashWithdrawOtherRemark = "OTHERS";
        public const string CashWithdrawNoPrintChqRemark = "NO PRINT CHQ";
        public const string CashWithdrawListenRecord = "REC";

        /// <summary>
        /// Clears cheque_no when the remark starts with NO PRINT CHQ in any letter case, or with
        /// T/R TO SEC exactly as written, since that test is case-sensitive. Every other remark,
        /// empty included, gets CHQ, while no print chq today gives null.
        /// </summary>
        public static void setWithdrawPrintChequeFlag(CaccCashMoveInfo a_info)
        {
            if (!Library.isEmpty(a_info.remark))
            {
                if (a_info.remark.ToUpper().StartsWith(CashWithdrawNoPrintChqRemark) || a_info.remark.StartsWith("T/R TO SEC"))
                {
                    a_info.cheque_no = null;
                    return;
                }
            }
            a_info.cheque_no = CashWithdrawCheque;
        }
    }
}
