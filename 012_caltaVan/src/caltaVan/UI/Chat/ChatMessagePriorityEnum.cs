/*
 * Tells a plain chat message apart from a popout alert.
 */
namespace caltaVan.UI.Chat
{
    public enum ChatMessagePriorityEnum
    {
        ChatMessage,
        PopoutAlert
    }
}
