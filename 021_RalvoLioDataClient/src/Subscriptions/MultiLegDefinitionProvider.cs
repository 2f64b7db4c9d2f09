/*
 * Looks up multi-leg definitions by id through the account API and keeps each one it gets in a
 * thread-safe in-memory cache, so later lookups for the same id skip the network. The single and
 * batch lookups share that cache; the batch one answers cached ids first and fetches the rest in
 * one call. Failures are logged and become null or an empty list instead of exceptions. Clear
 * empties the cache.
 */
using System.Collections.Concurrent;
using BaseUtils;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using RalvoLio.DataClient.RESTApis.Account;

namespace RalvoLio.DataClient.Subscriptions;

using Logging = BaseUtils.Logging;

public sealed class MultiLegDefinitionProvider : IMultiLegDefinitionProvider
{
    private readonly AccountApi _accountApi;
    /// <summary>
    /// Keyed by multi-leg id. Entries stay until Clear, and a null answer from the API is never
    /// stored, so that id is asked for again on the next call.
    /// </summary>
    private readonly ConcurrentDictionary<long, MlegDefinitionOSI> _mlegToDefinitionCache = new();

    public MultiLegDefinitionProvider(AccountApi accountApi)
    {
        _accountApi = accountApi;
    }

    public async Task<MlegDefinitionOSI?> Resolve(long mlegId)
    {
        // Ids of zero or below get null without touching the cache or the API.
        if (mlegId <= 0)
            return null;

        try
        {
            if (!_mlegToDefinitionCache.TryGetValue(mlegId, out var mLegDefinition))
            {
                mLegDefinition = await _accountApi.GetMultiLegDefinition(mlegId).ConfigureAwait(false);
                if (mLegDefinition == null)
                {
                    Logging.LogDebug(nameof(MultiLegDefinitionProvider), nameof(Resolve),
                        $"Received null mLegDefinition for mlegId: {mlegId}");
                    return null;
                }

                // Two callers missing the same id at once may both fetch it; AddOrUpdate keeps
                // whichever result is written last.
                AddToCache(mlegId, mLegDefinition);
            }

            return mLegDefinition;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }

        return null;
    }

    public async Task<IReadOnlyList<MlegDefinitionOSI>> Resolve(IReadOnlyList<long> mlegIds)
    {
        try
        {
            var result = new List<MlegDefinitionOSI>();
            var missingMLegIds = new List<long>();
            // Ids of zero or below are dropped. The result lists cached definitions first and
            // fetched ones after, so it does not follow the input order, and a cached id given
            // twice appears twice.
            for (var i = 0; i < mlegIds.Count; i++)
            {
                if (mlegIds[i] <= 0)
                    continue;

                if (_mlegToDefinitionCache.TryGetValue(mlegIds[i], out var definition))
                {
                    result.Add(definition);
                    continue;
                }

                missingMLegIds.Add(mlegIds[i]);
            }

            if (missingMLegIds.Count > 0)
            {
                var definitions = await _accountApi.GetMultiLegDefinitions(missingMLegIds);
                for (var i = 0; i < definitions.Count; i++)
                {
                    if (definitions[i] == null)
                        continue;

                    // Cached under the MlegID the definition itself carries, not the requested id;
                    // null entries are skipped.
                    AddToCache(definitions[i].MlegID, definitions[i]);
                    result.Add(definitions[i]);
                }
            }

            return result;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }

        return Array.Empty<MlegDefinitionOSI>();
    }

    public void Clear()
    {
        _mlegToDefinitionCache.Clear();
    }

    private void AddToCache(long mlegId, MlegDefinitionOSI mlegDefinition)
    {
        _mlegToDefinitionCache.AddOrUpdate(mlegId, _ => mlegDefinition, (_, _) => mlegDefinition);
    }
}
