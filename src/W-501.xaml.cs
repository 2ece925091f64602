using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer
{
    public partial class W501 : Window
    {
        public W501()
        {
            InitializeComponent();
            TextBoxPass.Focus();
        }


        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // OK only closes the window. The typed text stays in TextBoxPass.
            this.Close();
        }
    }
}
