/*
 * Extension that turns strings into a distinct set of InternalExecutionInstructions values.
 */
namespace RalvoLio.Models.Accounts;
using System.Collections.Generic;
using System.Linq;
using BaseUtils;
using Newtonsoft.Json;

public static class InternalExecutionInstructionsExtensions
{
    /// <summary>
    /// Each string goes through AsEnum with Error passed in; zero results are dropped and the
    /// HashSet removes duplicates.
    /// </summary>
    public static IReadOnlyCollection<InternalExecutionInstructions> AsInternalExecutionInstructions(this IEnumerable<string> values) =>
        values.Select(value => value.AsEnum(InternalExecutionInstructions.Error)).Where(value => value != 0).ToHashSet();
}
