/*
 * Dialog for choosing a new node id from 1 to 127; the choice goes into LANRELIA.C513.A.NodeIdNew.
 * Cancel, or OK without a selection, sets both NodeIdNew and NodeIdOld to 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer
{
    public partial class W504 : Window
    {
        public W504()
        {
            InitializeComponent();
            // The items are strings, so OK converts the shown text back to an int.
            for (int nodeId = 1; nodeId <= 127; nodeId++)
                ComboBoxNodeIdNew.Items.Add(nodeId.ToString());
        }


        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            if (ComboBoxNodeIdNew.SelectedIndex > -1)
            {
                // Only NodeIdNew is set here; NodeIdOld keeps its value.
                int nodeIdNew = Convert.ToInt32(ComboBoxNodeIdNew.Text);
                LANRELIA.C513.A.NodeIdNew = nodeIdNew;
            }

            else
            {
                LANRELIA.C513.A.NodeIdNew = 0;
                LANRELIA.C513.A.NodeIdOld = 0;
            }
            Close();
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            LANRELIA.C513.A.NodeIdNew = 0;
            LANRELIA.C513.A.NodeIdOld = 0;
            Close();
        }
        private void ComboBoxNodeIdNew_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Once shown, the warning stays visible even if the selection changes back.
            TextBlockWarning.Visibility = Visibility.Visible;
        }
    }
}
