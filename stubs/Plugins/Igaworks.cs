// Stands in for the IGAWorks Adbrix plug-in: each call prints.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() { Debug.Log("Adbrix initialized"); }

        public static class Common
        {
            public static void startSession() { Debug.Log("Adbrix session started"); }

            public static void endSession() { Debug.Log("Adbrix session ended"); }
        }
    }
}
