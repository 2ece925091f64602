/*
 * Reads monitored device variables over SDO through ConnControl, runs a timed trace that plots
 * them on TestChart1 and can log them to a semicolon-separated file, and identifies the device
 * that answers at a node. StartTrace sets the trace flags and legend, then TraceLoopAsync runs on
 * a thread-pool thread and calls TraceVars once per cycle until TraceInterval elapses or the error
 * register read from node 1 reports a fault. Chart changes from the worker are posted through
 * m_SynchronizationContext, while StopWatchChart, ChartLogFileName, IsTraceStarted,
 * TracePersistentCounter and FensterErrorRegister are shared between the loop, TraceVars and the
 * UI. GetVendorInfo calls CheckNodeId, and calls GetDeviceName only when CheckNodeId found a
 * running device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace ProjectExplorer.LANRELIA
{
    public partial class C513 : ViewModelBase
    {
        /// <summary>
        /// Refreshes S5 of every item from the selected device by one SDO read per item. While a
        /// project is loading nothing is read and the items keep their values. The method returns
        /// true in every case.
        /// </summary>
        private bool ReadActualCollVarsC503(ObservableCollection<C503> vars)
        {
            if (IsProjectLoading == false)
            {
                foreach (C503 iteminfo in vars)
                {
                    try
                    {
                        int nodeId = SelectedDevice.DeviceNodeId;
                        // A non-numeric S3 or S4, or an S4 outside the short range, throws here,
                        // and the catch below stores "0". The other items are still read.
                        int NoOfData = int.Parse(iteminfo.S3);
                        short subIndex = short.Parse(iteminfo.S4);

                        // S3 goes in the second request argument, where the other reads in this
                        // class pass the object index, and S4 goes in the subindex position. The
                        // node is always the selected device's node.
                        FCP.SdoRes sdoResponse = ConnControl.SdoRd(new ProjectExplorer.FCP.SdoRdReq(nodeId, NoOfData, subIndex));

                        if (sdoResponse.Error != 0)
                        {
                            // A device error and an exception give the same "0", so a caller
                            // cannot tell them apart from a genuine zero.
                            iteminfo.S5 = "0";
                        }
                        else
                        {
                            iteminfo.S5 = (sdoResponse.Value).ToString();
                        }
                    }
                    catch (Exception exc)
                    {
                        iteminfo.S5 = "0";
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Refreshes VarValue of each monitor variable: active ones are read from the device,
        /// inactive ones are zeroed. Nothing changes while a project is loading, and the result is
        /// always true.
        /// </summary>
        private bool ReadActualCollVarsC509(ObservableCollection<C509> vars)
        {
            if (IsProjectLoading == false)
            {
                int counter = 0;
                foreach (C509 iteminfo in vars)
                {
                    if (iteminfo.VarIsActive)
                    {
                        int nodeId = this.SelectedDevice.DeviceNodeId;

                        // A VarId from 1 to 127 overrides the node. For example, VarId 5 reads
                        // node 5, while VarId 0 or 200 reads the selected device's node.
                        if (iteminfo.VarId > 0 & iteminfo.VarId < 128)
                        {
                            nodeId = iteminfo.VarId;
                        }

                        // The subindex is converted to short for the request, so a value outside
                        // the short range throws out of this method. No catch is present here.
                        FCP.SdoRes sdoResponse = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, iteminfo.VarIndex, Convert.ToInt16(iteminfo.VarSubindex), 10));

                        if (sdoResponse.Error != 0)
                        {
                            // A failed read leaves 0, the same value an inactive variable gets
                            // below.
                            iteminfo.VarValue = 0;
                        }
                        else
                        {
                            iteminfo.VarValue = sdoResponse.Value;
                        }

                        counter++;
                    }
                    else
                    {
                        iteminfo.VarValue = 0;
                    }


                }
            }

            return true;
        }

        /// <summary>
        /// Marks the trace as running, sets the legend to the in-progress state, and starts the
        /// polling loop. The call returns without waiting for the trace to finish.
        /// </summary>
        public void StartTrace()
        {
            // This must be set before the loop starts, because the loop's while condition reads
            // it. Setting it to false elsewhere ends the loop at its next check.
            IsTraceStarted = true;

            Legend1.BackColor = System.Drawing.Color.LightYellow;

            LegendItem1.Name = string.Format("Fenster Nr. {0}", FensterSerialNumber);
            // The start time uses the current culture with an explicit pattern, so the legend
            // shows when this trace began.
            LegendItem2.Name = string.Format("{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture));
            LegendItem3.Name = string.Format("Protokoll: {0}", "Prüfen läuft...");
            // LegendItem3 and LegendItem4 are turned yellow while the check runs. LegendItem4's
            // text is cleared so nothing from an earlier run is left.
            LegendItem3.Color = System.Drawing.Color.Yellow;
            LegendItem4.Name = "";
            LegendItem4.Color = System.Drawing.Color.Yellow;

            // The method is async void and not awaited, so StartTrace returns at once. Errors
            // inside are handled by the method's own catch, not by the caller.
            TraceLoopAsync();
        }

        // This is the method to run asynchronously in a separate thread.
        private async void TraceLoopAsync()
        {
            // Runs the whole trace on a thread-pool thread: builds one chart series per active
            // monitor variable, optionally writes the log header, polls until TraceInterval
            // elapses or the device reports an error, then asks the operator for the verdict and
            // may export the protocol. Chart changes are posted through m_SynchronizationContext
            // because the chart may only be touched from the UI thread. An exception ends the
            // trace as a finished one ends, and is shown.
            try
            {
            // Awaiting the task passes any exception from the worker body to the catch at the end
            // of this method. That catch resets the start flags.
            await System.Threading.Tasks.Task.Run(() =>
            {
                // One series per active variable, in collection order. TraceVars relies on this
                // order, because it finds a variable's series by its position among the active
                // variables.
                List<System.Windows.Forms.DataVisualization.Charting.Series> series = new List<System.Windows.Forms.DataVisualization.Charting.Series>();
                // Create a stopwatch for ticks time
                Stopwatch watch = new Stopwatch();
                watch.Start();
                foreach (C509 item in this.SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509)
                {
                    if (item.VarIsActive)
                    {
                        int nodeId = 0;

                        // Here a VarId of 0 selects the device node and any other VarId is shown
                        // as is. This differs from TraceVars, which uses VarId only when it is
                        // between 1 and 127.
                        if (item.VarId == 0)
                        {
                            nodeId = this.SelectedDevice.DeviceNodeId;
                        }
                        else
                        {
                            nodeId = item.VarId;
                        }

                        System.Windows.Forms.DataVisualization.Charting.Series seriesvar1 = new System.Windows.Forms.DataVisualization.Charting.Series();
                        seriesvar1.ChartArea = "ChartArea_Input";
                        // For an integer index 0x2000 and subindex 1 on node 5, the name reads
                        // "Id=5 desc [2000.01h] [1]". When runs are overlaid, the stopwatch ticks
                        // are appended so that each run's series gets its own name.
                        if (TracePersistentMax > 1)
                            seriesvar1.Name = string.Format("Id={0} {1} [{2:X4}.{3:X2}h] [{4}]{5}", nodeId, item.VarDescr, item.VarIndex, item.VarSubindex, TracePersistentCounter, watch.ElapsedTicks);
                        else
                            seriesvar1.Name = string.Format("Id={0} {1} [{2:X4}.{3:X2}h] [{4}]", nodeId, item.VarDescr, item.VarIndex, item.VarSubindex, TracePersistentCounter);
                        seriesvar1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                        seriesvar1.BorderWidth = 1;
                        // Sets the custom chart property for the point label position on this
                        // series.
                        seriesvar1["LabelStyle"] = "Top";

                        series.Add(seriesvar1);
                    }
                }

                // In online mode the series go on the chart before polling, so points posted by
                // TraceVars appear as they arrive. Otherwise the series are added after the loop
                // at the next Post.
                if (IsActiveTraceOnline)
                {
                    // Update main UI thread.
                    Action<object> action = (object @object) =>
                    {
                        // Earlier runs stay on the chart while overlays are enabled and the
                        // counter has not passed the maximum. For example, with TracePersistentMax
                        // 3 the chart keeps runs with counter 1 to 3, and the run that sees 4
                        // clears it and resets the counter to 1.
                        if (TracePersistentMax > 1 & TracePersistentCounter <= TracePersistentMax)
                        { }
                        else
                        {
                            TestChart1.Series.Clear();
                            TestChart1.Invalidate();
                            TracePersistentCounter = 1;

                            System.Windows.Forms.DataVisualization.Charting.Series chartscale1 = new System.Windows.Forms.DataVisualization.Charting.Series();
                            chartscale1.Name = " ";
                            chartscale1.ChartArea = "ChartArea_Input";
                            chartscale1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
                            chartscale1.Color = System.Drawing.Color.Transparent;
                            chartscale1.BorderWidth = 0;
                            // An invisible point series at x = 0 and x = TraceInterval makes the x
                            // axis span the whole trace time from the start, even before data
                            // arrive.
                            chartscale1.Points.AddXY(0, 0);
                            chartscale1.Points.AddXY(TraceInterval, 0);

                            TestChart1.Series.Add(chartscale1);
                        }


                        List<System.Windows.Forms.DataVisualization.Charting.Series> s = (List<System.Windows.Forms.DataVisualization.Charting.Series>)@object;
                        foreach (var item in s)
                        {
                            // The chart rejects a series whose name already exists in its
                            // collection. Such a failure is shown and the remaining series are
                            // still added.
                            try
                            {
                                TestChart1.Series.Add(item);
                            }
                            catch (Exception exc)
                            {
                                Message = exc.Message;
                                MessageBox.Show(Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }

                        }

                    };
                    // Post queues the action on the UI thread and returns at once, so polling may
                    // begin before the series are on the chart.
                    m_SynchronizationContext.Post(new System.Threading.SendOrPostCallback(action), series);
                }

                // StopWatchChart is the shared time base: the loop timeout, the x value of each
                // plotted point and the time cells of the log all use its elapsed milliseconds.
                StopWatchChart.Restart();
                string lineText = String.Empty;
                if (IsActiveTraceLog == true)
                {
                    // With the trigger off, every run starts a new log. With it on, a new file is
                    // started only when the running hand or PLC sequence reports a duration of 1.
                    // Later cycles append to the file named by the existing ChartLogFileName.
                    if (IsActiveTraceTrigger == false ||
                        (IsActiveTraceTrigger == true & IsHandCommandsRunning == true & TestMovingModeHandDurationActual == 1) ||
                        (IsActiveTraceTrigger == true & IsPlcCommandsRunning == true & TestMovingModeAutoDurationActual == 1))
                    {

                        // write header to file
                        ChartLogFileName = string.Format("Chart-{0}.log", DateTime.Now.ToString("yyyy-MM-dd HHmmss", System.Globalization.CultureInfo.CurrentCulture));

                        // The log goes to a Monitor folder under the process's current directory,
                        // which is created when missing. The file name is "Chart-" plus a local
                        // timestamp, so two runs started in the same second share a name, and
                        // CreateText overwrites the first.
                        string monPath = Path.Combine(Environment.CurrentDirectory, "Monitor");
                        ChartLogFileName = Path.Combine(monPath, ChartLogFileName);

                        if (!Directory.Exists(Path.GetDirectoryName(ChartLogFileName)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(ChartLogFileName));
                        }

                        // write header to file
                        using (StreamWriter sw = File.CreateText(ChartLogFileName))
                        {
                            // The header lists two columns for each active variable, time and
                            // value, in the order TraceVars writes its cells. This keeps the
                            // header and the rows aligned.
                            lineText = "Counter#; ";

                            foreach (C509 item in this.SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509)
                            {
                                int nodeId = 0;
                                if (item.VarId == 0)
                                {
                                    nodeId = this.SelectedDevice.DeviceNodeId;
                                }
                                else
                                {
                                    nodeId = item.VarId;
                                }

                                if (item.VarIsActive)
                                {
                                    // For an active variable on node 5 with index 0x2000 and
                                    // subindex 1, this appends "Time:[Id=5][0x2000.1];
                                    // Value:[Id=5][0x2000.1];".
                                    lineText = String.Format("{0}Time:[Id={1}][0x{2:X4}.{3}]; Value:[Id={1}][0x{2:X4}.{3}];", lineText, nodeId, item.VarIndex, item.VarSubindex);
                                }
                            }

                            sw.WriteLine(lineText);
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }

                while (IsTraceStarted == true)
                {
                    // Quit trace loop after timeout
                    if (StopWatchChart.ElapsedMilliseconds > TraceInterval)
                    {
                        IsTraceStarted = false;

                        // With the trigger on, IsTraceStartRequested is left set.
                        if (IsActiveTraceTrigger == true)
                        { }
                        else
                        {
                            IsTraceStartRequested = false;

                        }

                        break;
                    }
                    
                    // Each cycle reads all active variables, posts their points, logs a row, and
                    // sends the queued command reads and writes.
                    TraceVars(SelPjObj.CanModeObj.CanModeMonVars.ColModeVarsC509,series);

                    
                    // After each cycle, node 1, object 0x3001, subindex 0 is read. The message
                    // below formats 12289 with X4, which prints the same 3001.
                    FCP.SdoRes response = ConnControl.SdoRd(new FCP.SdoRdReq(1, 0x3001, 0, 200));
                    if (response.Error != 0)
                    {
                        Caption = "Fehler Read Regler Commands Loop...";
                        Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", response.Error, 1, 12289, 0);
                        // A failed read is only reported. The loop continues with the next cycle
                        // and FensterErrorRegister keeps its previous value.
                        MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("   --- {0}: Error Register={1}", "TraceLoopAsync()", response.Value ));
                        // The last successful read is what the verdict after the loop is based on.
                        FensterErrorRegister = response.Value;

                        // Errorcode == -1000 ist ok.
                        if (response.Value != -1000 & response.Value != 0)
                        {
                            IsTraceStarted = false;

                            if (IsActiveTraceTrigger == true)
                            { }
                            else
                            {
                                IsTraceStartRequested = false;
                            }

                            // Stop bw loop until reset...
                            BackgroundWorkerRunCommand.CancelAsync();

                            break;
                        }

                    }

                    // TraceDelay milliseconds pass between cycles. This sets the sampling rate
                    // together with the time the reads take.
                    System.Threading.Thread.Sleep(TraceDelay);
                }

                // The counter advances once per finished run and decides on the next run whether
                // the chart is cleared. In offline mode it is advanced before the action below
                // tests it.
                TracePersistentCounter++;

                // Update main UI thread.
                if (IsActiveTraceOnline == false)
                {
                    // Same overlay handling as the online branch, but the series already hold all
                    // their points when they are added here.
                    Action<object> action = (object @object) =>
                    {
                        if (TracePersistentMax > 1 & TracePersistentCounter <= TracePersistentMax)
                        { }
                        else
                        {
                            TestChart1.Series.Clear();
                            TestChart1.Invalidate();
                            TracePersistentCounter = 1;

                            System.Windows.Forms.DataVisualization.Charting.Series chartscale1 = new System.Windows.Forms.DataVisualization.Charting.Series();
                            chartscale1.Name = " ";
                            chartscale1.ChartArea = "ChartArea_Input";
                            chartscale1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
                            chartscale1.Color = System.Drawing.Color.Transparent;
                            chartscale1.BorderWidth = 0;
                            chartscale1.Points.AddXY(0, 0);
                            chartscale1.Points.AddXY(TraceInterval, 0);

                            TestChart1.Series.Add(chartscale1);
                        }


                        List<System.Windows.Forms.DataVisualization.Charting.Series> s = (List<System.Windows.Forms.DataVisualization.Charting.Series>)@object;
                        foreach (var item in s)
                        {
                            TestChart1.Series.Add(item);
                        }

                    };
                    m_SynchronizationContext.Post(new System.Threading.SendOrPostCallback(action), series);
                }

                // Decides on the protocol from the last error register value. With 0 the operator
                // confirms the result. With -1000 no question is asked, and the protocol is
                // exported with -1000. With any other value the operator chooses whether to save.
                long sdoErr = FensterErrorRegister;
                bool FensterErrorRegisterIsOK = true;
                if (sdoErr == 0)
                {
                    Caption = "Prüfungergebnis Fenster Nr. " + FensterSerialNumber;
                    Message = "Ist die Rollo getestet? \n";
                    Message += "Ist die Prüfung erfolgreich?";
                    // The dialog is shown from the worker thread, so the loop's thread waits here
                    // until the operator answers.
                    MessageBoxResult result = MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        sdoErr = 0;
                        FensterErrorRegisterIsOK = true;

                    }
                    else
                    {
                        // If the operator rejects the test, -7031 becomes the result code. The
                        // protocol is exported with it only when the operator then chooses to
                        // save.
                        sdoErr = -7031;

                        Caption = "Prüfungergebnis Fenster Nr. " + FensterSerialNumber;
                        Message = "Prüfung ist fehlerhaft! Fehlerkode = " + sdoErr + "\n\n";
                        Message += "Protokoll speichern?";
                        MessageBoxResult res2 = MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Error);
                        if (res2 == MessageBoxResult.Yes)
                        {
                            FensterErrorRegisterIsOK = true;
                        }
                        else
                        {
                            FensterErrorRegisterIsOK = false;
                        }


                    }

                }
                else
                {

                    // With -1000, FensterErrorRegisterIsOK stays true, so the protocol is exported
                    // without a question.
                    if (sdoErr != -1000)
                    {
                        Caption = "Prüfungergebnis Fenster Nr. " + FensterSerialNumber;
                        Message = "Prüfung ist fehlerhaft! Fehlerkode = " + sdoErr + "\n\n";
                        Message += "Protokoll speichern?";
                        MessageBoxResult result = MessageBox.Show(Message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Error);
                        if (result == MessageBoxResult.Yes)
                        {
                            FensterErrorRegisterIsOK = true;
                        }
                        else
                        {
                            FensterErrorRegisterIsOK = false;
                        }

                    }
                }

                if (FensterErrorRegisterIsOK == true)
                {
                    // The code passed here is 0 for an accepted test, -7031 for a rejected one, or
                    // the device's register value.
                    UtiPj.ExportFensterProtocolToTextFile(sdoErr);
                }

            });
            }
            catch (Exception ex)
            {
                // Mirrors the normal end of the loop: the trace stops, and the start request is
                // cleared only when the trigger is off. The error message is then shown.
                IsTraceStarted = false;
                if (IsActiveTraceTrigger == false)
                {
                    IsTraceStartRequested = false;
                }
                Caption = "Error " + nameof(TraceLoopAsync);
                Message = ex.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs one trace cycle. It reads each active variable, posts a chart point for each
        /// successful read, appends a log row, and then sends the queued command writes and reads.
        /// It returns false on an exception or when series is null, and true otherwise, including
        /// while a project is loading.
        /// </summary>
        private bool TraceVars(ObservableCollection<C509> vars, List<System.Windows.Forms.DataVisualization.Charting.Series> series)
        {
            try
            {
                string lineText = string.Empty;

                if (IsProjectLoading == false)
                {

                    // The first log column is the duration of the running hand or PLC sequence
                    // when the trigger is on. In every other case it is "1", right-aligned in five
                    // characters.
                    if (IsActiveTraceTrigger == true)
                    {
                        if (IsHandCommandsRunning == true)
                        {
                            lineText = string.Format("{0,5}; ", TestMovingModeHandDurationActual);
                        }
                        else if (IsPlcCommandsRunning == true)
                        {

                            lineText = string.Format("{0,5}; ", TestMovingModeAutoDurationActual);
                        }
                        else
                        {
                            lineText = string.Format("{0,5}; ", "1");
                        }
                    }
                    else
                    {
                        lineText = string.Format("{0,5}; ", "1");
                    }

                    // counter is the variable's position among the active variables and the index
                    // of its series. It is advanced on failure too, so the following variables
                    // still reach their own series.
                    int counter = 0;
                    foreach (C509 iteminfo in vars)
                    {
                        if (iteminfo.VarIsActive)
                        {
                            int nodeId = this.SelectedDevice.DeviceNodeId;

                            // Only VarId 1 to 127 selects another node. For example, VarId 0 or
                            // 130 reads the selected device.
                            if (iteminfo.VarId > 0 & iteminfo.VarId < 128)
                            {
                                nodeId = iteminfo.VarId;
                            }
                            else
                            {
                                nodeId = this.SelectedDevice.DeviceNodeId;
                            }

                            FCP.SdoRes sdoResponse = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, iteminfo.VarIndex, Convert.ToInt16(iteminfo.VarSubindex)));
                            // Caption and Message are overwritten with a summary of every read,
                            // but no dialog is shown here. These shared properties end up holding
                            // the last read.
                            Caption = "Debug Trace SdoRd[F111] " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                            Message = string.Format("Error={0}, NodeId={1}, Index=0x{2:X4}, Subindex={3}, Value={4}, Time={5}",
                                                    sdoResponse.Error, nodeId, iteminfo.VarIndex, iteminfo.VarSubindex, sdoResponse.Value, sdoResponse.TimeStamp.ToString("mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture));

                            // On failure the value becomes 0 and no point is plotted, but the log
                            // row still gets a 0 cell.
                            if (sdoResponse.Error != 0)
                            {
                                iteminfo.VarValue = 0;
                                counter++;
                            }
                            else
                            {
                                iteminfo.VarValue = sdoResponse.Value;

                                // Runs on the UI thread and adds the point (elapsed ms, value) to
                                // the series at the posted index. The bounds test there is
                                // repeated because the list is read later, on the UI thread.
                                Action<object> action = (object @object) =>
                                {
                                    var tuple = (Tuple<int, long, long>)@object;

                                    if (tuple.Item1 > -1 && series.Count > tuple.Item1)
                                    {
                                        series[tuple.Item1].Points.AddXY(tuple.Item2, tuple.Item3);
                                    }

                                };

                                // This leaves the cycle before the log row and the command queues
                                // are handled.
                                if (series == null)
                                {
                                    return false;
                                }

                                // A variable whose position is at or beyond the series count is
                                // read and logged but not plotted. This happens, for example, when
                                // variables were activated after the trace started.
                                if (series.Count>0 && counter < series.Count)
                                {
                                    // The elapsed time is taken when the point is posted, not when
                                    // the device answered. A read that takes 30 ms is therefore
                                    // plotted 30 ms late.
                                    m_SynchronizationContext.Post(new System.Threading.SendOrPostCallback(action), new Tuple<int, long, long>(counter, StopWatchChart.ElapsedMilliseconds, sdoResponse.Value));

                                    counter++;
                                }
                            }

                            if (IsActiveTraceLog == true)
                            {
                                // Each active variable adds a time cell and a value cell, matching
                                // the two header columns written by TraceLoopAsync.
                                lineText = string.Format("{0}{1,10}; {2,10};", lineText, StopWatchChart.ElapsedMilliseconds, iteminfo.VarValue);
                                Trace.WriteLine(string.Format("   --- {0}: {1}", "lineText", lineText));
                            }

                        }
                        else
                        {
                            iteminfo.VarValue = 0;
                        }
                    }

                    // A row is appended only if the header file exists. When TraceLoopAsync did
                    // not create it in this run, rows go to the file from an earlier run if that
                    // file is still present.
                    if (IsActiveTraceLog == true && File.Exists(ChartLogFileName))
                    {
                        // A row that cannot be written is reported; the queued requests below
                        // still run.
                        try
                        {
                            // write to file
                            using (StreamWriter sw = File.AppendText(ChartLogFileName))
                            {
                                sw.WriteLine(lineText);
                                sw.Flush();
                                sw.Close();
                            }
                        }
                        catch (Exception exc)
                        {
                            Caption = "Fehler Write Trace Log...";
                            Message = exc.Message;
                            MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    // Commands queued by other code are sent between trace samples. The list is
                    // cleared afterwards, so each queued write is sent once whether it succeeded
                    // or not.
                    if (this.ReglerCommandsWrLoop != null)
                    {
                        foreach (FCP.SdoWrReq item in this.ReglerCommandsWrLoop)
                        {
                            FCP.SdoRes response = ConnControl.SdoWr(new FCP.SdoWrReq(item.NodeId, item.Index, item.SubIndex, item.Value, item.Timeout));
                            if (response.Error != 0)
                            {
                                string moreText = "";
                                // Error -541 gets an added hint in the message: the parameter
                                // cannot be written, and switching off the output stage is
                                // suggested.
                                if (response.Error == (-541))
                                {
                                    moreText = "Der Parameter kann nicht beschrieben werden - Ursachen: \n";
                                    moreText += "1. Die Endstufe ist eingeschaltet -> Endstufe ausschalten!";
                                }

                                Caption = "Fehler Write Regler Commands Loop...";
                                Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3} \n {4}", response.Error, item.NodeId, item.Index, item.SubIndex, moreText);
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);

                            }
                        }

                        this.ReglerCommandsWrLoop.Clear();
                    }

                    if (this.ReglerCommandsRdLoop != null)
                    {
                        // A successful read copies its value into S6 of every P82 entry whose S4
                        // and S5 equal the request's index and subindex. A failed read changes no
                        // entry.
                        foreach (FCP.SdoRdReq item in this.ReglerCommandsRdLoop)
                        {
                            FCP.SdoRes response = ConnControl.SdoRd(new FCP.SdoRdReq(item.NodeId, item.Index, item.SubIndex, item.Timeout, item.SeqId));
                            if (response.Error != 0)
                            {
                                Caption = "Fehler Read Regler Commands Loop...";
                                Message = string.Format("Error {0}: NodeId={1}, Index=0x{2:X4}, Subindex={3}", response.Error, item.NodeId, item.Index, item.SubIndex);
                                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            else
                            {
                                foreach (C507 iteminfo in this.P82)
                                {
                                    if (item.Index == iteminfo.S4 & item.SubIndex == iteminfo.S5)
                                    {
                                        iteminfo.S6 = response.Value;
                                    }
                                }
                            }
                        }

                        // As with the writes, failed reads are dropped and not retried.
                        this.ReglerCommandsRdLoop.Clear();
                    }
                }

                return true;

            }
            catch (Exception exc)
            {
                // An exception anywhere in the cycle, such as an invalid subindex conversion,
                // gives false. The loop in TraceLoopAsync ignores this result and goes on.
                return false;
            }
        }

        /// <summary>
        /// Returns a four-element array with s2 first, followed by three empty strings.
        /// </summary>
        private string[] F814(int s1, string s2)
        {
            string arg0 = "";
            string moreText = "";
            string text = s2;
            return new string[]
            {
            text,
            arg0,
            moreText,
            ""
            };
        }

        /// <summary>
        /// Identifies the device at nodeId. All outputs are set to defaults first, so they are
        /// defined even when an exception occurs. The result is true unless an exception reaches
        /// this method, so a missing device still returns true with the state Broken.
        /// </summary>
        private bool GetVendorInfo(int nodeId, out ConnectionState deviceConnectionState, out string deviceName, out string deviceDescription, out string hwVersion, out string dsaVersion, out string canVersion, out string specialInfo, out int numberOfAnalogInputs, out int numberOfDigitalInputs, out int numberOfDigitalOutputs, out System.Drawing.Image deviceImage)
        {
            deviceConnectionState = ConnectionState.Broken;
            deviceName = "";
            deviceDescription = "";
            hwVersion = "";
            dsaVersion = "";
            canVersion = "";
            specialInfo = "";
            numberOfAnalogInputs = 0;
            numberOfDigitalInputs = 0;
            numberOfDigitalOutputs = 0;

            deviceImage = null;

            try
            {
                // If CheckNodeId catches its own exception, it returns false with the state
                // Closed. The name lookup is then skipped and this method still returns true.
                bool resultCheckNodeId = CheckNodeId(nodeId, out deviceConnectionState, out hwVersion, out dsaVersion, out canVersion);
                if (resultCheckNodeId == true)
                {
                    // Connecting is the state CheckNodeId reports when the hardware version could
                    // be read. Boot mode (Executing) and no answer (Broken) keep the default name
                    // fields.
                    if (deviceConnectionState == ConnectionState.Connecting)
                    {
                        bool resultGetDeviceName = GetDeviceName(hwVersion, out deviceName, out deviceDescription, out specialInfo, out numberOfAnalogInputs, out numberOfDigitalInputs, out numberOfDigitalOutputs, out deviceImage);
                    }
                }

                return true;
            }

            catch (Exception exc)
            {
                Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                Message = exc.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
        }

        /// <summary>
        /// Probes a node by SDO reads and reports its state through ConnectionState. Connecting
        /// means a running device answered, Executing means only object 8200 answered and hardware
        /// version becomes "boot mode", Broken means nothing answered, and Closed means an
        /// exception occurred.
        /// </summary>
        private bool CheckNodeId(int nodeId, out ConnectionState deviceConnectionState, out string hwVersion, out string dsaVersion, out string canVersion)
        {
            // initialize output parameters
            deviceConnectionState = ConnectionState.Broken;
            hwVersion = "";
            dsaVersion = "";
            canVersion = "";

            try
            {
                long val = 0;

                // Device found?

                // 0x3020	0x0000;	"Hardware-Version"									UINT16
                // 0x3020	0x0001;	"Subversion"										UINT16
                hwVersion = "";
                string myHexValue = "";

                // 12320 is 0x3020, the hardware version object listed above. A failure here sends
                // the probe to the else branch.
                FCP.SdoRes sdoResponse = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, 12320, 0));
                val = sdoResponse.Value;
                if (sdoResponse.Error == 0)
                {
                    // Values are shown as hex, padded to four digits. For example, 0x12 and 0x3
                    // give "0012.0003". A value outside the int range throws, and the method then
                    // returns false with Closed.
                    myHexValue = Convert.ToInt32(val).ToString("X");
                    hwVersion = myHexValue.PadLeft(4, '0');

                    sdoResponse = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, 12320, 1));
                    val = sdoResponse.Value;
                    if (sdoResponse.Error == 0)
                    {
                        myHexValue = Convert.ToInt32(val).ToString("X");
                        hwVersion = hwVersion + "." + myHexValue.PadLeft(4, '0');
                    }


                    // 0x3023	0x0000;	"DSA-Version"										UINT16
                    // 0x3023	0x0001;	"Subversion"										UINT16

                    string stringSdoReadValue = "-";

                    // Both DSA subindexes must succeed. Otherwise dsaVersion stays "-".
                    FCP.SdoRes sdoResponse0 = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, 12323, 0));

                    FCP.SdoRes sdoResponse1 = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, 12323, 1));

                    if (sdoResponse0.Error == 0 && sdoResponse1.Error == 0)
                    {
                        myHexValue = Convert.ToInt32(sdoResponse0.Value).ToString("X");

                        string myHexValue2 = Convert.ToInt32(sdoResponse1.Value).ToString("X");

                        stringSdoReadValue = myHexValue.PadLeft(4, '0') + "." + myHexValue2.PadLeft(4, '0');
                    }

                    dsaVersion = stringSdoReadValue;

                    string SdoStringRead = "-";

                    FCP.SdoRes sdoResponseCan = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, 4120, 3));

                    val = sdoResponseCan.Value;
                    if (sdoResponseCan.Error == 0)
                    {
                        // Padded to eight hex digits and split in two halves. For example,
                        // 0x00010002 gives "0001.0002". A failed read leaves "-".
                        myHexValue = Convert.ToInt32(val).ToString("X").PadLeft(8, '0');
                        SdoStringRead = myHexValue.Substring(0, 4) + "." + myHexValue.Substring(4, 4);
                    }

                    canVersion = SdoStringRead;

                    // Set once the hardware version was read, even when the DSA and CAN version
                    // reads failed.
                    deviceConnectionState = ConnectionState.Connecting;

                }
                else
                {
                    sdoResponse = ConnControl.SdoRd(new FCP.SdoRdReq(nodeId, 8200, 0));
                    if (sdoResponse.Error == 0)
                    {
                        hwVersion = string.Format("boot mode");
                        deviceConnectionState = ConnectionState.Executing;
                    }
                    else
                    {
                        deviceConnectionState = ConnectionState.Broken;
                    }
                }

                return true;
            }
            catch (Exception exc)
            {
                Caption = "Error " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                Message = exc.Message;
                MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);

                // Exceptions are reported in a dialog, and the state is overridden so the caller
                // can tell them apart from a node that did not answer.
                deviceConnectionState = ConnectionState.Closed;

                return false;
            }
        }

        /// <summary>
        /// Returns the same fixed description for any hardware version: name "device", 1 analog
        /// input, 7 digital inputs, 4 digital outputs and a blank 10 by 10 bitmap. The result is
        /// always true.
        /// </summary>
        private bool GetDeviceName(string hwVersion, out string deviceName, out string deviceDescription, out string specialInfo, out int numberOfAnalogInputs, out int numberOfDigitalInputs, out int numberOfDigitalOutputs, out System.Drawing.Image deviceImage)
        {
            string strType = "device";
            deviceName = strType;
            deviceDescription = "";
            specialInfo = "";
            numberOfAnalogInputs = 0;
            numberOfDigitalInputs = 0;
            numberOfDigitalOutputs = 0;
            System.Drawing.Bitmap noImage = new System.Drawing.Bitmap(10, 10);
            deviceImage = noImage;


            // These assignments replace the defaults set above. The two bitmaps differ only as
            // objects, and the first is dropped.
            deviceName = strType;
            deviceDescription = "";
            specialInfo = "";
            numberOfAnalogInputs = 1;
            numberOfDigitalInputs = 7;
            numberOfDigitalOutputs = 4;
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(10, 10);
            deviceImage = image;

            return true;
        }

    }

}
