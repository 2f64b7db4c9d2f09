/*
 * Chat message scope, with fixed values from 0 for user to 3 for all.
 */
namespace caltaVan.UI.Chat
{
    public enum ChatMessageEntityTypeEnum
    {
        User = 0,
        Branch = 1,
        Firm = 2,
        All = 3
    }
}
