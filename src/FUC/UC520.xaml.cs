/*
 * Code-behind for a view that lists the program mode's C509 variables from the shared C513.A
 * state. It lets the user mark all rows active or inactive at once and write a single row's value
 * to the device. Clicked editable cells are focused and selected through a visual-tree search.
 */
using ProjectExplorer.LANRELIA;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC520.xaml
    /// </summary>
    public partial class UC520 : System.Windows.Controls.UserControl
    {
        public UC520()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects the clicked editable, non-editing cell during the preview pass, before the grid
        /// handles the click; in FullRow mode it selects the cell's whole row instead.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is DataGridCell cell && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }

                DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
                if (dataGrid != null)
                {
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                        {
                            cell.IsSelected = true;
                        }
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(cell);
                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the element itself when it already is a T, otherwise the nearest matching
        /// ancestor. Returns null once the walk reaches the root or a parent that is not a
        /// UIElement.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                if (parent is T correctlyTyped)
                {
                    return correctlyTyped;
                }

                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        /// <summary>
        /// Copies the shared select-all flag into VarIsActive on every C509 row, so the same
        /// handler checks and unchecks all of them. Skips the loop when no project, program mode or
        /// IntVars object is loaded.
        /// </summary>
        private void CheckBoxSellectAllDiagnose_Checked(object sender, RoutedEventArgs e)
        {
            if (C513.A.SelPjObj != null
                && C513.A.SelPjObj.ProgModeObj != null
                && C513.A.SelPjObj.ProgModeObj.ProgModeIntVars != null)
            {
                foreach (var item in C513.A.SelPjObj.ProgModeObj.ProgModeIntVars.ColModeVarsC509)
                {
                    if (C513.A.IsCheckedDatatGridCheckBoxSelectAllDiagnose)
                    {
                        item.VarIsActive = true;
                    }
                    else
                    {
                        item.VarIsActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the row's VarValueWrite with the row's own index, subindex and timeout. The
        /// target node is the row's VarId when it lies between 1 and 127, and the selected device's
        /// node id otherwise; for example, VarId 0 writes to the device node.
        /// </summary>
        private void TxValueWrite(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement fe && fe.DataContext is C509 ctx)
            {
                int nodeId = C513.A.SelectedDevice.DeviceNodeId;
                if (ctx.VarId > 0 && ctx.VarId < 128)
                {
                    nodeId = ctx.VarId;
                }
                C513.A.WriteSdo(nodeId, ctx.VarIndex, Convert.ToInt16(ctx.VarSubindex), ctx.VarValueWrite, ctx.VarTimeout);
            }
        }
    }
}
