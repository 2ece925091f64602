/*
 * Builds, loads and saves projects (Pj objects) in XML form, and saves single parts of a project
 * to their own XML files. ProjectEmptyCreate builds a new project in memory only. The two loaders
 * parse a Project root, then hand each section to a reader (ProgMode, CanMode and, for files,
 * Gui), and copy a section into pj only when its reader reports success. The exporters build a
 * complete XmlDocument with one writer per collection type (C502, C504, C508, C509, strings, GUI
 * controls) and save it only at the end. Shared state is the global C513.A (project folder, change
 * flag, main window) and the Caption and Message members used for every message box. The load and
 * export methods catch every exception, show it in a message box and return false instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ProjectExplorer.LANRELIA;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ProjectExplorer.LANRELIA
{
    public static partial class UtiPj
    {
        /// <summary>
        /// Creates an unsaved project in memory; nothing is written to disk. The project is flagged
        /// as changed both on itself and globally, so it counts as having unsaved work until it is
        /// exported.
        /// </summary>
        public static Pj ProjectEmptyCreate(string projectName)
		{
			Pj file = new Pj();
			file.Name = projectName;
			// Example: with DirProjects "D:\Proj" and projectName "Demo", the path is
			// "D:\Proj\Demo.pex". The name is inserted as given, so any separator or invalid
			// character in it goes straight into the path.
			file.Path = string.Format("{0}\\{1}.{2}", C513.A.DirProjects, projectName, "pex");
			file.IsLoading = false;
			file.WasChanged = true;
			file.WasClosed = false;
			C513.A.WasProjectChanged = true;
			//
			file.ProgModeObj = new ProgMode();
			// Only the Dev and Mpm variable sets are initialised here. The Dev set takes the
			// project name and the Mpm set gets an empty name.
			file.ProgModeObj.ProgramName = "--- keine ---";
			file.ProgModeObj.ProgModeDevVars.Changed = DateTime.Now;
			file.ProgModeObj.ProgModeDevVars.Info = string.Empty;
			file.ProgModeObj.ProgModeDevVars.Locked = false;
			file.ProgModeObj.ProgModeDevVars.Name = projectName;
			//
			file.ProgModeObj.ProgModeMpmVars.Changed = DateTime.Now;
			file.ProgModeObj.ProgModeMpmVars.Info = string.Empty;
			file.ProgModeObj.ProgModeMpmVars.Locked = false;
			file.ProgModeObj.ProgModeMpmVars.Name = string.Empty;
			//
			file.ProgModeObj.IsActive = false;
			// The grouped view wraps the Dev collection itself, so items added to ColModeVarsC509
			// later also appear in it. Items are grouped by their VarGroup property.
			file.ProgModeObj.DevVarsGrouped = new ListCollectionView(file.ProgModeObj.ProgModeDevVars.ColModeVarsC509);
			file.ProgModeObj.DevVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));
			//
			file.CanModeObj = new CanMode();
			// All three CAN sets get the project name and the current time. Unlike the Dev set,
			// none of them gets a grouped view.
			file.CanModeObj.CanModeParVars.Changed = DateTime.Now;
			file.CanModeObj.CanModeParVars.Info = string.Empty;
			file.CanModeObj.CanModeParVars.Locked = false;
			file.CanModeObj.CanModeParVars.Name = projectName;
			//
			file.CanModeObj.CanModeMovVars.Changed = DateTime.Now;
			file.CanModeObj.CanModeMovVars.Info = string.Empty;
			file.CanModeObj.CanModeMovVars.Locked = false;
			file.CanModeObj.CanModeMovVars.Name = projectName;
			//
			file.CanModeObj.CanModeMonVars.Changed = DateTime.Now;
			file.CanModeObj.CanModeMonVars.Info = string.Empty;
			file.CanModeObj.CanModeMonVars.Locked = false;
			file.CanModeObj.CanModeMonVars.Name = projectName;
			return file;
		}
        /// <summary>
        /// Loads the project file into pj and returns true, or shows a message box and returns
        /// false. pj is created before the try block, so the out parameter is always assigned;
        /// after a failure it holds whatever had been filled in up to that point.
        /// </summary>
        public static bool ProjectLoadFromXml(string fullFilePath, out Pj pj)
		{
			pj = new Pj();
            try
            {
                bool wasClosed;
                // A missing file is reported directly and returns false without raising an
                // exception.
                if (!File.Exists(fullFilePath))
				{
					Caption = string.Concat("Error ", System.Reflection.MethodBase.GetCurrentMethod().Name);
					Message = string.Format("Die Datei {0} existiert nich!", fullFilePath);
					MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
					return false;
				}
				//
				pj.Name = Path.GetFileNameWithoutExtension(fullFilePath);
				pj.Path = fullFilePath;
				// WasChanged starts as false because the object in memory now matches the file.
				pj.WasChanged = false;
				//
				XmlDocument xmlDoc = new XmlDocument();
				// With XmlResolver set to null, the document does not fetch external DTDs or
				// entities while it loads.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(fullFilePath);
				//
				XmlNode prjRootNode = xmlDoc.SelectSingleNode("/Project");
                // Only the wasClosed output of the project info is used. When it is false, an
                // information box appears, but loading still continues.
                var isInfoRead = RdProjectInfo(prjRootNode, out wasClosed);
				pj.WasClosed = wasClosed;
                if (!pj.WasClosed)
                {
                    Caption = string.Concat("Information ", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Message = string.Format("Das Projekt '{0}' wurde am letzten mal nicht richtig geschlossen!", pj.Name);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                }
				//
				ProgMode progMode = new ProgMode();
				// Each section reader gets the file path and an XPath, not xmlDoc. When a reader
				// returns false, the matching member of pj stays as the Pj constructor left it.
				var isProgModeRead = RdProgModeFromXml(fullFilePath, "/Project/ProgMode", out progMode);
				if (isProgModeRead)
				{
					pj.ProgModeObj = progMode;
					pj.ProgModeObj.IsActive = false;
					// IsActive depends on the Mpu set: it is true only when that set exists and
					// holds at least one entry. For example, 0 entries gives false and 3 entries
					// gives true.
					if (pj.ProgModeObj.ProgModeMpuVars != null && pj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509.Count > 0)
						pj.ProgModeObj.IsActive = true;
				}
				//
				CanMode canMode = new CanMode();
				var isCanModeRead = RdCanModeFromXml(fullFilePath, "/Project/CanMode", out canMode);
				if (isCanModeRead)
				{
					pj.CanModeObj = canMode;
				}
				//
				PjGui pjGui = new PjGui();
				var isGuiRead = RdPjGuiFromXml(fullFilePath, "/Project/Gui", out pjGui);
				if (isGuiRead)
				{
					pj.PjGuiObj = pjGui;
				}
				//
				if (pj.PjGuiObj != null && pj.PjGuiObj.Controls != null && pj.PjGuiObj.Controls.Count > 0)
				{
					foreach (GuiControl ctrl in pj.PjGuiObj.Controls)
					{
						// Each saved control is the element of that name in the main window; a
						// control saved without a name matches none.
						string ctrlRef = ctrl.Name;
						object objRef = string.IsNullOrEmpty(ctrlRef) ? null : LogicalTreeHelper.FindLogicalNode(C513.A.w500, ctrlRef);
						if (objRef != null)
						{
							// For a TextBox, ListBox or Button match, the code only casts the
							// element. None of that control's saved Props are applied.
							if (objRef is TextBox)
							{
								TextBox ctrlTyp = (TextBox)objRef;
							}
							else if (objRef is ListBox)
							{
								ListBox ctrlTyp = (ListBox)objRef;
							}
							else if (objRef is Button)
							{
								Button ctrlTyp = (Button)objRef;
							}
							else if (objRef is TabItem)
							{
								TabItem ctrlTyp = (TabItem)objRef;
								// Props holds string pairs. Any key other than Visibility or
								// IsEnabled is ignored.
								foreach (KeyValuePair<string, string> pair in ctrl.Props)
								{
									if (pair.Key == "Visibility")
									{
										// The comparison is case-sensitive, so values such as
										// "visible" or "true" reach the default branch and leave
										// the tab unchanged.
										switch (pair.Value)
										{
											case "Visible": ctrlTyp.Visibility = Visibility.Visible; break;
											case "Hidden": ctrlTyp.Visibility = Visibility.Hidden; break;
											case "Collapsed": ctrlTyp.Visibility = Visibility.Collapsed; break;
											default: break;
										}
									}
									if (pair.Key == "IsEnabled")
									{
										switch (pair.Value)
										{
											case "True": ctrlTyp.IsEnabled = true; break;
											case "False": ctrlTyp.IsEnabled = false; break;
											default: break;
										}
									}
								}
							}
						}
					}
				}
				// A freshly loaded project matches the disk, so the global change flag is cleared
				// after the sections are read (reading them sets it).
				C513.A.WasProjectChanged = false;
				return true;
            }
			catch (Exception ex)
			{
				// Any exception, such as malformed XML or an unreadable file, ends up here and is
				// shown with the localized error word and the method name. GUI changes that were
				// already applied stay in place.
				Caption = string.Format("{0} {1}", Lang.Instance.Word_Error, System.Reflection.MethodBase.GetCurrentMethod().Name);
				Message = ex.Message;
				MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
        }
        /// <summary>
        /// Follows the same steps as ProjectLoadFromXml but reads from a string. It sets no Name or
        /// Path, reads no Gui section and leaves the global change flag unchanged.
        /// </summary>
        public static bool ProjectLoadFromXmlString(string xmlString, out Pj pj)
		{
			pj = new Pj();
            try
            {
                bool wasClosed;
                // Null, empty or whitespace-only input is reported and returns false before any
                // parsing starts.
                if (string.IsNullOrWhiteSpace(xmlString))
				{
					Caption = string.Concat("Error ", System.Reflection.MethodBase.GetCurrentMethod().Name);
					Message = string.Format("Der XML-String {0} ist leer!", xmlString);
					MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
					return false;
				}
				//
				pj.WasChanged = false;
				//
				//<?xml version="1.0" encoding="utf-8"?>
				//<Project wasClosed="True">
				//	<ProgMode/>
				//	<CanMode/>
				//	<Gui/>
				//</Project>
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				// The first character is dropped no matter what it is. The section readers below
				// also receive this shortened string, not the original.
				xmlString = xmlString.Remove(0, 1);		// Entferne bom-Kennung vorn!
				xmlDoc.LoadXml(xmlString);
				//
				XmlNode prjRootNode = xmlDoc.SelectSingleNode("/Project");
                // As with file loading, a wasClosed value of false only triggers a notice and does
                // not stop the load.
                var isInfoRead = RdProjectInfo(prjRootNode, out wasClosed);
				pj.WasClosed = wasClosed;
                if (!pj.WasClosed)
                {
                    Caption = string.Concat("Information ", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Message = string.Format("Das Projekt '{0}' wurde am letzten mal nicht richtig geschlossen!", pj.Name);
                    MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                }
				//
				ProgMode progMode = new ProgMode();
				var isProgModeRead = RdProgModeFromXmlString(xmlString, "/Project/ProgMode", out progMode);
				if (isProgModeRead)
				{
					pj.ProgModeObj = progMode;
					pj.ProgModeObj.IsActive = false;
					if (pj.ProgModeObj.ProgModeMpuVars != null && pj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509.Count > 0)
						pj.ProgModeObj.IsActive = true;
				}
				//
				CanMode canMode = new CanMode();
				var isCanModeRead = RdCanModeFromXmlString(xmlString, "/Project/CanMode", out canMode);
				if (isCanModeRead)
				{
					pj.CanModeObj = canMode;
				}
				return true;
            }
			catch (Exception ex)
			{
				// Unlike the file loader, this caption uses the fixed word "Error" rather than
				// Lang.Instance.Word_Error.
				Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
				Message = ex.Message;
				MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
		}
        /// <summary>
        /// Writes pj as a new XML document to fullFilePath, replacing any existing file, and
        /// returns true; on failure it shows a message and returns false. Under the Project root it
        /// writes ProgMode (only when ProgModeObj exists), then CanMode, then PjGui, in that order.
        /// </summary>
        public static bool ProjectExportToXml(string fullFilePath, Pj pj)
        {
			//
			string LeadSpacer1 = string.Empty;
			string LeadSpacer2 = string.Empty;
            try
            {
                //
                // PROJECT-Section
                // <PROJECT>
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xNodeDecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(xNodeDecl);
				//
				XmlNode xNodeProject = xmlDoc.CreateElement("Project");
                xmlDoc.AppendChild(xNodeProject);
				//
				XmlAttribute xAttrWasClosed = xmlDoc.CreateAttribute("wasClosed");
				// wasClosed is always written as "True". The loaders show their not-closed notice
				// only when the value RdProjectInfo reads back is false.
				xAttrWasClosed.Value = "True";
				xNodeProject.Attributes.Append(xAttrWasClosed);
				//
				// PROG_MODE-Section (optional)
				// <PROG_MODE>
				XmlNode xNodeProgMode;
				// Inside ProgMode, a set is written only when its variable object is non-null, and
				// its node is appended only when the writer returns a node. The order is Prog,
				// Cmd, Sta, Mode, StopMode, Din, Dout, Int, Inp, App, Dev, Mpu, Mpm, Mul, Doc.
				// Writers by set: C509 for Prog, Int, Inp, App, Dev, Mpu and Mul; C502 for Cmd,
				// Sta, Mode, StopMode, Din and Dout; C504 for Mpm; WrCollString for Doc.
				if (pj.ProgModeObj != null)
				{
					XmlNode xNodeX1 = xmlDoc.CreateElement("ProgMode");
					xNodeProject.AppendChild(xNodeX1);
					if (pj.ProgModeObj.ProgModeProgVars != null)
					{
						// The ProgVars set gets ProgramName as its name argument, while every
						// other set passes its own Name. ProgModeExport passes
						// ProgModeProgVars.Name here instead.
						XmlNode xNode = WrCollC509(pj.ProgModeObj.ProgModeProgVars.ColModeVarsC509, 
							"ProgVars", "ProgVar", xmlDoc, 
							pj.ProgModeObj.ProgModeProgVars.Changed, 
							pj.ProgModeObj.ProgModeProgVars.Info, 
							pj.ProgModeObj.ProgModeProgVars.Locked, 
							pj.ProgModeObj.ProgramName);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeCmdVars != null)
					{
						XmlNode xNode = WrCollC502(pj.ProgModeObj.ProgModeCmdVars.ColModeVarsC502, 
							"CmdVars", "CmdVar", xmlDoc, 
							pj.ProgModeObj.ProgModeCmdVars.Changed, 
							pj.ProgModeObj.ProgModeCmdVars.Info, 
							pj.ProgModeObj.ProgModeCmdVars.Locked, 
							pj.ProgModeObj.ProgModeCmdVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeStaVars != null)
					{
						XmlNode xNode = WrCollC502(pj.ProgModeObj.ProgModeStaVars.ColModeVarsC502, 
							"StaVars", "StaVar", xmlDoc, 
							pj.ProgModeObj.ProgModeStaVars.Changed, 
							pj.ProgModeObj.ProgModeStaVars.Info, 
							pj.ProgModeObj.ProgModeStaVars.Locked, 
							pj.ProgModeObj.ProgModeStaVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeModeVars != null)
					{
						XmlNode xNode = WrCollC502(pj.ProgModeObj.ProgModeModeVars.ColModeVarsC502, 
							"ModeVars", "ModeVar", xmlDoc, 
							pj.ProgModeObj.ProgModeModeVars.Changed, 
							pj.ProgModeObj.ProgModeModeVars.Info, 
							pj.ProgModeObj.ProgModeModeVars.Locked, 
							pj.ProgModeObj.ProgModeModeVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeStopModeVars != null)
					{
						XmlNode xNode = WrCollC502(pj.ProgModeObj.ProgModeStopModeVars.ColModeVarsC502, 
							"StopModeVars", "StopModeVar", xmlDoc, 
							pj.ProgModeObj.ProgModeStopModeVars.Changed, 
							pj.ProgModeObj.ProgModeStopModeVars.Info, 
							pj.ProgModeObj.ProgModeStopModeVars.Locked, 
							pj.ProgModeObj.ProgModeStopModeVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeDinVars != null)
					{
						XmlNode xNode = WrCollC502(pj.ProgModeObj.ProgModeDinVars.ColModeVarsC502, 
							"DinVars", "DinVar", xmlDoc, 
							pj.ProgModeObj.ProgModeDinVars.Changed, 
							pj.ProgModeObj.ProgModeDinVars.Info, 
							pj.ProgModeObj.ProgModeDinVars.Locked, 
							pj.ProgModeObj.ProgModeDinVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeDoutVars != null)
					{
						XmlNode xNode = WrCollC502(pj.ProgModeObj.ProgModeDoutVars.ColModeVarsC502, 
							"DoutVars", "DoutVar", xmlDoc, 
							pj.ProgModeObj.ProgModeDoutVars.Changed, 
							pj.ProgModeObj.ProgModeDoutVars.Info, 
							pj.ProgModeObj.ProgModeDoutVars.Locked, 
							pj.ProgModeObj.ProgModeDoutVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeIntVars != null)
					{
						XmlNode xNode = WrCollC509(pj.ProgModeObj.ProgModeIntVars.ColModeVarsC509, 
							"IntVars", "IntVar", xmlDoc, 
							pj.ProgModeObj.ProgModeIntVars.Changed, 
							pj.ProgModeObj.ProgModeIntVars.Info, 
							pj.ProgModeObj.ProgModeIntVars.Locked, 
							pj.ProgModeObj.ProgModeIntVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeInpVars != null)
					{
						XmlNode xNode = WrCollC509(pj.ProgModeObj.ProgModeInpVars.ColModeVarsC509, 
							"InpVars", "InpVar", xmlDoc, 
							pj.ProgModeObj.ProgModeInpVars.Changed, 
							pj.ProgModeObj.ProgModeInpVars.Info, 
							pj.ProgModeObj.ProgModeInpVars.Locked, 
							pj.ProgModeObj.ProgModeInpVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeAppVars != null)
					{
						XmlNode xNode = WrCollC509(pj.ProgModeObj.ProgModeAppVars.ColModeVarsC509, 
							"AppVars", "AppVar", xmlDoc, 
							pj.ProgModeObj.ProgModeAppVars.Changed, 
							pj.ProgModeObj.ProgModeAppVars.Info, 
							pj.ProgModeObj.ProgModeAppVars.Locked, 
							pj.ProgModeObj.ProgModeAppVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeDevVars != null)
					{
						XmlNode xNode = WrCollC509(pj.ProgModeObj.ProgModeDevVars.ColModeVarsC509, 
							"DevVars", "DevVar", xmlDoc,  
							pj.ProgModeObj.ProgModeDevVars.Changed, 
							pj.ProgModeObj.ProgModeDevVars.Info, 
							pj.ProgModeObj.ProgModeDevVars.Locked, 
							pj.ProgModeObj.ProgModeDevVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeMpuVars != null)
					{
						XmlNode xNode = WrCollC509(pj.ProgModeObj.ProgModeMpuVars.ColModeVarsC509, 
							"MpuVars", "MpuVar", xmlDoc, 
							pj.ProgModeObj.ProgModeMpuVars.Changed, 
							pj.ProgModeObj.ProgModeMpuVars.Info, 
							pj.ProgModeObj.ProgModeMpuVars.Locked, 
							pj.ProgModeObj.ProgModeMpuVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeMpmVars != null)
					{
						XmlNode xNode = WrCollC504(pj.ProgModeObj.ProgModeMpmVars.ColModeVarsC504, 
							"MpmVars", "MpmVar", xmlDoc, 
							pj.ProgModeObj.ProgModeMpmVars.Changed, 
							pj.ProgModeObj.ProgModeMpmVars.Info, 
							pj.ProgModeObj.ProgModeMpmVars.Locked, 
							pj.ProgModeObj.ProgModeMpmVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeMulVars != null)
					{
						XmlNode xNode = WrCollC509(pj.ProgModeObj.ProgModeMulVars.ColModeVarsC509, 
							"MulVars", "MulVar", xmlDoc, 
							pj.ProgModeObj.ProgModeMulVars.Changed, 
							pj.ProgModeObj.ProgModeMulVars.Info, 
							pj.ProgModeObj.ProgModeMulVars.Locked, 
							pj.ProgModeObj.ProgModeMulVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (pj.ProgModeObj.ProgModeDocVars != null)
					{
						XmlNode xNode = WrCollString(pj.ProgModeObj.ProgModeDocVars.ColModeVarsString, 
							"DocVars", "DocVar", xmlDoc, 
							pj.ProgModeObj.ProgModeDocVars.Changed, 
							pj.ProgModeObj.ProgModeDocVars.Info, 
							pj.ProgModeObj.ProgModeDocVars.Locked, 
							pj.ProgModeObj.ProgModeDocVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
				}
				// The CanMode element is created and appended even when none of its sets exists,
				// so the file always contains one. The variable xNodeProgMode holds this CanMode
				// element.
				xNodeProgMode = xmlDoc.CreateElement("CanMode");
				xNodeProject.AppendChild(xNodeProgMode);
				//
				// CAN_MODE-Section (optional)
				// <CAN_MODE>
				if (pj.CanModeObj.CanModeMovVars != null)
				{
					XmlNode xNode = WrCollC508(pj.CanModeObj.CanModeMovVars.ColModeVarsC508, 
						"MovVars", "MovVar", xmlDoc, 
						pj.CanModeObj.CanModeMovVars.Changed, 
						pj.CanModeObj.CanModeMovVars.Info, 
						pj.CanModeObj.CanModeMovVars.Locked, 
						pj.CanModeObj.CanModeMovVars.Name);
					if (xNode != null)
					{
						xNodeProgMode.AppendChild(xNode);
					}
				}
				if (pj.CanModeObj.CanModeParVars != null)
				{
					XmlNode xNode = WrCollC509(pj.CanModeObj.CanModeParVars.ColModeVarsC509, 
						"ParVars", "ParVar", xmlDoc, 
						pj.CanModeObj.CanModeParVars.Changed, 
						pj.CanModeObj.CanModeParVars.Info, 
						pj.CanModeObj.CanModeParVars.Locked, 
						pj.CanModeObj.CanModeParVars.Name);
					if (xNode != null)
					{
						xNodeProgMode.AppendChild(xNode);
					}
				}
				if (pj.CanModeObj.CanModeMonVars != null)
				{
					XmlNode xNode = WrCollC509(pj.CanModeObj.CanModeMonVars.ColModeVarsC509, 
						"MonVars", "MonVar", xmlDoc, 
						pj.CanModeObj.CanModeMonVars.Changed, 
						pj.CanModeObj.CanModeMonVars.Info, 
						pj.CanModeObj.CanModeMonVars.Locked, 
						pj.CanModeObj.CanModeMonVars.Name);
					if (xNode != null)
					{
						xNodeProgMode.AppendChild(xNode);
					}
				}
				//
				// Neuer Node für Gui eröffnen ...
				//
				XmlNode xNodeGui = xmlDoc.CreateElement("PjGui");
				xNodeProject.AppendChild(xNodeGui);
				//
				// GUI-Section (optional)
				// <GUI>
				if (pj.PjGuiObj != null)
				{
					XmlNode xNode = WrCollPjGuiControls(pj.PjGuiObj, 
						"Controls", "Control", xmlDoc, 
						pj.PjGuiObj.Changed, 
						pj.PjGuiObj.Info, 
						pj.PjGuiObj.Locked, 
						pj.PjGuiObj.Name);
					if (xNode != null)
					{
						xNodeGui.AppendChild(xNode);
					}
				}
				// Save is called only after the whole tree has been built, so an exception while
				// building leaves any existing file at the path untouched.
				xmlDoc.Save(fullFilePath);
                return true;
            }
			catch (Exception ex)
			{
				Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
				Message = ex.Message;
				MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
		}
        /// <summary>
        /// Writes a ProgMode tree as its own document, with ProgMode as the root element and no
        /// Project wrapper. The per-set rules, writers and order are the same as in
        /// ProjectExportToXml.
        /// </summary>
        public static bool ProgModeExport(ProgMode progMode, string fullFilePath)
        {
			//
			string LeadSpacer1 = string.Empty;
			string LeadSpacer2 = string.Empty;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xNodeDecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(xNodeDecl);
				//
				// PROG_MODE-Section (optional)
				// <PROG_MODE>
				if (progMode != null)
				{
					XmlNode xNodeX1 = xmlDoc.CreateElement("ProgMode");
					xmlDoc.AppendChild(xNodeX1);
					if (progMode.ProgModeProgVars != null)
					{
						XmlNode xNode = WrCollC509(progMode.ProgModeProgVars.ColModeVarsC509, 
							"ProgVars", "ProgVar", xmlDoc, 
							progMode.ProgModeProgVars.Changed, 
							progMode.ProgModeProgVars.Info, 
							progMode.ProgModeProgVars.Locked, 
							progMode.ProgModeProgVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeCmdVars != null)
					{
						XmlNode xNode = WrCollC502(progMode.ProgModeCmdVars.ColModeVarsC502, 
							"CmdVars", "CmdVar", xmlDoc, 
							progMode.ProgModeCmdVars.Changed, 
							progMode.ProgModeCmdVars.Info, 
							progMode.ProgModeCmdVars.Locked, 
							progMode.ProgModeCmdVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeStaVars != null)
					{
						XmlNode xNode = WrCollC502(progMode.ProgModeStaVars.ColModeVarsC502, 
							"StaVars", "StaVar", xmlDoc, 
							progMode.ProgModeStaVars.Changed, 
							progMode.ProgModeStaVars.Info, 
							progMode.ProgModeStaVars.Locked, 
							progMode.ProgModeStaVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeModeVars != null)
					{
						XmlNode xNode = WrCollC502(progMode.ProgModeModeVars.ColModeVarsC502, 
							"ModeVars", "ModeVar", xmlDoc, 
							progMode.ProgModeModeVars.Changed, 
							progMode.ProgModeModeVars.Info, 
							progMode.ProgModeModeVars.Locked, 
							progMode.ProgModeModeVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeStopModeVars != null)
					{
						XmlNode xNode = WrCollC502(progMode.ProgModeStopModeVars.ColModeVarsC502, 
							"StopModeVars", "StopModeVar", xmlDoc, 
							progMode.ProgModeStopModeVars.Changed, 
							progMode.ProgModeStopModeVars.Info, 
							progMode.ProgModeStopModeVars.Locked, 
							progMode.ProgModeStopModeVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeDinVars != null)
					{
						XmlNode xNode = WrCollC502(progMode.ProgModeDinVars.ColModeVarsC502, 
							"DinVars", "DinVar", xmlDoc, 
							progMode.ProgModeDinVars.Changed, 
							progMode.ProgModeDinVars.Info, 
							progMode.ProgModeDinVars.Locked, 
							progMode.ProgModeDinVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeDoutVars != null)
					{
						XmlNode xNode = WrCollC502(progMode.ProgModeDoutVars.ColModeVarsC502, 
							"DoutVars", "DoutVar", xmlDoc, 
							progMode.ProgModeDoutVars.Changed, 
							progMode.ProgModeDoutVars.Info, 
							progMode.ProgModeDoutVars.Locked, 
							progMode.ProgModeDoutVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeIntVars != null)
					{
						XmlNode xNode = WrCollC509(progMode.ProgModeIntVars.ColModeVarsC509, 
							"IntVars", "IntVar", xmlDoc, 
							progMode.ProgModeIntVars.Changed, 
							progMode.ProgModeIntVars.Info, 
							progMode.ProgModeIntVars.Locked, 
							progMode.ProgModeIntVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeInpVars != null)
					{
						XmlNode xNode = WrCollC509(progMode.ProgModeInpVars.ColModeVarsC509, 
							"InpVars", "InpVar", xmlDoc, 
							progMode.ProgModeInpVars.Changed, 
							progMode.ProgModeInpVars.Info, 
							progMode.ProgModeInpVars.Locked, 
							progMode.ProgModeInpVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeAppVars != null)
					{
						XmlNode xNode = WrCollC509(progMode.ProgModeAppVars.ColModeVarsC509, 
							"AppVars", "AppVar", xmlDoc, 
							progMode.ProgModeAppVars.Changed, 
							progMode.ProgModeAppVars.Info, 
							progMode.ProgModeAppVars.Locked, 
							progMode.ProgModeAppVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeDevVars != null)
					{
						XmlNode xNode = WrCollC509(progMode.ProgModeDevVars.ColModeVarsC509, 
							"DevVars", "DevVar", xmlDoc, 
							progMode.ProgModeDevVars.Changed, 
							progMode.ProgModeDevVars.Info, 
							progMode.ProgModeDevVars.Locked, 
							progMode.ProgModeDevVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeMpuVars != null)
					{
						XmlNode xNode = WrCollC509(progMode.ProgModeMpuVars.ColModeVarsC509, 
							"MpuVars", "MpuVar", xmlDoc, 
							progMode.ProgModeMpuVars.Changed, 
							progMode.ProgModeMpuVars.Info, 
							progMode.ProgModeMpuVars.Locked, 
							progMode.ProgModeMpuVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeMpmVars != null)
					{
						XmlNode xNode = WrCollC504(progMode.ProgModeMpmVars.ColModeVarsC504, 
							"MpmVars", "MpmVar", xmlDoc, 
							progMode.ProgModeMpmVars.Changed, 
							progMode.ProgModeMpmVars.Info, 
							progMode.ProgModeMpmVars.Locked, 
							progMode.ProgModeMpmVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeMulVars != null)
					{
						XmlNode xNode = WrCollC509(progMode.ProgModeMulVars.ColModeVarsC509, 
							"MulVars", "MulVar", xmlDoc, 
							progMode.ProgModeMulVars.Changed, 
							progMode.ProgModeMulVars.Info, 
							progMode.ProgModeMulVars.Locked, 
							progMode.ProgModeMulVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
					if (progMode.ProgModeDocVars != null)
					{
						XmlNode xNode = WrCollString(progMode.ProgModeDocVars.ColModeVarsString, 
							"DocVars", "DocVar", xmlDoc, 
							progMode.ProgModeDocVars.Changed, 
							progMode.ProgModeDocVars.Info, 
							progMode.ProgModeDocVars.Locked, 
							progMode.ProgModeDocVars.Name);
						if (xNode != null)
						{
							xNodeX1.AppendChild(xNode);
						}
					}
				}
				xmlDoc.Save(fullFilePath);
                return true;
            }
			catch (Exception ex)
			{
				Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
				Message = ex.Message;
				MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
        }
        /// <summary>
        /// Writes a single C502 collection to its own file, using the element WrCollC502 builds as
        /// the document root. Errors are reported and return false, the same way as in the other
        /// exporters.
        /// </summary>
        public static bool ExportToXmlCollC502(string fullFilePath, ObservableCollection<C502> coll, 
			string root, 
			DateTime changed, string info, bool locked, string name)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xNodeDecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(xNodeDecl);
                //
                if (coll != null)
				{
					// The item element name is root without its last character, for example
					// "CmdVars" gives "CmdVar". An empty root makes Remove throw, and the catch
					// block reports that.
					string single = root.Remove(root.Length - 1, 1);
					XmlNode xNode = WrCollC502(coll, root, single, 
						xmlDoc,
						changed,
						info,
						locked,
						name);
					// If the writer returns null and the collection is empty, a bare root element
					// is written so the file still has a root. If it returns null for a non-empty
					// collection, nothing is appended before saving.
					if (xNode != null)
					{
						xmlDoc.AppendChild(xNode);
					}
					else if (coll.Count == 0)
					{
						xmlDoc.AppendChild(xmlDoc.CreateElement(root));
					}
				}
				// If coll is null, the document is saved with only its declaration.
				xmlDoc.Save(fullFilePath);
                return true;
            }
			catch (Exception ex)
			{
				Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
				Message = ex.Message;
				MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
		}
        /// <summary>
        /// Does for C504 collections, through WrCollC504, what ExportToXmlCollC502 does for C502,
        /// including how the item name is derived and the fallback for an empty collection.
        /// </summary>
        public static bool ExportToXmlCollC504(string fullFilePath, ObservableCollection<C504> coll, 
			string root, 
			DateTime changed, string info, bool locked, string name)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xNodeDecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(xNodeDecl);
                //
                if (coll != null)
				{
					// For example, root "MpmVars" gives the item name "MpmVar". root must have at
					// least one character.
					string single = root.Remove(root.Length - 1, 1);
					XmlNode xNode = WrCollC504(coll, root, single, 
						xmlDoc, 
						changed,
						info,
						locked,
						name);
					if (xNode != null)
					{
						xmlDoc.AppendChild(xNode);
					}
					else if (coll.Count == 0)
					{
						xmlDoc.AppendChild(xmlDoc.CreateElement(root));
					}
				}
				// XmlDocument.Save creates the file or overwrites an existing one at this path.
				xmlDoc.Save(fullFilePath);
                return true;
            }
			catch (Exception ex)
			{
				Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
				Message = ex.Message;
				MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
		}
	}
}
