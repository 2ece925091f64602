/*
 * Turns XML, read from a file or passed as a string, into observable collections, and also offers
 * open and save dialogs and a visual-tree search. Each reader loads an XmlDocument and hands the
 * node selected by the root XPath to RdSettingsInfo, which fills the changed, info, locked and
 * name outputs. It then builds one item per node matched by root/children from that node's
 * attributes. A missing file or a blank string yields an empty collection with default outputs.
 * Any exception is shown in a message box built in the shared Caption and Message fields, and the
 * items collected up to that point are returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using Microsoft.Win32;
using static System.Convert;

namespace ProjectExplorer.LANRELIA
{
    public static partial class UtiPj
    {
        /// <summary>
        /// Each matching node must carry n, d and v attributes, where n and d are passed on as
        /// strings and v must parse as an int, so v="12" gives 12 while v="12.5" or a missing
        /// attribute throws and ends the loop in the catch.
        /// </summary>
        public static ObservableCollection<C502> RdCollC502FromXml(string fullFilePath, string root, string children,
  out DateTime changed, out string info, out bool locked, out string name)
        {
            // Init default values for output
            changed = DateTime.Now;
            // Defaults are set first because out parameters must be assigned on every path,
            // including the early return and the catch; they survive only if the load fails before
            // RdSettingsInfo assigns them.
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C502>();

            try
            {
                if (File.Exists(fullFilePath))
                {
                    // With XmlResolver set to null, loading does not resolve external DTDs or
                    // entities that the file refers to.
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(fullFilePath);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    // SelectSingleNode returns null when the root XPath matches nothing, and that
                    // null is passed on as well; from here on the out values are whatever
                    // RdSettingsInfo assigned, even if a later child fails to parse.
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        // The children path joins root and children with a slash, so root "R" and
                        // children "C" select every C element directly inside the document element
                        // R, in document order.
                        var item = new C502(childElement.Attributes["n"].Value,
                          childElement.Attributes["d"].Value,
                          int.Parse(childElement.Attributes["v"].Value));
                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                // Caption and Message are static fields shared by the readers, and they are
                // overwritten here before the box is shown, so the text reflects this failure.
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + fullFilePath;
                // MessageBox.Show is modal, so the partial collection reaches the caller only
                // after the user closes the box.
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                // result holds the items added before the exception; for example, if the third
                // child fails to parse, two items come back.
                return result;
            }
        }

        /// <summary>
        /// The id attribute is optional, while d, del and isa are required; del must parse as an
        /// int, and isa goes through bool.Parse, which accepts "True" or "false" in any letter case
        /// but throws on "1".
        /// </summary>
        public static ObservableCollection<C504> RdCollC504FromXml(string fullFilePath, string root, string children,
  out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C504>();

            try
            {
                // File.Exists also returns false for a null or empty path, so those give an empty
                // collection without an error box.
                if (File.Exists(fullFilePath))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    // Load throws for malformed XML or an unreadable file, and the catch then
                    // returns the still-empty collection.
                    doc.Load(fullFilePath);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        int id = 0;
                        var attId = childElement.Attributes["id"];
                        // A present but non-numeric id, even id="", throws instead of falling back
                        // to 0.
                        if (attId is { }) { id = int.Parse(childElement.Attributes["id"].Value); }

                        // The third and fourth constructor arguments are always an empty string
                        // and false; they are not read from the XML.
                        var item = new C504(childElement.Attributes["d"].Value,
                          int.Parse(childElement.Attributes["del"].Value), "", false, bool.Parse(childElement.Attributes["isa"].Value), id);

                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + fullFilePath;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }

        /// <summary>
        /// Each node needs isa, the nine int attributes pos, vel, acc, dec, peakcur, concur, t, cmd
        /// and del, and the string attributes d and g, while id stays optional with 0 as its
        /// default.
        /// </summary>
        public static ObservableCollection<C508> RdCollC508FromXml(string fullFilePath, string root, string children,
  out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C508>();

            try
            {
                if (File.Exists(fullFilePath))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(fullFilePath);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        int id = 0;
                        var attId = childElement.Attributes["id"];
                        if (attId is { }) { id = int.Parse(childElement.Attributes["id"].Value); }

                        // isa is compared upper-cased against "TRUE", so "true" or "True" give
                        // true and any other text such as "1" or "yes" gives false without
                        // throwing; a missing isa still throws because .Value is read from null.
                        bool allowed = false; if (childElement.Attributes["isa"].Value.ToUpper() == "True".ToUpper()) { allowed = true; }

                        // If any one of the nine int.Parse calls fails, this node and all later
                        // ones are skipped, because the loop ends in the catch.
                        var item = new C508(allowed, id, int.Parse(childElement.Attributes["pos"].Value), int.Parse(childElement.Attributes["vel"].Value), int.Parse(childElement.Attributes["acc"].Value),
                          int.Parse(childElement.Attributes["dec"].Value), int.Parse(childElement.Attributes["peakcur"].Value), int.Parse(childElement.Attributes["concur"].Value),
                          int.Parse(childElement.Attributes["t"].Value), int.Parse(childElement.Attributes["cmd"].Value), childElement.Attributes["d"].Value, childElement.Attributes["g"].Value,
                          int.Parse(childElement.Attributes["del"].Value));
                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + fullFilePath;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }
        /// <summary>
        /// Each node needs isa, n, d, i, s, v, vw, t, min, max, g, vis and typ, and id is optional
        /// with 0 as its default; i is read as hex after its first two characters are removed, v
        /// and vw as long, and isa and vis through bool.Parse.
        /// </summary>
        public static ObservableCollection<C509> RdCollC509FromXml(string fullFilePath, string root, string children,
          out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C509>();

            try
            {
                if (File.Exists(fullFilePath))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(fullFilePath);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    foreach (XmlNode childElement in nodesChildren)
                    {
                        // d is required even when it is about to be replaced, because a missing d
                        // throws before the fallback is considered.
                        string designation = childElement.Attributes["d"].Value;
                        if (string.IsNullOrWhiteSpace(designation)) // designation is empty, take designation from DSA par
                        {
                            // Matching entries are those whose Index equals the hex value of i
                            // without its first two characters (i="0x1A" gives "1A", which is 26)
                            // and whose Subindex equals s parsed as a short; s is parsed only for
                            // entries whose Index already matches, so an s such as 40000 throws
                            // then, even though the constructor below would accept it as an int.
                            var pars = C513.A.CollectionHelpDsaPars.Where(m => (m.Index == int.Parse(childElement.Attributes["i"].Value.Remove(0, 2), NumberStyles.AllowHexSpecifier)
                            && (m.Subindex == short.Parse(childElement.Attributes["s"].Value))));

                            // Where is lazy, so the filter runs during this loop; each match
                            // overwrites designation, so the last matching entry wins and no match
                            // keeps the blank d.
                            foreach (var par in pars)
                                designation = par.Designation;
                        }

                        int id = 0;
                        var attId = childElement.Attributes["id"];
                        if (attId is { }) { id = int.Parse(childElement.Attributes["id"].Value); }


                        // i is parsed from hex again here, apart from the lookup, so a malformed i
                        // fails at this point even when d is not blank.
                        var item = new C509(bool.Parse(childElement.Attributes["isa"].Value), childElement.Attributes["n"].Value,
                          designation, int.Parse(childElement.Attributes["i"].Value.Remove(0, 2), NumberStyles.AllowHexSpecifier), int.Parse(childElement.Attributes["s"].Value),
                          long.Parse(childElement.Attributes["v"].Value), long.Parse(childElement.Attributes["vw"].Value),
                          int.Parse(childElement.Attributes["t"].Value), int.Parse(childElement.Attributes["min"].Value),
                          int.Parse(childElement.Attributes["max"].Value), childElement.Attributes["g"].Value,
                          bool.Parse(childElement.Attributes["vis"].Value), childElement.Attributes["typ"].Value, id);

                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + fullFilePath;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }
        /// <summary>
        /// Each matching node contributes its trimmed inner XML with the first 9 and last 3
        /// characters cut off, and no attributes are read.
        /// </summary>
        public static ObservableCollection<string> RdCollStringFromXml(string fullFilePath, string root, string children,
        out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<string>();

            try
            {
                if (File.Exists(fullFilePath))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(fullFilePath);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        var toStrip = childElement.InnerXml;
                        // A trimmed inner XML of 15 characters, "ABCDEFGHIxyzJKL", becomes
                        // "xyzJKL" here and "xyz" on the next line.
                        toStrip = toStrip.Trim().Substring(9);
                        // A trimmed inner XML shorter than 12 characters makes one of the two
                        // Substring calls throw ArgumentOutOfRangeException, which ends the read
                        // in the catch; exactly 12 characters yield an empty string.
                        toStrip = toStrip.Substring(0, toStrip.Length - 3);

                        result.Add(toStrip);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + fullFilePath;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }
        /// <summary>
        /// This parses like RdCollC502FromXml, but the XML comes from xmlString through LoadXml,
        /// and a null, empty or whitespace-only string takes the place of the file-existence check
        /// as the empty-result case.
        /// </summary>
        public static ObservableCollection<C502> RdCollC502FromXmlString(string xmlString, string root, string children,
        out DateTime changed, out string info, out bool locked, out string name)
        {
            // Init default values for output
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C502>();

            try
            {
                // Only IsNullOrWhiteSpace guards the text, so a non-XML string such as "abc"
                // reaches LoadXml and fails there.
                if (!string.IsNullOrWhiteSpace(xmlString))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    // LoadXml throws XmlException on malformed text, which leads to the catch with
                    // an empty collection.
                    doc.LoadXml(xmlString);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        var item = new C502(childElement.Attributes["n"].Value,
                          childElement.Attributes["d"].Value,
                          int.Parse(childElement.Attributes["v"].Value));
                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                // The whole xmlString is appended after the file-read text, so a long document
                // produces an equally long message.
                Message += "Fehler beim Lesen der Datei: " + xmlString;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }

        /// <summary>
        /// String counterpart of RdCollC504FromXml with the same attribute rules, including id
        /// defaulting to 0 when absent and isa going through bool.Parse.
        /// </summary>
        public static ObservableCollection<C504> RdCollC504FromXmlString(string xmlString, string root, string children,
        out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C504>();

            try
            {
                if (!string.IsNullOrWhiteSpace(xmlString))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.LoadXml(xmlString);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        int id = 0;
                        var attId = childElement.Attributes["id"];
                        if (attId is { }) { id = int.Parse(childElement.Attributes["id"].Value); }

                        var item = new C504(childElement.Attributes["d"].Value,
                          int.Parse(childElement.Attributes["del"].Value), "", false, bool.Parse(childElement.Attributes["isa"].Value), id);

                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + xmlString;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }
        /// <summary>
        /// String counterpart of RdCollC508FromXml, where isa again maps anything other than "true"
        /// in any letter case to false.
        /// </summary>
        public static ObservableCollection<C508> RdCollC508FromXmlString(string xmlString, string root, string children,
          out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C508>();

            try
            {
                if (!string.IsNullOrWhiteSpace(xmlString))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.LoadXml(xmlString);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        int id = 0;
                        var attId = childElement.Attributes["id"];
                        if (attId is { }) { id = int.Parse(childElement.Attributes["id"].Value); }

                        bool allowed = false; if (childElement.Attributes["isa"].Value.ToUpper() == "True".ToUpper()) { allowed = true; }

                        var item = new C508(allowed, id, int.Parse(childElement.Attributes["pos"].Value), int.Parse(childElement.Attributes["vel"].Value), int.Parse(childElement.Attributes["acc"].Value),
                          int.Parse(childElement.Attributes["dec"].Value), int.Parse(childElement.Attributes["peakcur"].Value), int.Parse(childElement.Attributes["concur"].Value),
                          int.Parse(childElement.Attributes["t"].Value), int.Parse(childElement.Attributes["cmd"].Value), childElement.Attributes["d"].Value, childElement.Attributes["g"].Value,
                          int.Parse(childElement.Attributes["del"].Value));
                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + xmlString;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }
        /// <summary>
        /// String counterpart of RdCollC509FromXml, whose blank-designation fallback searches the
        /// same C513.A.CollectionHelpDsaPars, so the result depends on that collection's content at
        /// call time.
        /// </summary>
        public static ObservableCollection<C509> RdCollC509FromXmlString(string xmlString, string root, string children,
          out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<C509>();

            try
            {
                if (!string.IsNullOrWhiteSpace(xmlString))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.LoadXml(xmlString);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    foreach (XmlNode childElement in nodesChildren)
                    {
                        string designation = childElement.Attributes["d"].Value;
                        if (string.IsNullOrWhiteSpace(designation)) // designation is empty, take designation from DSA par
                        {
                            var pars = C513.A.CollectionHelpDsaPars.Where(m => (m.Index == int.Parse(childElement.Attributes["i"].Value.Remove(0, 2), NumberStyles.AllowHexSpecifier)
                            && (m.Subindex == short.Parse(childElement.Attributes["s"].Value))));

                            // As in the file reader, the last matching entry supplies the
                            // designation.
                            foreach (var par in pars)
                                designation = par.Designation;
                        }

                        int id = 0;
                        var attId = childElement.Attributes["id"];
                        if (attId is { }) { id = int.Parse(childElement.Attributes["id"].Value); }


                        var item = new C509(bool.Parse(childElement.Attributes["isa"].Value), childElement.Attributes["n"].Value,
                          designation, int.Parse(childElement.Attributes["i"].Value.Remove(0, 2), NumberStyles.AllowHexSpecifier), int.Parse(childElement.Attributes["s"].Value),
                          long.Parse(childElement.Attributes["v"].Value), long.Parse(childElement.Attributes["vw"].Value),
                          int.Parse(childElement.Attributes["t"].Value), int.Parse(childElement.Attributes["min"].Value),
                          int.Parse(childElement.Attributes["max"].Value), childElement.Attributes["g"].Value,
                          bool.Parse(childElement.Attributes["vis"].Value), childElement.Attributes["typ"].Value, id);

                        result.Add(item);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + xmlString;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }
        /// <summary>
        /// String counterpart of RdCollStringFromXml with the same cutting, so each inner XML must
        /// be at least 12 characters long after trimming.
        /// </summary>
        public static ObservableCollection<string> RdCollStringFromXmlString(string xmlString, string root, string children,
        out DateTime changed, out string info, out bool locked, out string name)
        {
            // init with default values
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<string>();

            try
            {
                if (!string.IsNullOrWhiteSpace(xmlString))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.LoadXml(xmlString);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesChildren = doc.SelectNodes(string.Format("{0}/{1}", root, children));

                    // fill the list with the data
                    foreach (XmlNode childElement in nodesChildren)
                    {
                        var toStrip = childElement.InnerXml;
                        toStrip = toStrip.Trim().Substring(9);
                        toStrip = toStrip.Substring(0, toStrip.Length - 3);

                        result.Add(toStrip);
                    }
                    int count = result.Count;
                    return result;
                }
                else
                    return result;
            }
            catch (Exception exc)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + xmlString;
                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }

        /// <summary>
        /// Shows a save dialog and returns true with the chosen path only when the user confirms,
        /// while cancelling returns false with an empty path; initialDirectory is created
        /// beforehand if absent, so the folder exists even when the user then cancels.
        /// </summary>
        public static bool ExportFileDialog(string title, string defaultExt, string filter, string fileName, string initialDirectory, out string fullFilePath)
        {
            fullFilePath = string.Empty;
            try
            {
                // Directory.Exists is false for a null or empty initialDirectory, and
                // CreateDirectory then throws, so the catch reports the error and returns false
                // without showing a dialog.
                if (!Directory.Exists(initialDirectory))
                    Directory.CreateDirectory(initialDirectory);

                // AddExtension lets the dialog append DefaultExt to a name typed without an
                // extension, and RestoreDirectory puts the process's current directory back after
                // the dialog closes.
                var dlg = new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = defaultExt,
                    Filter = filter,
                    AddExtension = true,
                    RestoreDirectory = true,
                    Title = title,
                    InitialDirectory = initialDirectory,
                    FileName = fileName
                };

                // Display SaveFileDialog by calling ShowDialog method 
                Nullable<bool> result = dlg.ShowDialog();

                // Get the selected file name
                if (result.Value == true)
                {
                    fullFilePath = dlg.FileName;
                    return true;
                }
                else
                {
                    fullFilePath = string.Empty;
                    return false;
                }
            }
            catch (Exception exc)
            {
                // Unlike the readers, this catch builds its text in locals and leaves the shared
                // Caption and Message untouched.
                string header = "Error " + MethodBase.GetCurrentMethod().Name;
                string text = exc.Message;
                _ = MessageBox.Show(text, header, MessageBoxButton.OK, MessageBoxImage.Hand);
                fullFilePath = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// Open-dialog twin of ExportFileDialog with the same return contract, and it too creates
        /// initialDirectory when missing before the dialog is shown.
        /// </summary>
        public static bool ImportFileDialog(string title, string defaultExt, string filter, string fileName, string initialDirectory, out string fullFilePath)
        {
            fullFilePath = string.Empty;
            try
            {
                if (!Directory.Exists(initialDirectory))
                    Directory.CreateDirectory(initialDirectory);

                // fileName pre-fills the name box, and the returned path is the file the user
                // picks, which OpenFileDialog by default requires to exist.
                var dlg = new Microsoft.Win32.OpenFileDialog
                {
                    DefaultExt = defaultExt,
                    Filter = filter,
                    AddExtension = true,
                    RestoreDirectory = true,
                    Title = title,
                    InitialDirectory = initialDirectory,
                    FileName = fileName
                };

                // Display OpenFileDialog by calling ShowDialog method 
                Nullable<bool> result = dlg.ShowDialog();

                // Get the selected file name
                if (result.Value == true)
                {
                    fullFilePath = dlg.FileName;
                    return true;
                }
                else
                {
                    fullFilePath = string.Empty;
                    return false;
                }
            }
            catch (Exception exc)
            {
                string header = "Error " + MethodBase.GetCurrentMethod().Name;
                string text = exc.Message;
                _ = MessageBox.Show(text, header, MessageBoxButton.OK, MessageBoxImage.Hand);
                fullFilePath = string.Empty;
                return false;
            }
        }


        /// <summary>
        /// Builds one GuiControl per node matched by root/controlChildren, taking its type from the
        /// optional n attribute (empty when absent) and a property dictionary from its child nodes.
        /// </summary>
        public static ObservableCollection<GuiControl> RdCollGuiControlFromXml(string fullFilePath, string root, string controlChildren, string propertyChildren,
    out DateTime changed, out string info, out bool locked, out string name)
        {
            // Init default values for output
            changed = DateTime.Now;
            info = string.Empty;
            locked = false;
            name = string.Empty;

            var result = new ObservableCollection<GuiControl>();

            try
            {
                // A missing file skips the load, so the method returns the empty collection with
                // the out values at their defaults.
                if (File.Exists(fullFilePath))
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(fullFilePath);

                    // Get all settings from header element.
                    var nodeHeader = doc.SelectSingleNode(string.Format("{0}", root));
                    bool rdSettingsInfo = RdSettingsInfo(nodeHeader, out changed, out info, out locked, out name);

                    // Get all relevant data into an xml list
                    var nodesControl = doc.SelectNodes(string.Format("{0}/{1}", root, controlChildren));

                    // fill the control list with the data
                    foreach (XmlNode control in nodesControl)
                    {
                        string controlType = string.Empty;
                        var controlProperties = new Dictionary<string, string>();
                        var attbutes = control.Attributes["n"];
                        if (attbutes is { })
                        {
                            controlType = control.Attributes["n"].Value;
                        }

                        // Every child node of a control is read as a property whatever its name,
                        // and it must carry n and v attributes; a comment or text node among them
                        // has no attributes and throws.
                        foreach (XmlNode property in control)
                        {
                            // Dictionary.Add throws ArgumentException when n repeats within one
                            // control, e.g. two children with n="X", which ends the read in the
                            // catch with only the earlier controls returned.
                            controlProperties.Add(property.Attributes["n"].Value, property.Attributes["v"].Value);
                        }

                        GuiControl guiControl = new GuiControl(controlType, controlProperties);

                        result.Add(guiControl);
                    }


                }
                return result;
            }
            catch (Exception exc)
            {
                // The caption word comes from Lang.Instance.Word_Error here instead of the fixed
                // "Error" that the other readers use, while the message text stays fixed.
                Caption = string.Format("{0} {1}", Lang.Instance.Word_Error, MethodBase.GetCurrentMethod().Name);
                Message = exc.Message + "\n";
                Message += "Fehler beim Lesen der Datei: " + fullFilePath;

                _ = MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);

                return result;
            }
        }





        #region "Methods"
        /// <summary>
        /// Depth-first, pre-order search below parent that returns the first descendant of type T,
        /// or null if there is none. A child's whole subtree is searched before its next sibling,
        /// so with children A (not a T, holding a T named X) and B (a T), X is returned rather than
        /// B.
        /// </summary>
        static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is { })
                {
                    if (child is T)
                    {
                        return (T)child;
                    }
                }

                // Only descendants are tested, never parent itself, and the recursion goes as deep
                // as the visual tree.
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild is { })
                    return childOfChild;
            }
            // Reached when parent has no children or no descendant is a T.
            return null;
        }

        #endregion

        #region "Variablen"
        static string MessageType = ""; // Mainheader;
        /// <summary>
        /// Caption and Message serve as shared scratch text for the readers' error boxes, and each
        /// failing reader overwrites them before showing the box.
        /// </summary>
        static string Caption = ""; // Header;
        static string Message = ""; // Content
        #endregion
    }
}
