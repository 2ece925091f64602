/*
 * Static holder for one splash window: callers assign Splash, then ShowSplash and CloseSplash act
 * on it. Both do nothing while Splash is null.
 */
using System;
using System.Windows;


namespace ProjectExplorer
{
    public static class Splasher
    {
        private static Window mSplash;

        public static Window Splash
        {
            get { return mSplash; }
            set { mSplash = value; }
        }

        public static void ShowSplash()
        {
            if (mSplash != null)
                mSplash.Show();
        }


        public static void CloseSplash()
        {
            if (mSplash != null)
            {
                mSplash.Close();
                // Window itself is not IDisposable, so this runs only for subclasses that add it.
                // The field still holds the closed window afterwards.
                if (mSplash is IDisposable)
                    (mSplash as IDisposable).Dispose();
            }
        }
    }
}
