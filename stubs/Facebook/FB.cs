// Stand-in for the Facebook SDK's FB (Facebook.Unity): prints what it is told.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>
        /// Calls onInitComplete before returning; the real SDK calls it once initialization
        /// completes.
        /// </summary>
        public static void Init(Action onInitComplete)
        {
            Console.WriteLine("Facebook: init");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("Facebook: activate app");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("Facebook: app event " + logEvent + (parameters == null ? "" : " " + string.Join(" ", parameters)));
        }

        public static void ShareLink(Uri contentURL)
        {
            Console.WriteLine("Facebook: share link " + contentURL);
        }
    }
}
