/*
 * Declares shared enums, a project-download delegate and interfaces for named, lockable sets of
 * mode variables. Each IModeVarsXxx interface extends IModeVars, so an implementer exposes Name,
 * Changed, Info and Locked plus one typed ObservableCollection, whose change notifications WPF
 * bindings can follow.
 */
using Microsoft.Win32;
using ProjectExplorer.FCP;
using ProjectExplorer.LANRELIA;
using System;
using System.Windows;
using System.Windows.Forms;

namespace ProjectExplorer
{
    public delegate void DelegProjectDownloaded(object sender, ProjectDownloadedEventHandlerArgs e);

    /// <summary>
    /// Members have no explicit values, so they number from 0 in order; Null is 0, the default of
    /// an unset field, and reordering members changes their stored numbers.
    /// </summary>
    public enum EnumVariant
    {
        Null,
        One,
        Two,
        Three,
        Four,
    }

    public enum EnumDebugType
    {
        None,
        Info,
    }

    public enum EnumUserLevel
    {
        Operator,
        Technician,
    }

    public enum EnumTraceTriger
    {
        None,
        Time,
        Cycle
    }

    public enum EnumMovMode
    {
        PosAbs,
        PosRel,
        Vel,
        Curr
    }

    public enum EnumProviderTypes { None, miCanStick_USB, xUSB_CAN, xLAN_CAN, xWLAN_CAN }

    interface IModeVarsC504 : IModeVars
    {
        System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.C504> ColModeVarsC504 { get; set; }
    }

    interface IModeVarsC502 : IModeVars
    {
        System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.C502> ColModeVarsC502 { get; set; }
    }

    interface IModeVarsC508 : IModeVars
    {
        System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.C508> ColModeVarsC508 { get; set; }
    }

    interface IModeVarsC509 : IModeVars
    {
        System.Collections.ObjectModel.ObservableCollection<ProjectExplorer.C509> ColModeVarsC509 { get; set; }
    }

    /// <summary>
    /// Only this interface says internal outright; the others, having no modifier, are internal by
    /// default as well.
    /// </summary>
    internal interface IModeVarsString : IModeVars
    {
        System.Collections.ObjectModel.ObservableCollection<string> ColModeVarsString { get; set; }
    }

    interface IModeVars
    {
        string Name { get; set; }
        System.DateTime Changed { get; set; }
        string Info { get; set; }
        bool Locked { get; set; }
    }

    public enum EnumTestMovingMode { Continuous, OneWay, Duration }
    
}
