/*
 * Has no members, so an instance carries no data beyond its type.
 */
namespace RalvoLio.Models.Accounts
{
    public class RefreshNotification
    {
        public RefreshNotification()
        {
        }
    }
}
