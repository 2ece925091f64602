/*
 * Dialog bound directly to LANRELIA.C513.A, so its fields edit the old and new group names in
 * place. Cancel clears both names to empty; OK only trims surrounding whitespace from them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer
{
    public partial class W503 : Window
    {
        public W503()
        {
            InitializeComponent();
            DataContext = LANRELIA.C513.A;
        }
        

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            LANRELIA.C513.A.DevVarGroupNameNew = string.Empty;
            LANRELIA.C513.A.DevVarGroupNameOld = string.Empty;
            Close();
        }


        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            LANRELIA.C513.A.DevVarGroupNameNew = LANRELIA.C513.A.DevVarGroupNameNew.Trim();
            LANRELIA.C513.A.DevVarGroupNameOld = LANRELIA.C513.A.DevVarGroupNameOld.Trim();
            Close();
        }
    }
}
