/*
 * Holds option order legs and disposes each leg as it leaves the collection. The leg is disposed
 * while it is still in Items, then the base class clear or remove runs.
 */
using caltaVan.Binding;
using caltaVan.UI.OptionsMontage;
using BaseUtils.Extensions;

namespace caltaVan.UI.OptionMontage
{
    public class OptionLegsCollection : ChangeNotificationCollection<OptionOrderLeg>
    {
        protected override void ClearItems()
        {
            Items.ForEach(item => item.Dispose());
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            this.Items[index].Dispose();
            base.RemoveItem(index);
        }
    }
}
