/*
 * Builds the in-memory project models ProgMode, CanMode and PjGui from project XML, taken either
 * from a file path or from an XML string. The ProgMode readers first fill the program identity
 * numbers through RdProgModeProjectInfo. They then pass each section path to a typed RdColl*
 * reader, whose collection and out settings (changed, info, locked, name) are copied onto the
 * matching sub-object. RdSettingsInfo and RdProjectInfo read single node attributes, each with its
 * own default. A missing file, an empty string or an exception is reported with a modal WPF
 * message box built in the class's static Caption and Message, after which the reader returns
 * false.
 */
namespace ProjectExplorer.LANRELIA
{
  using System;
  using System.IO;
  using System.Reflection;
  using System.Windows;
  using System.Windows.Data;
  using System.Xml;

  /// <summary>
  /// Hier werden globalen Methoden für die Projekte zusammengefasst, die In der Regel durch das
  /// Einlesen von XML-Files auf entsprechende Variablenstrukturen geschieht.
  /// </summary>
  public static partial class UtiPj
  {
    #region functions
    /// <summary>
    /// Fills six program identity numbers from the children of one node. Each child's trimmed n
    /// attribute picks the target, and its v attribute is parsed with Convert.ToInt32. Unknown
    /// names are ignored, and a repeated name overwrites the earlier value, so children with
    /// n="ProgramId" v="3" and then n="ProgramId" v="7" give 7. A null node returns false without a
    /// message.
    /// </summary>
    public static bool RdProgModeProjectInfo(XmlNode node, out int programId, out int programVersion, out int settingsId, out int programDateStamp, out int programTimeStamp, out int generatorVersion)
    {
      // Every output starts at 0 and stays 0 unless a child with its name is found, also when the
      // method returns false.
      programId = 0;
      programVersion = 0;
      settingsId = 0;
      programDateStamp = 0;
      programTimeStamp = 0;
      generatorVersion = 0;

      if (node == null)
      {
        return false;
      }

      try
      {
        XmlNodeList nodeList = node.ChildNodes;
        // A child with no n or v attribute throws a NullReferenceException, and so does a
        // non-element child such as an XML comment, whose Attributes is null. A v that is not an
        // integer throws a FormatException. Any of these ends the loop in the catch below, and
        // values read before that child remain in the outputs.
        foreach (XmlNode item in nodeList)
        {
          if (item.Attributes["n"].Value.Trim() == "ProgramId")
          {
            programId = Convert.ToInt32(item.Attributes["v"].Value);
          }
          else if (item.Attributes["n"].Value.Trim() == "ProgramVersion")
          {
            programVersion = Convert.ToInt32(item.Attributes["v"].Value);
          }
          else if (item.Attributes["n"].Value.Trim() == "SettingsId")
          {
            settingsId = Convert.ToInt32(item.Attributes["v"].Value);
          }
          else if (item.Attributes["n"].Value.Trim() == "DateStamp")
          {
            programDateStamp = Convert.ToInt32(item.Attributes["v"].Value);
          }
          else if (item.Attributes["n"].Value.Trim() == "TimeStamp")
          {
            programTimeStamp = Convert.ToInt32(item.Attributes["v"].Value);
          }
          else if (item.Attributes["n"].Value.Trim() == "GeneratorVersion")
          {
            generatorVersion = Convert.ToInt32(item.Attributes["v"].Value);
          }
        }

        // True is returned even when no child carried a known name, in which case all six outputs
        // are 0.
        return true;
      }

      catch (Exception ex)
      {
        // The caption carries the method name found by reflection. The box is modal, so the false
        // result is only returned once the user closes it.
        Caption = "Error " + MethodBase.GetCurrentMethod().Name;
        Message = ex.Message + "\n";
        Message += "Fehler beim Lesen der Settings-Information!";
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }
    /// <summary>
    /// Reads the wasClosed attribute of a project node as a boolean. A missing attribute, or text
    /// that Convert.ToBoolean rejects such as 1 or yes, leaves false and still returns true. Only a
    /// null node gives false.
    /// </summary>
    public static bool RdProjectInfo(XmlNode node, out bool wasClosed)
    {
      wasClosed = false;
      if (node == null)
      {
          return false;
      }

      try
      {
        // The inner catch turns a missing attribute or unparsable text into the default false
        // rather than into an error report.
        try { wasClosed = Convert.ToBoolean(node.Attributes["wasClosed"].Value); }
        catch { }
        return true;
      }
      catch (Exception ex)
      {
        Caption = "Error " + MethodBase.GetCurrentMethod().Name;
        Message = ex.Message + "\n";
        Message += "Fehler beim Lesen der ProgMode-Information!";
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    /// <summary>
    /// Reads the changed, info, locked and name attributes of one settings node. Each is read in
    /// its own try, so a missing or malformed attribute keeps only that output's default while the
    /// others are still read. Any non-null node returns true, even one without any of these
    /// attributes.
    /// </summary>
    public static bool RdSettingsInfo(XmlNode node, out DateTime changed, out string info, out bool locked, out string name)
    {
      // The default for changed is the time of this call, so a node without a readable changed
      // attribute looks freshly modified.
      changed = DateTime.Now;
      info = string.Empty;
      locked = false;
      name = string.Empty;
      if (node == null)
      {
        return false;
      }

      try
      {
        // Convert.ToDateTime parses with the current culture, so the same text may read
        // differently, or fail, under other regional settings. A failure keeps the call time from
        // above.
        try { changed = Convert.ToDateTime(node.Attributes["changed"].Value); }
        catch { }
        
        // Info and name are trimmed, so whitespace around the attribute text is never stored.
        try { info = node.Attributes["info"].Value.Trim(); }
        catch { }
        
        try { locked = Convert.ToBoolean(node.Attributes["locked"].Value); }
        catch { }

        try { name = node.Attributes["name"].Value.Trim(); }
        catch { }

		return true;
      }
      catch (Exception ex)
      {
        // The caption here is built from the localized error word in Lang.Instance, where most
        // readers in this file use a fixed English word.
        Caption = string.Format("{0} {1}", Lang.Instance.Word_Error, MethodBase.GetCurrentMethod().Name);
        Message = ex.Message + "\n";
        Message += "Fehler beim Lesen der Settings-Information!";
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    /// <summary>
    /// Builds a ProgMode from a project XML file. The root argument is an XPath prefixed to every
    /// section path: a root R reads R/ProgVars, R/CmdVars and so on. A missing file or any
    /// exception returns false after a message box. progMode is then fresh in the first case and
    /// partly filled in the second.
    /// </summary>
    public static bool RdProgModeFromXml(string fullFilePath, string root, out ProgMode progMode)
    {
      // Assigned before the try, so the out parameter holds an object on every return path.
      progMode = new ProgMode();

      try
      {
        // The existence check comes first, so a missing file gets its own message naming the path
        // instead of the generic load error.
        if (File.Exists(fullFilePath))
        {
          // Projektinfo
          int programId = -1;
          // These -1 defaults, and 0 for settingsId, survive only when ProgVars is missing or has
          // no children. RdProgModeProjectInfo resets all its outputs to 0 first, so a ProgVars
          // node without a ProgramId entry gives 0, not -1.
          int programVersion = -1;
          int settingsId = 0;
          int programDateStamp = -1;
          int programTimeStamp = -1;
          int generatorVersion = -1;

          // Settingsinfo
          DateTime changed = DateTime.Now;
          // The settings locals are overwritten by the out parameters of each section reader below
          // and reused for the next section. Each section's values must therefore be copied off
          // before the following call.
          string info = string.Empty;
          bool locked = false;
          string name = string.Empty;

          // The document is parsed here only to reach the ProgVars node for the identity numbers.
          // Each section below is passed fullFilePath and read by its own collection reader.
          XmlDocument doc = new System.Xml.XmlDocument();
          doc.Load(fullFilePath);
          
          /*
           * Projekt-Wurzel
           */
          XmlNode progMode_Node = doc.SelectSingleNode(root);

          /*
           * ProgramInfo
           */
          progMode.ProgramName = Path.GetFileNameWithoutExtension(fullFilePath);
          // ProgramName has just been set from the file name; for example, C:\p\Mill.xml gives
          // Mill. The identity numbers come from the same ProgVars node that also holds the
          // program variables, and are read only when that node has children.
          XmlNode projectInfoNode = doc.SelectSingleNode(string.Format("{0}/ProgVars", root));
          if (projectInfoNode != null && projectInfoNode.ChildNodes.Count > 0)
          {
            // On failure this call shows its own message box, and loading continues with the
            // outputs as far as they were read.
            RdProgModeProjectInfo(projectInfoNode, out programId, out programVersion, out settingsId, out programDateStamp, out programTimeStamp, out generatorVersion);
          }

            // These values are written even when ProgVars was absent, so such a file gives -1 for
            // every number except SettingsId, which is 0.
            progMode.ProgramId.VarValueWrite = programId;
          progMode.ProgramVersion.VarValueWrite = programVersion;
          progMode.SettingsId.VarValueWrite = settingsId;
          progMode.ProgramDateStamp.VarValueWrite = programDateStamp;
          progMode.ProgramTimeStamp.VarValueWrite = programTimeStamp;
          progMode.GeneratorVersion.VarValueWrite = generatorVersion;
          
          /*
           * ProgVars
           */
          progMode.ProgModeProgVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, string.Format("{0}/ProgVars", root), "ProgVar", out changed, out info, out locked, out name);
          progMode.ProgModeProgVars.Changed = changed;
          progMode.ProgModeProgVars.Info = info;
          progMode.ProgModeProgVars.Locked = locked;
          progMode.ProgModeProgVars.Name = name;
          // The ProgVars section's changed time also serves as the change time of the whole
          // program.
          progMode.ProgramChanged = changed;

          // A non-blank ProgVars name replaces the file-name default; for example, name="Drill" in
          // Mill.xml makes ProgramName Drill. This must follow the ProgVars read and come before
          // the DevVars and MpmVars fallbacks that copy ProgramName.
          if (string.IsNullOrWhiteSpace(progMode.ProgModeProgVars.Name) == false)
          {
            progMode.ProgramName = progMode.ProgModeProgVars.Name;
          }

          /*
           * CmdVars
           */
          progMode.ProgModeCmdVars.ColModeVarsC502 = RdCollC502FromXml(fullFilePath, string.Format("{0}/CmdVars", root), "CmdVar", out changed, out info, out locked, out name);
          // CmdVars, StaVars, ModeVars, StopModeVars, DinVars and DoutVars are read as C502
          // collections. Their returned name is stored as is, with no fallback.
          progMode.ProgModeCmdVars.Changed = changed;
          progMode.ProgModeCmdVars.Info = info;
          progMode.ProgModeCmdVars.Locked = locked;
          progMode.ProgModeCmdVars.Name = name;

          /*
           * StaVars
           */
          progMode.ProgModeStaVars.ColModeVarsC502 = RdCollC502FromXml(fullFilePath, string.Format("{0}/StaVars", root), "StaVar", out changed, out info, out locked, out name);
          progMode.ProgModeStaVars.Changed = changed;
          progMode.ProgModeStaVars.Info = info;
          progMode.ProgModeStaVars.Locked = locked;
          progMode.ProgModeStaVars.Name = name;

          /*
           * ModeVars
           */
          progMode.ProgModeModeVars.ColModeVarsC502 = RdCollC502FromXml(fullFilePath, string.Format("{0}/ModeVars", root), "ModeVar", out changed, out info, out locked, out name);
          progMode.ProgModeModeVars.Changed = changed;
          progMode.ProgModeModeVars.Info = info;
          progMode.ProgModeModeVars.Locked = locked;
          progMode.ProgModeModeVars.Name = name;

          /*
           * StopModeVars
           */
          progMode.ProgModeStopModeVars.ColModeVarsC502 = RdCollC502FromXml(fullFilePath, string.Format("{0}/StopModeVars", root), "StopModeVar", out changed, out info, out locked, out name);
          progMode.ProgModeStopModeVars.Changed = changed;
          progMode.ProgModeStopModeVars.Info = info;
          progMode.ProgModeStopModeVars.Locked = locked;
          progMode.ProgModeStopModeVars.Name = name;

          /*
           * DinVars
           */
          progMode.ProgModeDinVars.ColModeVarsC502 = RdCollC502FromXml(fullFilePath, string.Format("{0}/DinVars", root), "DinVar", out changed, out info, out locked, out name);
          progMode.ProgModeDinVars.Changed = changed;
          progMode.ProgModeDinVars.Info = info;
          progMode.ProgModeDinVars.Locked = locked;
          progMode.ProgModeDinVars.Name = name;

          /*
           * DoutVars
           */
          progMode.ProgModeDoutVars.ColModeVarsC502 = RdCollC502FromXml(fullFilePath, string.Format("{0}/DoutVars", root), "DoutVar", out changed, out info, out locked, out name);
          progMode.ProgModeDoutVars.Changed = changed;
          progMode.ProgModeDoutVars.Info = info;
          progMode.ProgModeDoutVars.Locked = locked;
          progMode.ProgModeDoutVars.Name = name;

          /*
           * IntVars
           */
          progMode.ProgModeIntVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, string.Format("{0}/IntVars", root), "IntVar", out changed, out info, out locked, out name);
          progMode.ProgModeIntVars.Changed = changed;
          progMode.ProgModeIntVars.Info = info;
          progMode.ProgModeIntVars.Locked = locked;
          progMode.ProgModeIntVars.Name = name;

          /*
           * InpVars
           */
          progMode.ProgModeInpVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, string.Format("{0}/InpVars", root), "InpVar", out changed, out info, out locked, out name);
          progMode.ProgModeInpVars.Changed = changed;
          progMode.ProgModeInpVars.Info = info;
          progMode.ProgModeInpVars.Locked = locked;
          progMode.ProgModeInpVars.Name = name;

          /*
           * AppVars
           */
          progMode.ProgModeAppVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, string.Format("{0}/AppVars", root), "AppVar", out changed, out info, out locked, out name);
          progMode.ProgModeAppVars.Changed = changed;
          progMode.ProgModeAppVars.Info = info;
          progMode.ProgModeAppVars.Locked = locked;
          progMode.ProgModeAppVars.Name = name;

          // The grouped view wraps the collection instance that was just assigned, so it has to be
          // built after the read. A collection assigned to ColModeVarsC509 later would not be seen
          // by this view. Items are grouped by their VarGroup property.
          progMode.AppVarsGrouped = new ListCollectionView(progMode.ProgModeAppVars.ColModeVarsC509);
          progMode.AppVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));

          /*
           * DevVars
           */
          progMode.ProgModeDevVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, string.Format("{0}/DevVars", root), "DevVar", out changed, out info, out locked, out name);
          // A DevVars section without a name inherits ProgramName, which at this point is the
          // ProgVars name or else the file name.
          if (string.IsNullOrWhiteSpace(name.Trim()))
          {
            name = progMode.ProgramName;
          }

          progMode.ProgModeDevVars.Changed = changed;
          progMode.ProgModeDevVars.Info = info;
          progMode.ProgModeDevVars.Locked = locked;
          progMode.ProgModeDevVars.Name = name;

          // Same VarGroup grouping as the app variables, built on the DevVars collection.
          progMode.DevVarsGrouped = new ListCollectionView(progMode.ProgModeDevVars.ColModeVarsC509);
          progMode.DevVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));

          /*
           * MpuVars
           */
          progMode.ProgModeMpuVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, string.Format("{0}/MpuVars", root), "MpuVar", out changed, out info, out locked, out name);
          progMode.ProgModeMpuVars.Changed = changed;
          progMode.ProgModeMpuVars.Info = info;
          progMode.ProgModeMpuVars.Locked = locked;
          progMode.ProgModeMpuVars.Name = name;

          /*
           * MpmVars
           */
          progMode.ProgModeMpmVars.ColModeVarsC504 = RdCollC504FromXml(fullFilePath, string.Format("{0}/MpmVars", root), "MpmVar", out changed, out info, out locked, out name);
          // MpmVars is read as a C504 collection and takes the same ProgramName fallback as
          // DevVars.
          if (string.IsNullOrWhiteSpace(name.Trim()))
          {
            name = progMode.ProgramName;
          }

          progMode.ProgModeMpmVars.Changed = changed;
          progMode.ProgModeMpmVars.Info = info;
          progMode.ProgModeMpmVars.Locked = locked;
          progMode.ProgModeMpmVars.Name = name;

          /*
           * MulVars
           */
          progMode.ProgModeMulVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, string.Format("{0}/MulVars", root), "MulVar", out changed, out info, out locked, out name);
          progMode.ProgModeMulVars.Changed = changed;
          progMode.ProgModeMulVars.Info = info;
          progMode.ProgModeMulVars.Locked = locked;
          progMode.ProgModeMulVars.Name = name;

          /*
           * DocVars
           */
          progMode.ProgModeDocVars.ColModeVarsString = RdCollStringFromXml(fullFilePath, string.Format("{0}/DocVars", root), "DocVar", out changed, out info, out locked, out name);
          progMode.ProgModeDocVars.Changed = changed;
          progMode.ProgModeDocVars.Info = info;
          progMode.ProgModeDocVars.Locked = locked;
          progMode.ProgModeDocVars.Name = name;

          // Each DocVars string is written to DocVar01 in turn, so only the last entry remains. An
          // empty collection leaves DocVar01 as the new ProgMode had it.
          foreach (string docStr in progMode.ProgModeDocVars.ColModeVarsString)
          {
            progMode.DocVar01 = docStr;
          }

          // The MustReadActualInfoProgMode flag on C513.A is raised only after every section was
          // read without an exception.
          C513.A.MustReadActualInfoProgMode = true;
          return true;
        }
        else
        {
          // A missing file leaves progMode as the freshly constructed object from the top.
          Caption = "Error " + MethodBase.GetCurrentMethod().Name;
          Message = string.Format("Die Datei {0} ist nicht vorhanden!", fullFilePath);
          MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
      }

      catch (Exception ex)
      {
        // Any exception lands here, including an XmlException from malformed XML in Load or an
        // XPathException from an invalid root expression. progMode keeps the sections assigned
        // before the failure.
        Caption = "Error " + MethodBase.GetCurrentMethod().Name;
        Message = ex.Message + "\n";
        Message = Message + "Fehler beim Lesen der Datei: " + fullFilePath;
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    /// <summary>
    /// Builds a CanMode from a project file by reading three sections at fixed paths under
    /// /Project/CanMode: MovVars as a C508 collection, and ParVars and MonVars as C509 collections.
    /// A blank section name falls back to the file name without extension. Errors follow the same
    /// message-box-and-false pattern as RdProgModeFromXml.
    /// </summary>
    public static bool RdCanModeFromXml(string fullFilePath, string root, out CanMode canMode)
    {
      canMode = new CanMode();

      try
      {
        if (File.Exists(fullFilePath))
        {
          // Settingsinfo
          DateTime changed = DateTime.Now;
          string info = string.Empty;
          bool locked = false;
          string name = string.Empty;
          EnumMovMode moveMode = EnumMovMode.PosAbs;

          /*
           * MoveVars
           */
          changed = DateTime.Now;
          info = string.Empty;
          locked = false;
          name = string.Empty;
          moveMode = EnumMovMode.PosAbs;

          canMode.CanModeMovVars.ColModeVarsC508 = RdCollC508FromXml(fullFilePath, "/Project/CanMode/MovVars", "MovVar", out changed, out info, out locked, out name);
          // For example, a blank name read from D:\cfg\Axis1.xml becomes Axis1.
          if (string.IsNullOrWhiteSpace(name.Trim()))
          {
            name = Path.GetFileNameWithoutExtension(fullFilePath);
          }

          // Umstellung auf Einzelvariable moveMode notwendig, ist in der XML-Datei noch gemeinsam abgelegt
          switch (info.ToUpper())
          {
            // The section's info text selects the move mode without regard to case, so info="Vel"
            // gives Vel and "posrel" gives PosRel. Empty or any other text gives PosAbs. The raw
            // info text is still stored unchanged below.
            case "POSABS": moveMode = EnumMovMode.PosAbs; break;
            case "POSREL": moveMode = EnumMovMode.PosRel; break;
            case "VEL": moveMode = EnumMovMode.Vel; break;
            case "CURR": moveMode = EnumMovMode.Curr; break;
            default: moveMode = EnumMovMode.PosAbs; break;
          }

          canMode.CanModeMovVars.MoveMode = moveMode;
          canMode.CanModeMovVars.Changed = changed;
          canMode.CanModeMovVars.Info = info;
          canMode.CanModeMovVars.Locked = locked;
          canMode.CanModeMovVars.Name = name;

          /*
           * ParVars
           */
          changed = DateTime.Now;
          info = string.Empty;
          locked = false;
          name = string.Empty;

          // ParVars and MonVars get the same file-name fallback for a blank name as MovVars.
          canMode.CanModeParVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, "/Project/CanMode/ParVars", "ParVar", out changed, out info, out locked, out name);
          if (string.IsNullOrWhiteSpace(name.Trim()))
          {
            name = Path.GetFileNameWithoutExtension(fullFilePath);
          }

          canMode.CanModeParVars.Changed = changed;
          canMode.CanModeParVars.Info = info;
          canMode.CanModeParVars.Locked = locked;
          canMode.CanModeParVars.Name = name;

          /*
           * MonVars
           */
          changed = DateTime.Now;
          info = string.Empty;
          locked = false;
          name = string.Empty;

          canMode.CanModeMonVars.ColModeVarsC509 = RdCollC509FromXml(fullFilePath, "/Project/CanMode/MonVars", "MonVar", out changed, out info, out locked, out name);
          if (string.IsNullOrWhiteSpace(name.Trim()))
          {
            name = Path.GetFileNameWithoutExtension(fullFilePath);
          }

          canMode.CanModeMonVars.Changed = changed;
          canMode.CanModeMonVars.Info = info;
          canMode.CanModeMonVars.Locked = locked;
          canMode.CanModeMonVars.Name = name;

          return true;
        }
        else
        {
          Caption = "Error " + MethodBase.GetCurrentMethod().Name;
          Message = string.Format("Die Datei {0} ist nicht vorhanden!", fullFilePath);
          MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
      }

      catch (Exception ex)
      {
        Caption = "Error " + MethodBase.GetCurrentMethod().Name;
        Message = ex.Message + "\n";
        Message = Message + "Fehler beim Lesen der Datei: " + fullFilePath;
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    /// <summary>
    /// Reads the GUI control list at the fixed path /Project/PjGui/Controls. Control is passed as
    /// the element name and Property as the child element name to RdCollGuiControlFromXml. The
    /// section's settings are stored on pjGui itself rather than on a sub-object.
    /// </summary>
    public static bool RdPjGuiFromXml(string fullFilePath, string root, out PjGui pjGui)
    {
      pjGui = new PjGui();

      try
      {
        if (File.Exists(fullFilePath))
        {
          // Settingsinfo
          DateTime changed = DateTime.Now;
          string info = string.Empty;
          bool locked = false;
          string name = string.Empty;

          /*
           * Controls
           */
          changed = DateTime.Now;
          info = string.Empty;
          locked = false;
          name = string.Empty;

          pjGui.Controls = RdCollGuiControlFromXml(fullFilePath, "/Project/PjGui/Controls", "Control", "Property", out changed, out info, out locked, out name);
          pjGui.Changed = changed;
          pjGui.Info = info;
          pjGui.Locked = locked;
          pjGui.Name = name;

          return true;
        }
        else
        {
          Caption = "Error " + MethodBase.GetCurrentMethod().Name;
          Message = string.Format("Die Datei {0} ist nicht vorhanden!", fullFilePath);
          MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
      }

      catch (Exception ex)
      {
        Caption = string.Format("{0} {1}", Lang.Instance.Word_Error, MethodBase.GetCurrentMethod().Name);
        Message = ex.Message + "\n";
        Message = Message + "Fehler beim Lesen der Datei: " + fullFilePath;
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    /// <summary>
    /// String counterpart of RdProgModeFromXml: the same sections are read from xmlString with the
    /// FromXmlString readers. With no file name, ProgramName is not set here and is not replaced by
    /// the ProgVars name. A null, empty or whitespace-only string is reported as empty and returns
    /// false.
    /// </summary>
    public static bool RdProgModeFromXmlString(string xmlString, string root, out ProgMode progMode)
    {
      progMode = new ProgMode();

      try
      {
        if (string.IsNullOrWhiteSpace(xmlString) == false)
        {
          // Projektinfo
          int programId = -1;
          int programVersion = -1;
          int settingsId = 0;
          int programDateStamp = -1;
          int programTimeStamp = -1;
          int generatorVersion = -1;


          // Settingsinfo
          DateTime changed = DateTime.Now;
          string info = string.Empty;
          bool locked = false;
          string name = string.Empty;

          XmlDocument doc = new System.Xml.XmlDocument();
          // LoadXml throws an XmlException on malformed text. That ends in the catch below, with
          // progMode as constructed.
          doc.LoadXml(xmlString);

          /*
           * Projekt-Wurzel
           */
          XmlNode progMode_Node = doc.SelectSingleNode(root);

          /*
           * ProgramInfo
           */
          XmlNode projectInfoNode = doc.SelectSingleNode(string.Format("{0}/ProgVars", root));
          // Same default rule as the file reader: the numbers are -1 (SettingsId 0) only when
          // ProgVars is absent or empty.
          if (projectInfoNode != null && projectInfoNode.ChildNodes.Count > 0)
          {
            RdProgModeProjectInfo(projectInfoNode, out programId, out programVersion, out settingsId, out programDateStamp, out programTimeStamp, out generatorVersion);
          }

            progMode.ProgramId.VarValueWrite = programId;
          progMode.ProgramVersion.VarValueWrite = programVersion;
          progMode.SettingsId.VarValueWrite = settingsId;
          progMode.ProgramDateStamp.VarValueWrite = programDateStamp;
          progMode.ProgramTimeStamp.VarValueWrite = programTimeStamp;
          progMode.GeneratorVersion.VarValueWrite = generatorVersion;

          /*
           * ProgVars
           */
          progMode.ProgModeProgVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, string.Format("{0}/ProgVars", root), "ProgVar", out changed, out info, out locked, out name);
          progMode.ProgModeProgVars.Changed = changed;
          progMode.ProgModeProgVars.Info = info;
          progMode.ProgModeProgVars.Locked = locked;
          progMode.ProgModeProgVars.Name = name;
          // ProgramChanged again comes from the ProgVars section's changed value.
          progMode.ProgramChanged = changed;

          /*
           * CmdVars
           */
          progMode.ProgModeCmdVars.ColModeVarsC502 = RdCollC502FromXmlString(xmlString, string.Format("{0}/CmdVars", root), "CmdVar", out changed, out info, out locked, out name);
          progMode.ProgModeCmdVars.Changed = changed;
          progMode.ProgModeCmdVars.Info = info;
          progMode.ProgModeCmdVars.Locked = locked;
          progMode.ProgModeCmdVars.Name = name;

          /*
           * StaVars
           */
          progMode.ProgModeStaVars.ColModeVarsC502 = RdCollC502FromXmlString(xmlString, string.Format("{0}/StaVars", root), "StaVar", out changed, out info, out locked, out name);
          progMode.ProgModeStaVars.Changed = changed;
          progMode.ProgModeStaVars.Info = info;
          progMode.ProgModeStaVars.Locked = locked;
          progMode.ProgModeStaVars.Name = name;

          /*
           * ModeVars
           */
          progMode.ProgModeModeVars.ColModeVarsC502 = RdCollC502FromXmlString(xmlString, string.Format("{0}/ModeVars", root), "ModeVar", out changed, out info, out locked, out name);
          progMode.ProgModeModeVars.Changed = changed;
          progMode.ProgModeModeVars.Info = info;
          progMode.ProgModeModeVars.Locked = locked;
          progMode.ProgModeModeVars.Name = name;

          /*
           * StopModeVars
           */
          progMode.ProgModeStopModeVars.ColModeVarsC502 = RdCollC502FromXmlString(xmlString, string.Format("{0}/StopModeVars", root), "StopModeVar", out changed, out info, out locked, out name);
          progMode.ProgModeStopModeVars.Changed = changed;
          progMode.ProgModeStopModeVars.Info = info;
          progMode.ProgModeStopModeVars.Locked = locked;
          progMode.ProgModeStopModeVars.Name = name;

          /*
           * DinVars
           */
          progMode.ProgModeDinVars.ColModeVarsC502 = RdCollC502FromXmlString(xmlString, string.Format("{0}/DinVars", root), "DinVar", out changed, out info, out locked, out name);
          progMode.ProgModeDinVars.Changed = changed;
          progMode.ProgModeDinVars.Info = info;
          progMode.ProgModeDinVars.Locked = locked;
          progMode.ProgModeDinVars.Name = name;

          /*
           * DoutVars
           */
          progMode.ProgModeDoutVars.ColModeVarsC502 = RdCollC502FromXmlString(xmlString, string.Format("{0}/DoutVars", root), "DoutVar", out changed, out info, out locked, out name);
          progMode.ProgModeDoutVars.Changed = changed;
          progMode.ProgModeDoutVars.Info = info;
          progMode.ProgModeDoutVars.Locked = locked;
          progMode.ProgModeDoutVars.Name = name;

          /*
           * IntVars
           */
          progMode.ProgModeIntVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, string.Format("{0}/IntVars", root), "IntVar", out changed, out info, out locked, out name);
          progMode.ProgModeIntVars.Changed = changed;
          progMode.ProgModeIntVars.Info = info;
          progMode.ProgModeIntVars.Locked = locked;
          progMode.ProgModeIntVars.Name = name;

          /*
           * InpVars
           */
          progMode.ProgModeInpVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, string.Format("{0}/InpVars", root), "InpVar", out changed, out info, out locked, out name);
          progMode.ProgModeInpVars.Changed = changed;
          progMode.ProgModeInpVars.Info = info;
          progMode.ProgModeInpVars.Locked = locked;
          progMode.ProgModeInpVars.Name = name;

          /*
           * AppVars
           */
          progMode.ProgModeAppVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, string.Format("{0}/AppVars", root), "AppVar", out changed, out info, out locked, out name);
          progMode.ProgModeAppVars.Changed = changed;
          progMode.ProgModeAppVars.Info = info;
          progMode.ProgModeAppVars.Locked = locked;
          progMode.ProgModeAppVars.Name = name;

          progMode.AppVarsGrouped = new ListCollectionView(progMode.ProgModeAppVars.ColModeVarsC509);
          progMode.AppVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));

          /*
           * DevVars
           */
          progMode.ProgModeDevVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, string.Format("{0}/DevVars", root), "DevVar", out changed, out info, out locked, out name);
          // ProgramName is never assigned in this method, so this fallback, and the one for
          // MpmVars, copy whatever ProgramName the newly constructed ProgMode holds.
          if (string.IsNullOrWhiteSpace(name.Trim()))
          {
            name = progMode.ProgramName;
          }

          progMode.ProgModeDevVars.Changed = changed;
          progMode.ProgModeDevVars.Info = info;
          progMode.ProgModeDevVars.Locked = locked;
          progMode.ProgModeDevVars.Name = name;

          progMode.DevVarsGrouped = new ListCollectionView(progMode.ProgModeDevVars.ColModeVarsC509);
          progMode.DevVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));

          /*
           * MpuVars
           */
          progMode.ProgModeMpuVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, string.Format("{0}/MpuVars", root), "MpuVar", out changed, out info, out locked, out name);
          progMode.ProgModeMpuVars.Changed = changed;
          progMode.ProgModeMpuVars.Info = info;
          progMode.ProgModeMpuVars.Locked = locked;
          progMode.ProgModeMpuVars.Name = name;

          /*
           * MpmVars
           */
          progMode.ProgModeMpmVars.ColModeVarsC504 = RdCollC504FromXmlString(xmlString, string.Format("{0}/MpmVars", root), "MpmVar", out changed, out info, out locked, out name);
          if (string.IsNullOrWhiteSpace(name.Trim()))
          {
            name = progMode.ProgramName;
          }

          progMode.ProgModeMpmVars.Changed = changed;
          progMode.ProgModeMpmVars.Info = info;
          progMode.ProgModeMpmVars.Locked = locked;
          progMode.ProgModeMpmVars.Name = name;

          /*
           * MulVars
           */
          progMode.ProgModeMulVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, string.Format("{0}/MulVars", root), "MulVar", out changed, out info, out locked, out name);
          progMode.ProgModeMulVars.Changed = changed;
          progMode.ProgModeMulVars.Info = info;
          progMode.ProgModeMulVars.Locked = locked;
          progMode.ProgModeMulVars.Name = name;

          /*
           * DocVars
           */
          progMode.ProgModeDocVars.ColModeVarsString = RdCollStringFromXmlString(xmlString, string.Format("{0}/DocVars", root), "DocVar", out changed, out info, out locked, out name);
          progMode.ProgModeDocVars.Changed = changed;
          progMode.ProgModeDocVars.Info = info;
          progMode.ProgModeDocVars.Locked = locked;
          progMode.ProgModeDocVars.Name = name;

          // As in the file reader, DocVar01 ends up holding the last DocVars string.
          foreach (string docStr in progMode.ProgModeDocVars.ColModeVarsString)
          {
            progMode.DocVar01 = docStr;
          }

          // The flag is set only when all sections of the string were read without an exception.
          C513.A.MustReadActualInfoProgMode = true;
          return true;
        }
        else
        {
          Caption = "Error " + MethodBase.GetCurrentMethod().Name;
          Message = string.Format("Der String {0} ist leer!", "");
          MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
      }

      catch (Exception ex)
      {
        Caption = "Error " + MethodBase.GetCurrentMethod().Name;
        Message = ex.Message + "\n";
        // The whole input string follows the exception text, so a large document gives a very
        // large message box.
        Message = Message + "Fehler beim Lesen der Datei: " + xmlString;
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    /// <summary>
    /// String counterpart of RdCanModeFromXml, with the same fixed /Project/CanMode paths and the
    /// same info-to-move-mode mapping. There is no file name to fall back on, so a blank section
    /// name is stored as returned.
    /// </summary>
    public static bool RdCanModeFromXmlString(string xmlString, string root, out CanMode canMode)
    {
      canMode = new CanMode();

      try
      {
        if (string.IsNullOrWhiteSpace(xmlString) == false)
        {          
          // Settingsinfo
          DateTime changed = DateTime.Now;
          string info = string.Empty;
          bool locked = false;
          string name = string.Empty;
          EnumMovMode moveMode = EnumMovMode.PosAbs;

          /*
           * MoveVars
           */
          changed = DateTime.Now;
          info = string.Empty;
          locked = false;
          name = string.Empty;
          moveMode = EnumMovMode.PosAbs;

          canMode.CanModeMovVars.ColModeVarsC508 = RdCollC508FromXmlString(xmlString, "/Project/CanMode/MovVars", "MovVar", out changed, out info, out locked, out name);
          
          // Umstellung auf Einzelvariable moveMode notwendig, ist in der XML-Datei noch gemeinsam abgelegt
          switch (info.ToUpper())
          {
            // Upper-cased info POSABS, POSREL, VEL or CURR picks the mode; anything else,
            // including empty, gives PosAbs.
            case "POSABS": moveMode = EnumMovMode.PosAbs; break;
            case "POSREL": moveMode = EnumMovMode.PosRel; break;
            case "VEL": moveMode = EnumMovMode.Vel; break;
            case "CURR": moveMode = EnumMovMode.Curr; break;
            default: moveMode = EnumMovMode.PosAbs; break;
          }

          canMode.CanModeMovVars.MoveMode = moveMode;
          canMode.CanModeMovVars.Changed = changed;
          canMode.CanModeMovVars.Info = info;
          canMode.CanModeMovVars.Locked = locked;
          canMode.CanModeMovVars.Name = name;

          /*
           * ParVars
           */
          changed = DateTime.Now;
          info = string.Empty;
          locked = false;
          name = string.Empty;

          // ParVars and MonVars are read as C509 collections. Their settings are copied directly
          // from the out parameters.
          canMode.CanModeParVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, "/Project/CanMode/ParVars", "ParVar", out changed, out info, out locked, out name);
          canMode.CanModeParVars.Changed = changed;
          canMode.CanModeParVars.Info = info;
          canMode.CanModeParVars.Locked = locked;
          canMode.CanModeParVars.Name = name;

          /*
           * MonVars
           */
          changed = DateTime.Now;
          info = string.Empty;
          locked = false;
          name = string.Empty;

          canMode.CanModeMonVars.ColModeVarsC509 = RdCollC509FromXmlString(xmlString, "/Project/CanMode/MonVars", "MonVar", out changed, out info, out locked, out name);
          canMode.CanModeMonVars.Changed = changed;
          canMode.CanModeMonVars.Info = info;
          canMode.CanModeMonVars.Locked = locked;
          canMode.CanModeMonVars.Name = name;

          return true;
        }
        else
        {
          Caption = "Error " + MethodBase.GetCurrentMethod().Name;
          Message = string.Format("Der String ist leer!", "");
          MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
      }

      catch (Exception ex)
      {
        Caption = "Error " + MethodBase.GetCurrentMethod().Name;
        Message = ex.Message + "\n";
        Message = Message + "Fehler beim Lesen der Datei: " + xmlString;
        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }
    #endregion
  }
}
