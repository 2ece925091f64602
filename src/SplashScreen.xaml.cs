using System.Windows;

namespace ProjectExplorer
{
    /// <summary>
    /// Borderless start window; it shows the status lines sent to MessageListener while App.Main
    /// loads, and Splasher closes it.
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
