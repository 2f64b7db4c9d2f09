using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.Models.DataClient.Types
{
    /// <summary>
    /// Base of the client's copies of protocol items: a copy keeps the Timing of its source, and a
    /// null source leaves it at None.
    /// </summary>
    public abstract class ClientEntityBase : IClientEntity
    {
        protected ClientEntityBase(IClientEntity source)
        {
            if (source != null)
                Timing = source.Timing;
        }

        public TimingEnum Timing { get; set; }
    }
}
