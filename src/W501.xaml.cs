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
            // The typed text becomes the password that Login checks.
            LANRELIA.C513.A.UserPassword = TextBoxPass.Text;
            this.Close();
        }
    }
}
