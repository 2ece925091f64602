/*
 * Code-behind for UC523; its constructor only loads the layout defined in the XAML.
 */
using System.Windows.Controls;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC523.xaml
    /// </summary>
    public partial class UC523 : System.Windows.Controls.UserControl
    {
        public UC523()
        {
            InitializeComponent();
        }
    }
}
