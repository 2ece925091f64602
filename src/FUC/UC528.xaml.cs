/*
 * A WPF user control whose only code-behind loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer.FUC {
    public partial class UC528 : UserControl {
        public UC528() {
            InitializeComponent();
        }
    }
}
