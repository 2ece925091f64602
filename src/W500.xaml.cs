/*
 * Main window code-behind that fixes the UI language to English, binds the window to the shared
 * C513.A object and picks the startup project: the .pex file named by the saved Project setting,
 * otherwise the entry at index 1 of the listed files, otherwise a new empty project. On load it
 * restores position and size within the primary screen, reconnects to the saved COM port if it is
 * among the connected providers, and then reapplies the saved baudrate through y2. On closing it
 * cancels the background workers, writes position, size, project, port, baudrate and node id back
 * to the user settings and saves them, then stops the timer and the connection. The other handlers
 * show the about box, start or stop the connection (y1), change the baudrate (y2) and map F1 and
 * F4 to F7 to help files and C513.A commands.
 */
namespace ProjectExplorer
{
	using System;
	using System.IO;
	using System.Threading;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Diagnostics;
	using System.Windows.Input;

	using ProjectExplorer.LANRELIA;

	using ProjectExplorer.FUC;

	using ProjectExplorer.Properties;

	using System.Globalization;

	public partial class W500 : Window
	{
		// Construktor
		public W500()
		{
			// The UI culture is set before ActualLanguage is read, so ActualLanguage always comes
			// out as "EN" here ("en" gives TwoLetterISOLanguageName "en", and ToUpper gives "EN"),
			// which matches the SetLang call.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
			C513.A.ActualLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
			Lang.Instance.SetLang("EN");
			MessageListener.Instance.ReceiveMessage(string.Format("Initialize component..."));
			InitializeComponent();
			DataContext = C513.A; // Link XAML file with C513.cs
			// The synchronization context is captured here, on the thread that builds the window,
			// and is kept on C513.A.
			C513.A.m_SynchronizationContext = SynchronizationContext.Current;
			C513.A.MainWindow = this;
			C513.A.w500 = this;
			// A fresh Pj is made first so that SetListFiles can fill ListFilesPex. The
			// empty-project branch always replaces it, but the loading branch keeps it if no load
			// succeeds.
			C513.A.SelPjObj = new Pj();
			C513.A.SelPjObj.SetListFiles();
			// More than one entry is required because the fallback below reads index 1. With zero
			// or one entry, an empty project is created instead.
			if (C513.A.SelPjObj.ListFilesPex.Count > 1)
			{
				bool pjLoad = false;
				Pj pjLoadObj = new Pj();
				foreach (string str in C513.A.SelPjObj.ListFilesPex)
				{
					// The loop does not stop at a match. Every entry equal to the saved name
					// triggers a load, and the last successful load wins.
					if (str == Settings.Default.Project) // Load Pex-File with same name
					{
						// For example, DirProjects "Projects" and entry "Demo" give
						// "Projects\Demo.pex".
						string pj = string.Format(@"{0}\{1}.{2}", C513.A.DirProjects, str, "pex");
						
						if (File.Exists(pj))
						{
							// SelPjObj is replaced and pjLoad set only on success. A failed load
							// leaves the previous project in place, so the fallback below still
							// runs.
							if (UtiPj.ProjectLoadFromXml(pj, out pjLoadObj))
							{
								C513.A.SelPjObj = pjLoadObj;
								pjLoad = true;
							}
						}
					}
				}
				
				if (pjLoad == false) // Load Pex-File at first position
				{
					// Unlike the loop above, no File.Exists check comes before this load. If the
					// load fails, SelPjObj stays the fresh Pj from the start of the constructor.
					string pj = string.Format(@"{0}\{1}.{2}", C513.A.DirProjects, C513.A.SelPjObj.ListFilesPex[1], "pex");
					if (UtiPj.ProjectLoadFromXml(pj, out pjLoadObj))
					{
						C513.A.SelPjObj = pjLoadObj;
					}
				}
			}
			else // Create empty project
			{
				// The name is the localized phrase plus the counter, and the counter is raised
				// afterwards. With CntrExportProject 0 the project gets the phrase followed by "
				// 0", and the next empty project gets " 1".
				string rPj = string.Format(@"{0} {1}", Lang.Instance.Phrase_Empty_Project, C513.A.CntrExportProject);
				C513.A.SelPjObj = UtiPj.ProjectEmptyCreate(rPj);
				C513.A.CntrExportProject++;
			}
		} // public W500()

		// Window
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			uC516.uC517_2.spl(null, null);

			Splasher.CloseSplash();
			
			C513.A.IsProjectInitialising = false;

			if (!Directory.Exists(C513.A.DirProjects))
			{
				Directory.CreateDirectory(C513.A.DirProjects);
			}

			//	Move the window to the last position.
			try
			{
				// Only the primary screen's bounds are used, and only the upper limit is checked,
				// so a saved negative position is still applied. With a 1920-wide screen, a saved
				// PosX of 2500 leaves Left unchanged.
				int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
				int screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
				
				int posX = Properties.Settings.Default.PosX;
				int posY = Properties.Settings.Default.PosY;
				
				if (posX < screenWidth) Left = posX;
				if (posY < screenHeight) Top = posY;
			}
			catch (Exception)
			{
			}
			
			//	Set the window to the last size.
			try
			{
				int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
				int screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
				
				int width = Properties.Settings.Default.WindowWidth;
				int height = Properties.Settings.Default.WindowHigh;
				
				// A saved size is applied only if it is above 100 and fits the primary screen. For
				// example, 900 on a 1920-wide screen is applied, while 50 or 2500 keeps the XAML
				// size.
				if ((width <= screenWidth) && (width > 100)) this.Width = width;
				if ((height <= screenHeight) && (height > 100)) this.Height = height;
			}
			catch (Exception)
			{
			}
			
			// Open the last port.
			try
			{
				if (!String.IsNullOrWhiteSpace(Settings.Default.Port))
				{
					// The saved port is reused only if it names a COM port and more than one
					// provider is connected. ConnectionStart then runs once for each provider
					// entry equal to it.
					if ((Settings.Default.Port.StartsWith("COM") == true) && (C513.A.ConnectedProviders.Count > 1))
					{
						foreach (string s1 in C513.A.ConnectedProviders)
						{
							if (s1 == Settings.Default.Port)
							{
								// Wenn Port zur Verfuegung steht -- probieren ob Verbindung steht
								C513.A.SelectedProvider = Properties.Settings.Default.Port;
								C513.A.ConnectionStart(C513.A.SelectedProvider);
							}
						}
					}
				}
			}
			catch (Exception)
			{

			}
			
			// Open the last baudrate.
			try
			{
				
				// This runs after the port restore, so y2 can apply the baudrate to a connection
				// that was just opened. y2 ignores its arguments, so passing nulls is fine.
				C513.A.SelectedBaudrate = Settings.Default.Baudrate;
				
				y2(null, null);
			}
			catch (Exception)
			{
			}

			try
			{
				// The project URL state is reset on every load.
				UtilWeb.Instance.ExistProjectUrl = false;
				UtilWeb.Instance.ProjectUrl = string.Empty;
			}
			catch (Exception)
			{
				UtilWeb.Instance.ExistProjectUrl = false;
				UtilWeb.Instance.ProjectUrl = string.Empty;
			}
		}	// private void Window_Loaded()
		
		
		/// <summary>
		/// Stamps a trace line with the current time. The overloads build a LogPrintItem and write it to
		/// Trace.
		/// </summary>
		public void WriteTrace(string messageType, string caption, string message)
		{
			// The timestamp is taken at the moment of the call and passed down, so all overloads
			// share one time.
			DateTime timeStamp = DateTime.Now;
			WriteTrace(messageType, caption, message, timeStamp);
		}
		
		
		private void WriteTrace(string messageType, string caption, string message, DateTime timeStamp)
		{
			LogPrintItem infoMessage = new LogPrintItem(messageType, caption, message, timeStamp);
			WriteTrace(infoMessage);
		}
		
		private void WriteTrace(LogPrintItem infoMessage)
		{
			Trace.WriteLine(string.Format("   --- {0} --- [   Tm.exe] {1}: {2}", infoMessage.TSS, infoMessage.S2, infoMessage.S3));
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (C513.A != null)
				{
					// The trace flags are cleared before the workers are asked to stop.
					// CancelAsync only requests cancellation, and if the first call throws, the
					// second worker is skipped and only a debug line is written.
					C513.A.IsTraceStartRequested = false;
					C513.A.IsTraceStarted = false;
					if (C513.A.BackgroundWorkerRunCommand != null) C513.A.BackgroundWorkerRunCommand.CancelAsync();
					if (C513.A.BackgroundWorkerHandCommand != null) C513.A.BackgroundWorkerHandCommand.CancelAsync();
				}
			}
			catch (Exception)
			{
				Debug.WriteLine(string.Format("!!! Window_Closing: CancelAsync?..."));
			}

			try
			{
				try
				{
					// The casts truncate, so a Left of 120.7 is stored as 120.
					Properties.Settings.Default.PosX = (int)Left;
					Properties.Settings.Default.PosY = (int)Top;
				}
				catch (Exception)
				{
				}
				
				try
				{
					Properties.Settings.Default.WindowWidth = (int)Width;
					Properties.Settings.Default.WindowHigh = (int)Height;
				}
				catch (Exception)
				{
				}
				
				try
				{
					// Each setting has its own try, so a failure here, such as a null SelPjObj,
					// keeps only this setting at its old value and the rest are still written.
					Properties.Settings.Default.Project = C513.A.SelPjObj.Name;
				}
				catch (Exception)
				{
				}
				
				try
				{
					Properties.Settings.Default.ProviderType = DateTime.Now.ToString();
					// Die Property "ProviderType" (als DateTime-Wert) ist nicht unbedingt notwendig.
					// Allerdings funktioniert die Programm-Variable Settings.Default.Save(), wenn
					// eine Property in diesem Programm zumindest eine Veraenderung aufweist.
					// Die Programm-Variable Settings.Default.Save() wird hier also benutzt, ohne dass
					// wirklich etwas veraendert wird, um ein Abspeichern in die user.config zu erreichen.
				}
				catch (Exception)
				{
				}
				
				try
				{
					// The selected provider is saved when it is a COM port. With no provider
					// selected, StartsWith on null throws into the empty catch.
					if (C513.A.SelectedProvider.StartsWith("COM"))
					{
						Properties.Settings.Default.Port = C513.A.SelectedProvider;
					}
				}
				catch (Exception)
				{
				}
				
				try
				{
					Properties.Settings.Default.Baudrate = C513.A.SelectedBaudrate;
				}
				catch (Exception)
				{
				}
				
				try
				{
					// With no device selected, this throws into the empty catch and the previous
					// NodeId is kept.
					Properties.Settings.Default.NodeId = C513.A.SelectedDevice.DeviceNodeId;
				}
				catch (Exception)
				{
				}
				
				// Save runs after all the assignments. If Save throws, only the debug line below
				// is written and the connection is still closed afterwards.
				Properties.Settings.Default.Save();
			}
			catch (Exception)
			{
				Debug.WriteLine(string.Format("!!! Window_Closing: Set User settings to config-file..."));
			}

			try
			{
				// The timer is stopped before ConnectionStop, so it is no longer running once the
				// connection closes.
				if (C513.A.TimerReadActualValues != null)
				{
					C513.A.TimerReadActualValues.Stop();
				}
				//	Close connection.
				C513.A.ConnectionStop();
			}
			catch (Exception)
			{
				Debug.WriteLine(string.Format("!!! Window_Closing: Close Com Port..."));
			}
		}	// private void Window_Closing()

		// Menu
		private void E510(object sender, RoutedEventArgs e)
		{
		}	// private void E510()

		private void E513_1(object sender, RoutedEventArgs e)
		{
		}	// private void E513_1()

		private void E513_2(object sender, RoutedEventArgs e)
		{
		}	// private void E513_2()

		private void E513_3(object sender, RoutedEventArgs e)
		{
		}	// private void E513_3()

		private void E513_4(object sender, RoutedEventArgs e)
		{
		}	// private void E513_4()

		private void E569(object sender, RoutedEventArgs e)
		{
		}	// private void E569()

		private void E599(object sender, RoutedEventArgs e)
		{
			// The title and description stay empty when the assembly has no such attribute or it
			// holds an empty string.
			string caption1 = "";
			var assemblyAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
			if (assemblyAttributes.Length > 0)
			{
				AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)assemblyAttributes[0];
				if (titleAttribute.Title != "") caption1 = titleAttribute.Title;
			}

			string header1 = "";
			var descriptionAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
			if (descriptionAttributes.Length > 0)
			{
				AssemblyDescriptionAttribute titleAttribute = (AssemblyDescriptionAttribute)descriptionAttributes[0];
				if (titleAttribute.Description != "") header1 = titleAttribute.Description;
			}

			string s3 = string.Format("This copy is NOT licensed.");
			
			Lang.Instance.Caption = string.Format("{0} Copyright © information...", caption1);

			Lang.Instance.Message = string.Format("{0} v.{1} {2}", header1, Assembly.GetExecutingAssembly().GetName().Version.ToString(), Environment.NewLine);
			Lang.Instance.Message += "Germany" + Environment.NewLine;
			Lang.Instance.Message += Environment.NewLine;
			Lang.Instance.Message += s3 + Environment.NewLine;
			Lang.Instance.Message += Environment.NewLine;
			Lang.Instance.Message += "The copyrights, licenses, or other terms or notices" + Environment.NewLine;
			Lang.Instance.Message += "indicated below are associated with that software." + Environment.NewLine;
			Lang.Instance.Message += "THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS" + Environment.NewLine;
			Lang.Instance.Message += "AND CONTRIBUTORS 'AS IS' AND ANY EXPRESS" + Environment.NewLine;
			Lang.Instance.Message += "OR IMPLIED WARRANTIES, INCLUDING, BUT NOT LIMITED TO," + Environment.NewLine;
			Lang.Instance.Message += "THE IMPLIED WARRANTIES OF MERCHANTABILITY" + Environment.NewLine;
			Lang.Instance.Message += "AND FITNESS FOR A PARTICULAR PURPOSE ARE DISCLAIMED." + Environment.NewLine;
			Lang.Instance.Message += "IN NO EVENT SHALL THE COPYRIGHT OWNER OR" + Environment.NewLine;
			Lang.Instance.Message += "CONTRIBUTORS BE LIABLE FOR ANY DIRECT, INDIRECT," + Environment.NewLine;
			Lang.Instance.Message += "INCIDENTAL, SPECIAL, EXEMPLARY, OR CONSEQUENTIAL" + Environment.NewLine;
			Lang.Instance.Message += "DAMAGES (INCLUDING, BUT NOT LIMITED TO, " + Environment.NewLine;
			Lang.Instance.Message += "PROCUREMENT OF SUBSTITUTE GOODS OR SERVICES;" + Environment.NewLine;
			Lang.Instance.Message += "LOSS OF USE, DATA, OR PROFITS; OR BUSINESS " + Environment.NewLine;
			Lang.Instance.Message += "INTERRUPTION) HOWEVER CAUSED AND ON ANY THEORY" + Environment.NewLine;
			Lang.Instance.Message += "OF LIABILITY, WHETHER IN CONTRACT, STRICT LIABILITY," + Environment.NewLine;
			Lang.Instance.Message += "OR TORT (INCLUDING NEGLIGENCE OR OTHERWISE)" + Environment.NewLine;
			Lang.Instance.Message += "ARISING IN ANY WAY OUT OF THE USE OF THIS SOFTWARE," + Environment.NewLine;
			Lang.Instance.Message += "EVEN IF ADVISED OF THE POSSIBILITY OF SUCH DAMAGE." + Environment.NewLine;
			Lang.Instance.Message += "This software is based on Microsoft patterns & practices." + Environment.NewLine;
			Lang.Instance.Message += "Composite Application Guidance for Windows Presentation Foundation and Silverlight." + Environment.NewLine;
			Lang.Instance.Message += "Portions Copyright © Microsoft Corporation. Microsoft patterns & practices." + Environment.NewLine;
			MessageBox.Show(Lang.Instance.Message, Lang.Instance.Caption, MessageBoxButton.OK, MessageBoxImage.Information);
		}	// private void E599()

		// ComboBox
		private void DeviceSelectionChanged(object o, SelectionChangedEventArgs e)
		{
			// Only selections that add an item are handled. A cleared selection has no added items
			// and is ignored.
			if (e.AddedItems.Count > 0)
			{
				Device d = (Device)e.AddedItems[0];
				DeviceSelected(d);
			}
		}	// private void DeviceSelectionChanged()

		private void DeviceSelected(Device d)
		{
		}	// private void DeviceSelected()

		private void y1(object sender, SelectionChangedEventArgs e)
		{
			string header;
			string s1;
			try
			{
				// The comparison ignores case because both sides are upper-cased. If AddedItems is
				// empty, indexing it throws and the catch below shows the error.
				if (e.AddedItems[0].ToString().ToUpper() == "Stop".ToUpper())
				{
					C513.A.ConnectionStop();
					// After ConnectionStop, the status is set to Disconnected on ConnControl and
					// mirrored into ConnectionStatus.
					C513.A.ConnControl.ConnStatus = (int)FCP.ConnectionControl.ConnectionStatus.Disconnected;
					C513.A.ConnectionStatus = C513.A.ConnControl.ConnStatus;
				}
				else if (e.AddedItems[0].ToString().Length > 0)
				{
					// The connection starts with C513.A.SelectedProvider, not the added item's
					// text. The baudrate and the timer are applied only once the status reads
					// Connected.
					C513.A.ConnectionStart(C513.A.SelectedProvider);
					if (C513.A.ConnectionStatus == (int)FCP.ConnectionControl.ConnectionStatus.Connected)
					{
						C513.A.ConnectionChangeBaudrate(C513.A.SelectedBaudrate);
						if (C513.A.TimerReadActualValues != null)
						{
							C513.A.TimerReadActualValues.Start();
						}
					}
				}
				else
				{
					// For an item with empty text, the timer is stopped and an error box is shown.
					if (C513.A.TimerReadActualValues != null)
					{
						C513.A.TimerReadActualValues.Stop();
					}
					header = "Error " + MethodBase.GetCurrentMethod().Name;
					s1 = string.Format("((ComboBox)sender).Text.Length < 0");
					MessageBox.Show(s1, header, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			catch (Exception ex)
			{
				// Any failure while connecting also stops the timer, so it does not keep running
				// after an error.
				if (C513.A.TimerReadActualValues != null)
				{
					C513.A.TimerReadActualValues.Stop();
				}
				header = "Error " + MethodBase.GetCurrentMethod().Name;
				s1 = ex.Message;
				MessageBox.Show(s1, header, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		} // private void y1()

		private void y2(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				// The baudrate is sent only to a live connection. Otherwise SelectedBaudrate is
				// just kept, and y1 applies it on the next connect.
				if (C513.A.ConnectionStatus == (int)FCP.ConnectionControl.ConnectionStatus.Connected)
				{
					C513.A.ConnectionChangeBaudrate(C513.A.SelectedBaudrate);
				}
			}
			catch (Exception ex)
			{
				Lang.Instance.Caption = "Error " + MethodBase.GetCurrentMethod().Name;
				Lang.Instance.Message = string.Format("{0}", ex.Message);
				MessageBox.Show(Lang.Instance.Message, Lang.Instance.Caption, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}	// private void y2()
		
		// Menu
		private void CloseApplication_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Shutdown();
		}	// private void CloseApplication_Click()
		
		// Key
		private void Window_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.F1)
			{
				try
				{
					// This path is built from the process's current directory, which can differ
					// from the executable's folder.
					string mypath = Path.Combine(Directory.GetCurrentDirectory(), "Help");
					if (!Directory.Exists(mypath))
					{
						Lang.Instance.MessageType = Lang.Instance.Word_Information;
						Lang.Instance.Caption = string.Format("{0}...", Lang.Instance.MessageType);
						Lang.Instance.Message = string.Format("{0}", Lang.Instance.Phrase_HelpFileDoesNotExist);
						MessageBox.Show(Lang.Instance.Message, Lang.Instance.Caption, MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}

					DirectoryInfo dInfo = new DirectoryInfo(mypath);
					FileInfo[] files = dInfo.GetFiles("*.chm");
					
					// Every .chm file in the folder is opened. An empty folder opens nothing and
					// shows no message.
					foreach (FileInfo file in files)
					{
						// A .chm file is opened through its shell file association, and any
						// failure is swallowed by the catch below.
						Process.Start(file.FullName);
					}
				}
				catch (Exception)
				{
				}
			}
			
			// Execute the UC513_2("bt_Setting_Send")_PDC581SendSetting.Execute()
			else if (e.Key == Key.F4)
			{
				// F4 to F6 do nothing while no device is selected.
				if (C513.A.SelectedDevice?.IsDeviceEnabled == true)
				{
					// The selected device's node id is passed as the command parameter.
					C513.A.PDC581.Execute(C513.A.SelectedDevice.DeviceNodeId);
				}
			}
			
			// Execute the UC513_3("bt_Setting_Select")_CallPjLoad.Execute()
			else if (e.Key == Key.F5)
			{
				if (C513.A.SelectedDevice?.IsDeviceConnected == true)
				{
					// This runs only while a device is connected, as does F6.
					C513.A.CallPjLoad.Execute(null);
				}
			}

			// Execute the GridGeneric_4("TabActualValues")_CommandTraceStart.Execute()
			else if (e.Key == Key.F6)
			{
				if (C513.A.SelectedDevice?.IsDeviceConnected == true)
				{
					C513.A.CallCommandTraceStart.Execute(null);
				}
			}
			
			// Execute the GridGeneric_4("TabActualValues")_TraceClearChart.Execute()
			else if (e.Key == Key.F7)
			{
				// The chart is not cleared while a trace start is requested. Window_Closing also
				// resets this flag.
				if (C513.A.IsTraceStartRequested == false)
				{
					C513.A.CallCommandTraceClearChart.Execute(null);
				}
			}
			
		}	// private void Window_KeyUp(object sender, KeyEventArgs e)

	}	// public partial class W500 : Window
}	// namespace ProjectExplorer
