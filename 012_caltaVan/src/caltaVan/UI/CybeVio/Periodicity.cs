/*
 * Chart time units, numbered from 1, so the default value 0 names no member.
 */
namespace caltaVan.UI.CybeVio;

public enum Periodicity
{
  BySecond = 1,
  ByMinute = 2,
  Hourly = 3,
  Daily = 4,
  Weekly = 5
}
