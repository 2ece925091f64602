/*
 * Runs the current thread's dispatcher queue until all work above Background priority is done,
 * then returns. It does this by pushing a nested frame that a Background-priority callback ends.
 */
using System;
using System.Windows.Threading;
using System.Security.Permissions;


namespace ProjectExplorer
{
    public static class DispatcherHelper
    {
        [SecurityPermission(SecurityAction.Demand, Flags=SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrames), frame);
            // The exception is swallowed, so the call simply returns when the dispatcher cannot
            // push a frame.
            try { Dispatcher.PushFrame(frame); }
            catch (InvalidOperationException) { }
        }


        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
