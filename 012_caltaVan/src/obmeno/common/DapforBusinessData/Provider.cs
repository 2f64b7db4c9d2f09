/*
 * Holds the lists of feeders, instruments, markets and currencies that other code reads and fills
 * through the exposed IList properties. It is reached through a single, lazily created instance.
 * The constructor seeds the market list with one trading session, and no other member here adds to
 * the lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dapfor.Net.Data;
using lib.util;
using SolaceSystems.Solclient.Messaging.Cache;

namespace obmeno.common.DapforBusinessData
{
    public class Provider 
    {
        public Provider()
        {
            // Session hours are built from DateTime.Today at construction, 09:00 to 17:30, so they
            // stay on the date the provider was first created.
            var marketCommonSession = new Market("NYSE Euronext", 
                new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 9, 0, 0),
                new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 17, 30, 0),
                "");
            _markets.Add(marketCommonSession);
        }

    /// <summary>
    /// List of CAC40 feeders.
    /// </summary>
    public IList<Feeder> Cac40Feeders
    {
        get { return _cac40Feeders; }
    }

    /// <summary>
    /// List of CAC40 instruments.
    /// </summary>
    public IList<Instrument> Instruments
    {
        get { return _instruments; }
    }

    /// <summary>
    /// List of markets.
    /// </summary>
    public IList<Market> Markets
    {
        get { return _markets; }
    }

    /// <summary>
    /// List of available currencies.
    /// </summary>
    public IList<string> AvailableCurrencies
    {
        get { return _availableCurrencies; }
    }

    private long messageReceived;

    /// <summary>
    /// Provider singleton instance.
    /// </summary>
    public static Provider Instance
    {
        // Created on first access and then reused, so later calls return the same object.
        get { return _instance ?? (_instance = new Provider()); }
    }

    private static Provider _instance;

    private readonly IList<string> _availableCurrencies = new List<string>();
    /// <summary>
    /// Feeders and markets use ThreadSafeBindingList, while currencies and instruments use a plain
    /// List.
    /// </summary>
    private readonly IList<Feeder> _cac40Feeders = new ThreadSafeBindingList<Feeder>();
    private readonly IList<Instrument> _instruments = new List<Instrument>();
    private readonly IList<Market> _markets = new ThreadSafeBindingList<Market>();
    private readonly Random _random = new Random();

    private SolaceSystems.Solclient.Messaging.IContext context;
    private SolaceSystems.Solclient.Messaging.ISession session;
    private CacheSessionProperties cacheProps;
    private ICacheSession cacheSession;

    public void BeginUpdates()
    {
    }

    public void StopUpdates()
    {
    }

    Hashtable instrumentHashtable = new Hashtable();
}

}
