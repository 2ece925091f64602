/*
 * Code-behind for a user control whose constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace ProjectExplorer
{
	public partial class RoundedBox : UserControl
	{
		public RoundedBox()
		{
			this.InitializeComponent();
		}
	}
}
