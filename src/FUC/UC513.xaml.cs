/*
 * A WPF user control that edits a program mode's device and application variable lists, imports
 * and exports them and whole program modes as files, and reads or writes their values on devices.
 * All state lives on the shared object LANRELIA.C513.A, mostly under SelPjObj.ProgModeObj, so the
 * grids and the handlers here work on the same collections that the rest of the program sees. Help
 * pages reach the WebBrowserHelp control in two ways: some handlers navigate it directly, and
 * others set HtmlToDisplay, which the handler registered in the constructor turns into a
 * navigation. Online reads and writes go row by row through ReadSdo and WriteSdo on the shared
 * object. Every file import replaces the variable collection and rebuilds its grouped view, so the
 * grid is never left bound to the old list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace ProjectExplorer.FUC
{
    /// <summary>
    /// Interaktionslogik für UC513.xaml
    /// </summary>
    public partial class UC513 : UserControl
    {
        //Variablen
        private int i1;
        private string MessageType = "";
        /// <summary>
        /// Caption and Message hold the texts of message boxes shown by the export and import
        /// handlers; each handler assigns them just before MessageBox.Show.
        /// </summary>
        private string Caption = "";
        private string Message = "";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public UC513()
        {
            // InitializeComponent must run before the subscription below, because the handler uses
            // WebBrowserHelp, which exists only after the XAML has been loaded.
            InitializeComponent();
            // SetHtml puts a help page into HtmlToDisplay: an address inside the help file, or
            // the page itself.
            LANRELIA.C513.A.PropertyChanged += (s, e) =>
            {
                // The shared object raises PropertyChanged for many properties; only HtmlToDisplay
                // changes the browser here, and all others are ignored.
                if (e.PropertyName == "HtmlToDisplay")
                {
                    string html = LANRELIA.C513.A.HtmlToDisplay;
                    // A value with the compiled-help protocol prefix is a URL and is navigated to;
                    // anything else is treated as markup and rendered in place. For example, a URL
                    // built by SetHelpToDisplay with s = "p1000_01" takes the first branch, while
                    // DocVar01 holding an html text takes the second.
                    if (html.StartsWith("mk:@MSITStore:"))
                        WebBrowserHelp.Navigate(html);
                    else
                        WebBrowserHelp.NavigateToString(html);
                }
            };
        }

        /// <summary>
        /// Copies the value selected in c3 as text to SelectedPlcCommand on the shared object.
        /// Clearing the selection leaves the previous SelectedPlcCommand in place.
        /// </summary>
        private void y3(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only a non-null selection is stored in SelectedPlcCommand. Errors are caught and ignored.
                if (c3.SelectedValue != null)
                {
                    LANRELIA.C513.A.SelectedPlcCommand = c3.SelectedValue.ToString();
                }
            }
            catch (Exception ee)
            {
                string cc = "Error " + MethodBase.GetCurrentMethod().Name;
                string ss = ee.Message;
            }
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ee)
            {
                string cc = "Error " + MethodBase.GetCurrentMethod().Name;
                string ss = ee.Message;
                MessageBox.Show(ss, cc, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ButtonSaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ee)
            {
                string cc = "Error " + MethodBase.GetCurrentMethod().Name;
                string ss = ee.Message;
                MessageBox.Show(ss, cc, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ee)
            {
                string cc = "Error " + MethodBase.GetCurrentMethod().Name;
                string ss = ee.Message;
                MessageBox.Show(ss, cc, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }


        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // The first entry is preselected so that SelectedPlcCommand gets a value as soon as the list is
            // filled.
            if (c3.Items.Count > 0)
            {
                c3.SelectedIndex = 0;
            }
        }

        private void spl(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Like Grid_Loaded, this moves c3 back to its first entry whenever the dependency property
        /// it is attached to changes, so y3 writes SelectedPlcCommand again. If index 0 is already
        /// selected, no selection change fires and y3 does not run; an empty list is left alone.
        /// </summary>
        private void y4(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (c3.Items.Count > 0)
            {
                c3.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows help either as a page named s inside the CHM manual or, when that file is missing,
        /// as a small page built from the Par entry with the given index and subindex. The browser
        /// is navigated here, and WebUrl records the address.
        /// </summary>
        private void NavigateHelp(string s, int index, short subindex)
        {
            try
            {
                // Help is offered only when CollectionHelpDsaPars holds entries; an empty list
                // goes straight to the notice page at the end.
                if (LANRELIA.C513.A.CollectionHelpDsaPars.Count > 0)
                {
                    // Environment.CurrentDirectory is the process working directory, not the
                    // executable's folder, so the file is found only when the program runs from a
                    // directory that contains Help.
                    string filePath = System.IO.Path.Combine(Environment.CurrentDirectory, "Help");
                    string fileName = "mcManual_de.chm";

                    if (File.Exists(System.IO.Path.Combine(filePath, fileName)))
                    {
                        // Example: with the working directory C:\App and s = "p1000_01", the URL
                        // is mk:@MSITStore:C:\App\Help\mcManual_de.chm::/p1000_01.htm.
                        string web = string.Format("mk:@MSITStore:{0}\\{1}::/{2}.htm", filePath, fileName, s);
                        WebBrowserHelp.Navigate(web);
                        LANRELIA.C513.A.WebUrl = web;
                    }
                    else
                    {

                        Par getPar = null;
                        // The loop keeps the last match, so when several entries share index and
                        // subindex, the last one wins. No match leaves getPar null, and the
                        // browser keeps its previous page.
                        IEnumerable<Par> query = LANRELIA.C513.A.CollectionHelpDsaPars.Where(m => m.Index == index && m.Subindex == subindex);
                        foreach (Par item in query)
                        {
                            getPar = item;
                        }

                        if (getPar != null)
                        {
                            // The fallback page shows the title and the designation in bold,
                            // followed by a fixed row of dots.
                            string htmlForSell = string.Format(@"
<html>
<head>
    <meta charset='utf-8' />
    <title></title>
</head>
<body>
    <b>{0}</b>
    <br/>
    <b>{1}</b>
    <br/>
    <b>{2}</b>
</body>
</html>", getPar.Title, getPar.Designation, "........");

                            WebBrowserHelp.NavigateToString(htmlForSell);
                        }
                    }
                }
                else
                {
                    // WebUrl receives this resource path, while the browser itself shows the
                    // inline notice below.
                    string uri = "Resources/HelpFileNotExist.html";
                    WebBrowserHelp.NavigateToString(@"
<html>
<head>
    <meta charset='utf-8' />
    <title></title>
</head>
<body>
    <b>Die Hilfe CHM-Datei existiert nicht.</b>
    <br/>
</body>
</html>");

                    LANRELIA.C513.A.WebUrl = uri;
                }
            }
            catch (Exception ee)
            {              


            }
        }

        /// <summary>
        /// Same decision path as NavigateHelp, but the CHM branch hands its URL to HtmlToDisplay
        /// and does not update WebUrl. The other two branches still render directly into the
        /// browser.
        /// </summary>
        private void SetHelpToDisplay(string s, int index, short subindex)
        {
            try
            {
                if (LANRELIA.C513.A.CollectionHelpDsaPars.Count > 0)
                {
                    string filePath = System.IO.Path.Combine(Environment.CurrentDirectory, "Help");
                    string fileName = "mcManual_de.chm";

                    if (File.Exists(System.IO.Path.Combine(filePath, fileName)))
                    {
                        string web = string.Format("mk:@MSITStore:{0}\\{1}::/{2}.htm", filePath, fileName, s);
                        // Unlike NavigateHelp, this passes the URL on through HtmlToDisplay instead of
                        // navigating the browser here.
                        LANRELIA.C513.A.HtmlToDisplay = web;
                    }
                    else
                    {

                        Par getPar = null;
                        // As in NavigateHelp, the last Par with the matching index and subindex is
                        // used; no match leaves the browser unchanged.
                        IEnumerable<Par> query = LANRELIA.C513.A.CollectionHelpDsaPars.Where(m => m.Index == index && m.Subindex == subindex);
                        foreach (Par item in query)
                        {
                            getPar = item;
                        }

                        if (getPar != null)
                        {
                            string htmlForSell = string.Format(@"
<html>
<head>
    <meta charset='utf-8' />
    <title></title>
</head>
<body>
    <b>{0}</b>
    <br/>
    <b>{1}</b>
    <br/>
    <b>{2}</b>
</body>
</html>", getPar.Title, getPar.Designation, "........");

                            WebBrowserHelp.NavigateToString(htmlForSell);
                        }
                    }
                }
                else
                {
                    string uri = "Resources/HelpFileNotExist.html";
                    WebBrowserHelp.NavigateToString(@"
<html>
<head>
    <meta charset='utf-8' />
    <title></title>
</head>
<body>
    <b>Die Hilfe CHM-Datei existiert nicht.</b>
    <br/>
</body>
</html>");

                    // Here too WebUrl is set only when the help list is empty.
                    LANRELIA.C513.A.WebUrl = uri;
                }
            }
            catch (Exception ee)
            {


            }
        }

        /// <summary>
        /// Calls SetHtml once for each selected row, in selection order, so help for every row in a
        /// multiple selection passes through the shared object.
        /// </summary>
        private void dataGridDevVars_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Collections.IList items = dataGridDevVars.SelectedItems;
            foreach (object item in items)
            {
                try
                {
                    // A selected item that is not a C509 makes the cast throw; the catch is inside
                    // the loop, so the remaining items are still processed.
                    C509 x = (C509)item;
                    // Formats the index as four hex digits and the subindex as two, for example
                    // VarIndex 4096 and VarSubindex 1 give "p1000_01".
                    string ss = string.Format("p{0:X4}_{1:X2}", x.VarIndex, x.VarSubindex);

                    LANRELIA.C513.A.SetHtml(x.VarIndex, x.VarSubindex);

                }
                catch (Exception ee)
                {

                }

            }

        }

        /// <summary>
        /// Makes one click on an editable cell both focus and select it, or its row, so the grid
        /// reacts to the first click. Cells that are already editing or are read-only keep the
        /// default behaviour.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }
                DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
                if (dataGrid != null)
                {
                    // In cell-based selection modes the cell itself is selected; in FullRow mode
                    // single cells cannot be selected, so the row containing the cell is selected
                    // instead.
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                            cell.IsSelected = true;
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(cell);
                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree starting at element itself, so an element that already is a T
        /// is returned unchanged. The search ends with null at the root, or at a parent that is not
        /// a UIElement.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element)
            where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }
 

        /// <summary>
        /// Exports the device variables in the format chosen by the extension of the picked file.
        /// The dialog starts in DirDrives and proposes the current list name.
        /// </summary>
        private void ButtonExportDevVars_Click(object sender, RoutedEventArgs e)
        {
            string ext = "py";
            string filter = "Python files (*.py)|*.py|Drive files (*.drive)|*.drive";
            string initFileName = LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Name;
            string chosenFile = "";
            bool result = LANRELIA.UtiPj.ExportFileDialog("Export Drive...", ext, filter, initFileName, LANRELIA.C513.A.DirDrives, out chosenFile);
            if (result)
            {
                string fileExt = System.IO.Path.GetExtension(chosenFile);
                // Removes the leading dot, so "Motor.drive" yields "drive". The comparisons below
                // are case-sensitive, so an extension such as .DRIVE matches neither branch and
                // nothing is written.
                fileExt = fileExt.Remove(0, 1);

                if(fileExt == "drive")
                {
                    bool isExport = LANRELIA.UtiPj.ExportToXmlCollC509(chosenFile, LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509, 
                        "DevVars", DateTime.Now, string.Empty, false, System.IO.Path.GetFileNameWithoutExtension(chosenFile));

                    // After a successful XML export, the list's metadata follows the new file:
                    // Changed is set to now, Info is cleared, Locked is cleared, and Name becomes
                    // the file name without its extension.
                    if (isExport)
                    {
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Changed = DateTime.Now;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Info = string.Empty;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Locked = false;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Name = System.IO.Path.GetFileNameWithoutExtension(chosenFile);
                    }
                }
                else if(fileExt == "py")
                {
                    bool isExport = LANRELIA.UtiPj.ExportToPyCollC509(chosenFile, LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509,
                        "DevVars", DateTime.Now, string.Empty, false, System.IO.Path.GetFileNameWithoutExtension(chosenFile));

                    // The Python export leaves the list's metadata unchanged and only confirms the
                    // new file to the user.
                    if (isExport)
                    {
                        Caption = "Information";
                        Message = String.Format("Die Datei \"{0}\" wurde erfolgreich erstellt.", System.IO.Path.GetFileName(chosenFile));
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Imports device variables either from a .drive XML file or by parsing the InitPars
        /// function of a Python script. In both cases the collection is replaced, a new view
        /// grouped by VarGroup is built, and the list metadata is set.
        /// </summary>
        private void ButtonImportDevVars_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string ext = "py";
                string filter = "Python files (*.py)|*.py|Drive files (*.drive)|*.drive";
                string initFileName = "";
                string chosenFile = "";
                bool result = LANRELIA.UtiPj.ImportFileDialog("Import Drive...", ext, filter, initFileName, LANRELIA.C513.A.DirDrives, out chosenFile);
                if (result)
                {
                    DateTime ct = System.DateTime.Now;
                    string info = string.Empty;
                    bool isLocked = false;
                    string name = string.Empty;

                    string fileExt = System.IO.Path.GetExtension(chosenFile);
                    fileExt = fileExt.Remove(0, 1);

                    if(fileExt == "drive")
                    {
                        // subPath evaluates to "/DevVars", the node under which RdCollC509FromXml
                        // looks for DevVar elements.
                        string subPath = string.Format("{0}/{1}", "", "DevVars");

                        string xmlName = "DevVar";

                        ct = System.DateTime.Now;
                        info = string.Empty;
                        isLocked = false;
                        name = string.Empty;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509 = LANRELIA.UtiPj.RdCollC509FromXml(chosenFile, subPath, xmlName, out ct, out info, out isLocked, out name);

                        // A new ListCollectionView is required because the old view still wraps
                        // the replaced collection; grouping by VarGroup must be added again to
                        // each new view.
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.DevVarsGrouped = new System.Windows.Data.ListCollectionView(LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509);
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.DevVarsGrouped.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("VarGroup"));

                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Changed = ct;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Info = info;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Locked = isLocked;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Name = name;
                    }
                    else if (fileExt == "py")
                    {
                        // Rows are collected in a local collection and assigned only after the
                        // whole script has been read, so a parse error caught below leaves the
                        // current list untouched.
                        ObservableCollection<C509> devVars = new ObservableCollection<C509>();
                        string deviceName = "";
                        using (StreamReader sr = File.OpenText(chosenFile))
                        {
                            string line = "";
                            bool hasInitPars = false;
                            bool isDeleteLine = false;
                            string group = "";
                            name = "";
                            string designation = "";
                            int maxregister = 0;
                            int index = 0;
                            int subindex = 0;
                            long value = 0;
                            int minregister = 0;

                            while ((line = sr.ReadLine()) != null)
                            {
                                // Lines before a "def InitPars" that starts in the first column
                                // are skipped; parsing starts with the line after it.
                                if (line.Contains("def InitPars") && line.IndexOf("def InitPars") == 0)
                                {
                                    hasInitPars = true;
                                }
                                else
                                {
                                    // Inside InitPars, the first line longer than one character
                                    // that does not begin with a space ends the function and stops
                                    // reading. Empty and one-character lines pass this check, so
                                    // blank lines do not end the block, but tab-indented lines do.
                                    if (line.Length > 1 & hasInitPars & !isDeleteLine)
                                    {
                                        if (line.Substring(0, 1) != " ")
                                        {
                                            isDeleteLine = true;
                                            break;
                                        }
                                    }

                                    // The text up to and including d.Name must be only whitespace
                                    // plus d.Name, so the call must start the statement. Example:
                                    // the line    d.Name("Drive A") splits on (" and ") into ["
                                    // d.Name", "Drive A"], and deviceName becomes "Drive A".
                                    if (hasInitPars & !isDeleteLine & line.Contains("d.Name"))
                                    {
                                        int q = line.IndexOf("d.Name");
                                        string rr = line.Substring(0, q + 6);
                                        if (rr.Trim() == "d.Name")
                                        {
                                            string[] arrPy = line.Split(new string[] { "(\"", "\")" }, StringSplitOptions.RemoveEmptyEntries);
                                            deviceName = arrPy[1].Trim();
                                        }
                                    }

                                    // The group is read the same way and applies to every d.SdoWr
                                    // line that follows it, until the next d.Group.
                                    if (hasInitPars & !isDeleteLine & line.Contains("d.Group"))
                                    {
                                        int q = line.IndexOf("d.Group");
                                        string rr = line.Substring(0, q + 7);
                                        if (rr.Trim() == "d.Group")
                                        {
                                            string[] arrPy = line.Split(new string[] { "(\"", "\")" }, StringSplitOptions.RemoveEmptyEntries);
                                            group = arrPy[1].Trim();
                                        }
                                    }

                                    if (hasInitPars & !isDeleteLine & line.Contains("d.SdoWr"))
                                    {
                                        int q = line.IndexOf("d.SdoWr");
                                        string rr = line.Substring(0, q + 7);
                                        if (rr.Trim() == "d.SdoWr")
                                        {
                                            // Example: the line    d.SdoWr(0x2000, 0, -0x10, 100)
                                            // # Speed splits on parentheses, the middle part
                                            // splits on commas, and this gives index 8192,
                                            // subindex 0, value -16, maximum 100 and designation
                                            // "Speed".
                                            string[] arrPy = line.Split(new string[] { "(", ")" }, StringSplitOptions.RemoveEmptyEntries);
                                            string filegetPars = arrPy[1].Trim();
                                            string[] arrPars = filegetPars.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                            // The index argument is always read as 0x followed by
                                            // hex digits: its first two characters are dropped and
                                            // the rest is parsed as hex.
                                            index = int.Parse(arrPars[0].Trim().Remove(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);

                                            // A subindex of more than two characters with a 0x or
                                            // 0X prefix is parsed as hex; any other subindex is
                                            // parsed as decimal, so "10" gives 10 and "0x10" gives
                                            // 16.
                                            if (arrPars[1].Trim().Length > 2)
                                            {
                                                if (arrPars[1].Trim().Substring(0, 2).ToUpper() == "0x".ToUpper())
                                                {
                                                    subindex = int.Parse(arrPars[1].Trim().Remove(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                                                }
                                                else
                                                {
                                                    subindex = int.Parse(arrPars[1].Trim());
                                                }
                                            }
                                            else
                                            {
                                                subindex = int.Parse(arrPars[1].Trim());
                                            }

                                            // Besides 0x and plain decimal, the value may also be
                                            // written as -0x, which is parsed as hex and then
                                            // negated. A value of one or two characters is always
                                            // parsed as decimal.
                                            if (arrPars[2].Trim().Length > 2)
                                            {
                                                if (arrPars[2].Trim().Substring(0, 2).ToUpper() == "0x".ToUpper())
                                                {
                                                    value = long.Parse(arrPars[2].Trim().Remove(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                                                }
                                                else if (arrPars[2].Trim().Substring(0, 3).ToUpper() == "-0x".ToUpper())
                                                {
                                                    value = -long.Parse(arrPars[2].Trim().Remove(0, 3), System.Globalization.NumberStyles.AllowHexSpecifier);
                                                }
                                                else
                                                {
                                                    value = long.Parse(arrPars[2].Trim());
                                                }
                                            }
                                            else
                                            {
                                                value = long.Parse(arrPars[2].Trim());
                                            }

                                            // An optional fourth argument gives the maximum as a
                                            // decimal number; without it, the maximum defaults to
                                            // 65535.
                                            if (arrPars.Length > 3)
                                            {
                                                maxregister = int.Parse(arrPars[3].Trim());
                                            }
                                            else
                                            {
                                                maxregister = 65535;// Max
                                            }

                                            // The designation is the text after the first #. A
                                            // line without a comment gets an empty designation.
                                            string[] arrDescr = line.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                            if (arrDescr.Length > 1)
                                            {
                                                designation = arrDescr[1].Trim();
                                            }
                                            else
                                            {
                                                designation = "";
                                            }

                                            // An empty designation is filled from the help entries
                                            // with the same index and subindex, and the last match
                                            // wins. Without a match it stays empty.
                                            if (string.IsNullOrWhiteSpace(designation))// Description empty try get the Description from the Help index_subindex
                                            {
                                                IEnumerable<Par> query = LANRELIA.C513.A.CollectionHelpDsaPars.Where(m => m.Index == index && m.Subindex == subindex);
                                                foreach (Par item in query)
                                                {
                                                    designation = item.Designation;
                                                }
                                            }

                                            C509 c = new C509(true, "", designation, index, subindex, value, 0, maxregister, int.MinValue, int.MaxValue, group, true, "", 0);
                                            devVars.Add(c);
                                        }
                                    }
                                }
                            }

                        }

                        // The list is named after the file. Only a file called init, in any letter
                        // case, takes the device name from d.Name instead, and only if one was
                        // found; for example, init.py with d.Name("Drive A") is named "Drive A".
                        ct = System.DateTime.Now;
                        info = string.Empty;
                        isLocked = false;
                        name = System.IO.Path.GetFileNameWithoutExtension(chosenFile);
                        if (name.ToUpper() == "init".ToUpper() && deviceName.Length > 0)
                        {
                            name = deviceName;
                        }

                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509 = devVars;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.DevVarsGrouped = new System.Windows.Data.ListCollectionView(LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509);
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.DevVarsGrouped.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("VarGroup"));

                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Changed = ct;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Info = info;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Locked = isLocked;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Name = name;


                    }
                }
            } 
            catch (Exception ee)
            {
                // Any failure, such as a cancelled extension check, a missing SdoWr argument or an
                // unparsable number, ends in a language-dependent error box.
                Lang.Instance.MessageType = Lang.Instance.Word_Error;
                Lang.Instance.Caption = Lang.Instance.MessageType + "...";
                Lang.Instance.Message = ee.Message;
                MessageBox.Show(Lang.Instance.Message, Lang.Instance.Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }

        /// <summary>
        /// Reads every active row of the device grid from its node, in the order the grid shows the
        /// rows. A failed read leaves that row's value unchanged.
        /// </summary>
        private void ButtonReadDevVarsOnline_Click(object sender, RoutedEventArgs e)
        {
            ItemCollection items = dataGridDevVars.Items;
            long obj = 0;
            foreach (object item in items)
            {
                // The DataGrid's new-item placeholder row reports "{NewItemPlaceholder}" as its
                // text and is skipped, because it is not a C509.
                if (item != null && item.ToString() != "{NewItemPlaceholder}")
                {
                    C509 c = (C509)item;
                    if (c.VarIsActive)
                    {
                        int id = 0;
                        // Only row node ids from 1 to 127 are used as they stand; 0, negative and
                        // larger ids fall back to the node id of the selected device.
                        if (c.VarId > 0 & c.VarId < 128)
                        {
                            id = c.VarId;
                        }
                        else
                        {
                            id = LANRELIA.C513.A.SelectedDevice.DeviceNodeId;
                        }


                        bool isRead = LANRELIA.C513.A.ReadSdo(id, c.VarIndex, Convert.ToInt16(c.VarSubindex), c.VarTimeout, out obj);
                        if (isRead)
                        {
                            c.VarValue = obj;
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Writes the value of every active row to its node, with the same node id choice as the
        /// read handler.
        /// </summary>
        private void ButtonSetDevVarsOnline_Click(object sender, RoutedEventArgs e)
        {
            ItemCollection items = dataGridDevVars.Items;
            foreach (object item in items)
            {
                if (item != null && item.ToString() != "{NewItemPlaceholder}")
                {
                    C509 c = (C509)item;
                    if (c.VarIsActive)
                    {
                        int id = 0;
                        if (c.VarId > 0 & c.VarId < 128)
                        {
                            id = c.VarId;
                        }
                        else
                        {
                            id = LANRELIA.C513.A.SelectedDevice.DeviceNodeId;
                        }


                        LANRELIA.C513.A.WriteSdo(id, c.VarIndex, Convert.ToInt16(c.VarSubindex), c.VarValue, c.VarTimeout);
                    }
                }

            }
        }

        /// <summary>
        /// Inserts a new row with default values directly below the row of the first selected cell,
        /// and the new row inherits that row's group.
        /// </summary>
        private void MenuItemInsert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int idx = 0;
                MenuItem m = (MenuItem)sender;
                ContextMenu context = (ContextMenu)m.Parent;
                DataGrid dg = (DataGrid)context.PlacementTarget;
                C509 c = new C509();
                // With an empty list, idx stays 0 and the new row takes the group of a default
                // C509. If the selected item is not in the list, IndexOf returns -1 and the row
                // goes to the top.
                if (LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Count > 0)
                {
                    c = (C509)dg.SelectedCells[0].Item;
                    idx = LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.IndexOf(c);
                    idx++;
                }
                // New rows are active, use index 12624, subindex 0, value 0 and a maximum of
                // 65535.
                C509 cc = new C509(true, "", "", 12624, 0, 0, 0, 65535, int.MinValue, int.MaxValue, c.VarGroup, true, "", 0);
                LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Insert(idx, cc);
            }
            catch (Exception ee)
            {
                // When no cell is selected or the sender is not in a context menu, the lookup
                // above throws, and a row with the group "Neue Gruppe" is appended at the end.
                C509 cc = new C509(true, "", "", 12624, 0, 0, 0, 65535, int.MinValue, int.MaxValue, "Neue Gruppe", true, "", 0);
                LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Add(cc);
            }
        }

        /// <summary>
        /// Removes the row of the first selected cell from the device variable list. An empty list,
        /// no selection or any error leaves the list unchanged.
        /// </summary>
        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Count < 1)
                {
                    return;
                }

                // Aktive DataGridCell
                MenuItem m = (MenuItem)sender;
                ContextMenu context = (ContextMenu)m.Parent;
                DataGrid dg = (DataGrid)context.PlacementTarget;
                if (dg.SelectedCells.Count > 0)
                {
                    object obj = dg.SelectedCells[0].Item;
                    if (obj is C509)
                    {
                        C509 c = (C509)obj;
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Remove(c);
                    }
                }

            }
            catch (Exception ee)
            {

            }

        }

        /// <summary>
        /// Writes the whole program mode to a .pmode file in DirModules, proposing its ProgramName
        /// as the file name.
        /// </summary>
        private void ButtonExportProgMode_Click(object sender, RoutedEventArgs e)
        {
            string ext = "pmode";
            string filter = "Prog. mode files (*.pmode)|*.pmode";
            string initFileName = LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgramName;
            string chosenFile = "";
            bool result = LANRELIA.UtiPj.ExportFileDialog("Export Module...", ext, filter, initFileName, LANRELIA.C513.A.DirModules, out chosenFile);
            if (result)
            {
                bool isExport = LANRELIA.UtiPj.ProgModeExport(LANRELIA.C513.A.SelPjObj.ProgModeObj, chosenFile);
            }

        }

        /// <summary>
        /// Loads a program mode from a .pmode file and makes it the current one; the motor
        /// parameters of the file and of the current mode are merged by the rules below.
        /// </summary>
        private void ButtonImportProgMode_Click(object sender, RoutedEventArgs e)
        {
            string ext = "pmode";
            string filter = "Prog. mode files (*.pmode)|*.pmode";
            string initFileName = String.Empty;
            string chosenFile = "";
            bool result = LANRELIA.UtiPj.ImportFileDialog("Import Module...", ext, filter, initFileName, LANRELIA.C513.A.DirModules, out chosenFile);
            if (result)
            {
                string subPath = string.Format("{0}/{1}", "", "ProgMode");
                LANRELIA.ProgMode
                    
                    pMode = new LANRELIA.ProgMode();
                bool isImp = LANRELIA.UtiPj.RdProgModeFromXml(chosenFile, subPath, out pMode);
                if (isImp)
                {
                    LANRELIA.ProgMode
                        
                        newPMode = new LANRELIA.ProgMode();
                    newPMode.ProgModeDevVars = LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars;
                    newPMode.DevVarsGrouped = LANRELIA.C513.A.SelPjObj.ProgModeObj.DevVarsGrouped;

                    Caption = "Motor Parameter";
                    Message = string.Format("Sollen die Motor Parameter '{0}' übeschrieben werden mit '{1}'?", LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Name, pMode.ProgModeDevVars.Name);
                    // Both empty: only a hint is shown. File has parameters and current has none:
                    // the file's are used. File empty and current has some: the current ones are
                    // kept. Both have parameters: the user decides, and No keeps the current ones.
                    if ((pMode.ProgModeDevVars.ColModeVarsC509.Count == 0) & (LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Count == 0))
                    {
                        Caption = "Motor Parameter";
                        Message = "Fügen Sie anschliessend in der Registerkarte 'Motor' ein Gerät hinzu!";
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else if ((pMode.ProgModeDevVars.ColModeVarsC509.Count > 0) & (LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Count == 0))
                    {
                    }
                    else if ((pMode.ProgModeDevVars.ColModeVarsC509.Count == 0) & (LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Count > 0))
                    {
                        pMode.ProgModeDevVars = LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars;
                        pMode.DevVarsGrouped = LANRELIA.C513.A.SelPjObj.ProgModeObj.DevVarsGrouped;
                    }
                    else
                    {
                        Message = string.Format("Sollen die vorhandenen Motor Parameter '{0}' übeschrieben werden mit neuen '{1}'?", LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.Name, pMode.ProgModeDevVars.Name);
                        if (MessageBoxResult.No == MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question))
                        {
                            pMode.ProgModeDevVars = LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars;
                            pMode.DevVarsGrouped = LANRELIA.C513.A.SelPjObj.ProgModeObj.DevVarsGrouped;
                        }
                    }

                    // The whole ProgModeObj is replaced, so the PLC command list must be rebuilt
                    // from the new mode right after.
                    LANRELIA.C513.A.SelPjObj.ProgModeObj = pMode;
                    LANRELIA.C513.A.SetPlcCommandsFromProgMode(pMode);
                    // The mode is marked active only if it has MPU variables; otherwise IsActive
                    // keeps the value read from the file.
                    if ((LANRELIA.C513.A.SelPjObj.ProgModeObj != null) && (LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeMpuVars != null) && (LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509.Count > 0))
                    {
                        LANRELIA.C513.A.SelPjObj.ProgModeObj.IsActive = true;
                    }
                }

            }

        }

        private void ButtonDeleteProgMode_Click(object sender, RoutedEventArgs e)
        {
            // Only Yes clears the mode; No and Cancel both leave it unchanged.
            if (MessageBox.Show("Das ProgMode wird vom Projekt entfernt! \nSind Sie sicher?", "Entfernen...", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Clear empties the existing object, so that same object is passed on to rebuild
                // the PLC command list.
                LANRELIA.C513.A.SelPjObj.ProgModeObj.Clear();
                LANRELIA.C513.A.SetPlcCommandsFromProgMode(LANRELIA.C513.A.SelPjObj.ProgModeObj);
            }

        }

        /// <summary>
        /// Same read loop as for the device grid, but over the application variable grid.
        /// </summary>
        private void ButtonReadAppVarsOnline_Click(object sender, RoutedEventArgs e)
        {
            ItemCollection items = dataGridAppVars.Items;
            long obj = 0;
            foreach (object item in items)
            {
                if (item != null && item.ToString() != "{NewItemPlaceholder}")
                {
                    C509 c = (C509)item;
                    if (c.VarIsActive)
                    {
                        int id = 0;
                        if (c.VarId > 0 & c.VarId < 128)
                        {
                            id = c.VarId;
                        }
                        else
                        {
                            id = LANRELIA.C513.A.SelectedDevice.DeviceNodeId;
                        }


                        bool isRead = LANRELIA.C513.A.ReadSdo(id, c.VarIndex, Convert.ToInt16(c.VarSubindex), c.VarTimeout, out obj);
                        if (isRead)
                        {
                            c.VarValue = obj;
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Same write loop as for the device grid, but over the application variable grid.
        /// </summary>
        private void ButtonSetAppVarsOnline_Click(object sender, RoutedEventArgs e)
        {
            ItemCollection items = dataGridAppVars.Items;
            foreach (object item in items)
            {
                if (item != null && item.ToString() != "{NewItemPlaceholder}")
                {
                    C509 c = (C509)item;
                    if (c.VarIsActive)
                    {
                        int id = 0;
                        if (c.VarId > 0 & c.VarId < 128)
                        {
                            id = c.VarId;
                        }
                        else
                        {
                            id = LANRELIA.C513.A.SelectedDevice.DeviceNodeId;
                        }


                        LANRELIA.C513.A.WriteSdo(id, c.VarIndex, Convert.ToInt16(c.VarSubindex), c.VarValue, c.VarTimeout);

                    }
                }

            }
        }

        /// <summary>
        /// Sets VarIsActive on every device variable to the shared select-all flag. The value comes
        /// from the flag rather than from the sender, so the flag must already hold the new state
        /// when this runs.
        /// </summary>
        private void CheckBoxSellectAllMotor_Checked(object sender, RoutedEventArgs e)
        {
            if (LANRELIA.C513.A.SelPjObj != null && LANRELIA.C513.A.SelPjObj.ProgModeObj != null && LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars != null)
            {
                foreach (C509 item in LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509)
                {
                    if (LANRELIA.C513.A.IsCheckedDatatGridCheckBoxSelectAllMotor)
                    {
                        item.VarIsActive = true;
                    }
                    else
                    {
                        item.VarIsActive = false;
                    }
                }
            }

        }

        /// <summary>
        /// Same as the motor variant, but for the application variables and their own select-all
        /// flag.
        /// </summary>
        private void CheckBoxSellectAllAnwender_Checked(object sender, RoutedEventArgs e)
        {
            if (LANRELIA.C513.A.SelPjObj != null && LANRELIA.C513.A.SelPjObj.ProgModeObj != null && LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeAppVars != null)
            {
                foreach (C509 item in LANRELIA.C513.A.SelPjObj.ProgModeObj.ProgModeAppVars.ColModeVarsC509)
                {
                    if (LANRELIA.C513.A.IsCheckedDatatGridCheckBoxSelectAllAnwender)
                    {
                        item.VarIsActive = true;
                    }
                    else
                    {
                        item.VarIsActive = false;
                    }
                }
            }

        }

        private void ButtonOpenDocVar01_Click(object sender, RoutedEventArgs e)
        {
            // Sends DocVar01 through HtmlToDisplay, so the constructor's handler decides whether
            // it is navigated as a URL or rendered as markup.
            LANRELIA.C513.A.HtmlToDisplay = LANRELIA.C513.A.SelPjObj.ProgModeObj.DocVar01;
        }

        private void ComboBox_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void ComboBox_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void ComboBox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void ComboBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void ComboBox_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void ComboBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A left-button preview is passed on to the right-button preview handler, so both
            // buttons share one code path.
            ComboBox_PreviewMouseRightButtonDown(sender, e);
        }

        private void ComboBox_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void ComboBox_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void UC526_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
