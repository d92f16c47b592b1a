// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine is not available here): no network; every
// request completes at once with a connection error.
using System;
using UnityEngine;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text => "";
        public byte[] data => new byte[0];
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest(uri, "POST");
        public void SetRequestHeader(string name, string value) { }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isDone = true;
            result = Result.ConnectionError;
            error = "Cannot connect to destination host (no network in the stand-in)";
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }
        public void Abort() { }
        public void Dispose() { }
    }
}
