using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Prime31;
using UnityEngine;
using Xunit;

namespace Mahjong.Tests
{
    public class PromptTests
    {
        [Fact]
        public void RatePromptShowsEveryNthEventUntilRemindedOrRefused()
        {
            var rate = RateAppStandalone.Instance;
            // Set up on a day the player said "remind me later": once the day is over it asks as usual.
            RateAppRepository.Instance.LastRemindMeLaterDay = TimeUtils.Instance.GetCurrentTimeInMillis();
            // The steps below expect the dialog on the third registered event and not before.
            rate.init("Mahjong", 1, 0, 24, 3);
            // 25L keeps the product in long: 25 × 3,600,000 = 90,000,000 ms, a little more than a
            // day.
            RateAppRepository.Instance.LastRemindMeLaterDay -= 25L * 3600 * 1000;
            // Button labels come from localization so that Answer can match the dialog's button
            // text exactly.
            string later = EasyLocalization.Instance.getText("game.ratebox.asklater");
            string never = EasyLocalization.Instance.getText("game.ratebox.neveragain");

            rate.RegisterEventAndTryToShow();
            rate.RegisterEventAndTryToShow();
            Assert.Null(EtceteraAndroid.OpenDialog);
            rate.RegisterEventAndTryToShow();
            // The dialog text carries the app name passed to init.
            Assert.Contains("Mahjong", EtceteraAndroid.OpenDialog);

            // Choosing "later" resets the event count to 0 and stamps the current time, so the
            // stamp must be under a minute old.
            EtceteraAndroid.Answer(later);
            Assert.Equal(0, RateAppRepository.Instance.EventCount);
            Assert.InRange(TimeUtils.Instance.GetCurrentTimeInMillis() - RateAppRepository.Instance.LastRemindMeLaterDay, 0, 60000);
            // Three more events on the same day would have been enough before, but the fresh stamp
            // holds the dialog back.
            for (int i = 0; i < 3; i++)
                rate.RegisterEventAndTryToShow();
            Assert.Null(EtceteraAndroid.OpenDialog);

            // A day later it asks again; "never" ends it for good.
            RateAppRepository.Instance.LastRemindMeLaterDay -= 25L * 3600 * 1000;
            for (int i = 0; i < 3; i++)
                rate.RegisterEventAndTryToShow();
            Assert.NotNull(EtceteraAndroid.OpenDialog);
            EtceteraAndroid.Answer(never);
            Assert.True(RateAppRepository.Instance.neverAskAgain);
            // Even after a day and six events, twice the three needed, "never" keeps the dialog
            // closed.
            RateAppRepository.Instance.LastRemindMeLaterDay -= 25L * 3600 * 1000;
            for (int i = 0; i < 6; i++)
                rate.RegisterEventAndTryToShow();
            Assert.Null(EtceteraAndroid.OpenDialog);
        }

        // Stands where the configuration service would answer; the device's URL map sends the game here.
        static HttpListener Serve(string json)
        {
            var listener = new HttpListener();
            // Next's upper bound is exclusive, so the port falls in 20000 to 59999.
            int port = new System.Random().Next(20000, 60000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The background loop answers every request with the same JSON body until the listener
            // stops.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    byte[] body = Encoding.UTF8.GetBytes(json);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            // The URL must be set before the controller is created, because RunVersionCheck adds
            // the controller only after Serve returns.
            DeviceSettings.ConfigServerUrl = "http://127.0.0.1:" + port + "/";
            return listener;
        }

        static void RunVersionCheck(string lastVersion, string minimumVersion)
        {
            // For example, ("2.0.13", "2.0.10") builds
            // {"success":true,"configurationMap":{"app_last_version":"2.0.13","app_minimum_version":"2.0.10"}}.
            // A null minimum leaves that key out.
            string json = "{\"success\":true,\"configurationMap\":{\"app_last_version\":\"" + lastVersion + "\"" +
                          (minimumVersion == null ? "" : ",\"app_minimum_version\":\"" + minimumVersion + "\"") + "}}";
            using (var listener = Serve(json))
            {
                var go = new GameObject("config");
                go.AddComponent<InitialRemoteConfigController>();
                // The loop runs at most 100 frames with 10 ms sleeps, about a second, and stops as
                // soon as a dialog opens.
                for (int i = 0; i < 100 && EtceteraAndroid.OpenDialog == null; i++)
                {
                    EngineLoop.Frame();
                    System.Threading.Thread.Sleep(10);
                }
                // The controller is destroyed and the server stopped so that the next call starts
                // with fresh ones.
                UnityEngine.Object.Destroy(go);
                listener.Stop();
            }
        }

        [Fact]
        public void VersionCheckOffersANewerVersionOnceADayAndForcesAnUpdateBelowTheMinimum()
        {
            // Version 2.0.12 lies above the minimum 2.0.10 and below the latest 2.0.13, so the
            // first check can only offer an optional update.
            MahjongApplication.VERSION = "2.0.12";
            // Zero clears the once-a-day gate so the first offer can appear.
            GameModels.PlayerInfo.lastUpdatePopupShown = 0;

            RunVersionCheck("2.0.13", "2.0.10");
            Assert.Contains(Localization.Get("alert.update.message"), EtceteraAndroid.OpenDialog);
            Assert.True(GameModels.PlayerInfo.lastUpdatePopupShown > 0);
            EtceteraAndroid.Answer(Localization.Get("alert.later"));

            // The same configuration moments later shows nothing, because the offer was already
            // stamped today.
            RunVersionCheck("2.0.13", "2.0.10");
            Assert.Null(EtceteraAndroid.OpenDialog);

            // A minimum of 2.0.13 is above 2.0.12, so the update is forced despite today's stamp.
            RunVersionCheck("2.0.13", "2.0.13");
            Assert.Contains(Localization.Get("alert.forceupdate.message"), EtceteraAndroid.OpenDialog);
            // Cancelling doesn't get rid of a forced update: the dialog is open again right after.
            EtceteraAndroid.Cancel();
            Assert.Contains(Localization.Get("alert.forceupdate.message"), EtceteraAndroid.OpenDialog);
        }

        [Fact]
        public void AConfigurationWithOneVersionKeyIsLoggedAsUnexpected()
        {
            var log = new System.IO.StringWriter();
            var stdout = Console.Out;
            // Console output is captured, and the finally block restores it even if the check
            // throws.
            Console.SetOut(log);
            try
            {
                RunVersionCheck("2.0.13", null);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("unexpected configuration map", log.ToString());
            Assert.DoesNotContain("[exception]", log.ToString());
        }
    }
}
