using System.Windows;

namespace ProjectExplorer
{
    /// <summary>
    /// Licence request: shows the hardware ID to send for a licence; OK closes.
    /// </summary>
    public partial class W509 : Window
    {
        public W509()
        {
            InitializeComponent();
            DataContext = LANRELIA.C513.A;
        }


        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
