// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): Init completes at once and calls back;
// ActivateApp prints.
using System;

namespace Facebook.Unity
{
    public sealed class FB
    {
        private FB()
        {
        }

        public static bool IsInitialized { get; private set; }

        // The game's InitDelegate and HideUnityDelegate live in its own assembly, which this one cannot see,
        // so the callbacks take the delegate shapes they have.
        public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Console.WriteLine("[facebook] initialized");
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[facebook] app activated");
        }
    }
}
