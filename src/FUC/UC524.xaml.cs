/*
 * Code-behind for UC524; its constructor only loads the layout defined in the XAML.
 */
using System.Windows.Controls;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC524.xaml
    /// </summary>
    public partial class UC524 : System.Windows.Controls.UserControl
    {
        public UC524()
        {
            InitializeComponent();
        }
    }
}
