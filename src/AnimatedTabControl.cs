/*
 * A tab control that delays the base selection-changed handling by half a second and raises a
 * SelectionChanging routed event as soon as the selection changes. The shared timer field holds
 * the single pending delay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ProjectExplorer
{
	public class AnimatedTabControl : TabControl
	{
		public static readonly RoutedEvent SelectionChangingEvent =
			EventManager.RegisterRoutedEvent("SelectionChanging", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(AnimatedTabControl));

		private DispatcherTimer timer;

		public event RoutedEventHandler SelectionChanging
		{
			add { AddHandler(SelectionChangingEvent, value); }
			remove { RemoveHandler(SelectionChangingEvent, value); }
		}

		public AnimatedTabControl()
		{
			DefaultStyleKey = typeof(AnimatedTabControl);
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			// The work is queued on the dispatcher. Each queued run stops any previous timer
			// first, so rapid changes such as three clicks within 500 ms pass only the last
			// selection's arguments on to the base class.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				RaiseSelectionChangingEvent();
				StopTimer();
				timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 500) };
				timer.Tick += (sender, args) =>
				{
					StopTimer();
					base.OnSelectionChanged(e);
				};
				timer.Start();
			}));
		}

		private void RaiseSelectionChangingEvent()
		{
			RoutedEventArgs args = new RoutedEventArgs(SelectionChangingEvent);
			RaiseEvent(args);
		}

		private void StopTimer()
		{
			if (timer != null)
			{
				timer.Stop();
				timer = null;
			}
		}
	}
}
