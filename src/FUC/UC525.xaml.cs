/*
 * Code-behind for UC525 that loads its XAML layout and defines a tab selection-changed handler
 * that takes no action.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC525.xaml
    /// </summary>
    public partial class UC525 : System.Windows.Controls.UserControl
    {
        public UC525()
        {
            InitializeComponent();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
