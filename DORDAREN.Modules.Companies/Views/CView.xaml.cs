namespace DORDAREN.Modules.Companies.Views
{
    using System.Diagnostics.Contracts;
    using GARVILIX.Infrastructure.Model.Company;
    using System.Collections.Generic;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using DORDAREN.Modules.Companies.ViewModels;
    using GARVILIX.Infrastructure.Helper;

    /// <summary>
    /// Interaction logic for CView.xaml
    /// </summary>
    public partial class CView
    {
        /// <summary>
        /// The c view model.
        /// </summary>
        private CViewModel CViewModel { get; set; }

        /// <summary>
        /// The animation elements dictionary.
        /// </summary>
        private readonly Dictionary<int, GridRowValueChangedAnimation> _animationElements =
            new Dictionary<int, GridRowValueChangedAnimation>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CView"/>
        /// </summary>
        public CView()
        {
            this.InitializeComponent();

            // CService adds its rows on the UI thread; the grid's threading checks are off.
            DXGridDataController.DisableThreadingProblemsDetection = true;

            this.CViewModel = new CViewModel();
            this.DataContext = this.CViewModel;

            // The view model calls this whenever a live update changes a company, to trigger the
            // row animation.
            this.CViewModel.UpdateGridRow += UpdateRowValue;
        }
        
        #region DataGridView 

        /// <summary>
        /// The company selection changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CompanySelectionChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Null when the grid loses focus or is empty; there is then nothing to publish.
            if (e.NewRow == null)
            {
                return;
            }

            // Extract the row 
            var company = (CompanyModel)e.NewRow;

            // Publish the symbol of the selected company to the eventaggregator.
            this.CViewModel.PassSelectedCompany(
                company.Symbol,
                company.CurrentPrice.ToString(),
                company.Change.ToString(),
                company.ChangePercent.ToString());
        }

        /// <summary>
        /// The user control_ loaded.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Focuses the first row on load so the details view receives an initial selection.
            this.gridTableView.FocusedRowHandle = 0;
        }

        #endregion

        /// <summary>
        /// Updates the row value.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        private void UpdateRowValue(int index)
        {
            var rowHandle = CompanyListGrid.GetRowHandleByListIndex(index);

            // Writes a random value into the unbound column purely to raise CellValueChanged,
            // which starts the animation for that row.
            CompanyListGrid.SetCellValue(
                rowHandle,
                CompanyListGrid.Columns["GDUpdateAnimationElement"],
                new Random().Next());
        }

        /// <summary>
        /// Grids the custom unbound column data.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>        
        private void Grid_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            if (e.Column.FieldName == "GDUpdateAnimationElement")
            {
                // Each row's unbound cell holds its persistent animation element, keyed by list
                // index.
                e.Value = this.GetAnimationElement(e.ListSourceRowIndex);
            }
        }

        /// <summary>
        /// Gets the animation element.
        /// </summary>
        /// <param name="listIndex">
        /// The list index.
        /// </param>
        /// <returns>
        /// The GridRowValueChangedAnimation
        /// </returns>
        private GridRowValueChangedAnimation GetAnimationElement(int listIndex)
        {
            GridRowValueChangedAnimation element;
            // Elements are created lazily and kept for the life of the view, one per list index;
            // an index reused by a different company keeps the old element.
            if (!this._animationElements.TryGetValue(listIndex, out element))
            {
                element = new GridRowValueChangedAnimation();
                this._animationElements[listIndex] = element;
            }

            return element;
        }

        /// <summary>
        /// Reacts to the cell value change and starts the animation
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void View_CellValueChanged(object sender, CellValueEventArgs e) 
        {
            // Fires for any cell edit, not only the animation column, and restarts that row's
            // animation.
            GetAnimationElement(CompanyListGrid.GetRowListIndex(e.RowHandle)).StartAnimation();
        }
    }
}
