// Stand-in for the engine's UnityWebRequest (reading a local file:// WAV into an AudioClip) and for
// HDRP's LocalVolumetricFog (its parameters only; there is no renderer).
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        readonly string url;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        internal AudioClip clip;

        internal UnityWebRequest(string url) { this.url = url; }

        /// <summary>
        /// Unlike the engine, this reads the file at once, returns an already finished operation
        /// and ignores the audio type; only bytes 8 to 11 reading WAVE decide success.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var path = new Uri(url).LocalPath;
            if (File.Exists(path) && File.ReadAllBytes(path) is byte[] data && data.Length >= 12
                && System.Text.Encoding.ASCII.GetString(data, 8, 4) == "WAVE")
            {
                clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
                result = Result.Success;
            }
            else
            {
                result = File.Exists(path) ? Result.DataProcessingError : Result.ConnectionError;
                error = File.Exists(path) ? "Not a WAV file: " + path : "Cannot read " + url;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www) => www.clip;
    }
}

namespace UnityEngine.Rendering.HighDefinition
{
    public struct LocalVolumetricFogArtistParameters
    {
        public Color albedo;
        public float meanFreePath;
    }

    public class LocalVolumetricFog : Behaviour
    {
        public LocalVolumetricFogArtistParameters parameters = new LocalVolumetricFogArtistParameters { albedo = new Color(1, 1, 1), meanFreePath = 400f };
    }
}
