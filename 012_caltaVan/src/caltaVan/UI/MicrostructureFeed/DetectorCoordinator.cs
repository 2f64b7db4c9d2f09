/*
 * Runs a fixed array of microstructure detectors against the current and previous book snapshots
 * and filters their events through a per-key 30-second cooldown. A detector runs only when the
 * settings flag matching its position in the array is on. An accepted event stamps its key with
 * the current UTC time in a dictionary that persists across calls. That dictionary is trimmed
 * after each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace caltaVan.UI.MicrostructureFeed;

public sealed class DetectorCoordinator
{
   private readonly IMicrostructureDetector[] _detectors;
   /// <summary>
   /// Holds the last accept time per cooldown key and is kept across RunAll calls, so repeats from
   /// later snapshots stay suppressed.
   /// </summary>
   private readonly Dictionary<string, DateTime> _cooldowns = new();
   private static readonly TimeSpan DefaultCooldown = TimeSpan.FromSeconds(30);

   public DetectorCoordinator(IEnumerable<IMicrostructureDetector> detectors)
   {
      _detectors = detectors.ToArray();
   }

   public IReadOnlyList<MicrostructureFeedEvent> RunAll(L2BookSnapshot current, L2BookSnapshot previous, MicrostructureFeedSettings settings)
   {
      var results = new List<MicrostructureFeedEvent>();

      for (var i = 0; i < _detectors.Length; i++)
      {
         // Enablement is looked up by array position, so the detector order given to the
         // constructor must match the index mapping in IsDetectorEnabled.
         if (!IsDetectorEnabled(settings, i)) continue;
         var detected = _detectors[i].Detect(current, previous, settings);
         foreach (var evt in detected)
         {
            var key = BuildCooldownKey(evt);
            // A suppressed event does not refresh the timestamp, so the 30-second window counts
            // from the last accepted event with that key.
            if (_cooldowns.TryGetValue(key, out var lastTime) && (DateTime.UtcNow - lastTime) < DefaultCooldown)
               continue;

            _cooldowns[key] = DateTime.UtcNow;
            results.Add(evt);
         }
      }

      PruneCooldowns();
      return results;
   }

   /// <summary>
   /// Positions 0 to 11 map to individual settings flags, and any detector at position 12 or later
   /// always runs.
   /// </summary>
   private static bool IsDetectorEnabled(MicrostructureFeedSettings settings, int detectorIndex) => detectorIndex switch
   {
      0 => settings.EnableDetectorWalls,
      1 => settings.EnableDetectorDepthBook,
      2 => settings.EnableDetectorImbalance,
      3 => settings.EnableDetectorCluster,
      4 => settings.EnableDetectorLadderShift,
      5 => settings.EnableDetectorPressure,
      6 => settings.EnableDetectorGap,
      7 => settings.EnableDetectorSpread,
      8 => settings.EnableDetectorLiquidityBuild,
      9 => settings.EnableDetectorMmConcentration,
      10 => settings.EnableDetectorMigration,
      11 => settings.EnableDetectorQuoteChurn,
      _ => true
   };

   /// <summary>
   /// With a positive price, the key adds the price to four decimals, so 101.5 becomes "101.5000".
   /// With zero or negative prices, all events of one type and side share one key.
   /// </summary>
   private static string BuildCooldownKey(MicrostructureFeedEvent evt) =>
      evt.Price > 0 ? $"{evt.Type}:{evt.Side}:{evt.Price:F4}" : $"{evt.Type}:{evt.Side}";

   private void PruneCooldowns()
   {
      // Pruning starts only above 200 keys and then drops entries older than five minutes, so the
      // dictionary can stay above 200 when most keys are recent.
      if (_cooldowns.Count <= 200) return;
      var cutoff = DateTime.UtcNow - TimeSpan.FromMinutes(5);
      var expired = new List<string>();
      foreach (var kvp in _cooldowns)
         if (kvp.Value < cutoff) expired.Add(kvp.Key);
      foreach (var key in expired) _cooldowns.Remove(key);
   }
}
