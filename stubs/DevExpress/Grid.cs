// Stands in for DevExpress.Xpf.Grid (not served): only the types and members the company list
// calls, written from those calls. The grid holds its rows (ItemsSource) and cell values; row
// handles are list indexes (no sorting or grouping); nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]

namespace DevExpress.Xpf.Grid
{
    public enum UnboundColumnType { Object }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueEventArgs e);
    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);

    public static class DXGridDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(object newRow) { NewRow = newRow; }
        public object NewRow { get; }
    }

    public class CellValueEventArgs : EventArgs
    {
        public CellValueEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public class GridColumnDataEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }
        public int ListSourceRowIndex { get; internal set; }
        public object Value { get; set; }
    }

    public class GridColumn
    {
        public string FieldName { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }
    }

    public class GridControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(GridControl));

        private readonly Dictionary<Tuple<int, GridColumn>, object> _cellValues = new Dictionary<Tuple<int, GridColumn>, object>();
        private TableView _view;

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public TableView View
        {
            get { return _view; }
            set { _view = value; if (value != null) value.Grid = this; }
        }

        public event GridColumnDataEventHandler CustomUnboundColumnData;

        public int GetRowHandleByListIndex(int listIndex) { return listIndex; }
        public int GetRowListIndex(int rowHandle) { return rowHandle; }

        public void SetCellValue(int rowHandle, GridColumn column, object value)
        {
            _cellValues[Tuple.Create(rowHandle, column)] = value;
            if (View != null)
                View.OnCellValueChanged(rowHandle);
        }
    }

    public class TableView : Control
    {
        private int _focusedRowHandle = -1;
        internal GridControl Grid;

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanged;

        public int FocusedRowHandle
        {
            get { return _focusedRowHandle; }
            set
            {
                _focusedRowHandle = value;
                var rows = Grid == null ? null : Grid.ItemsSource as IList;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(
                    rows != null && value >= 0 && value < rows.Count ? rows[value] : null));
            }
        }

        internal void OnCellValueChanged(int rowHandle)
        {
            CellValueChanged?.Invoke(this, new CellValueEventArgs(rowHandle));
        }
    }
}
