/*
 * Declares a parameterless delegate and two delegates matching the WPF SourceUpdated and
 * SelectionChanged handler signatures.
 */
namespace ProjectExplorer.FUC
{
    public delegate void DelegateSelectFirstListViewItem();

    public delegate void DelegSourceUpdated(
      object sender,
      System.Windows.Data.DataTransferEventArgs e);


    public delegate void DelegSelectionChanged(
      object sender,
      System.Windows.Controls.SelectionChangedEventArgs e);
}
