/*
 * Code-behind for a grid of monitor variables held in the MonVars collection of
 * LANRELIA.C513.A.SelPjObj.CanModeObj. It follows the same steps as the parameter grid, with .mon
 * files and DirMonitor. Row selection feeds each variable's index and subindex to SetHtml, and a
 * click on an editable cell focuses and selects it. Export and import move the collection and its
 * Changed, Info, Locked and Name values to and from a file. The select-all box sets every
 * VarIsActive flag, and TxValueWrite sends a row's write value with WriteSdo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC527.xaml
    /// </summary>
    public partial class UC527 : System.Windows.Controls.UserControl
    {
        public UC527()
        {
            InitializeComponent();
        }

        private void DataGridMonVars_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var items = DataGridMonVars.SelectedItems;

            foreach (var item in items)
            {
                try
                {
                    // Casting a non-C509 item throws. The empty catch swallows that exception, and
                    // any exception from SetHtml, so the remaining selected items are still
                    // processed.
                    var devVar = (C509)item;
                    LANRELIA.C513.A.SetHtml(devVar.VarIndex, devVar.VarSubindex);
                }
                catch (System.Exception)
                {
                }
            }
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender,
               System.Windows.Input.MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;

            // Skips cells already in edit mode and read-only cells, leaving those clicks to the
            // DataGrid. The focus and selection checks avoid reassigning state that already holds.
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }

                var dataGrid = FindVisualParent<DataGrid>(cell);

                if (dataGrid != null)
                {
                    // Cell-based selection units select just the clicked cell. In FullRow mode the
                    // row found above the cell is selected.
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                            cell.IsSelected = true;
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
        /// Returns element itself when it is already a T, otherwise its nearest visual ancestor of
        /// type T. It returns null at the root, or when an ancestor is not a UIElement and the as
        /// cast stops the walk.
        /// </summary>
        static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        private void ButtonImportOscVars_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var fileext = "mon";
            var filter = "Monitor files (*.mon)|*.mon";
            var fileName = string.Empty;
            string filePath;
            var isOk = LANRELIA.UtiPj.ImportFileDialog("Import Monitor...", fileext, filter, fileName, LANRELIA.C513.A.DirMonitor, out filePath);

            if (isOk)
            {
                // Formats an empty prefix and MonVars into "/MonVars", which is handed to the
                // reader with element name MonVar.
                var rootPath = string.Format("{0}/{1}", string.Empty, "MonVars");
                string contentName = "MonVar";
                DateTime changed = new DateTime();
                string info = string.Empty;
                bool locked = false;
                string name = string.Empty;
                var coll = LANRELIA.UtiPj.RdCollC509FromXml(filePath, rootPath, contentName, out changed, out info, out locked, out name);

                // The file's collection replaces the current one entirely, and the metadata below
                // comes from the file.
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509 = coll;

                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Changed = changed;
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Info = info;
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Locked = locked;
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Name = name;
            }
        }

        private void ButtonExportOscVars_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var fileext = "mon";
            var filter = "Monitor files (*.mon)|*.mon";
            // The save dialog is prefilled with the collection's current Name and opens in
            // DirMonitor.
            var fileName = LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Name;
            string pfName;
            var isOk = LANRELIA.UtiPj.ExportFileDialog("Export Monitor...", fileext, filter, fileName, LANRELIA.C513.A.DirMonitor, out pfName);

            if (isOk)
            {
                var res = LANRELIA.UtiPj.ExportToXmlCollC509(pfName, LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509,
                   "MonVars", DateTime.Now, string.Empty, false, System.IO.Path.GetFileNameWithoutExtension(pfName));

                // Only a successful export updates the metadata. Name becomes the file's base
                // name, e.g. Scope2.mon gives Scope2, and Changed becomes the current time.
                if (res)
                {
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Changed = DateTime.Now;
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Info = string.Empty;
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Locked = false;
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.Name = System.IO.Path.GetFileNameWithoutExtension(pfName);
                }
            }
        }

        private void CheckBoxSellectAllMonitor_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Requires the selected project, its CanModeObj and its MonVars to exist; otherwise
            // nothing changes.
            if (LANRELIA.C513.A.SelPjObj != null && LANRELIA.C513.A.SelPjObj.CanModeObj != null && LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars != null)
            {
                foreach (C509 item in LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509)
                {
                    // Every variable gets the value of the shared flag rather than the sender's
                    // state, so the flag must already be updated when this runs.
                    if (LANRELIA.C513.A.IsCheckedDatatGridCheckBoxSelectAllMonitor)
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

        private void TxValueWrite(object sender, System.Windows.RoutedEventArgs e)
        {
            C509 selectedItem = ((System.Windows.FrameworkElement)sender).DataContext as C509;

            if (selectedItem != null && selectedItem != null)
            {
                var id = LANRELIA.C513.A.SelectedDevice.DeviceNodeId;

                // VarId values 1 through 127 replace DeviceNodeId as the target node. For example,
                // VarId 12 targets node 12, and 0 or 200 keeps the selected device.
                if (selectedItem.VarId > 0 & selectedItem.VarId < 128)
                {
                    id = selectedItem.VarId;
                }

                LANRELIA.C513.A.WriteSdo(id, selectedItem.VarIndex, System.Convert.ToInt16(selectedItem.VarSubindex), selectedItem.VarValueWrite, selectedItem.VarTimeout);
            }
        }
    }
}
