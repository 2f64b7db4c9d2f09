/*
 * Declares the research dispatcher. PushResearchOrAlarm accepts the same ResearchOrAlarm type that
 * ResearchDataStream emits, SendResearchRequest takes an exchange with an add flag, and
 * StandardQuotes holds a settable subscription client.
 */
using System;
using BaseUtils;

using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.PositionService;
using RalvoLio.DataClient.Messages;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Research;

public interface IHiLoDispatcher
{
	IObservable<ResearchOrAlarm> ResearchDataStream { get; }

	void SendResearchRequest(string exchange, bool add);

	void PushResearchOrAlarm(ResearchOrAlarm value);

	ISubscriptionClient StandardQuotes { get; set; }
}
