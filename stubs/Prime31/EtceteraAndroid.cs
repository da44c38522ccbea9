// Stand-in for Prime31's Etcetera plugin (native Android dialogs, review prompt, web view): prints them;
// the host answers the open dialog with Answer(button) or Cancel().
using System;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        private static string[] alertButtons;     // buttons of the open alert, or null
        private static bool reviewOpen;           // the review prompt is open
        private static string remindLaterTitle = "Remind me later";
        private static string dontAskAgainTitle = "No, thanks";
        private static string rateTitle = "Rate it now!";

        // A one-line description of the open dialog, or null.
        public static string OpenDialog { get; private set; }

        /// <summary>
        /// This only prints and records the alert, where Prime31 opens a native Android dialog; the
        /// button press comes later from Answer or Cancel.
        /// </summary>
        public static void showAlert(string title, string message, string positiveButton)
        {
            OpenAlert(title, message, new string[] { positiveButton });
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            OpenAlert(title, message, new string[] { positiveButton, negativeButton });
        }

        public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
        {
            // This only prints the URL, where Prime31 opens a native web view; disableTitle and
            // disableBackButton are ignored here.
            Console.WriteLine("[page] web view " + url);
        }

        public static void askForReviewSetButtonTitles(string remindMeLater, string dontAskAgain, string rateIt)
        {
            remindLaterTitle = remindMeLater;
            dontAskAgainTitle = dontAskAgain;
            rateTitle = rateIt;
        }

        public static void askForReviewNow(string title, string message, bool isDebug)
        {
            alertButtons = null;
            reviewOpen = true;
            Show("review \"" + title + "\" \"" + message + "\" buttons: " + rateTitle + " | " + remindLaterTitle + " | " + dontAskAgainTitle);
        }

        public static void openReviewPageInPlayStore(bool closeApp)
        {
            // This only prints, where the plugin opens the Play Store page; closeApp is ignored
            // here.
            Console.WriteLine("[page] Play Store review page");
        }

        // Presses the button with this text on the open dialog (case ignored). The dialog closes before its event is raised.
        public static void Answer(string button)
        {
            if (OpenDialog == null)
            {
                Console.WriteLine("[dialog] none open");
                return;
            }
            if (alertButtons != null)
            {
                foreach (string b in alertButtons)
                {
                    if (Same(b, button))
                    {
                        Close();
                        EtceteraAndroidManager.RaiseAlertButtonClicked(b);
                        return;
                    }
                }
            }
            else if (reviewOpen)
            {
                if (Same(rateTitle, button))
                {
                    Close();
                    EtceteraAndroidManager.RaiseAskForReviewWillOpenMarket();
                    return;
                }
                if (Same(remindLaterTitle, button))
                {
                    Close();
                    EtceteraAndroidManager.RaiseAskForReviewRemindMeLater();
                    return;
                }
                if (Same(dontAskAgainTitle, button))
                {
                    Close();
                    EtceteraAndroidManager.RaiseAskForReviewDontAskAgain();
                    return;
                }
            }
            Console.WriteLine("[dialog] no button \"" + button + "\" on: " + OpenDialog);
        }

        // Backs out of the open dialog: an alert raises alertCancelledEvent, the review prompt just closes.
        public static void Cancel()
        {
            if (OpenDialog == null)
            {
                Console.WriteLine("[dialog] none open");
                return;
            }
            bool wasAlert = alertButtons != null;
            Close();
            if (wasAlert)
                EtceteraAndroidManager.RaiseAlertCancelled();
        }

        private static void OpenAlert(string title, string message, string[] buttons)
        {
            alertButtons = buttons;
            reviewOpen = false;
            Show("alert \"" + title + "\" \"" + message + "\" buttons: " + string.Join(" | ", buttons));
        }

        private static void Show(string description)
        {
            OpenDialog = description;
            Console.WriteLine("[dialog] " + description);
        }

        private static void Close()
        {
            OpenDialog = null;
            alertButtons = null;
            reviewOpen = false;
        }

        private static bool Same(string title, string button)
        {
            return string.Equals(title, button, StringComparison.OrdinalIgnoreCase);
        }
    }
}
