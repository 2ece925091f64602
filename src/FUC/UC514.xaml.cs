using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ProjectExplorer.FUC
{
	/// <summary>
	///		Interaction logic for UC514.xaml
	/// </summary>
	public partial class UC514 : UserControl
	{

		/// <summary>
		/// Plain control with no code-behind logic; its layout lives entirely in the XAML.
		/// </summary>
		public UC514()
		{
			this.InitializeComponent();


		}

	}


}
