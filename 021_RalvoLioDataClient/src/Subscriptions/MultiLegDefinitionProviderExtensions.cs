/*
 * Bridges lists of positions to the definition provider in three ways: collecting their distinct
 * multi-leg ids and resolving them in one batch, writing the found definitions onto the positions,
 * or pairing each position with its definition or null. Null or empty input yields an empty result
 * or the input itself.
 */
using BaseUtils.Extensions;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;

namespace RalvoLio.DataClient.Subscriptions;

internal static class MultiLegDefinitionProviderExtensions
{
    //Now we will get definitions
    public static async Task<IReadOnlyList<MlegDefinitionOSI>> MLegDefinitionsFromPositions(
        this IMultiLegDefinitionProvider provider, IReadOnlyList<IPositionNormalized>? positions)
    {
        var emptyResult = Array.Empty<MlegDefinitionOSI>();
        // Id zero passes this filter, but the provider's batch Resolve drops it, so such positions
        // get no definition. Distinct sends each id once; for example, ids 7, 7, 0, 9 become 7, 0,
        // 9.
        var mlegIds = positions?.Select(p => p.MlegID)
            .Where(id => id >= 0)
            .Distinct()
            .ToList();
        if (mlegIds != null && mlegIds.Count > 0)
        {
            var mlegDefinitions = await provider.Resolve(mlegIds);
            return mlegDefinitions ?? emptyResult;
        }

        return emptyResult;
    }

    //Now we will decorate positions
    public static async Task<IReadOnlyList<IPositionNormalized>> DecorateMultiLegPositions(
        this IMultiLegDefinitionProvider provider, IReadOnlyList<IPositionNormalized> positions)
    {
        if (positions == null || positions.Count <= 0)
        {
            return positions;
        }

        var definitions = await MLegDefinitionsFromPositions(provider, positions);
        if (definitions.Count > 0)
        {
            // ToDictionary throws on a repeated MlegID. A position whose id has no definition
            // keeps whatever MlegDefinition it already had.
            var def = definitions.ToDictionary(definition => definition.MlegID);
            for (var i = 0; i < positions.Count; i++)
            {
                if (def.TryGetValue(positions[i].MlegID, out var mlegDefinition))
                {
                    // Writes into the caller's position objects; the same list is returned, not a
                    // copy.
                    positions[i].MlegDefinition = mlegDefinition;
                }
            }
        }

        return positions;
    }

    public static async Task<IReadOnlyList<(IPositionNormalized Position, MlegDefinitionOSI? Definition)>>
        ResolvePositionMlegDefinitions(this IMultiLegDefinitionProvider provider,
            IReadOnlyList<IPositionNormalized>? positions)
    {
        var result = new List<(IPositionNormalized Position, MlegDefinitionOSI? Definition)>();
        if (positions.IsNullOrEmpty())
            return result;

        // A single position goes through the single-id Resolve, which returns null for ids of zero
        // or below.
        if (positions!.Count == 1)
        {
            var mLegDefinition = await provider.Resolve(positions[0].MlegID);
            result.Add((positions[0], mLegDefinition));
            return result;
        }

        var mLegDefinitions = await provider.MLegDefinitionsFromPositions(positions);
        var definitionByMlegId = new Dictionary<long, MlegDefinitionOSI>();
        foreach (var definition in mLegDefinitions)
        {
            // The indexer lets a repeated MlegID overwrite instead of throwing. Each position then
            // gets its match or null, in input order.
            definitionByMlegId[definition.MlegID] = definition;
        }

        foreach (var position in positions)
        {
            definitionByMlegId.TryGetValue(position.MlegID, out var existingDefinition);
            result.Add((position, existingDefinition));
        }

        return result;
    }
}
