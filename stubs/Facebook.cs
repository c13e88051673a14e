// Stand-in for the Facebook SDK for Unity (Facebook.Unity), not the real one: Init initialises at once and calls
// back, ActivateApp logs the activation, and the host shows or hides Facebook's overlay through ShowOverlay.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static HideUnityDelegate onHideUnity;

        public static bool IsInitialized { get; private set; }
        public static int Activations { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            // Calls back at once, unlike the real SDK, which initialises asynchronously.
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Activations++;
            Debug.Log("Facebook: app activated");
        }

        // The overlay covers the game (shown) or goes away.
        public static void ShowOverlay(bool shown) => onHideUnity?.Invoke(!shown);

        internal static void Reset()
        {
            IsInitialized = false;
            Activations = 0;
            onHideUnity = null;
        }
    }
}
