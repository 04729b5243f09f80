/*
 * User control with two preview key-down handlers that pass the pressed key to the
 * SelectRowByKeyPress extension on whichever DataGrid raised the event.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using FenteTia.Common.ExtensionMethods;

namespace FenteTia.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for SelectedParameterView.xaml
    /// </summary>
    public partial class SelectedParameterView : UserControl
    {
        public SelectedParameterView()
        {
            InitializeComponent();
        }

        private void AvailableParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var dataGrid = sender as DataGrid;
                // If the sender is not a DataGrid, the cast gives null and the call is skipped.
                dataGrid?.SelectRowByKeyPress(e.Key);
            }
            catch (Exception ex)
            {
            }
        }

        private void SelectedParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any exception from row selection is caught and dropped, and Handled is never set, so
            // the key keeps its normal routing.
            try
            {
                var dataGrid = sender as DataGrid;
                dataGrid?.SelectRowByKeyPress(e.Key);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
