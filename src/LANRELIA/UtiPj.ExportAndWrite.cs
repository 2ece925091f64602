/*
 * Turns in-memory parameter collections and chart data into files. The XML exports create a
 * document with a UTF-8 declaration, pass it to the matching WrColl builder, attach the returned
 * root element and save. Each builder creates an unattached element named by parent and stamps it
 * with changed, info, locked and name; it adds one child per item with short attribute names, or
 * returns null for a null or empty source. The other exports write a parameter script, dump chart
 * series as text, or post legend updates and image and chart-file saves to a synchronization
 * context. Every failure path stores its caption and text in the shared Caption and Message fields
 * and shows a modal error box before returning false or null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;

namespace ProjectExplorer.LANRELIA
{
    public static partial class UtiPj
    {
        /// <summary>
        ///     Schreiben in eine xml-Datei
        /// </summary>
        public static bool ExportToXmlCollC508(string fullFilePath, ObservableCollection<C508> coll, string root,
            DateTime changed, string info, bool locked, string name)
        {
            // Any exception from building or saving ends in the catch, so the caller only sees
            // true or false; this includes an unwritable path, or a null or empty root when coll
            // is not null.
            try
            {
                var xmlDoc = new XmlDocument();
                // An XmlDocument only accepts the declaration as its first child, so it is
                // appended before any element.
                var node = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(node);
                if (coll != null)
                {
                    // The child element name is root with its last character dropped: root
                    // "Motions" gives child "Motion". An empty root makes Remove throw, and a
                    // one-character root gives an empty child name, which fails inside the builder
                    // for a non-empty collection.
                    var child = root.Remove(root.Length - 1, 1);
                    // The builder returns null both for an empty collection and after showing its
                    // own error dialog, so the next branch tells the two apart by coll.Count.
                    var nodesRoot = WrCollC508(coll, root, child, xmlDoc, changed, info, locked, name);
                    if (nodesRoot != null)
                        xmlDoc.AppendChild(nodesRoot);
                    else if (coll.Count == 0)
                        xmlDoc.AppendChild(xmlDoc.CreateElement(root));
                }
                // An empty collection is saved as an empty root element; a null one leaves only
                // the XML declaration, which Save rejects.
                xmlDoc.Save(fullFilePath);
                // True is returned only after Save has written the file.
                return true;
            }
            catch (Exception ex)
            {
                // The error caption and message are kept in the shared Caption and Message fields before
                // the dialog is shown, so later code can read the last error.
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                // MessageBox.Show is modal, so false reaches the caller only after the user closes
                // the dialog.
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        ///     Schreiben in eine xml-Datei
        /// </summary>
        public static bool ExportToXmlCollC509(string fullFilePath, ObservableCollection<C509> coll, string root,
            DateTime changed, string info, bool locked, string name)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                var node = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(node);
                // Same flow as the C508 export, with WrCollC509 building the elements.
                if (coll != null)
                {
                    // Same naming rule as above: root "Parameters" gives child elements named
                    // "Parameter".
                    var child = root.Remove(root.Length - 1, 1);
                    var nodesRoot = WrCollC509(coll, root, child, xmlDoc, changed, info, locked, name);
                    if (nodesRoot != null)
                        xmlDoc.AppendChild(nodesRoot);
                    else if (coll.Count == 0)
                        xmlDoc.AppendChild(xmlDoc.CreateElement(root));
                }
                // Save(string) creates the file or replaces an existing one at fullFilePath.
                xmlDoc.Save(fullFilePath);
                return true;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        ///     Schreiben in eine python-Datei.
        /// </summary>
        public static bool ExportToPyCollC509(string fullFilePath, ObservableCollection<C509> coll, string root,
            DateTime changed, string info, bool locked, string name)
        {
            try
            {
                // group1 holds the last group header written. Because it starts empty, leading
                // items whose VarGroup is empty get no header until a non-empty group appears.
                var group1 = "";
                var group2 = "";
                string fuehrungsZeile;
                // The StreamWriter(path) constructor creates or overwrites the file and writes
                // UTF-8 without a byte-order mark, which fits the coding line written first.
                var tw = new StreamWriter(fullFilePath);
                tw.WriteLine("# -*- coding: utf-8 -*-");
                tw.WriteLine("#==============================================================================");
                tw.WriteLine("#             Copyright (c) 1997-2012 by miControl(R). Alle Rechte vorbehalten.");
                tw.WriteLine("#");
                tw.WriteLine("# System    : mcTools V1.04.00.00");
                tw.WriteLine("# Firma     : Musterfirma GmbH");
                tw.WriteLine("# mailto    : kontakt@musterfirma.example");
                // DateTime.Now is formatted with the current culture, so the layout of the header
                // stamp depends on machine settings.
                tw.WriteLine("# Datum Zeit: {0}", DateTime.Now);
                tw.WriteLine("#==============================================================================");
                tw.WriteLine("# Beschreibung: {0}", name);
                tw.WriteLine("#==============================================================================");
                tw.WriteLine("");
                // The script defines InitPars, which writes the items of coll, and StorePars,
                // which wraps InitPars in a fixed sequence of device writes; only the body of
                // InitPars depends on coll.
                tw.WriteLine("def InitPars (d):");
                tw.WriteLine("");
                // name is inserted as is between double quotes, both here and in the description
                // header line.
                tw.WriteLine("   d.Name(\"{0}\")", name);
                // A null coll still yields a complete script whose InitPars only sets the name.
                if (coll != null)
                    foreach (var c in coll)
                    {
                        group2 = c.VarGroup;
                        // A header is written whenever VarGroup differs from the previous item's,
                        // so only consecutive items share one header; groups A, B, A in that order
                        // produce three headers.
                        if (group2 != group1)
                        {
                            tw.WriteLine("");
                            tw.WriteLine("   d.Group(\"{0}\")", group2);
                            group1 = group2;
                        }
                        // The index is printed as at least four hex digits. Example: VarIndex
                        // 8448, VarSubindex 1 and VarValue 500 give "   d.SdoWr(0x2100,1, 500)".
                        fuehrungsZeile = string.Format("   d.SdoWr(0x{0:X4},{1}, {2})", c.VarIndex, c.VarSubindex, c.VarValue);
                        // {0,-40} left-aligns the call in a 40-character field so the trailing "#
                        // VarDescr" comments line up in one column; a longer call just pushes its
                        // comment to the right.
                        tw.WriteLine("{0,-40}# {1}", fuehrungsZeile, c.VarDescr);
                    }
                tw.WriteLine("");
                tw.WriteLine("#------------------------------------------------------------------------------");
                // According to its own comments, the emitted StorePars sets defaults before
                // calling InitPars and stores parameters afterwards. The values from coll
                // therefore replace the defaults before the store command is sent.
                tw.WriteLine("def StorePars (d):");
                tw.WriteLine("   import mc                            # import Library for NMT Command mc.Can.PdoWr");
                // Rebinding d.Name and d.Group to identity lambdas turns the Name and Group calls
                // inside InitPars into no-ops when StorePars runs it.
                tw.WriteLine("   d.Name  = lambda x:x");
                tw.WriteLine("   d.Group = lambda x:x");
                tw.WriteLine("   mc.Can.PdoWr(0, [0x80, 0])           # NMT setzt Preop => PDOS werden abgeschaltet (Buslast niedrig)");
                tw.WriteLine("   mc.Delay(20)");
                tw.WriteLine("   d.SdoWr(0x5000,0, 3)                 # MPU Stop");
                tw.WriteLine("   d.SdoWr(0x3004,0, 0)                 # d.Disable()                     # Leistungsstufe Sprerren");
                tw.WriteLine("   d.SdoWr(0x3000,0, 1)                 # d.ClrError()                    # eventuellen Fehler loeschen");
                tw.WriteLine("   d.SdoWr(0x3000,0, 0x82,10000)        # d.DefaultParam()                # Default Parameter setzen");
                tw.WriteLine("   InitPars(d)");
                tw.WriteLine("   d.SdoWr(0x3000,0, 0x80,10000)        # d.StoreParam()                  # Parameter speichern/setzen");
                tw.WriteLine("   print \"InitPars() fertig.\"");
                tw.WriteLine("#------------------------------------------------------------------------------");
                // When the file is run as a script, it creates the device object with argument 1
                // and calls StorePars on it.
                tw.WriteLine("if __name__ == '__main__':");
                tw.WriteLine("   from mc.dsa import *");
                tw.WriteLine("   import sys");
                tw.WriteLine("");
                tw.WriteLine("   d = Dsa(1)");
                tw.WriteLine("   StorePars(d)");
                // Flush and Close push the buffered text to disk; true is returned only after the
                // file is closed.
                tw.Flush();
                tw.Close();
                return true;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }


        /// <summary>
        ///     Speichert bei Monitortool vorhandene Messwerte (chart) in eine Textdatei
        /// </summary>
        public static bool ExportMonitorToTextFile(string fullFilePath, Chart chart, string name)
        {
            try
            {
                // The three early exits return false without a dialog and without creating the
                // file.
                if (chart == null)
                    return false;
                if (chart.Series == null)
                    return false;
                // At least two series are needed because the series at position 0 is never
                // written; with exactly two, only the second ends up in the file.
                if (chart.Series.Count < 2)
                    return false;
                // The file is created, or an existing one is overwritten, only after the chart
                // checks pass.
                var tw = new StreamWriter(fullFilePath);
                if ((chart != null) && (chart.Series != null))
                {
                    // index counts the series so that the first one is skipped and each later
                    // series is written in chart order.
                    var index = 0;
                    foreach (var ser in chart.Series)
                    {
                        if (index > 0)
                        {
                            // Every written series block starts with the same literal caption
                            // line, followed by the series name on its own line and then the
                            // column heading.
                            tw.WriteLine("{0} {1} [{2}.{3}] [{4}]", "Node Id", "Description", "Index", "Subindex", "Counter");
                            tw.WriteLine("{0}", ser.Name);
                            tw.WriteLine("{0,10}; {1,10}", "Time[ms]", "Value");
                            // Each point becomes one line: its X value and first Y value, each
                            // right-aligned in 10 characters and separated by "; ". For X 250 and
                            // Y 12.5 that is seven spaces, "250", "; ", six spaces, "12.5".
                            // Numbers use the current culture, so the decimal separator may be a
                            // comma.
                            foreach (var dataPoint in ser.Points)
                                tw.WriteLine("{0,10}; {1,10}", dataPoint.XValue, dataPoint.YValues[0]);
                            // A blank line closes each block, separating the series.
                            tw.WriteLine("{0}", string.Empty);
                        }
                        index++;
                    }
                }
                tw.Flush();
                tw.Close();
                return true;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        ///     Speichert bei Fensterheberkoordinierung das Chart mit Ergebnis als Bild- und chart-Datei
        /// </summary>
        public static bool ExportFensterProtocolToTextFile(long fensterErrorCode)
        {
            try
            {
                // The folder sits under the process's current working directory, so its location
                // follows Environment.CurrentDirectory at the time of the call.
                var dirProtokolle = Path.Combine(Environment.CurrentDirectory, "Protokolle");

                if (!Directory.Exists(dirProtokolle))
                    Directory.CreateDirectory(dirProtokolle);

                // Post queues the delegate on the captured synchronization context and returns at
                // once, so the legend changes and file saves run later. Exceptions thrown inside
                // the delegate are not caught by this method's catch.
                C513.A.m_SynchronizationContext.Post
                (
                    delegate
                    {
                        // LegendItem2 shows the full timestamp with seconds; the file names below
                        // use only the day, taken from a second read of DateTime.Now.
                        C513.A.LegendItem2.Name = string.Format("{0}",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture));
                        string protocolResult;
                        // Zero means a passed run, shown as IO in green with an empty fourth item.
                        // Any other code, negative ones included, gives NIO in red, and
                        // LegendItem4 shows the code.
                        if (fensterErrorCode == 0)
                        {
                            protocolResult = "IO";
                            C513.A.Legend1.BackColor = System.Drawing.Color.LightGreen;
                            C513.A.LegendItem3.Name = string.Format("Protokoll: {0}", protocolResult);
                            C513.A.LegendItem3.Color = System.Drawing.Color.Green;
                            C513.A.LegendItem4.Name = "";
                            C513.A.LegendItem4.Color = System.Drawing.Color.Green;
                        }
                        else
                        {
                            protocolResult = "NIO";
                            C513.A.Legend1.BackColor = System.Drawing.Color.LightCoral;
                            C513.A.LegendItem3.Name = string.Format("Protokoll: {0}", protocolResult);
                            C513.A.LegendItem3.Color = System.Drawing.Color.Red;
                            C513.A.LegendItem4.Name = string.Format("Fehler Nr.: {0}", fensterErrorCode);
                            C513.A.LegendItem4.Color = System.Drawing.Color.Red;
                        }
                        // The image is always written as JPEG, matching the "jpg" extension used
                        // in the name.
                        var imgFormat = ChartImageFormat.Jpeg;
                        var dateMonitor = DateTime.Now.ToString("dd-MM-yy", CultureInfo.CurrentCulture);
                        // Example: serial S and result IO give "S_Test_Sach_Window_<dd-MM-yy> -
                        // IO.jpg". Two runs on the same day with the same serial and result
                        // overwrite each other's files.
                        var imgNameMonitor = string.Format("{0}_Test_Sach_Window_{1} - {2}.{3}",
                            C513.A.FensterSerialNumber, dateMonitor, protocolResult,
                            "jpg");
                        var imgFileMonitor = Path.Combine(dirProtokolle, imgNameMonitor);
                        // The legend is changed earlier in this delegate, so the saved image
                        // already shows the date, the result and any error number.
                        C513.A.TestChart1.SaveImage(imgFileMonitor, imgFormat);

                        // The chart file shares its base name with the image and differs only in
                        // the "chart" extension.
                        var charFileName =
                            string.Format("{0}_Test_Sach_Window_{1} - {2}.{3}", C513.A.FensterSerialNumber,
                                dateMonitor, protocolResult, "chart");
                        charFileName = Path.Combine(dirProtokolle, charFileName);
                        // Content All makes the serializer include both data and appearance, so
                        // the .chart file keeps the series together with the updated legend.
                        C513.A.TestChart1.Serializer.Content = SerializationContents.All;
                        C513.A.TestChart1.Serializer.Save(charFileName);
                    },
                    null
                );

                // This true is returned before the posted delegate has run, so it does not confirm
                // that either file was written.
                return true;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }


        /// <summary>
        ///     Wrap collection of c502 in XMLDocument object.
        /// </summary>
        public static XmlNode WrCollC502(ObservableCollection<C502> coll, string parent, string child, XmlDocument doc,
            DateTime changed, string info, bool locked, string name)
        {
            try
            {
                // A null or empty collection gives null; the export then writes an empty root
                // element for an empty one.
                if (coll != null)
                    if (coll.Count > 0)
                    {
                        // create parent element
                        var nodesRoot = doc.CreateElement(parent);
                        // root attributes
                        var attr = doc.CreateAttribute("changed");
                        // changed.ToString() uses the current culture's date and time format, so
                        // the attribute text differs between machines with different settings.
                        attr.Value = changed.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("info");
                        // A null info or name throws here; the catch then shows the error and
                        // returns null instead of an element.
                        attr.Value = info.Trim();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("locked");
                        // bool.ToString() writes "True" or "False".
                        attr.Value = locked.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("name");
                        attr.Value = name.Trim();
                        nodesRoot.Attributes.Append(attr);

                        // add child elements
                        foreach (var c in coll)
                        {
                            // variable attributes                   

                            var nodesChild = doc.CreateElement(child);
                            attr = doc.CreateAttribute("d");
                            attr.Value = c.S2;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("n");
                            attr.Value = c.S1;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("v");
                            // S3 goes through ToString(), while S1 and S2 are assigned directly as
                            // strings.
                            attr.Value = c.S3.ToString();
                            nodesChild.Attributes.Append(attr);

                            // add child to parent
                            nodesRoot.AppendChild(nodesChild);
                        }
                        // CreateElement only makes the element belong to doc; it is returned
                        // unattached, and the caller must append it.
                        return nodesRoot;
                    }
                return null;
            }
            catch (Exception ex)
            {
                // An error gives null, the same result as an empty collection, so callers that
                // must tell them apart check the collection count, as the XML exports do.
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        ///     Wrap collection of c504 in XMLDocument object.
        /// </summary>
        public static XmlNode WrCollC504(ObservableCollection<C504> coll, string parent, string child, XmlDocument doc,
            DateTime changed, string info, bool locked, string name)
        {
            try
            {
                // Same structure as WrCollC502: root attributes first, then one child element per
                // item in enumeration order.
                if (coll != null)
                    if (coll.Count > 0)
                    {
                        // create parent element
                        var nodesRoot = doc.CreateElement(parent);
                        // root attributes
                        var attr = doc.CreateAttribute("changed");
                        attr.Value = changed.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("info");
                        attr.Value = info.Trim();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("locked");
                        attr.Value = locked.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("name");
                        attr.Value = name.Trim();
                        nodesRoot.Attributes.Append(attr);

                        // add child elements
                        foreach (var c in coll)
                        {
                            // variable attributes                   

                            var nodesChild = doc.CreateElement(child);
                            attr = doc.CreateAttribute("id");
                            // Every item's VarId is written as id, so repeated ids stay repeated
                            // in the output.
                            attr.Value = c.VarId.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("d");
                            attr.Value = c.S1;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("del");
                            attr.Value = c.S2.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("isa");
                            attr.Value = c.S5.ToString();
                            nodesChild.Attributes.Append(attr);

                            // add child to parent
                            nodesRoot.AppendChild(nodesChild);
                        }
                        // The element is returned unattached; the caller decides where it goes in
                        // doc.
                        return nodesRoot;
                    }
                return null;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        ///     Wrap collection of c508 in XMLDocument object.
        /// </summary>
        public static XmlNode WrCollC508(ObservableCollection<C508> coll, string parent, string child, XmlDocument doc,
            DateTime changed, string info, bool locked, string name)
        {
            try
            {
                if (coll != null)
                    if (coll.Count > 0)
                    {
                        // create parent element
                        var nodesRoot = doc.CreateElement(parent);
                        // root attributes
                        var attr = doc.CreateAttribute("changed");
                        attr.Value = changed.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("info");
                        attr.Value = info.Trim();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("locked");
                        attr.Value = locked.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("name");
                        attr.Value = name.Trim();
                        nodesRoot.Attributes.Append(attr);

                        // add child elements
                        foreach (var c in coll)
                        {
                            // variable attributes                   

                            var nodesChild = doc.CreateElement(child);
                            // After id, the attributes are added in alphabetical order of their
                            // names (acc through vel), not in the order of the S fields they come
                            // from.
                            attr = doc.CreateAttribute("id");
                            attr.Value = c.VarId.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("acc");
                            attr.Value = c.S4.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("cmd");
                            attr.Value = c.S9.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("concur");
                            attr.Value = c.S7.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("d");
                            // S10 and S11 are assigned directly as strings, while every other
                            // field goes through ToString().
                            attr.Value = c.S10;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("dec");
                            attr.Value = c.S5.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("del");
                            attr.Value = c.S12.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("g");
                            attr.Value = c.S11;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("isa");
                            attr.Value = c.S1.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("peakcur");
                            attr.Value = c.S6.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("pos");
                            attr.Value = c.S2.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("t");
                            attr.Value = c.S8.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("vel");
                            attr.Value = c.S3.ToString();
                            nodesChild.Attributes.Append(attr);

                            // add child to parent
                            nodesRoot.AppendChild(nodesChild);
                        }
                        // Child elements follow the collection's order, and the element is
                        // returned unattached.
                        return nodesRoot;
                    }
                return null;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        ///     Wrap collection of c509 in XMLDocument object.
        /// </summary>
        public static XmlNode WrCollC509(ObservableCollection<C509> coll, string parent, string child, XmlDocument doc,
            DateTime changed, string info, bool locked, string name)
        {
            try
            {
                if (coll != null)
                    if (coll.Count > 0)
                    {
                        // create parent element
                        var nodesRoot = doc.CreateElement(parent);
                        // root attributes
                        var attr = doc.CreateAttribute("changed");
                        attr.Value = changed.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("info");
                        attr.Value = info.Trim();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("locked");
                        attr.Value = locked.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("name");
                        attr.Value = name.Trim();
                        nodesRoot.Attributes.Append(attr);

                        // add child elements
                        foreach (var c in coll)
                        {
                            // variable attributes                   

                            var nodesChild = doc.CreateElement(child);
                            // Attributes are added in alphabetical order of their names, from d
                            // through vw.
                            attr = doc.CreateAttribute("d");
                            attr.Value = c.VarDescr;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("g");
                            attr.Value = c.VarGroup;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("i");
                            // The index is stored as hex text with at least four digits, e.g. 418
                            // gives "0x01A2", the same form the Python export uses. The subindex
                            // and all other numbers use plain ToString().
                            attr.Value = string.Format("0x{0:X4}", c.VarIndex);
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("id");
                            attr.Value = c.VarId.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("isa");
                            attr.Value = c.VarIsActive.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("max");
                            attr.Value = c.VarMax.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("min");
                            attr.Value = c.VarMin.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("n");
                            attr.Value = c.VarName;
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("s");
                            attr.Value = c.VarSubindex.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("t");
                            attr.Value = c.VarTimeout.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("typ");
                            attr.Value = c.VarType.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("v");
                            attr.Value = c.VarValue.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("vis");
                            attr.Value = c.VarVisible.ToString();
                            nodesChild.Attributes.Append(attr);

                            attr = doc.CreateAttribute("vw");
                            // v and vw keep VarValue and VarValueWrite as separate attributes,
                            // each as its own ToString() text.
                            attr.Value = c.VarValueWrite.ToString();
                            nodesChild.Attributes.Append(attr);

                            // add child to parent
                            nodesRoot.AppendChild(nodesChild);
                        }
                        // Returned unattached; ExportToXmlCollC509 appends it as the document
                        // root.
                        return nodesRoot;
                    }
                return null;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }
        /// <summary>
        ///     Wrap collection of properties in XMLDocument object.
        /// </summary>
        public static XmlNode WrCollPjGuiControls(PjGui pjGui, string parent, string child, XmlDocument doc,
            DateTime changed, string info, bool locked, string name)
        {
            try
            {
                // pjGui.Controls must be non-null; a control list with no entries returns null,
                // just like an empty collection.
                if (pjGui != null)
                    if (pjGui.Controls.Count > 0)
                    {
                        // create parent element
                        var nodesRoot = doc.CreateElement(parent);
                        // root attributes
                        var attr = doc.CreateAttribute("changed");
                        attr.Value = changed.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("info");
                        attr.Value = info.Trim();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("locked");
                        attr.Value = locked.ToString();
                        nodesRoot.Attributes.Append(attr);

                        attr = doc.CreateAttribute("name");
                        attr.Value = name.Trim();
                        nodesRoot.Attributes.Append(attr);

                        // add child elements
                        foreach (GuiControl c in pjGui.Controls)
                        {
                            // variable attributes                   

                            var nodesChild = doc.CreateElement(child);
                            // c arrives here only after the foreach cast to GuiControl succeeds;
                            // an entry of another type throws, and the catch returns null.
                            attr = doc.CreateAttribute("n");
                            attr.Value = c.Name;
                            nodesChild.Attributes.Append(attr);

                            // add child to parent
                            nodesRoot.AppendChild(nodesChild);

                            // Each pair in c.Props becomes a nested Property element, with the key
                            // in n and the value in v: key Width and value 120 give a Property
                            // with n="Width" v="120". The child is already attached, but it is the
                            // same node object, so the properties still end up under it.
                            foreach (var pair in c.Props)
                            {
                                var nodesProp = doc.CreateElement("Property");
                                var attrProp = doc.CreateAttribute("n");
                                attrProp.Value = pair.Key;
                                nodesProp.Attributes.Append(attrProp);

                                attrProp = doc.CreateAttribute("v");
                                attrProp.Value = pair.Value;
                                nodesProp.Attributes.Append(attrProp);

                                nodesChild.AppendChild(nodesProp);
                            }
                        }
                        // Controls and their properties follow the enumeration order of Controls
                        // and Props.
                        return nodesRoot;
                    }
                return null;
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;
                // MessageBoxImage.Hand has the same value as Error, so this dialog shows the same
                // icon as the other methods' error boxes.
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }
        }
    }
}
