/*
 * Holds the usersearch reply: a Type string and the matching users, each with user and Amplitude
 * ids read as strings.
 */
using System.Collections.Generic;

namespace RalvoLio.BaseClasses.REST.Amplitude
{
    public class UserSearchResult
    {
        public List<UserSearchMatch> Matches { get; set; }
        public string Type { get; set; }
    }

    public class UserSearchMatch
    {
        public string UserId { get; set; }
        public string AmplitudeId { get; set; }
    }
}
