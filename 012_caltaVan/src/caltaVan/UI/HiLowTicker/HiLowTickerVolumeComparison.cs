 /*
  * Volume comparison operator; None is 0, the default value for an unset field.
  */
 namespace caltaVan.UI.HiLowTicker;

public enum HiLowTickerVolumeComparison
{
    None = 0,

    GreaterThan = 1,

    LessThan = 2
}
