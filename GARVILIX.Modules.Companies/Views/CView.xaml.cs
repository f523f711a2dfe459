/*
 * Shows the company list grid, passes the focused company's symbol and prices to its view model,
 * and animates rows that the view model reports as updated. An update writes a random number into
 * the unbound GDUpdateAnimationElement cell of that row. Reading that column yields one animation
 * object cached per list index, and any cell value change starts the animation of that row's
 * object.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Company;
using GARVILIX.Modules.Companies.ViewModels;

namespace GARVILIX.Modules.Companies.Views
{
	/// <summary>
	/// Interaction logic for CView.xaml
	/// </summary>
    public partial class CView : UserControl
    {
        /// <summary>
        /// Holds one animation object per list source index, created on first use and kept for the
        /// life of the view.
        /// </summary>
        private readonly Dictionary<int,GridRowValueChangedAnimation> _animationElements = new Dictionary<int, GridRowValueChangedAnimation>();  

        #region Fields

        private CViewModel CViewModel { get; set; }

        #endregion



        #region Constructor
		public CView()
		{
			this.InitializeComponent();
		    // CService adds its rows on the UI thread; the grid's threading checks are off.
		    DXGridDataController.DisableThreadingProblemsDetection = true;
            CViewModel = new CViewModel();
            DataContext = CViewModel;
            CViewModel.UpdateGridRow += UpdateRowValue;
		}
		#endregion

        #region Event Handlers

        private void CompanySelectionChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // NewRow is null when focus moves to no row; otherwise the row is cast to
            // CompanyModel.
            if (e.NewRow!=null)
                CViewModel.PassSelectedCompany(((CompanyModel) e.NewRow).Symbol,((CompanyModel) e.NewRow).CurrentPrice,((CompanyModel) e.NewRow).Change,((CompanyModel) e.NewRow).ChangePercent);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Row handle 0 is the first data row, so the grid starts with a company focused.
            gridTableView.FocusedRowHandle = 0;
        }

        private void UpdateRowValue(int index)
        {
            // The view model reports list indexes, which are converted to grid row handles because
            // sorting can make the two differ.
            int rowHandle = CompanyListGrid.GetRowHandleByListIndex(index);
            CompanyListGrid.SetCellValue(rowHandle, CompanyListGrid.Columns["GDUpdateAnimationElement"],new System.Random().Next());
        }

        #endregion

        private void Grid_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            if (e.Column.FieldName == "GDUpdateAnimationElement")
            {
                e.Value = GetAnimationElement(e.ListSourceRowIndex);
            }
        }

        GridRowValueChangedAnimation GetAnimationElement(int listIndex)
        {
            GridRowValueChangedAnimation el;
            if (!_animationElements.TryGetValue(listIndex, out el))
            {
                el = new GridRowValueChangedAnimation();
                _animationElements[listIndex] = el;
            }
            return el;
        }
        void View_CellValueChanged(object sender, CellValueEventArgs e)
        {
            GetAnimationElement(CompanyListGrid.GetRowListIndex(e.RowHandle)).StartAnimation();
        }
    }
}
