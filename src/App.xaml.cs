/*
 * Application entry point that prepares everything before WPF starts. It sets a flag, shows the
 * splash screen and posts progress text to MessageListener. It then calls the C513.A import and
 * connection setup, and warns in a message box when fewer than two connected providers are found.
 * Only after all of that is the App created and run.
 */
using ProjectExplorer.LANRELIA;
using System.Windows;

namespace ProjectExplorer
{
	public partial class App : Application
	{
		public static string[] myArgs;
		[System.STAThread]
		public static void Main()
		{
			C513.A.IsProjectInitialising = true;

			//Zeigt den Splash-Screen am Anfang.
			Splasher.Splash = new SplashScreen();
			Splasher.ShowSplash();

			MessageListener.Instance.ReceiveMessage("Start application...");

			MessageListener.Instance.ReceiveMessage("Load help files...");
			C513.A.ImportDsaParFromXml();

			MessageListener.Instance.ReceiveMessage("Load communications settings...");
			C513.A.InitConnection();

			//Wenn kein Adapter gefunden: Meldung senden. Dann kann der Anwender ggf. direkt noch was machen.
			if (C513.A.ConnectedProviders.Count < 2)
			{
                
				string caption = "Info ";
				string messageBoxText = "Kein CAN-Adapter gefunden!";
				MessageBox.Show(messageBoxText,
					caption,
					MessageBoxButton.OK,
					MessageBoxImage.Information);
			}

			C513.A.UserRights = (int)EnumUserLevel.Technician;
            
			// Startup work runs before the App instance exists, so the splash and message box come
			// up ahead of Run's message loop. W500.xaml becomes the first window.
			App app = new App();
			app.StartupUri = new System.Uri("W500.xaml", System.UriKind.Relative);
			app.InitializeComponent();
			app.Run();
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// Kommandozeilenargumente verarbeiten falls vorhanden
			if (e.Args.Length > 0)
			{
				// With an empty command line, myArgs stays null, so readers must check for null.
				myArgs = e.Args;
			}
		}
	}
}
