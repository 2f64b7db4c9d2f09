// Stands in for the Infragistics library: Infragistics.Win.UltraWinDataSource. The data source is
// a list of rows whose columns are declared on its band; grids bind to it like to any typed list,
// and changes to a row's values are announced to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataColumn
    {
        public UltraDataColumn() { }
        public UltraDataColumn(string key) { Key = key; }

        public string Key { get; set; }
        public Type DataType { get; set; } = typeof(string);
        public object DefaultValue { get; set; } = DBNull.Value;
        public DefaultableBoolean ReadOnly { get; set; }
        public DefaultableBoolean AllowDBNull { get; set; }
        public object Tag { get; set; }
        public UltraDataBand Band { get; internal set; }
        public int Index => Band?.Columns.IndexOf(this) ?? -1;
    }

    public class UltraDataColumnsCollection : Collection<UltraDataColumn>
    {
        private readonly UltraDataBand _band;
        internal UltraDataColumnsCollection(UltraDataBand band) { _band = band; }

        public UltraDataColumn this[string key] =>
            this.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException($"Key not found: '{key}'", nameof(key));

        public bool Exists(string key) => this.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));

        public UltraDataColumn Add(string key) => Add(key, typeof(string));

        public UltraDataColumn Add(string key, Type dataType)
        {
            var c = new UltraDataColumn(key) { DataType = dataType };
            Add(c);
            return c;
        }

        public void AddRange(object[] columns) { foreach (UltraDataColumn c in columns) Add(c); }

        protected override void InsertItem(int index, UltraDataColumn item) { item.Band = _band; base.InsertItem(index, item); _band.ColumnsChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _band.ColumnsChanged(); }
    }

    public class UltraDataBand
    {

        public DefaultableBoolean AllowAdd { get; set; }

        public DefaultableBoolean AllowDelete { get; set; }
        internal UltraDataBand(UltraDataSource owner, string key) { Owner = owner; Key = key; Columns = new UltraDataColumnsCollection(this); }

        internal UltraDataSource Owner { get; }
        public string Key { get; set; }
        public UltraDataColumnsCollection Columns { get; }

        internal void ColumnsChanged() => Owner.Rows.ResetBindings();
    }

    /// <summary>A row of values, one per column of the band; a value never set reads as the column's default.</summary>
    public class UltraDataRow
    {
        private readonly Dictionary<UltraDataColumn, object> _values = new Dictionary<UltraDataColumn, object>();

        internal UltraDataRow(UltraDataRowsCollection rows) { Rows = rows; }

        /// <summary>A row as the designer writes it: its values in column order, taken when it is added.</summary>
        public UltraDataRow(object[] cellValues) { _pending = cellValues; }

        private object[] _pending;

        internal void TakePending()
        {
            if (_pending == null) return;
            for (int i = 0; i < _pending.Length && i < Band.Columns.Count; i++) _values[Band.Columns[i]] = _pending[i] ?? DBNull.Value;
            _pending = null;
        }

        internal UltraDataRowsCollection Rows { get; set; }
        public UltraDataBand Band => Rows.Band;
        public int Index => Rows?.IndexOf(this) ?? -1;
        public object Tag { get; set; }

        public object this[UltraDataColumn column]
        {
            get => GetCellValue(column);
            set => SetCellValue(column, value);
        }

        public object this[string key] { get => this[Band.Columns[key]]; set => this[Band.Columns[key]] = value; }
        public object this[int index] { get => this[Band.Columns[index]]; set => this[Band.Columns[index]] = value; }

        /// <summary>The cell's value; for a cell never set, what a CellDataRequested handler gives (kept), else the column's default.</summary>
        public object GetCellValue(UltraDataColumn column)
        {
            if (_values.TryGetValue(column, out var v)) return v;
            var requested = Rows == null ? null : Band.Owner.RequestCellData(this, column);
            if (requested == null) return column.DefaultValue;
            _values[column] = requested;
            return requested;
        }

        public void SetCellValue(UltraDataColumn column, object value)
        {
            _values[column] = value ?? DBNull.Value;
            Rows?.RowChanged(this);
        }

        public bool IsNull(string key) { var v = this[key]; return v == null || v == DBNull.Value; }
    }

    /// <summary>The data source's rows, as a binding list whose item properties are the band's columns.</summary>
    public class UltraDataRowsCollection : BindingList<UltraDataRow>, ITypedList
    {
        internal UltraDataRowsCollection(UltraDataBand band) { Band = band; AllowNew = false; }

        public UltraDataBand Band { get; }

        public UltraDataRow Add() => Add(null);

        public UltraDataRow Add(object[] cellValues)
        {
            var row = new UltraDataRow(this);
            if (cellValues != null)
                for (int i = 0; i < cellValues.Length && i < Band.Columns.Count; i++)
                    row.SetCellValueSilently(Band.Columns[i], cellValues[i]);
            Add(row);
            return row;
        }

        public void AddRange(object[] rows)
        {
            foreach (UltraDataRow row in rows) { row.Rows = this; row.TakePending(); Add(row); }
        }

        public UltraDataRow Insert(int index, object[] cellValues)
        {
            var row = new UltraDataRow(this);
            if (cellValues != null)
                for (int i = 0; i < cellValues.Length && i < Band.Columns.Count; i++)
                    row.SetCellValueSilently(Band.Columns[i], cellValues[i]);
            InsertItem(index, row);
            return row;
        }


        internal void RowChanged(UltraDataRow row)
        {
            int i = IndexOf(row);
            if (i >= 0) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, i));
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) =>
            new PropertyDescriptorCollection(Band.Columns.Select(c => (PropertyDescriptor)new ColumnDescriptor(c)).ToArray());

        public string GetListName(PropertyDescriptor[] listAccessors) => Band.Key;

        private sealed class ColumnDescriptor : PropertyDescriptor
        {
            private readonly UltraDataColumn _column;
            public ColumnDescriptor(UltraDataColumn column) : base(column.Key, null) { _column = column; }

            public override Type ComponentType => typeof(UltraDataRow);
            public override bool IsReadOnly => _column.ReadOnly == DefaultableBoolean.True;
            public override Type PropertyType => _column.DataType ?? typeof(object);
            public override bool CanResetValue(object component) => false;
            public override object GetValue(object component) => ((UltraDataRow)component).GetCellValue(_column);
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) => ((UltraDataRow)component).SetCellValue(_column, value);
            public override bool ShouldSerializeValue(object component) => false;
        }
    }

    internal static class UltraDataRowExtensions
    {
        internal static void SetCellValueSilently(this UltraDataRow row, UltraDataColumn column, object value)
        {
            var rows = row.Rows;
            row.Rows = null;
            row.SetCellValue(column, value);
            row.Rows = rows;
        }
    }

    public class CellDataRequestedEventArgs : EventArgs
    {
        public CellDataRequestedEventArgs(UltraDataRow row, UltraDataColumn column) { Row = row; Column = column; }
        public UltraDataRow Row { get; }
        public UltraDataColumn Column { get; }
        /// <summary>
        /// Unlike Infragistics, whose event arguments carry a CacheData flag, these arguments have
        /// none. GetCellValue therefore always stores a non-null Data in the row, and the event is
        /// not raised again for that cell.
        /// </summary>
        public object Data { get; set; }
    }

    public delegate void CellDataRequestedEventHandler(object sender, CellDataRequestedEventArgs e);

    public class UltraDataSource : Component, IListSource, ISupportInitialize
    {

        public bool AllowAdd { get; set; } = true;

        public bool AllowDelete { get; set; } = true;
        public UltraDataSource()
        {
            Band = new UltraDataBand(this, "Band 0");
            Rows = new UltraDataRowsCollection(Band);
        }

        public UltraDataSource(IContainer container) : this() { container.Add(this); }

        public event CellDataRequestedEventHandler CellDataRequested;

        internal object RequestCellData(UltraDataRow row, UltraDataColumn column)
        {
            if (CellDataRequested == null) return null;
            var e = new CellDataRequestedEventArgs(row, column);
            CellDataRequested(this, e);
            return e.Data;
        }

        public UltraDataBand Band { get; }
        public UltraDataRowsCollection Rows { get; }

        bool IListSource.ContainsListCollection => false;
        IList IListSource.GetList() => Rows;

        public void BeginInit() { }
        public void EndInit() { }

    }
}
