/*
 * Lets portfolio exposure be grouped by sector, industry, holding or side.
 */
namespace caltaVan.UI.PortfolioWatch.ViewModels;

public enum ExposureGroupMode {
  Sector,
  Industry,
  Holdings,
  Side,
}
