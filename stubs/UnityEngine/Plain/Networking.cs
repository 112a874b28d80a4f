// Stand-in for UnityEngine.Networking (UnityWebRequest, UnityWebRequestMultimedia, DownloadHandler,
// DownloadHandlerAudioClip). Holds only what src calls. Plain: there is no network here, so a request
// completes at once with an error and its download handler holds nothing.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        public AudioClip audioClip => null;
    }

    public class UnityWebRequest : IDisposable
    {
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }

        public AsyncOperation SendWebRequest()
        {
            isDone = true;
            error = "Cannot connect to destination host";
            return new AsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) =>
            new UnityWebRequest { downloadHandler = new DownloadHandlerAudioClip() };
    }
}
