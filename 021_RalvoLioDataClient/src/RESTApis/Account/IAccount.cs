/*
 * Declares a single asynchronous call, Accounts, which yields a list of Models.Accounts.Account
 * records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.RESTApis.Account;

public interface IAccount
{
    #region Methods

    Task<List<Models.Accounts.Account>> Accounts();

    #endregion
}
