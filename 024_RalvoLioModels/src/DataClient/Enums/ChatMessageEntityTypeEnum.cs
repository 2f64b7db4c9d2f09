/*
 * Entity levels for chat messages: User, Branch, Firm or All; User is zero.
 */
namespace RalvoLio.Models.DataClient.Enums
{
    public enum ChatMessageEntityTypeEnum
    {
        User,
        Branch,
        Firm,
        All
    }
}
