using System;

namespace lib.info
{
    // The P/L service's answers; they travel from the service to the caller as they are.

    [Serializable]
    public class PLUnmatchedSummary
    {
    }

    [Serializable]
    public class PLUnmatchedDetail
    {
    }

    [Serializable]
    public class PLMatchedSummary
    {
    }

    [Serializable]
    public class PLMatchedDetail
    {
    }

    [Serializable]
    public class PLReturnInfo
    {
    }
}
