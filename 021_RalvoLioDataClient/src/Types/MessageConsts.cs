/*
 * Holds several families of numeric codes in one enum, told apart by their prefix (TM, TF, FEED,
 * NRI) and not by value. Members of different families share numbers, so a value alone does not
 * identify its member.
 */
namespace RalvoLio.DataClient.Types
{
    public enum MessageConsts
    {
        TM_EVENT = 0,
        TM_DELAYED = 1,
        TM_EVENT_EX = 9,
        TM_RESPONSE = 16,
        TM_EOF = 32,
        TM_START = 33,
        TM_FAIL = 34,
        TM_NOHOSTS = 35,
        TM_UPDATE = 36,
        TM_MMQUOTE = 37,
        TM_EXGQUOTE = 38,
        TM_SEOF = 39,
        TM_DARKPOOL = 40,
        TM_LIST = 41,
        TM_MM_CURRENT = 48,
        TM_MM_UPDATE = 49,
        TM_MM_REM_ABOVE_BID = 50,
        TM_MM_REM_BELLOW_ASK = 51,
        TM_MM_REM_RANGE = 52,
        /// <summary>
        /// These equal TM_NOHOSTS and TM_UPDATE (35 and 36), so ToString on 35 may return either
        /// name.
        /// </summary>
        TM_BO_ALL_RECORDS = 35,
        TM_BO_UPDATES = 36,
        TF_NO_LAST_SALE = 2,
        FEED_L2NXCORE = 37,
        FEED_EDGX = 40,
        FEED_TOTALVIEW = 41,
        NRI_ACCOUNT_STATUS = 2,
        NRI_ACCOUNT_LIMITS = 3,
        NRI_ACCOUNT_BP = 4,
        NRI_BRANCH_STATUS = 5,
        NRI_BRANCH_LIMITS = 6,
        NRI_BRANCH_BP = 7,
        NRI_GET_HISTORICAL = 8,
        NRI_ACCOUNT_ALERT = 9
    }
}
