/*
 * Repeats clicks while a view is held down. On Down it clicks once at once and starts a timer; the
 * first tick comes after 50 ms, and each tick clicks again and sets the interval to 100 ms. Up or
 * Cancel stops the timer. For example, a 260 ms hold clicks at 0, 50, 150 and 250 ms, four clicks
 * in all.
 */
using System;
using System.Timers;
using Android.Views;

namespace SolneNex.Droid
{
    // Helper class to repeat button clicks when finger (mouse) is held down
    // Ref: https://forums.xamarin.com/discussion/33319/operation-is-not-supported-on-label-and-in-android-list-for-long-tap
    public class RepeatListener : Java.Lang.Object, View.IOnTouchListener
    {
        private readonly int _normalInterval;
        private readonly Timer _timer;
        /// <summary>
        /// Replaced on every touch event, so timer ticks click whichever view was touched last.
        /// </summary>
        private View _view;

        public RepeatListener()
        {
            _normalInterval = 100;

            _timer = new Timer(50) { Enabled = false };
            _timer.Elapsed += HandlerTimerElapsed;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            _view = v;

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // Resets the interval to 50 ms because the previous hold left it at 100 ms.
                    _timer.Interval = 50;
                    _timer.Enabled = true;
                    _timer.Start();
                    InvokeInitialClickListener();
                    // Returning true on Down makes the view keep receiving the rest of the
                    // gesture, including the Up that stops the timer.
                    return true;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    _timer.Stop();
                    break;
            }

            return false;
        }

        private void HandlerTimerElapsed(object sender, ElapsedEventArgs e)
        {
            InvokeClickListener();
            _timer.Interval = _normalInterval;
        }

        private void InvokeClickListener()
        {
            _view.CallOnClick();
        }

        private void InvokeInitialClickListener()
        {
            _view.CallOnClick();
        }
    }
}
