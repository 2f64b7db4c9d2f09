using System;

namespace lib.queue
{
    /// <summary>
    /// A subscriber's choice of the queue messages handed on to it: a message of a site goes to
    /// the subscriber when isMessageDistributed says so.
    /// </summary>
    [Serializable]
    public abstract class DistributionFilter
    {
        public abstract bool isMessageDistributed(string a_site, object a_obj);
    }
}
