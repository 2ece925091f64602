/*
 * Code-behind for a view that lists the MpmVars collection of the selected project's program mode.
 * It lets the user import or export that collection as an .autom XML file, set or clear all rows
 * at once, and start a row's commands on the device. All data lives in the shared state reached
 * through C513.A, so the handlers read and replace SelPjObj.ProgModeObj members instead of keeping
 * copies. Starting a row matches it against the command list and sends each match as an SDO write,
 * reporting the first failure in a message box.
 */
using ProjectExplorer.FCP;
using ProjectExplorer.LANRELIA;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer.FUC
{
    public partial class UC519 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Title and text of the last error box shown by ButtonStartAuto_Click; both are
        /// overwritten before each box is shown.
        /// </summary>
        string Caption = String.Empty;
        string Message = String.Empty;
        public UC519()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Drops every selected row or cell whenever the grid loses keyboard focus.
        /// </summary>
        private void DataGrid1_LostFocus(object sender, RoutedEventArgs e)
        {
            DataGrid1.UnselectAll();
        }

        /// <summary>
        /// Runs in the preview pass, before the grid handles the click, and acts only on cells that
        /// are editable and not being edited. Such a cell is focused and then selected: in a cell
        /// selection unit only the cell itself is selected, and in FullRow mode its enclosing row
        /// is selected.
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
        /// Starts with the element itself, so a match on it is returned directly. Returns null once
        /// the walk passes the root or reaches a parent that is not a UIElement, because the as
        /// cast yields null there.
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
        /// Reads an .autom file chosen in a dialog opened on C513.A.DirAuto and replaces the whole
        /// MpmVars collection with the file's contents. Nothing changes when the dialog call
        /// returns false.
        /// </summary>
        private void ButtonImportMpmVars_Click(object sender, RoutedEventArgs e)
        {
            string fileExt = "autom";
            string filter = "Auto files (*.autom)|*.autom";
            string fileName = String.Empty;
            string fullFileName = String.Empty;
            string title = String.Format("Import Auto...");
            bool result = UtiPj.ImportFileDialog(title, fileExt, filter, fileName, C513.A.DirAuto, out fullFileName);
            if (result)
            {
                string rootName = String.Format("{0}/MpmVars", String.Empty);
                string name = String.Format("MpmVar");
                DateTime changed = DateTime.Now;
                string info = String.Empty;
                bool locked = false;
                string colModeVarsString = string.Empty;
                // Changed, Info and Locked come from the file's metadata, and Name takes the
                // string returned in colModeVarsString, so the stored name is read from the file,
                // not taken from the file name.
                C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.ColModeVarsC504 = UtiPj.RdCollC504FromXml(fullFileName, rootName, name, out changed, out info, out locked, out colModeVarsString);
                C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Changed = changed;
                C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Info = info;
                C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Locked = locked;
                C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Name = colModeVarsString;
            }
        }

        /// <summary>
        /// Proposes the current Name as the file name. The file is written with the current time,
        /// empty info, unlocked, and named after the chosen file without its extension. Only when
        /// the write succeeds is the same metadata copied to the in-memory object; for example,
        /// saving as Line1.autom sets Name to Line1.
        /// </summary>
        private void ButtonExportMpmVars_Click(object sender, RoutedEventArgs e)
        {
            string fileExt = "autom";
            string filter = "Auto files (*.autom)|*.autom";
            string fileName = C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Name;
            string fullFileName = String.Empty;
            string title = String.Format("Export Auto...");
            bool result = UtiPj.ExportFileDialog(title, fileExt, filter, fileName, C513.A.DirAuto, out fullFileName);
            if (result)
            {
                bool ok = UtiPj.ExportToXmlCollC504(fullFileName, C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.ColModeVarsC504, "MpmVars", DateTime.Now, String.Empty, false, System.IO.Path.GetFileNameWithoutExtension(fullFileName));
                if (ok)
                {
                    C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Changed = DateTime.Now;
                    C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Info = String.Empty;
                    C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Locked = false;
                    C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.Name = System.IO.Path.GetFileNameWithoutExtension(fullFileName);
                }
            }
        }

        /// <summary>
        /// Copies the shared select-all flag into S5 on every MpmVars row, so one handler both sets
        /// and clears them. Does nothing when no project, program mode or MpmVars object is loaded.
        /// </summary>
        private void CheckBoxSellectAllAuto_Checked(object sender, RoutedEventArgs e)
        {
            if (C513.A.SelPjObj != null
                && C513.A.SelPjObj.ProgModeObj != null
                && C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars != null)
            {
                foreach (var item in C513.A.SelPjObj.ProgModeObj.ProgModeMpmVars.ColModeVarsC504)
                {
                    if (Convert.ToBoolean(C513.A.IsCheckedDatatGridCheckBoxSelectAllAuto))
                    {
                        item.S5 = true;
                    }
                    else
                    {
                        item.S5 = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clears any pending error first. Nothing is sent while C513.A.IsPlcCommandsRunning is
        /// true.
        /// </summary>
        private void ButtonStartAuto_Click(object sender, RoutedEventArgs e)
        {
            if (C513.A.SelectedDevice != null && C513.A.SelectedDevice.DeviceDeviceInformation != null)
            {
                _ = C513.A.SelectedDevice.DeviceDeviceInformation.RegisterError;
            }
            C513.A.PowerOnClearError();

            if (!C513.A.IsPlcCommandsRunning)
            {
                // Uses the row whose Start button was clicked: the grid's selection may be empty,
                // as its lost-focus handler clears it.
                C504 ctx = (C504)((FrameworkElement)sender).DataContext;
                // A row VarId from 1 to 127 addresses that node directly. Any other value, such as
                // 0 or 200, falls back to the selected device's node id, or to 0 when no device is
                // selected.
                int nodeId = 0;
                if (ctx.VarId > 0 && ctx.VarId < 128)
                {
                    nodeId = ctx.VarId;
                }
                else
                {
                    nodeId = C513.A.SelectedDevice?.DeviceNodeId ?? 0;
                }
                if (C513.A.SelectedDevice?.IsDeviceConnected == true)
                {
                    // Every command whose S2 equals the row's S1 is written with its S3 as the
                    // value, using MyCmd's index, subindex and timeout. A successful write does
                    // not end the loop, so several matches are each sent.
                    foreach (C502 plcCommand in C513.A.SelPjObj.ProgModeObj.ProgModeCmdVars.ColModeVarsC502)
                    {
                        if (ctx.S1 == plcCommand.S2)
                        {
                            // single write
                            C513.A.PowerOnClearError();
                            SdoWrReq wrSdoCmd = new SdoWrReq(nodeId, C513.A.SelPjObj.ProgModeObj.MyCmd.VarIndex, Convert.ToInt16(C513.A.SelPjObj.ProgModeObj.MyCmd.VarSubindex), plcCommand.S3, C513.A.SelPjObj.ProgModeObj.MyCmd.VarTimeout);
                            SdoRes wrResult = C513.A.ConnControl.SdoWr(wrSdoCmd);
                            // A nonzero error stops the loop, so commands after the first failure
                            // are not sent. The box shows the index as four hex digits; for
                            // example, 8192 appears as 0x2000.
                            if (wrResult.Error != 0)
                            {
                                Caption = String.Format("Fehler Write Plc Command...");
                                Message = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}",
                                                                    new object[] {  wrResult.Error, // {0}
                                                                                    nodeId, // {1}
                                                                                    C513.A.SelPjObj.ProgModeObj.MyCmd.VarIndex, // {2}
                                                                                    C513.A.SelPjObj.ProgModeObj.MyCmd.VarSubindex}); // {3}
                                System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                break;
                            }
                        }
                        else
                        {
                            // Each command whose S2 differs from the row's S1 clears the row's S4.
                            ctx.S4 = false;
                        }
                    }
                }
                else
                {
                    Caption = String.Format("Fehler ");
                    Message = String.Format("Keine Verbindung mit einem CAN-Gerät!");
                    System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            else
            {
                Caption = String.Format("Fehler");
                Message = String.Format("Automatikbetrieb läuft noch!");
                System.Windows.MessageBox.Show(Message, Caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

    }

}
