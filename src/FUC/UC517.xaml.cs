/*
 * A WPF user control that lists LANRELIA.Device items in lbd and writes the user's choice into
 * LANRELIA.C513.A. A selection change stores the first newly added device as SelectedDevice, marks
 * it active and sets MustReadActualInfoProgMode. A mouse-up handler finds the clicked row by
 * walking up the visual tree and selects its device. The two menu handlers show a modal box with
 * the selected device's node id, then run the node-id or baudrate command on that same object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ProjectExplorer.FUC {
    public partial class UC517: UserControl {
        /// <summary>
        /// Only AddedItems[0] is used. A pure deselection has an empty AddedItems, so
        /// SelectedDevice keeps the previous device, which stays marked active.
        /// </summary>
        private void lbsc(object sender, SelectionChangedEventArgs e) {
            if(lbd.Items.Count > 0 && e.AddedItems.Count > 0) {
                // The cast throws InvalidCastException if an item in the list is not a
                // LANRELIA.Device.
                LANRELIA.C513.A.SelectedDevice = (LANRELIA.Device)e.AddedItems[0];
                LANRELIA.C513.A.SelectedDevice.IsDeviceActive = true;
                LANRELIA.C513.A.MustReadActualInfoProgMode = true;
            }
        }
        public event DelegSelectionChanged OnSelectionChanged;
        public event DelegSourceUpdated OnSourceUpdated;
        public UC517() {
            InitializeComponent();
        }
        /// <summary>
        /// Selects the only entry automatically when the list holds exactly one item. With zero or
        /// several items it leaves the selection alone.
        /// </summary>
        public void spl(object sender, RoutedEventArgs e) {
            if(lbd.Items.Count == 1)
                lbd.SelectedIndex = 0;
        }
        private void MenuItemChangeNodeId_Click(object sender, RoutedEventArgs e) {
            if(lbd.SelectedIndex > -1) {
                LANRELIA.Device device = ((LANRELIA.Device)lbd.SelectedItem);
                MessageBox.Show("You are in edit for Name:" + device.DeviceNodeId.ToString(), "Device", MessageBoxButton.OK, MessageBoxImage.Information);
                // MessageBox.Show blocks until dismissed, so the command runs only after the user
                // closes the box. It receives a null parameter, so the device is not passed in.
                LANRELIA.C513.A.CallChangeNodeId.Execute(null);
            }
        }
        private void MenuItemChangeBaudrate_Click(object sender, RoutedEventArgs e) {
            if(lbd.SelectedIndex > -1) {
                LANRELIA.Device device = ((LANRELIA.Device)lbd.SelectedItem);
                MessageBox.Show("You are in edit for Name:" + device.DeviceNodeId.ToString(), "Device", MessageBoxButton.OK, MessageBoxImage.Information);
                LANRELIA.C513.A.CallChangeBaudrate.Execute(null);
            }
        }
        private void lbd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            DependencyObject src = (DependencyObject)e.OriginalSource;
            // A click on empty space or outside any row climbs to the root, where GetParent
            // returns null, and the method returns without changing the selection.
            while(src != null && !(src is ListViewItem))
                src = VisualTreeHelper.GetParent(src);
            if(src == null)
                return;
            // ItemFromContainer maps the row container back to the data item it displays.
            LANRELIA.Device device = (LANRELIA.Device)lbd.ItemContainerGenerator.ItemFromContainer(src);
            if(lbd.Items.Count > 0)
                lbd.SelectedItem = device;
        }
    }
}
