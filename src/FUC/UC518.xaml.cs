/*
 * Code-behind for a WPF user control that sends SDO write requests to the selected CAN device
 * through C513.A and keeps the move-variable list at C513.A.SelPjObj.CanModeObj.CanModeMovVars.
 * Pressing a jog button writes a mode, a signed target taken from textBox1, a state and a control
 * value. Releasing it writes control, a zero target and a zero state, and clears the trace flags.
 * A row's Start button writes that row's C508 values and then a control word chosen by the current
 * move mode. Another button writes one fixed control value. Both buttons first check the device
 * error register, the running flags and the connection. Import and export move the collection and
 * its metadata to and from .hand XML files, with the move mode stored as the Info text, while the
 * grid handlers keep cell or row selection in step with clicks and focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProjectExplorer.FCP;
using ProjectExplorer.LANRELIA;

namespace ProjectExplorer.FUC
{
    public partial class UC518 : UserControl
    {
        /// <summary>
        /// Title and text for the next error MessageBox; each error path sets both right before
        /// showing it, so any earlier values are always overwritten.
        /// </summary>
        private string MbTitle = string.Empty;
        private string MbMessage = string.Empty;

        public UC518()
        {
            // Loads the XAML and connects named elements such as textBox1 and DataGridHand, which
            // the handlers below use directly.
            InitializeComponent();
        }

        private void ButtonR_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void ButtonR_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void ButtonL_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void ButtonL_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void ButtonL_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The mouse handlers on both buttons write a fixed marker text into textBox1,
            // replacing whatever number was typed there.
            textBox1.Text = "L_MouseDown";
        }

        private void ButtonL_MouseUp(object sender, MouseButtonEventArgs e)
        {
            textBox1.Text = "L_MouseUp";
        }

        private void ButtonR_MouseDown(object sender, MouseButtonEventArgs e)
        {
            textBox1.Text = "R_MouseDown";
        }

        private void ButtonR_MouseUp(object sender, MouseButtonEventArgs e)
        {
            textBox1.Text = "R_MouseUp";
        }

        private void Button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void ButtonL_Click(object sender, RoutedEventArgs e)
        {
            // Parses textBox1 as an int, so non-numeric text makes int.Parse throw before anything
            // is sent; the value goes to sub-index 16 of 0x3000.
            SdoWrReq wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3000, 16, int.Parse(textBox1.Text));
            SdoRes wrRes = C513.A.WriteSdo(wr);
            // Then writes 116 to sub-index 1, the same control value that ButtonStartHand_Click
            // sends for EnumMovMode.Vel.
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3000, 1, 116);
            wrRes = C513.A.WriteSdo(wr);
        }

        private void ButtonR_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Press handler for the left jog button; mdr is its mirror and differs only in the sign of
        /// the target position.
        /// </summary>
        private void mdl(object sender, MouseButtonEventArgs e)
        {
            // A trace is started here only if one was requested, and IsTraceStarted is set before
            // StartTrace runs; mu clears both flags when the button is released.
            if (C513.A.IsTraceStartRequested)
            {
                C513.A.IsTraceStarted = true;
                C513.A.StartTrace();
            }

            // Clears any device error first, so the following writes go to a device that is not in
            // an error state.
            C513.A.PowerOnClearError();

            // The writes go in a fixed order: mode, target, state, and control last, so the
            // control value arrives after the other three are in place. Each result lands in wrRes
            // but is not examined, so the sequence continues even when one write fails.
            SdoWrReq wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3003, 0, 3);
            SdoRes wrRes = C513.A.WriteSdo(wr); // Mode
            // The typed value is negated for the left direction, so text "500" sends -500 here and
            // +500 in mdr.
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x33C0, 0, -int.Parse(textBox1.Text)); // Posiion
            wrRes = C513.A.WriteSdo(wr);
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3004, 0, 1); // State
            wrRes = C513.A.WriteSdo(wr);
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3000, 0, 4); // Control
            wrRes = C513.A.WriteSdo(wr);
        }

        private void mdr(object sender, MouseButtonEventArgs e)
        {
            // Same trace handling as mdl: the trace starts only when a start was requested, and
            // the started flag is set first.
            if (C513.A.IsTraceStartRequested)
            {
                C513.A.IsTraceStarted = true;
                C513.A.StartTrace();
            }

            C513.A.PowerOnClearError();

            SdoWrReq wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3003, 0, 3);
            SdoRes wrRes = C513.A.WriteSdo(wr); // Mode
            // Unlike mdl, the parsed value is sent as typed, so "500" becomes +500.
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x33C0, 0, int.Parse(textBox1.Text)); // Position
            wrRes = C513.A.WriteSdo(wr);
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3004, 0, 1); // State
            wrRes = C513.A.WriteSdo(wr);
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3000, 0, 4); // Control
            wrRes = C513.A.WriteSdo(wr);
        }

        /// <summary>
        /// Both jog buttons share this release handler, so releasing either one ends the jog.
        /// Control is written first to stop the move, then target position and state are set back to
        /// 0. Both trace flags are cleared, so a later press starts a trace only if one is
        /// requested again.
        /// </summary>
        private void mu(object sender, MouseButtonEventArgs e)
        {
            SdoWrReq wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3000, 0, 3);
            SdoRes wrRes = C513.A.WriteSdo(wr); // Control
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x33C0, 0, 0); // Target position
            wrRes = C513.A.WriteSdo(wr);
            wr = new SdoWrReq(C513.A.SelectedDevice.DeviceNodeId, 0x3004, 0, 0); // State
            wrRes = C513.A.WriteSdo(wr);

            C513.A.IsTraceStartRequested = false;
            C513.A.IsTraceStarted = false;
        }

        /// <summary>
        /// Datagrid: DataGridCell_PreviewMouseLeftButtonDown
        /// e.Handled = true unnötig bei DataGridTemplateColumn
        /// wenn handeld gesetzt wird, funktioniert die Auswahl nach links oben nicht mehr, keine Ahnung warum ?
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Cells that are editing or read-only are left to the grid's normal handling.
            DataGridCell cell = sender as DataGridCell;
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                // Focusing the cell on the first click lets it react without a second click.
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }

                // The owning DataGrid decides what is selected: the single cell when SelectionUnit
                // is Cell or CellOrRowHeader, and the row that contains the cell when it is
                // FullRow.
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
                        // In FullRow mode cells cannot be selected one by one, so the containing
                        // DataGridRow is found and selected instead.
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
        /// Walks up the visual tree from element itself, so the element is returned when it already
        /// is a T.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                // VisualTreeHelper.GetParent returns a DependencyObject; a parent that is not a
                // UIElement becomes null here and ends the loop, just as reaching the root does,
                // and the method then returns null.
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        private void ButtonImportMovVars_Click(object sender, RoutedEventArgs e)
        {
            string strDir = "hand";
            string strFiltFiles = "Hand files (*.hand)|*.hand";
            string strFile = string.Empty;
            string FullFileName = "";

            // Returns false when the dialog is cancelled, and in that case nothing in
            // CanModeMovVars changes.
            if (UtiPj.ImportFileDialog("Import Hand...", strDir, strFiltFiles, strFile, C513.A.DirHand, out FullFileName))
            {
                EnumMovMode movMode = EnumMovMode.PosAbs;
                // Formatting an empty string into "{0}/MovVars" yields "/MovVars".
                string fileMenuStrip = string.Format("{0}/MovVars", "");
                string strCName = "MovVar";
                DateTime Changed = DateTime.Now;
                string Info = string.Empty;
                bool Locked = false;
                string strFolder = String.Empty;

                // Replaces the whole item collection and fills the four out values; the Changed,
                // Info, Locked and Name properties are then copied from them.
                C513.A.SelPjObj.CanModeObj.CanModeMovVars.ColModeVarsC508 =
                    UtiPj.RdCollC508FromXml(FullFileName, fileMenuStrip, strCName, out Changed, out Info, out Locked,
                        out strFolder);
                C513.A.SelPjObj.CanModeObj.CanModeMovVars.Changed = Changed;
                C513.A.SelPjObj.CanModeObj.CanModeMovVars.Info = Info;
                C513.A.SelPjObj.CanModeObj.CanModeMovVars.Locked = Locked;
                C513.A.SelPjObj.CanModeObj.CanModeMovVars.Name = strFolder;

                // Info holds the move mode as text. ToUpper makes the match case-insensitive, so
                // "PosRel" from an export becomes "POSREL" and selects PosRel, and any unknown or
                // empty text falls back to PosAbs.
                switch (Info.ToUpper())
                {
                    case "POSABS":
                        movMode = EnumMovMode.PosAbs;
                        break;
                    case "POSREL":
                        movMode = EnumMovMode.PosRel;
                        break;
                    case "VEL":
                        movMode = EnumMovMode.Vel;
                        break;
                    case "CURR":
                        movMode = EnumMovMode.Curr;
                        break;
                    default:
                        movMode = EnumMovMode.PosAbs;
                        break;
                }

                C513.A.SelPjObj.CanModeObj.CanModeMovVars.MoveMode = movMode;
            }
        }

        private void ButtonExportMovVars_Click(object sender, RoutedEventArgs e)
        {
            string strDir = "hand";
            string strFiltFiles = "Hand files (*.hand)|*.hand";
            // Suggests the collection's current Name as the file name in the dialog.
            string strFile = C513.A.SelPjObj.CanModeObj.CanModeMovVars.Name;
            string FullFileName = "";
            if (UtiPj.ExportFileDialog("Export Hand...", strDir, strFiltFiles, strFile, C513.A.DirHand, out FullFileName))
            {
                // Stores MoveMode.ToString() as the Info text, the form the import switch reads
                // back. The metadata is only updated when the export returns true.
                if (UtiPj.ExportToXmlCollC508(FullFileName,
                    C513.A.SelPjObj.CanModeObj.CanModeMovVars.ColModeVarsC508, "MovVars", DateTime.Now,
                    C513.A.SelPjObj.CanModeObj.CanModeMovVars.MoveMode.ToString(), false,
                    System.IO.Path.GetFileNameWithoutExtension(FullFileName)))
                {
                    C513.A.SelPjObj.CanModeObj.CanModeMovVars.Changed = DateTime.Now;
                    C513.A.SelPjObj.CanModeObj.CanModeMovVars.Info =
                        C513.A.SelPjObj.CanModeObj.CanModeMovVars.MoveMode.ToString();
                    C513.A.SelPjObj.CanModeObj.CanModeMovVars.Locked = false;
                    // The file name without folder or extension becomes the new Name, so
                    // "...\axis1.hand" gives "axis1".
                    C513.A.SelPjObj.CanModeObj.CanModeMovVars.Name =
                        System.IO.Path.GetFileNameWithoutExtension(FullFileName);
                    C513.A.SelPjObj.CanModeObj.CanModeMovVars.MoveMode =
                        C513.A.SelPjObj.CanModeObj.CanModeMovVars.MoveMode;
                }
            }
        }

        private void CheckBoxSellectAllHand_Checked(object sender, RoutedEventArgs e)
        {
            if (C513.A.SelPjObj != null)
            {
                if (C513.A.SelPjObj.CanModeObj != null)
                {
                    if (C513.A.SelPjObj.CanModeObj.CanModeMovVars != null)
                    {
                        // Sets S1 on every item to the same value taken from
                        // IsCheckedDatatGridCheckBoxSelectAllHand; the three null checks above
                        // leave nothing changed when any link in the chain is missing.
                        foreach (C508 item in C513.A.SelPjObj.CanModeObj.CanModeMovVars.ColModeVarsC508)
                        {
                            if (Convert.ToBoolean(C513.A.IsCheckedDatatGridCheckBoxSelectAllHand))
                            {
                                item.S1 = true;
                            }
                            else
                            {
                                item.S1 = false;
                            }
                        }
                    }
                }
            }
        }

        private void ButtonStartReferenzfahrt_Click(object sender, RoutedEventArgs e)
        {
            if (C513.A.SelectedDevice != null)
            {
                // A nonzero error register stops the command until the error is acknowledged. When
                // no device is selected this check is skipped, and the connection check below then
                // reports the missing connection.
                if (C513.A.SelectedDevice.DeviceDeviceInformation.RegisterError != 0)
                {
                    MbTitle = "Error ";
                    MbMessage = "Bitte den Fehler quittieren!";
                    MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            // Refuses to start while hand commands or PLC commands are still running; each check
            // shows its own message and returns.
            if (C513.A.IsHandCommandsRunning)
            {
                string MethodName = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                string Message = "Handbetrieb läuft noch!";
                MessageBox.Show(Message, MethodName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if ((C513.A.IsPlcCommandsRunning))
            {
                string MethodName = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                string Message = "Automatik läuft noch!";
                MessageBox.Show(Message, MethodName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Falls back to node 0 when no device is selected, but in that case the connection
            // check below fails and no write is sent.
            var nodeId = C513.A.SelectedDevice?.DeviceNodeId ?? 0;
            if (C513.A.SelectedDevice?.IsDeviceConnected == true)
            {
                short subIndex = 1;
                int value = 120; // Controlwort FehlerQuit
                // Sends the value 120 to sub-index 1 of 0x3000, with 500 as the fifth argument to
                // SdoWrReq.
                SdoRes wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(nodeId, 0x3000, subIndex, value, 500));
                if (wrRes.Error != 0)
                {
                    MbTitle = "Fehler Referenzfahrt...";
                    // X4 prints the index as four hex digits, so a failure might read "Error 5:
                    // NodeId=3, Index=0x3000, Subindex=1, Value=120".
                    MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}",
                        wrRes.Error,
                        nodeId, 0x3000, subIndex, value);
                    MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            else
            {
                MbTitle = "Fehler ";
                MbMessage = "Keine Verbindung mit einem CAN-Gerät!";
                MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        private void ButtonStartHand_Click(object sender, RoutedEventArgs e)
        {
            if (C513.A.SelectedDevice != null)
            {
                // The same error-register check as ButtonStartReferenzfahrt_Click, again skipped
                // when no device is selected.
                if (C513.A.SelectedDevice.DeviceDeviceInformation.RegisterError != 0)
                {
                    MbTitle = "Fehler ";
                    MbMessage = "Bitte den Fehler quittieren!";
                    MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            if (C513.A.IsHandCommandsRunning == false)
            {
                // The row is the one whose Start button was clicked: the grid's selection may be
                // empty, as its lost-focus handler clears it.
                C508 item = (C508)((FrameworkElement)sender).DataContext;
                int deviceId = 0;
                // A VarId from 1 to 127 addresses that node directly, and any other value uses the
                // selected device. VarId 5 sends to node 5, while VarId 0 or 200 sends to the
                // selected device's node. The connection check below still looks only at the
                // selected device.
                if (item.VarId > 0 & item.VarId < 128)
                {
                    deviceId = item.VarId;
                }
                else
                {
                    deviceId = C513.A.SelectedDevice?.DeviceNodeId ?? 0;
                }

                if (C513.A.SelectedDevice?.IsDeviceConnected == true)
                {
                    // Every write takes its value from the row item and passes item.S8 as the
                    // fifth argument. The first failing write shows its index and sub-index and
                    // returns, so none of the later writes are sent, including the final control
                    // word.
                    SdoRes wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3341, 0, item.S4,
                        item.S8)); //Axis max Position positiv
                    if (wrRes.Error != 0)
                    {
                        MbTitle = "Fehler Write Hand Command...";
                        MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", wrRes.Error,
                            deviceId,
                            0x3341, 0);
                        MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3343, 0, item.S5,
                        item.S8)); //Axis max Position negativ
                    if (wrRes.Error != 0)
                    {
                        MbTitle = "Fehler Write Hand Command...";
                        MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", wrRes.Error,
                            deviceId,
                            0x3343, 0);
                        MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // Only Curr mode writes the four extra values: S6 goes to 0x3201, 0x3203 and
                    // 0x3204 sub-index 1, and S7 goes to 0x3204 sub-index 2.
                    if ((C513.A.SelPjObj.CanModeObj.CanModeMovVars.MoveMode == EnumMovMode.Curr))
                    {
                        wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3201, 0, item.S6,
                            item.S8)); //Axis max current positiv
                        if (wrRes.Error != 0)
                        {
                            MbTitle = "Fehler Write Hand Command...";
                            MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}",
                                wrRes.Error,
                                deviceId, 0x3201, 0);
                            MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3203, 0, item.S6,
                            item.S8)); //Axis max current negativ
                        if (wrRes.Error != 0)
                        {
                            MbTitle = "Fehler Write Hand Command...";
                            MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}",
                                wrRes.Error,
                                deviceId, 0x3203, 0);
                            MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3204, 1, item.S6,
                            item.S8)); //Axis max current negativ
                        if (wrRes.Error != 0)
                        {
                            MbTitle = "Fehler Write Hand Command...";
                            MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}",
                                wrRes.Error,
                                deviceId, 0x3204, 1);
                            MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3204, 2, item.S7,
                            item.S8)); //Axis max current negativ
                        if (wrRes.Error != 0)
                        {
                            MbTitle = "Fehler Write Hand Command...";
                            MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}",
                                wrRes.Error,
                                deviceId, 0x3204, 2);
                            MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }

                    // S3 goes to sub-index 16 and S2 to sub-index 17 of 0x3000, both before the
                    // control word on sub-index 1.
                    wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3000, 16, item.S3,
                        item.S8)); //HandControl
                    if (wrRes.Error != 0)
                    {
                        MbTitle = "Fehler Write Hand Command...";
                        MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", wrRes.Error,
                            deviceId,
                            0x3000, 16);
                        MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3000, 17, item.S2,
                        item.S8)); //HandCommand
                    if (wrRes.Error != 0)
                    {
                        MbTitle = "Fehler Write Hand Command...";
                        MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", wrRes.Error,
                            deviceId,
                            0x3000, 17);
                        MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    int value = 118; // Controlwort Pos Abs
                    // Maps the current move mode to the control value: PosAbs 118, PosRel 119, Vel
                    // 116, Curr 115, and any other value 118.
                    switch (C513.A.SelPjObj.CanModeObj.CanModeMovVars.MoveMode)
                    {
                        case EnumMovMode.PosAbs:
                            value = 118;
                            break;
                        case EnumMovMode.PosRel:
                            value = 119;
                            break;
                        case EnumMovMode.Vel:
                            value = 116;
                            break;
                        case EnumMovMode.Curr:
                            value = 115;
                            break;
                        default:
                            value = 118;
                            break;
                    }

                    // The control word is the last write and is the only one in this handler that
                    // passes 500 instead of item.S8 as the fifth argument.
                    wrRes = C513.A.ConnControl.SdoWr(new SdoWrReq(deviceId, 0x3000, 1, value, 500)); //Controlword
                    if (wrRes.Error != 0)
                    {
                        MbTitle = "Fehler Write Hand Command...";
                        MbMessage = String.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", wrRes.Error,
                            deviceId,
                            0x3000, 1);
                        MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                }
                else
                {
                    MbTitle = "Fehler ";
                    MbMessage = "Keine Verbindung mit einem CAN-Gerät!";
                    MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            else
            {
                MbTitle = "Fehler";
                MbMessage = "Handbetrieb läuft noch!";
                MessageBox.Show(MbMessage, MbTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// DataGridHand_LostFocus
        /// IsSelected Blau beim LostFocus rausnehmen
        /// </summary>
        private void DataGridHand_LostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus is a bubbling routed event, so it also arrives when focus leaves an
            // element inside the grid, and each such event clears the whole selection.
            DataGridHand.UnselectAll();
        }
    }
}
