/*
 * Builds an XML element that holds a string collection, for the caller to append to the document.
 * The parent element gets changed, info, locked and name attributes, and each string becomes one
 * child element wrapped in a CDATA section. A null or empty collection yields null, and so does
 * any failure, after an error dialog is shown.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Xml;

namespace ProjectExplorer
{    
    namespace LANRELIA
    {
        public static partial class UtiPj
        {
            public static XmlNode WrCollString(ObservableCollection<string> coll, string parent, string child, XmlDocument doc, DateTime changed, string info, bool locked, string name)
            {
                try
                {
                    // A null or empty collection produces no element, so callers must check for
                    // null before appending.
                    if (coll != null && coll.Count > 0)
                    {
                        XmlNode parentNode = doc.CreateElement(parent);

                        XmlAttribute att = doc.CreateAttribute("changed");
                        // Uses the current culture's date format, so the text written depends on
                        // machine settings.
                        att.Value = changed.ToString();
                        parentNode.Attributes.Append(att);

                        att = doc.CreateAttribute("info");
                        // A null info or name throws here, which the catch turns into a dialog and
                        // a null result.
                        att.Value = info.Trim();
                        parentNode.Attributes.Append(att);

                        att = doc.CreateAttribute("locked");
                        att.Value = locked.ToString();
                        parentNode.Attributes.Append(att);

                        att = doc.CreateAttribute("name");
                        att.Value = name.Trim();
                        parentNode.Attributes.Append(att);

                        foreach (string st in coll)
                        {
                            XmlNode childElement = doc.CreateElement(child);

                            string d = st;

                            // Write in Xml
                            childElement.InnerXml = "<![CDATA[" + d + "]]>";
                            parentNode.AppendChild(childElement);
                        }

                        return parentNode;
                    }
                    else
                        return null;
                }
                catch (Exception ex)
                {
                    // Caption and Message are static members of the class, so the last error's
                    // text stays visible to the class's other methods.
                    Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                    Message = ex.Message;
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }
            }
        }
    }
}
