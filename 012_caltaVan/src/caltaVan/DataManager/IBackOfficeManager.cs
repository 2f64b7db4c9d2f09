/*
 * Declares a single request for data about a chosen account.
 */
using RalvoLio.Models.OldFixXml;

namespace caltaVan.DataManager
{
    public interface IBackOfficeManager
    {
        void RequestAccountInformation(AccountInformation selectedAccountInformation);
    }
}
