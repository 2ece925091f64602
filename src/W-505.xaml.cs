using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer
{
    public partial class W505 : Window
    {
        public W505()
        {
            InitializeComponent();
        }


        private void buttonOk_Click(object sender, RoutedEventArgs e)
        { }


        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        { }
    }
}
