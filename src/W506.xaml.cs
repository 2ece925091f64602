/*
 * Window with no behaviour beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer
{
    public partial class W506 : Window
    {
        public W506()
        {
            InitializeComponent();
        }
    }
}
