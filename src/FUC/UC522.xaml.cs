/*
 * Code-behind for UC522; its constructor only loads the layout defined in the XAML.
 */
using System.Windows.Controls;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC522.xaml
    /// </summary>
    public partial class UC522 : System.Windows.Controls.UserControl
    {
        public UC522()
        {
            InitializeComponent();
        }
    }
}
