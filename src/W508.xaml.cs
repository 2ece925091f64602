using System;
using System.Windows;

namespace ProjectExplorer
{
    /// <summary>
    /// Project update check: loads the project at ProjectUrl. While the window is open it listens
    /// to OnProjectDownloaded, so UtilWeb sets PjObj, and it closes when the download ends.
    /// </summary>
    public partial class W508 : Window
    {
        public W508()
        {
            InitializeComponent();
            DataContext = UtilWeb.Instance;
            UtilWeb.Instance.OnProjectDownloaded += ProjectDownloaded;
            Closed += (s, e) => UtilWeb.Instance.OnProjectDownloaded -= ProjectDownloaded;
        }


        private void ProjectDownloaded(object sender, ProjectDownloadedEventHandlerArgs e)
        {
            Close();
        }


        private void buttonLoad_Click(object sender, RoutedEventArgs e)
        {
            UtilWeb.Instance.LoadWebUrl(UtilWeb.Instance.ProjectUrl);
        }


        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            UtilWeb.Instance.CancelLoadWebUrl();
            Close();
        }
    }
}
