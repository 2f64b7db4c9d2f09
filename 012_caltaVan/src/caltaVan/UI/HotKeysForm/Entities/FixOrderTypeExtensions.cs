using System.Text;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.HotKeysForm.Entities
{
    public static class FixOrderTypeExtensions
    {
        /// <summary>
        /// The order type as a hot key's summary shows it: its name in words ("StopLimit" reads
        /// "Stop Limit").
        /// </summary>
        public static string DisplayName(this FixOrderType orderType)
        {
            var name = orderType.ToString();
            var text = new StringBuilder(name.Length + 4);
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1])) text.Append(' ');
                text.Append(name[i] == '_' ? ' ' : name[i]);
            }
            return text.ToString();
        }
    }
}
