/*
 * Dialog bound to LANRELIA.C513.A for editing BaudrateNew. OK keeps whatever the bindings wrote,
 * and Cancel copies BaudrateOld back into BaudrateNew.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer
{
    public partial class W505 : Window
    {
        public W505()
        {
            InitializeComponent();
            DataContext = LANRELIA.C513.A;
        }


        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            LANRELIA.C513.A.BaudrateNew = LANRELIA.C513.A.BaudrateOld;
            Close();
        }
    }
}
