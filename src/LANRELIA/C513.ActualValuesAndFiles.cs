/*
 * Reads a drive's live register values and its loaded-program details through a chain of SDO
 * reads, and also keeps a capped in-memory message log, runs the handlers for two background
 * command loops, lists project and drive files, and loads and saves parameter descriptions as XML.
 * GetActualValues first reads fixed object-dictionary entries. It then reads the program-specific
 * entries whose index and subindex come from the selected project's ProgModeObj, and returns
 * everything through out parameters. Errors in the public methods land in the shared Caption and
 * Message properties and are shown in a message box. ImportDsaParFromXml fills
 * CollectionHelpDsaPars, and ExportDsaParsToXmlFile writes that collection back out in the same
 * attribute layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using ProjectExplorer.FCP;
using System.Windows.Threading;
using System.Globalization;
using System.Resources;
using System.Xml.Serialization;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;

namespace ProjectExplorer.LANRELIA
{
    public partial class C513 : ViewModelBase
    {
        #region Funktionen

        /// <summary>
        /// Liest die aktuellen Istwerte und Programminformationen des Geräts mittels SdoRd-Telegrammen aus.
        /// </summary>

        public bool GetActualValues(
            int nodeId,
            out System.Data.ConnectionState deviceConnectionState,
            out int registerStatus,
            out int registerError,
            out int registerAnalogInput0,
            out int registerAnalogInput1,
            out int registerDigitalInputs,
            out int registerDigitalOutputs,
            out int position,
            out int velocity,
            out int current,
            out int electronicVoltage,
            out int powerVoltage,
            out int posFollowingError,
            out int powerEnabled,
            out int temperature,
            out int deviceMode,
            out int hallSignals,
            out int blockageRegisterStatus,
            out int homingRegisterStatus,
            out string programName,
            out int programId,
            out int programVersion,
            out int settingsId,
            out int generatorVersion,
            out DateTime programLoadedStamp,
            out int stateStep,
            out int breakPointNumber,

            out int mpuRegisterStatus,
            out int mpuRegisterError,
            out int mpuInit,
            out int mpuHomed,
            out int mpuError,
            out int mpuStatus,
            out int mpuPrgCount,
            out int hallStatus,
            out int encoderStatus)
        {
            // Starts as Connecting and is only ever changed to Broken, after a failed status read
            // or an exception. A complete successful read therefore hands Connecting back to the
            // caller.
            deviceConnectionState = System.Data.ConnectionState.Connecting;
            registerStatus = 0;
            registerError = 0;
            registerAnalogInput0 = 0;
            registerAnalogInput1 = 0;
            registerDigitalInputs = 0;
            registerDigitalOutputs = 0;
            position = 0;
            velocity = 0;
            current = 0;
            electronicVoltage = 0;
            powerVoltage = 0;
            posFollowingError = 0;
            powerEnabled = 0;
            temperature = 0;
            deviceMode = 0;
            hallSignals = 0;
            blockageRegisterStatus = 0;
            homingRegisterStatus = 0;
            programName = "";
            programId = 0;
            programVersion = 0;
            settingsId = 0;
            generatorVersion = 0;
            // Stays as the current time unless both stamp registers decode to a date; see the
            // checks on rawYear and rawTime further down.
            programLoadedStamp = DateTime.Now;
            stateStep = 0;
            breakPointNumber = 0;

            mpuRegisterStatus = 0;
            mpuRegisterError = 0;
            mpuInit = 0;
            mpuHomed = 0;
            mpuError = 0;
            mpuStatus = 0;
            mpuPrgCount = 0;
            hallStatus = 0;
            encoderStatus = 0;

            // Scratch variables reused by every program-specific read below. Each read overwrites
            // value, so a failed read must set its own fallback rather than inherit the previous
            // register's value.
            int index = 0;
            short subindex = 0;
            int value = 0;
            string txt = "";

            // Set to true only after every read has been attempted; the outer catch sets it to
            // false.
            bool retVal = false;
            int timeout = 10; // 10 ms wem SDO-Zugriff auf die Controllerkarte nicht möglich, wenn gerade ein ProcessData-Telegramm gesendet wird.

            try
            {
                #region programmunabhängige Parameter auslesen
                // The status register doubles as a reachability probe. It is read first, and its
                // failure alone aborts the whole method; every later read just falls back to a
                // default.
                SdoRes sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3002, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    registerStatus = (int)sdoRes.Value;
                }
                else
                {
                    registerStatus = 0;
                    deviceConnectionState = System.Data.ConnectionState.Broken;
                    // Asks for the program information to be read again and returns true with
                    // every other output still at its default. Callers must tell this case apart
                    // by deviceConnectionState == Broken, not by the return value.
                    A.MustReadActualInfoProgMode = true;
                    return true;
                }
                // From here on each register follows the same pattern: a nonzero Error leaves that
                // one output at 0 and the remaining reads still run.
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3001, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    registerError = (int)sdoRes.Value;
                }
                else
                {
                    registerError = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3100, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    registerAnalogInput0 = (int)sdoRes.Value;
                }
                else
                {
                    registerAnalogInput0 = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3101, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    registerAnalogInput1 = (int)sdoRes.Value;
                }
                else
                {
                    registerAnalogInput1 = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3120, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    registerDigitalInputs = (int)sdoRes.Value;
                }
                else
                {
                    registerDigitalInputs = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3150, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    registerDigitalOutputs = (int)sdoRes.Value;
                }
                else
                {
                    registerDigitalOutputs = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3762, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    position = (int)sdoRes.Value;
                }
                else
                {
                    position = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3A04, 1, timeout));
                if (sdoRes.Error == 0)
                {
                    velocity = (int)sdoRes.Value;
                }
                else
                {
                    velocity = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3262, 1, timeout));
                if (sdoRes.Error == 0)
                {
                    current = (int)sdoRes.Value;
                }
                else
                {
                    current = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3110, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    electronicVoltage = (int)sdoRes.Value;
                }
                else
                {
                    electronicVoltage = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3111, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    powerVoltage = (int)sdoRes.Value;
                }
                else
                {
                    powerVoltage = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3763, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    posFollowingError = (int)sdoRes.Value;
                }
                else
                {
                    posFollowingError = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3004, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    powerEnabled = (int)sdoRes.Value;
                }
                else
                {
                    powerEnabled = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3114, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    // Readings of zero or below are reported as 0, so temperature is never
                    // negative. For example, a raw -5 becomes 0.
                    if (sdoRes.Value > 0)
                        temperature = (int)sdoRes.Value;
                    else
                        temperature = 0;
                }
                else
                {
                    temperature = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3003, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    deviceMode = (int)sdoRes.Value;
                }
                else
                {
                    deviceMode = 0;
                }
                #endregion

                // Hall and encoder status share one index and differ only in subindex, 0 and 1.
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3128, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    hallStatus = (int)sdoRes.Value;
                }
                else
                {
                    hallStatus = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x3128, 1, timeout));
                if (sdoRes.Error == 0)
                {
                    encoderStatus = (int)sdoRes.Value;
                }
                else
                {
                    encoderStatus = 0;
                }

                if (sdoRes.Error == 0)
                {
                    blockageRegisterStatus = (int)sdoRes.Value;
                }
                else
                {
                    blockageRegisterStatus = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x37B1, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    homingRegisterStatus = (int)sdoRes.Value;
                }
                else
                {
                    homingRegisterStatus = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x5109, 1, timeout));
                if (sdoRes.Error == 0)
                {
                    breakPointNumber = (int)sdoRes.Value;
                }
                else
                {
                    breakPointNumber = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x5113, 2, timeout));
                if (sdoRes.Error == 0)
                {
                    stateStep = (int)sdoRes.Value;
                }
                else
                {
                    stateStep = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x5001, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    mpuError = (int)sdoRes.Value;
                }
                else
                {
                    mpuError = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x5002, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    mpuStatus = (int)sdoRes.Value;
                }
                else
                {
                    mpuStatus = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x5040, 0, timeout));
                if (sdoRes.Error == 0)
                {
                    mpuPrgCount = (int)sdoRes.Value;
                }
                else
                {
                    mpuPrgCount = 0;
                }
                if (sdoRes.Error == 0)
                {
                    mpuRegisterStatus = (int)sdoRes.Value;
                }
                else
                {
                    mpuRegisterStatus = 0;
                }
                if (sdoRes.Error == 0)
                {
                    mpuRegisterError = (int)sdoRes.Value;
                }
                else
                {
                    mpuRegisterError = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x5111, 1, timeout));
                if (sdoRes.Error == 0)
                {
                    mpuInit = (int)sdoRes.Value;
                }
                else
                {
                    mpuInit = 0;
                }
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, 0x5111, 2, timeout));
                if (sdoRes.Error == 0)
                {
                    mpuHomed = (int)sdoRes.Value;
                }
                else
                {
                    mpuHomed = 0;
                }
                #region programmspezifische Parameter im PGM Mode auslesen
                // The program name is assembled from twelve single-character registers, read in
                // order from ProgramName01 to ProgramName12.
                txt = string.Empty;

                // The address comes from the selected project's ProgModeObj, not from a constant.
                // Convert.ToInt16 throws if VarSubindex doesn't fit a short, which sends control
                // to the outer catch, shows an error box and returns false.
                index = SelPjObj.ProgModeObj.ProgramName01.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName01.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    // A failed character read contributes code 32, a space, which the Trim below
                    // removes again when it falls at either end of the name.
                    value = 32;
                }
                // The cast keeps the low 16 bits of the register as one UTF-16 character, so each
                // register yields exactly one character of the name.
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName02.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName02.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName03.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName03.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName04.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName04.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName05.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName05.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName06.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName06.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName07.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName07.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName08.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName08.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName09.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName09.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName10.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName10.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName11.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName11.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                index = SelPjObj.ProgModeObj.ProgramName12.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramName12.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 32;
                }
                txt += string.Format("{0}", (char)value);
                // Trim strips padding at both ends only. Reads giving 'A','B' followed by ten
                // spaces yield "AB", while a space between two letters is kept.
                programName = txt.Trim();

                // ProgramId, ProgramVersion, SettingsId and GeneratorVersion each fall back to 0
                // on a failed read, and 0 is also a value the device could report.
                index = SelPjObj.ProgModeObj.ProgramId.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramId.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 0;
                }
                programId = value;

                index = SelPjObj.ProgModeObj.ProgramVersion.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramVersion.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 0;
                }
                programVersion = value;

                index = SelPjObj.ProgModeObj.SettingsId.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.SettingsId.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 0;
                }
                settingsId = value;

                index = SelPjObj.ProgModeObj.GeneratorVersion.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.GeneratorVersion.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 0;
                }
                generatorVersion = value;

                index = SelPjObj.ProgModeObj.ProgramDateStamp.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramDateStamp.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 0;
                }
                // The date register is treated as a decimal number of the form ddMMyyyy, with the
                // time register as HHmmss.
                int rawYear = value;
                string fYear = "";
                index = SelPjObj.ProgModeObj.ProgramTimeStamp.VarIndex;
                subindex = Convert.ToInt16(SelPjObj.ProgModeObj.ProgramTimeStamp.VarSubindex);
                sdoRes = ConnControl.SdoRd(new SdoRdReq(nodeId, index, subindex, timeout));
                if (sdoRes.Error == 0)
                {
                    value = (int)sdoRes.Value;
                }
                else
                {
                    value = 0;
                }
                int rawTime = value;
                string fTime = "";
                // Only values of at least seven digits are decoded; anything smaller, including
                // the 0 fallback, leaves the default stamp. A seven-digit value is a day below 10
                // whose leading zero was lost in the integer.
                if (rawYear > 999999)
                {
                    // PadLeft restores that lost zero, so the Substring calls at offsets 0, 2 and
                    // 4 pick day, month and four-digit year.
                    fYear = rawYear.ToString().PadLeft(8, '0');
                    // Any non-negative time is accepted, including the 0 fallback, which reads as
                    // midnight.
                    if (rawTime > -1)
                    {
                        // Padding to six digits restores the hour's leading zero, e.g. 93005
                        // becomes "093005" and parses as 09:30:05.
                        fTime = rawTime.ToString().PadLeft(6, '0');
                        // The stamp is read in this fixed form whatever the current culture; a
                        // date or time out of range throws here. The catch swallows that and keeps
                        // the DateTime.Now default, so a bad stamp never fails the whole read.
                        try
                        {
                            txt = string.Format("{0}.{1}.{2} {3}:{4}:{5}", fYear.Substring(0, 2), fYear.Substring(2, 2), fYear.Substring(4, 4), fTime.Substring(0, 2), fTime.Substring(2, 2), fTime.Substring(4, 2));
                            programLoadedStamp = DateTime.ParseExact(txt, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                        }

                    }
                }

                #endregion

                // Cleared only after a fully completed pass, so an early return or an exception
                // leaves any pending request for program info in place.
                MustReadActualInfoProgMode = false;
                retVal = true;
            }
            catch (Exception ex)
            {
                // Any exception thrown during the reads, such as a failed conversion or a missing
                // ProgModeObj entry, ends up here. Caption carries the method name, and the box
                // blocks until the user closes it.
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;

                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);

                // Outputs assigned before the exception keep their read values; the rest stay at
                // their defaults.
                deviceConnectionState = System.Data.ConnectionState.Broken;
                retVal = false;
            }

            return retVal;
        }

        #region LogFile im internen RAM (ObservableCollection) schreiben

        /// <summary>
        /// Public entry point of the log; stamps the entry with the local time of the call.
        /// </summary>
        public void WriteMessage(string messageType, string caption, string message)
        {
            WriteMessage(messageType, caption, message, DateTime.Now);
        }

        void WriteMessage(string messageType, string caption, string message, DateTime timeStamp)
        {
            // The stamp is taken from the parameter, so callers of this overload control the
            // logged time.
            var info = new LogPrintItem(messageType, caption, message, timeStamp);

            WriteMessage(info);
        }

        /// <summary>
        /// Event-handler signature, so this can be subscribed directly to a source that raises
        /// InfoMessageEventArgs.
        /// </summary>
        void WriteMessage(Object sender, InfoMessageEventArgs e)
        {
            WriteMessage(e.Info);
        }

        void WriteMessage(LogPrintItem infoMessage)
        {
            // Every overload funnels here. Without a dispatcher the message is dropped silently.
            if (DispatcherObject != null)
            {
                // Calls made on the dispatcher's own thread write directly, which avoids a nested
                // Invoke on that thread.
                if (DispatcherObject.Thread == Thread.CurrentThread)
                {
                    WriteMessageInvoke(infoMessage);
                }
                else
                {
                    // Invoke blocks the calling thread until the UI thread has inserted the entry,
                    // and Send is the highest dispatcher priority. This keeps changes to the bound
                    // collection on the thread that owns it.
                    DispatcherObject.Invoke(new MessageWriter(WriteMessageInvoke), DispatcherPriority.Send, infoMessage);
                }
            }
        }

        void WriteMessageInvoke(LogPrintItem infoMessage)
        {
            // Outside debug mode entries are discarded after being marshalled, so nothing is
            // retained.
            if (IsDebug)
            {
                // Newest entries go to index 0, so the list reads newest first.
                InfoMessages.Insert(0, infoMessage);

                // Keeps at most 100 entries by trimming from the end. The 101st insert removes the
                // oldest entry, which sits at index 100.
                while (InfoMessages.Count > 100)
                {
                    InfoMessages.RemoveAt(InfoMessages.Count - 1);
                }
            }
        }

        #endregion



        #region Backgroundworker1 (RunCommand) Start-Stop
        /// <summary>
        /// Runs on the worker thread and blocks it until WritePlcCommandsLoop returns.
        /// SelectedDevice is read once here, so the loop keeps the node ID it started with.
        /// </summary>
        void BackgroundWorkerRunCommand_DoWork(object sender, DoWorkEventArgs e)
        {
            bool retVal = WritePlcCommandsLoop(sender, e, SelectedDevice.DeviceNodeId);
        }

        void BackgroundWorkerRunCommand_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A progress report of 0 is used as the signal that the loop is ready for tracing;
            // other percentages are ignored here.
            if (e.ProgressPercentage == 0)
            {
                if (IsTraceStartRequested)
                {
                    // The started flag is raised before StartTrace runs, so anything checking it
                    // during the start already sees true.
                    IsTraceStarted = true;
                    StartTrace();
                }
            }
        }

        void BackgroundWorkerRunCommand_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs once the loop ends for any reason and clears the running flag along with both
            // trace flags, ready for the next start.
            IsPlcCommandsRunning = false;
            IsTraceStartRequested = false;
            IsTraceStarted = false;
        }
        #endregion

        #region Backgroundworker2 (HandCommand) Start-Stop
        void BackgroundWorkerHandCommand_DoWork(object sender, DoWorkEventArgs e)
        {
            bool retVal = WriteHandCommandsLoop(sender, e, SelectedDevice.DeviceNodeId);
        }

        void BackgroundWorkerHandCommand_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                // Unlike the run-command handler, this one also requires IsActiveTraceTrigger and
                // leaves IsTraceStarted unchanged.
                if (IsTraceStartRequested && IsActiveTraceTrigger)
                {
                    StartTrace();
                }
            }
        }

        void BackgroundWorkerHandCommand_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Mirrors the run-command completion: the hand-command running flag is cleared and any
            // pending trace request is dropped.
            IsHandCommandsRunning = false;
            IsTraceStartRequested = false;
            IsTraceStarted = false;
        }
        #endregion


        List<string> GetFileNames()
        {
            List<string> lst = new List<string>();

            // Built from the process's current working directory, so the result depends on where
            // the program was started from, not on where the executable lies.
            string path = string.Format("{0}\\{1}\\", Environment.CurrentDirectory, _dirNameProjects);

            if (Directory.Exists(path))
            {
                // Returns full paths. A missing directory yields an empty list rather than an
                // exception.
                string[] files = Directory.GetFiles(path, "*." + _projectFileExtension);
                foreach (string file in files)
                {
                    lst.Add(file);
                }
            }

            return lst;
        }

        List<string> GetFileNamesSubDirectory(string s, string f)
        {
            List<string> lst = new List<string>();

            // The same working-directory rule applies, with the subdirectory s and the extension f
            // passed in.
            string path = string.Format("{0}\\{1}\\", Environment.CurrentDirectory, s);

            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path, "*." + f);
                foreach (string file in files)
                {
                    // Unlike GetFileNames, only bare names without directory or extension are
                    // kept, for example "Motor" for a file named Motor.drive.
                    lst.Add(Path.GetFileNameWithoutExtension(file));
                }
            }

            return lst;
        }

        public bool ImportDsaParFromXml()
        {
            try
            {
                // The collection is emptied first, so an exception on a later node leaves only the
                // entries added before it.
                CollectionHelpDsaPars.Clear();

                Par varPar;

                string materialsXmlResourceName = "ProjectExplorer.Resources.DsaParameters.xml";
                Assembly asm = Assembly.GetExecutingAssembly();
                // Reads the XML embedded in this assembly, not a file on disk. A resource name
                // that doesn't match yields null, which is turned into the exception below.
                Stream materialsXmlResourceStream = asm.GetManifestResourceStream(materialsXmlResourceName);

                if (materialsXmlResourceStream == null)
                {
                    throw new FileNotFoundException("Cannot find mappings file.", materialsXmlResourceName);
                }

                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver the loader doesn't fetch external DTDs or entities referenced
                // by the document.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(materialsXmlResourceStream);
                // Only DsaPar elements directly under a DsaPars root are taken; any other layout
                // gives an empty list and still returns true.
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/DsaPars/DsaPar");

                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    varPar = new Par();
                    // A missing attribute makes the indexer return null, and .Value then throws,
                    // which aborts the import at that node.
                    varPar.Id = xmlNode.Attributes["Id"].Value;
                    varPar.Title = xmlNode.Attributes["Title"].Value;
                    varPar.Name = xmlNode.Attributes["Name"].Value;
                    varPar.Designation = xmlNode.Attributes["Designation"].Value;
                    varPar.Description = xmlNode.Attributes["Description"].Value;
                    varPar.Html = xmlNode.Attributes["Html"].Value;
                    // Index is stored with a two-character prefix that is cut off before hex
                    // parsing, so "0x3002" becomes 0x3002, which is 12290. Without the cut,
                    // AllowHexSpecifier would reject the "0x".
                    varPar.Index = int.Parse(xmlNode.Attributes["Index"].Value.Remove(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                    // Subindex and Value are parsed as plain decimal integers, unlike Index.
                    varPar.Subindex = int.Parse(xmlNode.Attributes["Subindex"].Value);
                    varPar.Value = int.Parse(xmlNode.Attributes["Value"].Value);
                    CollectionHelpDsaPars.Add(varPar);
                }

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

        public bool ExportDsaParsToXmlFile()
        {
            try
            {
                string xmlFile = "DsaParameters.xml";

                // The target is relative to the working directory. Any existing file there is
                // removed first, so a failed save can leave no file at all.
                if (File.Exists(xmlFile)) File.Delete(xmlFile);

                XmlDocument xmlDoc = new XmlDocument();
                XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(docNode);


                XmlNode root = xmlDoc.CreateElement("DsaPars");

                #region Optional
                // document Attribute
                XmlAttribute nAttri;
                string Attribute = string.Empty;
                string Content = string.Empty;
                int n = 0;
                Attribute = "created";
                // The creation time is written in the current culture's default format, so its
                // text differs between machines.
                Content = DateTime.Now.ToString();
                nAttri = xmlDoc.CreateAttribute(Attribute);
                nAttri.Value = Content;
                root.Attributes.Append(nAttri);
                #endregion

                XmlNode driveNode;

                foreach (Par item in CollectionHelpDsaPars)
                {
                    driveNode = xmlDoc.CreateElement("DsaPar");

                    #region strNodes

                    Attribute = "Id";
                    // Null strings are written as empty attributes, so every element always
                    // carries all nine attributes.
                    Content = item.Id != null ? item.Id : string.Empty;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = Content;
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Title";
                    Content = item.Title != null ? item.Title : string.Empty;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = Content;
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Name";
                    Content = item.Name != null ? item.Name : string.Empty;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = Content;
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Designation";
                    Content = item.Designation != null ? item.Designation : string.Empty;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = Content;
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Description";
                    Content = item.Description != null ? item.Description : string.Empty;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = Content;
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Html";
                    Content = item.Html != null ? item.Html : string.Empty;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = Content;
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Index";
                    n = item.Index;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    // Writes Index in the same prefixed hex form the import expects, e.g. 12290
                    // becomes "0x3002". Values above 0xFFFF simply get more digits.
                    nAttri.Value = string.Format("0x{0:X4}", n);
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Subindex";
                    n = item.Subindex;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = n.ToString();
                    driveNode.Attributes.Append(nAttri);

                    Attribute = "Value";
                    n = item.Value;
                    nAttri = xmlDoc.CreateAttribute(Attribute);
                    nAttri.Value = n.ToString();
                    driveNode.Attributes.Append(nAttri);

                    #endregion
                    root.AppendChild(driveNode);
                }

                // The root is appended only after all children are built, so the document has a
                // single root when saved.
                xmlDoc.AppendChild(root);

                xmlDoc.Save(xmlFile);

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

        public void SetHtml(int index, int subindex)
        {
            try
            {
                Par varPar = null;

                // Looks up the entry for this index and subindex in A.CollectionHelpDsaPars.
                IEnumerable<Par> varColDsa = from m in A.CollectionHelpDsaPars where (m.Index == index && m.Subindex == subindex) select m;

                // When several entries match, the last one wins. With no match nothing is changed
                // and HtmlToDisplay keeps its previous content.
                foreach (Par item in varColDsa)
                {
                    varPar = item;
                }
                if (varPar != null)
                {
                    string directoryHelp = Path.Combine(Environment.CurrentDirectory, "Help");
                    string chmPattern = "Help.chm";

                    // Lists every file in the Help folder, whatever its extension.
                    string[] chm = Directory.Exists(directoryHelp) ? Directory.GetFiles(directoryHelp) : new string[0];

                    // The first listed file becomes the help file name, with "Help.chm" used only
                    // when the folder is missing or empty. Directory.GetFiles doesn't guarantee
                    // any order, so with several files the choice isn't fixed.
                    if (chm.Count() > 0)
                        chmPattern = Path.GetFileName(chm[0]);

                    // The topic name encodes the address in hex, e.g. index 0x3002 with subindex 1
                    // gives "p3002_01".
                    string htmFile = string.Format("p{0:X4}_{1:X2}", index, subindex);

                    if (File.Exists(Path.Combine(directoryHelp, chmPattern)))
                    {
                        // Builds an mk:@MSITStore URL that points into the compiled help file at
                        // that topic's .htm page.
                        string ff = string.Format("mk:@MSITStore:{0}\\{1}::/{2}.htm", directoryHelp, chmPattern, htmFile);
                        A.HtmlToDisplay = ff;
                    }
                    else
                    {
                        // Without a help file, a minimal inline page shows the entry's Title and
                        // Designation followed by a dotted line.
                        string rr = string.Format(@"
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
</html>", varPar.Title, varPar.Designation, "........");

                        A.HtmlToDisplay = rr;
                    }

                }
            }
            catch (Exception)
            {

            }
        }

        #region ExportToDevShow

        public void AlleReglerParsInsProjekt()
        {
            try
            {
                // Records whether the current source parameter matched anything in the target
                // list; it is reset after each source item.
                bool f = false;

                foreach (C509 item in SelPjObj.CanModeObj.CanModeParVars.ColModeVarsC509)
                {
                    foreach (C509 item2 in SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509)
                    {
                        // Every target entry with the same index and subindex receives the value,
                        // not just the first one found.
                        if (item.VarIndex == item2.VarIndex && item.VarSubindex == item2.VarSubindex)
                        {
                            item2.VarValue = item.VarValue;
                            f = true;
                        }
                    }

                    if (f == false)
                    {
                        // Parameters with no counterpart are copied over with their group set to
                        // "Tuning". Because the new item joins the target list at once, a later
                        // source item with the same address updates it instead of adding another.
                        C509 p = new C509(item.VarIsActive, item.VarName, item.VarDescr, item.VarIndex, item.VarSubindex,
                            item.VarValue, item.VarValueWrite, item.VarTimeout, item.VarMin, item.VarMax, "Tuning", item.VarVisible, item.VarType, item.VarId);
                        SelPjObj.ProgModeObj.ProgModeDevVars.ColModeVarsC509.Add(p);
                    }
                    f = false;
                }

                Caption = "Information ";
                Message = "Die Parameter wurden erfolgreich importiert.";

                // The confirmation box appears only when the whole copy finished without an
                // exception.
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                Caption = "Error " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;

                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        public bool FindDevVarsFiles()
        {
            // The list is refreshed only when the property is already non-null, so it is never
            // created from a null starting state here. The method returns true in either case.
            if (CollectionSelectedComboBoxDevVars != null)
            {
                List<string> a = GetFileNamesSubDirectory("Drives", "drive");
                // The property gets a new collection instance rather than having the old one
                // edited in place.
                CollectionSelectedComboBoxDevVars = new ObservableCollection<string>(a);
            }
            return true;
        }

        public bool ReplaceAppVarGroupNameInCollection(string devVarGroupNameOld, string devVarGroupNameNew)
        {
            try
            {
                List<C509> c509ColList = new List<C509>();

                foreach (C509 item in SelPjObj.ProgModeObj.ProgModeAppVars.ColModeVarsC509)
                {
                    // Matching is exact and case-sensitive; items in other groups are kept
                    // unchanged.
                    if (item.VarGroup == devVarGroupNameOld)
                    {
                        item.VarGroup = devVarGroupNameNew;
                    }
                    c509ColList.Add(item);
                }
                // The same item objects are placed into a new collection in their original order,
                // and the property is replaced with it.
                SelPjObj.ProgModeObj.ProgModeAppVars.ColModeVarsC509 = new ObservableCollection<C509>(c509ColList);
                // The grouped view is rebuilt over the new collection and grouped by VarGroup
                // again, so the renamed group shows up under its new heading.
                SelPjObj.ProgModeObj.AppVarsGrouped = new ListCollectionView(SelPjObj.ProgModeObj.ProgModeAppVars.ColModeVarsC509);
                SelPjObj.ProgModeObj.AppVarsGrouped.GroupDescriptions.Add(new PropertyGroupDescription("VarGroup"));
                return true;
            }
            catch (Exception ex)
            {
                Caption = "Fehler " + MethodBase.GetCurrentMethod().Name;
                Message = ex.Message;

                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        #endregion

    }
}
