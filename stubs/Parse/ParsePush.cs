// Stand-in for the Parse SDK's push notifications (Parse.ParsePush): Receive raises ParsePushNotificationReceived.
using System;

namespace Parse
{
    public static class ParsePush
    {
        public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

        // A push arrives with this payload (the host's `push <payload>`).
        public static void Receive(string payload)
        {
            EventHandler<ParsePushNotificationEventArgs> handler = ParsePushNotificationReceived;
            if (handler != null)
                handler(null, new ParsePushNotificationEventArgs(payload));
        }
    }

    public class ParsePushNotificationEventArgs : EventArgs
    {
        internal ParsePushNotificationEventArgs(string payload)
        {
            StringPayload = payload;
        }

        public string StringPayload { get; private set; }
    }
}
