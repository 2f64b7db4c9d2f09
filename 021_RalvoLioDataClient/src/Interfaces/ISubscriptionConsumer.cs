/*
 * Receives batches of subscription data and errors. The derived interface limits T to
 * ISubscriptionData and redeclares both methods with new, so an implementation may give separate
 * explicit versions for each interface.
 */
using System;
using RalvoLio.Models.DataClient.Interfaces;
using System.Collections.Generic;

namespace RalvoLio.DataClient.Interfaces
{
    public interface ISubscriptionConsumerBase<T>
    {
        void OnSubscriptionData(IReadOnlyList<T> data);
        void OnSubscriptionError(Exception ex);
    }

    public interface ISubscriptionConsumer<T> : ISubscriptionConsumerBase<T> where T : ISubscriptionData
    {
        new void OnSubscriptionData(IReadOnlyList<T> data);
        new void OnSubscriptionError(Exception ex);
    }
}
