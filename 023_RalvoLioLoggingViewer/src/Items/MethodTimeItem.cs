/*
 * Pairs an elapsed time with log item indexes, copying the given list so later changes by the
 * caller don't affect it.
 */
using System;
using System.Collections.Generic;

namespace RalvoLio.Logging.Viewer.Items {
  public class MethodTimeItem {
    public MethodTimeItem(TimeSpan timeElapsed, List<int> logItemIndexes) {
      TimeElapsed = timeElapsed;
      LogItemIndexes = new List<int>(logItemIndexes);
    }

    public TimeSpan TimeElapsed { get; set; }
    public List<int> LogItemIndexes { get; set; }
  }
}
