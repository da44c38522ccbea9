// Stand-in for Prime31's Etcetera plugin manager: the events its native dialogs raise.
using System;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        public static event Action alertCancelledEvent;
        public static event Action askForReviewDontAskAgainEvent;
        public static event Action askForReviewRemindMeLaterEvent;
        public static event Action askForReviewWillOpenMarketEvent;

        /// <summary>
        /// In this stub Answer and Cancel in EtceteraAndroid raise these events; in the plugin they
        /// come from the native dialogs.
        /// </summary>
        internal static void RaiseAlertButtonClicked(string button)
        {
            Action<string> handler = alertButtonClickedEvent;
            if (handler != null)
                handler(button);
        }

        internal static void RaiseAlertCancelled()
        {
            Raise(alertCancelledEvent);
        }

        internal static void RaiseAskForReviewDontAskAgain()
        {
            Raise(askForReviewDontAskAgainEvent);
        }

        internal static void RaiseAskForReviewRemindMeLater()
        {
            Raise(askForReviewRemindMeLaterEvent);
        }

        internal static void RaiseAskForReviewWillOpenMarket()
        {
            Raise(askForReviewWillOpenMarketEvent);
        }

        private static void Raise(Action handler)
        {
            if (handler != null)
                handler();
        }
    }
}
