/*
 * Code-behind for a WPF user control. Each grid mouse-down handler passes a fixed number pair to
 * C513.A.SetHtml, and the check box handler sets C513.A.MustReadActualInfoProgMode to true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;



namespace ProjectExplorer.FUC
{
	/// <summary>
	///		Interaction logic for UC516.xaml
	/// </summary>
	public partial class UC516 : UserControl
	{

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{

		}





		/// <summary>
		/// InitializeComponent loads the XAML and wires the handlers below, so it must run before
		/// the control is shown.
		/// </summary>
		public UC516()
		{
			this.InitializeComponent();
 
		}


 



		/// <summary>
		/// Each first argument is the hex digits in the handler's name read as a number, and the
		/// second is its two-digit suffix; here 0x3A04 = 3·4096 + 10·256 + 4 = 14852 and suffix 01
		/// gives 1.
		/// </summary>
		private void Grid_3A04_01_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(14852, 1);
		}

		private void Grid_3762_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(14178, 0);
		}

		private void Grid_3110_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12560, 0);
		}

		private void Grid_3111_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12561, 0);
		}

		private void Grid_3262_01_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12898, 1);
		}

		private void Grid_3114_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12564, 0);
		}

		private void Grid_3100_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12544, 0);
		}

		private void Grid_3101_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12545, 0);
		}

		private void Grid_3120_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12576, 0);
		}

		private void Grid_3150_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12624, 0);
		}

		private void Grid_3002_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12290, 0);
		}

		private void Grid_3763_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(14179, 0);
		}

		private void Grid_3001_00_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.SetHtml(12289, 0);
		}

		/// <summary>
		/// The flag is only ever set to true; nothing in this class sets it back to false.
		/// </summary>
		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			ProjectExplorer.LANRELIA.C513.A.MustReadActualInfoProgMode = true;
		}
	}
}
