/*
 * Lets a window show a rejection message passed in as text.
 */
namespace caltaVan.Forms
{
    public interface IRejectionNotification
    {
        void ShowRejectedMessage(string message);
    }
}
