/*
 * Declares an empty public class that has no members or behavior.
 */
namespace caltaVan.UI.OptionMontage
{
    public class MultiLegOrderEntrySettings
    {
    }
}
