/*
 * Sets whether a selected contract is raised on a single or double click.
 */
namespace caltaVan.UI.OptionsMontage;

public enum SelectedContractActivationMode {
  RaiseOnSingleClick,
  RaiseOnDoubleClick
}
