// A namespace OptionChainView imports that holds nothing it uses: declared so the import resolves.
// (Its other import, caltaVan.UI.Grid, is dropped there instead: a namespace of that name would hide
// System.Windows.Controls.Grid in every caltaVan.UI.* file.)
namespace caltaVan.UI.Spinners { }
