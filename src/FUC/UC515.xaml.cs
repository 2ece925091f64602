using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace ProjectExplorer.FUC
{
	/// <summary>
	///		Interaction logic for UC515.xaml
	/// </summary>
	public partial class UC515 : UserControl
	{


		/// <summary>
		/// Plain control with no code-behind logic; its layout lives entirely in the XAML.
		/// </summary>
		public UC515()
		{
			this.InitializeComponent();
 
		}



	}
}
