/*
 * Code-behind for a view that embeds the shared C513.A.TestChart1 Windows Forms chart in a
 * WindowsFormsHost and opens the chart log file when its label is clicked.
 */
using ProjectExplorer.LANRELIA;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using WinFormsChart = System.Windows.Forms.DataVisualization.Charting;

namespace ProjectExplorer.FUC
{
    public partial class UC521 : System.Windows.Controls.UserControl
    {
        public UC521()
        {
            InitializeComponent();
            windowsFormsHostChartTraces.Child = C513.A.TestChart1;
        }

        private void chartRealTime_ES_PostPaint(object sender, WinFormsChart.ChartPaintEventArgs e)
        {

        }

        /// <summary>
        /// Trims the stored log file name in place, then passes it to Process.Start only when it is
        /// longer than five characters and names an existing file.
        /// </summary>
        private void Label_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            C513.A.ChartLogFileName = C513.A.ChartLogFileName.Trim();
            if (!string.IsNullOrWhiteSpace(C513.A.ChartLogFileName)
                && C513.A.ChartLogFileName.Length > 5
                && File.Exists(C513.A.ChartLogFileName))
            {
                Process.Start(C513.A.ChartLogFileName);
            }
        }
    }
}
