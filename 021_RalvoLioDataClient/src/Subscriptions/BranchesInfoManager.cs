/*
 * Downloads the risk server's branch list over REST and keeps it indexed for lookup: a set of all
 * branches, plus firm and branch maps keyed both by name and by numeric id. Fetch clears every
 * collection, then requests the list with the token provider's JWT. It refills all five
 * collections under one lock, records a server name, and raises OnChanged. Readers get copies made
 * under the same lock, so a reader sees the state before a refill, the empty state between Clear
 * and the refill, or the finished refill.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.Models.Risk;

namespace RalvoLio.DataClient.Subscriptions;

using Logging = BaseUtils.Logging;

public class BranchesInfoManager
{
    public ISecurityTokenProvider SecurityTokenProvider { get; }
    public RestOptions FetchOptions => QuotesProtocol.RiskServerRestOptions;
    public event EventHandler? OnChanged;
    public string Server { get; private set; } = string.Empty;

    /// <summary>
    /// Returns a new list built under the lock, so a later Fetch does not change a list that was
    /// already returned.
    /// </summary>
    public List<BranchInfo> AllBranchesInfo
    {
        get
        {
            lock (this._lock)
            {
                return [.. this._branchesInfo];
            }
        }
    }

    /// <summary>
    /// Each dictionary getter copies the map under the lock. The copy still shares the FirmInfo and
    /// BranchInfo objects themselves, so later additions to a firm's Branches list show through it.
    /// </summary>
    public Dictionary<string, FirmInfo> FirmInfoByFirm
    {
        get
        {
            lock (this._lock)
            {
                return new Dictionary<string, FirmInfo>(this._firmInfoByFirm);
            }
        }
    }

    public Dictionary<string, BranchInfo> BranchInfoByBranch
    {
        get
        {
            lock (this._lock)
            {
                return new Dictionary<string, BranchInfo>(this._branchInfoByBranch);
            }
        }
    }

    public Dictionary<long, FirmInfo> FirmInfoByFirmId
    {
        get
        {
            lock (this._lock)
            {
                return new Dictionary<long, FirmInfo>(this._firmInfoByFirmId);
            }
        }
    }

    public Dictionary<long, BranchInfo> BranchInfoByBranchId
    {
        get
        {
            lock (this._lock)
            {
                return new Dictionary<long, BranchInfo>(this._branchInfoByBranchId);
            }
        }
    }

    public BranchesInfoManager(ISecurityTokenProvider securityTokenProvider)
    {
        SecurityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));
    }

    /// <summary>
    /// Guards the five collections and the Server assignment inside Fetch; every getter and Clear
    /// take it as well.
    /// </summary>
    private readonly object _lock = new();

    /// <summary>
    /// Duplicate branches are dropped here according to BranchInfo's own equality.
    /// </summary>
    private readonly HashSet<BranchInfo> _branchesInfo = [];
    private readonly Dictionary<string, FirmInfo> _firmInfoByFirm = [];
    private readonly Dictionary<string, BranchInfo> _branchInfoByBranch = [];
    private readonly Dictionary<long, FirmInfo> _firmInfoByFirmId = [];
    private readonly Dictionary<long, BranchInfo> _branchInfoByBranchId = [];

    public async Task<bool> Fetch()
    {
        // The indexes are emptied before the request. If the call fails or throws, they stay empty
        // and Fetch returns false, while Server keeps its previous value.
        Clear();

        try
        {
            var rspBranchesInfo = await RestHelper.GetAsync<List<BranchInfo>>(
                FetchOptions,
                "/api/RiskServer/Requests/GetBranches",
                null,
                SecurityTokenProvider.Jwt
            );

            if (rspBranchesInfo.IsSuccessful == false)
            {
                return false;
            }

            lock (this._lock)
            {
                // Server ends up as the Server of the first returned branch that has a non-blank
                // one, or empty if none has one.
                this.Server = string.Empty;

                foreach (var branchInfo in rspBranchesInfo.Result)
                {
                    if (string.IsNullOrWhiteSpace(this.Server) && string.IsNullOrWhiteSpace(branchInfo.Server) == false)
                    {
                        this.Server = branchInfo.Server;
                    }

                    this._branchesInfo.Add(branchInfo);

                    // The name map and the id map each create their own FirmInfo for a firm, so
                    // the two FirmInfo objects for one firm are separate instances. Each later
                    // branch of that firm is appended to both.
                    if (this._firmInfoByFirm.TryGetValue(branchInfo.FirmName, out var firmInfo))
                    {
                        firmInfo.Branches.Add(branchInfo);
                    }
                    else
                    {
                        this._firmInfoByFirm.Add(branchInfo.FirmName, new FirmInfo(branchInfo));
                    }

                    // TryAdd keeps the first branch seen for a repeated name. Later branches with
                    // that name remain only in the set and in the firm Branches lists; the id map
                    // below works the same way.
                    _ = this._branchInfoByBranch.TryAdd(branchInfo.BranchName, branchInfo);

                    if (this._firmInfoByFirmId.TryGetValue(branchInfo.FirmId, out var firmInfoById))
                    {
                        firmInfoById.Branches.Add(branchInfo);
                    }
                    else
                    {
                        this._firmInfoByFirmId.Add(branchInfo.FirmId, new FirmInfo(branchInfo));
                    }

                    _ = this._branchInfoByBranchId.TryAdd(branchInfo.BranchId, branchInfo);
                }
            }

            // Raised after the lock is released. An exception from a handler is caught below, so
            // Fetch then returns false even though the indexes were filled.
            this.OnChanged?.Invoke(this, EventArgs.Empty);
            return rspBranchesInfo.IsSuccessful;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }

        return false;
    }

    public void Clear()
    {
        lock (this._lock)
        {
            this._branchesInfo.Clear();
            this._firmInfoByFirm.Clear();
            this._branchInfoByBranch.Clear();
            this._firmInfoByFirmId.Clear();
            this._branchInfoByBranchId.Clear();
        }
    }
}
