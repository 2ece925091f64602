/*
 * Trace listener that keeps the last trace line split into time, caption and text, plus a severity
 * picked from keywords. On Flush it hands them to LANRELIA.C513.A.WriteMessage. Write(string) sets
 * the severity, WriteLine(string) fills the three public fields, and Flush reads both, so the
 * expected order is Write, WriteLine, Flush. All other overrides ignore their input.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace ProjectExplorer
{
    public class CustomTraceListenerToCollection : TraceListener
    {
        /// <summary>
        /// Starts at the default TraceLevel.Off and keeps its last value when a Write matches no
        /// keyword.
        /// </summary>
        private TraceLevel traceLevel;
        public string timeString = "";
        public string caption = "";
        public string message = "";

        public CustomTraceListenerToCollection()
            : base()
        { }


        public override void Write(string message)
        {
            // Checked in the order Error, Warning, Information, so "Error and Warning" yields
            // Error. Matching is case-sensitive, and a null message throws.
            if (message.Contains("Error"))
            {
                traceLevel = TraceLevel.Error;
            }
            else
                if (message.Contains("Warning"))
                {
                    traceLevel = TraceLevel.Warning;
                }
                else
                    if (message.Contains("Information"))
                    {
                        traceLevel = TraceLevel.Info;
                    }
        }


        public override void Write(Object o)
        {
        }


        public override void Write(string message, string category)
        {
        }


        public override void Write(Object o, string category)
        {
        }


        public override void WriteLine(string smessage)
        {
            message = smessage;
            // Example: "10:01 ; Device ; Timeout" splits into three parts. "a ; b", or a line with
            // a further " ; ", falls through to the else branch.
            string[] result = smessage.Split(new string[] { " ; " }, StringSplitOptions.RemoveEmptyEntries);
            if (result.Length == 3)
            {
                timeString = result[0];
                caption = result[1];
                message = result[2];
            }
            else
            {
                timeString = "";
                caption = "";
                message = smessage;
            }
        }


        public override void WriteLine(Object o)
        {
        }


        public override void WriteLine(string message, string category)
        {
        }


        public override void WriteLine(Object o, string category)
        {
        }


        public override void Fail(string message)
        {
        }


        public override void Fail(string message, string detailMessage)
        {
        }


        public override void Close()
        {
        }


        public override void Flush()
        {
                // When there is no time part, the text sent starts with a space.
                LANRELIA.C513.A.WriteMessage(traceLevel.ToString(), caption, timeString + " " + message);
        }
    }
}
