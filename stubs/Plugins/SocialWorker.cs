// Stands in for the SocialWorker sharing plug-in: a post prints with its image, then succeeds.
using System;
using System.IO;
using UnityEngine;

namespace SWorker
{
    public enum SocialWorkerResult
    {
        Success,
        Error
    }

    public static class SocialWorker
    {
        public static void PostTwitter(string message, string url, string imagePath, Action<SocialWorkerResult> onResult)
        {
            Debug.Log("Twitter post: " + message + " " + url + " " + Describe(imagePath));
            if (onResult != null) onResult(SocialWorkerResult.Success);
        }

        public static void PostFacebook(string imagePath, Action<SocialWorkerResult> onResult)
        {
            Debug.Log("Facebook post: " + Describe(imagePath));
            if (onResult != null) onResult(SocialWorkerResult.Success);
        }

        static string Describe(string imagePath)
        {
            return imagePath + " (" + new FileInfo(imagePath).Length + " bytes)";
        }
    }
}
