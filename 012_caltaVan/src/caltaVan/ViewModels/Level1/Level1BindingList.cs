/*
 * Keeps one view model per symbol in a bindable list, fed by Level1Data: Add inserts a symbol only
 * once, Update refreshes the matching row in place and signals an item change at its index, and
 * Remove drops the row; Update and Remove ignore unknown symbols.
 */
using caltaVan.Binding;
using caltaVan.Core.Columns;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.ViewModels.Level1;

public class Level1BindingList : SimpleBindingList<Level1ViewModel>
{
    public ColumnDefinitionViewModel ColumnDefinition { get; set; } = Level1ListUtils.GenerateColumnDefinition();

    public Level1BindingList()
    {
        RaisesItemChangedEvents = true;
    }

    public void Add(Level1Data data)
    {
        // Repeated data for a symbol already listed is dropped here, so later values reach the row
        // only through Update.
        var existing = Items.FirstOrDefault(x => x.Symbol == data.Symbol);
        if (existing != null)
        {
            return;
        }

        var item = new Level1ViewModel { Symbol = data.Symbol };
        item.Update(data);

        Add(item);
    }

    public void Update(Level1Data data)
    {
        var existing = Items.FirstOrDefault(x => x.Symbol == data.Symbol);
        if (existing == null)
        {
            return;
        }

        var index = Items.IndexOf(existing);

        existing.Update(data);

        RaiseListChangedEvent(System.ComponentModel.ListChangedType.ItemChanged, index);
    }

    internal void Remove(Level1Data data)
    {
        var existing = Items.FirstOrDefault(x => x.Symbol == data.Symbol);
        if (existing == null)
        {
            return;
        }

        var index = Items.IndexOf(existing);
        RemoveItem(index);
    }
}
