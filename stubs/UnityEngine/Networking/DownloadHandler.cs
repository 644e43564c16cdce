// Stand-in for UnityEngine.Networking.DownloadHandler / UploadHandler and their buffer kinds (Unity engine, not available here).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        byte[] bytes;

        public bool isDone { get; private set; }
        public byte[] data { get { return bytes; } }
        public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }

        internal void SetData(byte[] received)
        {
            bytes = received ?? new byte[0];
            isDone = true;
        }

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        /// <summary>
        /// progress is always 0 in this stub; in Unity it reports how much of the upload body has
        /// been sent, rising to 1.
        /// </summary>
        public float progress { get { return 0f; } }

        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
