/*
 * Code-behind for a WPF user control that loads its XAML and wires up handlers for radio buttons,
 * check boxes, list selection, binding transfers, size and text input. Of these handlers only spl
 * has a body: it moves the selection of the list lbd to its first entry. The control also exposes
 * OnSelectionChanged and OnSourceUpdated, whose delegate types are declared elsewhere.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ProjectExplorer.FUC
{
  /// <summary>
  /// Interaktionslogik für UC512.xaml
  /// </summary>
  public partial class UC512 : System.Windows.Controls.UserControl
  {
    #region Constructer
    public UC512()
    {
      // Builds the control from its XAML and attaches the handlers named there, so every handler
      // below must keep its name and signature.
      InitializeComponent();
    }
    #endregion Constructer

    #region Events
    public event DelegSelectionChanged OnSelectionChanged;
    public event DelegSourceUpdated OnSourceUpdated;
    #endregion Events

    #region ObjenctEventMethods
    private void RadioButton_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
    }

    private void RadioButton_Unchecked(object sender, RoutedEventArgs e)
    {
    }

    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
    }
    private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
    {
    }

    private void lbsc(object sender, SelectionChangedEventArgs e)
    {

    }
    /// <summary>
    /// Routed-event handler that selects index 0 of lbd, so the list shows its first entry as
    /// selected.
    /// </summary>
    private void spl(object sender, RoutedEventArgs e)
    {
      // The count check leaves an empty lbd with no selection instead of setting an index that has
      // no item.
      if (this.lbd.Items.Count > 0)
      {
        this.lbd.SelectedIndex = 0;
      }
    }
    private void DataTransfer1(object sender, DataTransferEventArgs e)
    {

    }
    public void a2(object sender, DataTransferEventArgs e)
    {

    }
    private void Event1(object o, EventArgs e)
    {

    }
    private void Event2(object sender, EventArgs e)
    {

    }
    private void Routed1(object sender, RoutedEventArgs e)
    {

    }
    private void BringIntoView1(object sender, RequestBringIntoViewEventArgs e)
    {

    }

    private void DataTransfer2(object sender, DataTransferEventArgs e)
    {

    }
    private void Event3(object sender, EventArgs e)
    {

    }
    private void Routed2(object sender, RoutedEventArgs e)
    {

    }
    private void BringIntoView2(object sender, RequestBringIntoViewEventArgs e)
    {

    }

    private void SizeChanged1(object sender, SizeChangedEventArgs e)
    {

    }

    private void DataTransfer3(object sender, DataTransferEventArgs e)
    {

    }
    private void DataTransfer4(object sender, DataTransferEventArgs e)
    {

    }
    private void TextInput1(object sender, TextCompositionEventArgs e)
    {

    }
    #endregion ObjenctEventMethods
  }
}
