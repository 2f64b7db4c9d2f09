/*
 * A timed chart bar series: AddBar takes a bar's parts and returns a bool, and GetBar reads one
 * bar by index as an IBar.
 */
using System;
using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IChartBars : IClientEntity, IBaseMessage, ITimedEvent
    {
        int Count { get; }
        bool IntraDay { get; set; }
        bool AddBar(DateTime time, double open, double high, double low, double close, uint volume);
        IBar GetBar(int index);
        void Reset();
    }
}
