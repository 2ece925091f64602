/*
 * Code-behind for a grid of parameter variables held in the ParVars collection of
 * LANRELIA.C513.A.SelPjObj.CanModeObj. The control keeps no state of its own and reads and writes
 * that shared object throughout. Selecting rows calls SetHtml with each variable's index and
 * subindex. A preview mouse handler makes one click focus and select an editable cell. Export
 * writes the collection to a .pars file and import replaces it. The select-all box sets every
 * VarIsActive, and TxValueWrite sends one row's value through WriteSdo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC526.xaml
    /// </summary>
    public partial class UC526 : System.Windows.Controls.UserControl
    {
        public UC526()
        {
            InitializeComponent();
        }

        private void ButtonInsProjekt_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            LANRELIA.C513.A.AlleReglerParsInsProjekt();
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var items = dataGridParVars.SelectedItems;

            foreach(var item in items)
            {
                try
                {
                    // A selected item that is not a C509 makes this cast throw. The empty catch
                    // drops that exception, and any exception from SetHtml, and the loop moves on
                    // to the next item.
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

            // Only cells that are editable and not already editing are handled. A click inside an
            // open editor or on a read-only cell keeps the grid's default behaviour.
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }

                var dataGrid = FindVisualParent<DataGrid>(cell);

                if (dataGrid != null)
                {
                    // With any selection unit other than FullRow, the clicked cell itself is
                    // selected. In FullRow mode the enclosing DataGridRow is selected instead.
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
        /// Walks up the visual tree starting at element itself, so element is returned when it
        /// already is a T. Returns null at the root, or when a parent is not a UIElement, because
        /// the as cast then yields null and ends the loop.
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

        private void ButtonExportParVars_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var fileext = "pars";
            var filter = "Parameters files (*.pars)|*.pars";
            var fileName = LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Name;
            string pfName;
            var isOk = LANRELIA.UtiPj.ExportFileDialog("Export Tuning...", fileext, filter, fileName, LANRELIA.C513.A.DirTuning, out pfName);

            if (isOk)
            {
                var res = LANRELIA.UtiPj.ExportToXmlCollC509(pfName, LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.ColModeVarsC509,
                    "ParVars", DateTime.Now, string.Empty, false, System.IO.Path.GetFileNameWithoutExtension(pfName));

                // Metadata changes only when the export reports success, so a failed write keeps
                // the old values. Name becomes the chosen file name without extension, e.g.
                // Tune1.pars gives Tune1.
                if (res)
                {
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Changed = DateTime.Now;
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Info = string.Empty;
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Locked = false;
                    LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Name = System.IO.Path.GetFileNameWithoutExtension(pfName);
                }
            }
        }

        private void ButtonImportParVars_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var fileext = "pars";
            var filter = "Parameters files (*.pars)|*.pars";
            var fileName = string.Empty;
            string filePath;
            var isOk = LANRELIA.UtiPj.ImportFileDialog("Import Tining...", fileext, filter, fileName, LANRELIA.C513.A.DirTuning, out filePath);

            if (isOk)
            {
                // Formats an empty prefix and ParVars into "/ParVars", which is passed to the
                // reader together with the element name ParVar.
                string rootPath = string.Format("{0}/{1}", string.Empty, "ParVars");

                string contentName = "ParVar";
                DateTime changed = new DateTime();
                string tnfo = string.Empty;
                bool locked = false;
                string name = string.Empty;
                var coll = LANRELIA.UtiPj.RdCollC509FromXml(filePath, rootPath, contentName, out changed, out tnfo, out locked, out name);

                // The imported collection replaces the old one entirely, and Changed, Info, Locked
                // and Name are taken from the file.
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.ColModeVarsC509 = coll;

                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Changed = changed;
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Info = tnfo;
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Locked = locked;
                LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.Name = name;
            }
        }

        private void CheckBoxSellectAllTuning_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing happens unless the selected project, its CanModeObj and its ParVars all
            // exist.
            if (LANRELIA.C513.A.SelPjObj != null && LANRELIA.C513.A.SelPjObj.CanModeObj != null && LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars != null)
            {
                foreach (C509 item in LANRELIA.C513.A.SelPjObj.CanModeObj.CanModeParVars.ColModeVarsC509)
                {
                    // The new state is read from the shared flag, not from sender, so that flag
                    // must already hold the box's value when this handler runs.
                    if (LANRELIA.C513.A.IsCheckedDatatGridCheckBoxSelectAllTuning)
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

                // A VarId from 1 to 127 overrides the selected device's node id. For example,
                // VarId 5 writes to node 5, while VarId 0 or 128 keeps DeviceNodeId.
                if (selectedItem.VarId > 0 & selectedItem.VarId < 128)
                {
                    id = selectedItem.VarId;
                }

                LANRELIA.C513.A.WriteSdo(id, selectedItem.VarIndex, System.Convert.ToInt16(selectedItem.VarSubindex), selectedItem.VarValueWrite, selectedItem.VarTimeout);
            }
        }
    }
}
