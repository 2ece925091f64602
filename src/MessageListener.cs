/*
 * Single shared DependencyObject that publishes the latest message through its Message dependency
 * property, so WPF bindings see each new value. ReceiveMessage stores the text, echoes it to debug
 * output and pumps the dispatcher so bound UI updates before it returns.
 */
using System.Windows;

namespace ProjectExplorer
{
    public class MessageListener : DependencyObject
    {
        #region Singelton
        private static MessageListener mInstance;

        private MessageListener() { }

        public static MessageListener Instance
        {
            get
            {
                // Created lazily without locking. As a DependencyObject, the instance belongs to
                // the thread that first reads Instance.
                if (mInstance == null)
                {
                    mInstance = new MessageListener();
                }
                return mInstance;
            }
        }
        #endregion Singelton


        #region External interface
        public void ReceiveMessage(string message)
        {
            // Setting the same text twice raises no property change, because the dependency
            // property system ignores equal values.
            Message = message;
            System.Diagnostics.Debug.WriteLine("=================== " + Message);
            DispatcherHelper.DoEvents();                 // Processes one Message on UI side
        }
        #endregion External interface


        #region Internal implementation
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(MessageListener), new UIPropertyMetadata(null));
        #endregion Internal implementation
    }
}
