// Stands in for DevExpress.Xpf.Grid (not served): only the types and members the company list
// calls, written from those calls. The grid shows the rows of ItemsSource in a plain ListView, one
// column per visible GridColumn bound to the row property its FieldName names; row handles are
// list indexes (no sorting or grouping). Rows added from another thread are copied there and shown
// on the grid's thread. Picking a row focuses it; a handle set before its row exists waits for it.
// Cell values set in code are held, not drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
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

    public class GridControl : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(GridControl),
                                        new PropertyMetadata(null, OnItemsSourceChanged));

        private readonly Dictionary<Tuple<int, GridColumn>, object> _cellValues = new Dictionary<Tuple<int, GridColumn>, object>();
        private TableView _view;
        internal readonly ObservableCollection<object> Rows = new ObservableCollection<object>();
        internal readonly ListView List = new ListView { SelectionMode = SelectionMode.Single };

        public GridControl()
        {
            List.ItemsSource = Rows;
            List.SelectionChanged += (sender, e) =>
            {
                if (View != null && List.SelectedIndex >= 0 && List.SelectedIndex != View.FocusedRowHandle)
                    View.FocusedRowHandle = List.SelectedIndex;
            };
            Content = List;
        }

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

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            var view = new GridView();
            foreach (var column in Columns.Where(c => c.Visible))
                view.Columns.Add(new GridViewColumn { Header = column.FieldName, DisplayMemberBinding = new Binding(column.FieldName) });
            List.View = view;
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (GridControl)d;
            if (e.OldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= grid.OnSourceCollectionChanged;
            if (e.NewValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)e.NewValue).CollectionChanged += grid.OnSourceCollectionChanged;
            grid.ShowRows(e.NewValue == null ? new List<object>() : ((IEnumerable)e.NewValue).Cast<object>().ToList());
        }

        // Runs on the thread that changed the collection, so the rows are copied here and shown
        // on the grid's thread in the order of the changes.
        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var rows = ((IEnumerable)sender).Cast<object>().ToList();
            Dispatcher.BeginInvoke(new Action(() => ShowRows(rows)));
        }

        // Keeps the rows both copies share, so the picked row stays picked as rows are added.
        private void ShowRows(List<object> rows)
        {
            int same = 0;
            while (same < Rows.Count && same < rows.Count && Rows[same] == rows[same])
                same++;
            while (Rows.Count > same)
                Rows.RemoveAt(same);
            foreach (var row in rows.Skip(same))
                Rows.Add(row);
            if (View != null)
                View.FocusRow();
        }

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
        private bool _focusPending;
        internal GridControl Grid;

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanged;

        public int FocusedRowHandle
        {
            get { return _focusedRowHandle; }
            set
            {
                _focusedRowHandle = value;
                _focusPending = true;
                FocusRow();
            }
        }

        // Selects the focused row and raises FocusedRowChanged once that row exists.
        internal void FocusRow()
        {
            if (!_focusPending || Grid == null || _focusedRowHandle < 0 || _focusedRowHandle >= Grid.Rows.Count)
                return;
            _focusPending = false;
            Grid.List.SelectedIndex = _focusedRowHandle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(Grid.Rows[_focusedRowHandle]));
        }

        internal void OnCellValueChanged(int rowHandle)
        {
            CellValueChanged?.Invoke(this, new CellValueEventArgs(rowHandle));
        }
    }
}
