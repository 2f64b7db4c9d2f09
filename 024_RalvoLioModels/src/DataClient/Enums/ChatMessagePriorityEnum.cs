/*
 * Chat message priority: a plain ChatMessage, which is zero, or a PopoutAlert.
 */
namespace RalvoLio.Models.DataClient.Enums
{
    public enum ChatMessagePriorityEnum
    {
        ChatMessage,
        PopoutAlert
    }
}
