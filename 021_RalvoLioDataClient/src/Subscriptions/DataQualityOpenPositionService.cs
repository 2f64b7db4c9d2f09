/*
 * Tracks whether open-position data is good enough and exposes the answer both as a value and as
 * an observable. While the portfolio's MaintainOpenPositionDataQuality setting is off, the data
 * counts as valid. Otherwise Check re-tests the positions with ValidateFunc until all of them
 * pass. Once valid, it stops testing until Reset or a toggle of the setting. While the data is
 * still invalid, it calls ActionOnInvalidPosition for each failing position, at most once per
 * second and not on the first failed check after a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

public class DataQualityOpenPositionService
{
    private readonly BehaviorSubject<bool> _isDataValidSubject;
    private static readonly TimeSpan InvalidCheckInterval = TimeSpan.FromSeconds(1);
    private DateTime _lastInvalidCheck;
    private bool _wasDisabledBySetting;

    /// <summary>
    /// Default rule: a position whose LastPrice is 0 is invalid.
    /// </summary>
    public Func<IPortfolioPosition, bool> ValidateFunc { get; set; } = openPosition =>
        openPosition.LastPrice != 0;

    public DataQualityOpenPositionService(PortfolioManager portfolioManager)
    {
        PortfolioManager = portfolioManager ?? throw new ArgumentNullException(nameof(portfolioManager));

        _isDataValidSubject = new BehaviorSubject<bool>(IsDataValidDefault);
    }

    public PortfolioManager PortfolioManager { get; }

    private bool IsDataValidDefault => PortfolioManager.MaintainOpenPositionDataQuality == false;

    public bool IsDataValid
    {
        get => _isDataValidSubject.Value;
        // Every assignment is pushed to subscribers, even when the value is unchanged.
        private set => _isDataValidSubject.OnNext(value);
    }
    public IObservable<bool> IsDataValidObservable => _isDataValidSubject;

    public void Reset()
    {
        _lastInvalidCheck = DateTime.MinValue;

        IsDataValid = IsDataValidDefault;
    }

    public Action<IPortfolioPosition>? ActionOnInvalidPosition { get; set; }

    private bool IsValid(IReadOnlyList<IPortfolioPosition> openPositions) => openPositions.All(ValidateFunc);

    public bool Check(IReadOnlyList<IPortfolioPosition> openPositions)
    {
        HandleMaintainQualitySetting();

        if (IsDataValid)
        {
            // No need to check when we are valid
            return true;
        }

        IsDataValid = IsValid(openPositions);

        // Avoid action on first invalid
        if (_lastInvalidCheck == DateTime.MinValue)
        {
            _lastInvalidCheck = DateTime.UtcNow;

            return IsDataValid;
        }

        // Example: while invalid, checks at 0 s, 0.4 s and 1.2 s fire the action only at 1.2 s.
        // The 0 s check only records the time, and 0.4 s is under the interval.
        if (IsDataValid == false && ActionOnInvalidPosition != null)
        {
            var now = DateTime.UtcNow;

            if (now - _lastInvalidCheck >= InvalidCheckInterval)
            {
                _lastInvalidCheck = now;

                // Failing positions are collected into a list before any callback runs.
                foreach (var openPosition in openPositions
                             .Where(x => ValidateFunc.Invoke(x) == false)
                             .ToList())
                {
                    ActionOnInvalidPosition.Invoke(openPosition);
                }
            }
        }

        return IsDataValid;
    }

    private void HandleMaintainQualitySetting()
    {
        // Turning the setting off forces the data valid. Turning it back on forces it invalid
        // once, so the next Check re-tests the positions.
        if (IsDataValidDefault == true)
        {
            _wasDisabledBySetting = true;
            IsDataValid = true;
        }
        else if (_wasDisabledBySetting == true)
        {
            _wasDisabledBySetting = false;
            IsDataValid = false;
        }
    }
}
