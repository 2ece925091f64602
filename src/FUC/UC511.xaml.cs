using System.Windows.Controls;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC511.xaml
    /// </summary>
    public partial class UC511 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shows the message log (InfoMessages) with its Clear command; no code behind.
        /// </summary>
        public UC511()
        {
            InitializeComponent();
        }
    }
}
