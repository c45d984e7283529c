/*
 * Turns a video URL into a Unity AudioClip in two stages. LoadFromYouTube, which must be run as a
 * coroutine, starts DownloadAndConvert as a thread-pool task and polls it once per frame. It then
 * yields LoadWavAsAudioClip as a nested coroutine, which reads the produced WAV through
 * UnityWebRequest. Failures from the background stage and from the file request both go to onError
 * as a message string. Callbacks run on the thread driving the coroutine, never on the worker.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using NAudio.Wave;
using YoutubeExplode.Videos.Streams;

namespace LethalChaos
{
    /// <summary>
    /// Downloads a YouTube audio stream with YoutubeExplode, converts to WAV via NAudio,
    /// and loads it into a Unity AudioClip. Returns the AudioClip via callback.
    /// </summary>
    public static class AudioLoader
    {
        /// <summary>
        /// Coroutine: downloads YouTube audio (best-available), converts to WAV, and loads it as an AudioClip.
        /// onLoaded is invoked on the main thread when AudioClip is ready.
        /// </summary>
        public static IEnumerator LoadFromYouTube(string youtubeUrl, Action<AudioClip> onLoaded, Action<string> onError = null, string workingDir = null)
        {
            // With no workingDir, files go to a yt_audio_cache folder under the system temp path.
            // CreateDirectory does nothing if the folder already exists, so repeated calls reuse
            // it.
            if (workingDir == null)
            {
                workingDir = Path.Combine(Path.GetTempPath(), "yt_audio_cache");
            }
            Directory.CreateDirectory(workingDir);

            UnityEngine.Debug.Log("LChaos: AudioLoader - starting download/convert task...");
            // Start the download & convert on a background thread
            var task = Task.Run(() => DownloadAndConvert(youtubeUrl, workingDir));

            // Wait for task completion on the coroutine frame-yielding loop
            while (!task.IsCompleted)
            {
                yield return null; // waiting for background work to finish, keep coroutine alive
            }

            if (task.IsFaulted)
            {
                // Task.Exception is an AggregateException. GetBaseException unwraps it to the
                // innermost error, and onError receives that error's full ToString text, including
                // the stack trace.
                var ex = task.Exception?.GetBaseException();
                string errMsg = ex != null ? ex.ToString() : "Unknown download/convert error";
                UnityEngine.Debug.LogError($"LChaos: AudioLoader failed - {errMsg}");
                onError?.Invoke(errMsg);
                yield break;
            }

            // Reading Result here does not block, because the loop above has already waited for
            // the task to complete.
            string wavFile = task.Result; // path to WAV (absolute)
            UnityEngine.Debug.Log($"LChaos: AudioLoader - wav ready at {wavFile}, loading into AudioClip...");


            // Load the WAV into UnityWebRequest, then build AudioClip
            yield return LoadWavAsAudioClip(wavFile, onLoaded, onError);
        }

        /// <summary>
        /// Background work: downloads audio-only stream w/ YoutubeExplode and converts to WAV with NAudio.
        /// Returns absolute path to the produced .wav file.
        /// </summary>
        private static async Task<string> DownloadAndConvert(string youtubeUrl, string workingDir)
        {
            var youtube = new YoutubeExplode.YoutubeClient();

            // Resolve and pick best audio stream (prefer MP4 audio container for NAudio.MediaFoundationReader)
            var manifest = await youtube.Videos.Streams.GetManifestAsync(youtubeUrl);

            // Among the audio-only streams, the mp4 ones are ordered by bitrate and the highest is
            // taken. If none is mp4, FirstOrDefault yields null and the ?? falls back to the
            // highest-bitrate stream of any container.
            var audioStreamInfo = manifest.GetAudioOnlyStreams()
                .Where(s => s.Container.Name.Equals("mp4", StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(s => s.Bitrate)
                .FirstOrDefault()
                ?? manifest.GetAudioOnlyStreams().GetWithHighestBitrate();

            if (audioStreamInfo == null)
                throw new Exception("No audio-only stream found for this video.");

            string rawExt = audioStreamInfo.Container.Name; // e.g. "mp4"
            // Fresh GUID names stop concurrent loads that share one working directory from
            // overwriting each other's files. The raw file and the WAV get different GUIDs.
            string rawPath = Path.Combine(workingDir, Guid.NewGuid().ToString() + "." + rawExt);
            string wavPath = Path.Combine(workingDir, Guid.NewGuid().ToString() + ".wav");

            // Download raw audio stream to disk
            await youtube.Videos.Streams.DownloadAsync(audioStreamInfo, rawPath);

            // Convert to WAV using MediaFoundationReader + WaveFileWriter
            try
            {
                using (var reader = new MediaFoundationReader(rawPath))
                {
                    // MediaFoundationReader decodes through Windows Media Foundation. CreateWaveFile
                    // writes every decoded sample out, in the reader's output format, before the
                    // reader is disposed.
                    WaveFileWriter.CreateWaveFile(wavPath, reader);
                }
            }
            finally
            {
                // cleanup raw file, also when decoding fails
                try { File.Delete(rawPath); } catch { /* ignore cleanup errors */ }
            }

            // Only the raw download is removed. The WAV stays in workingDir, and nothing in this
            // class deletes it.
            return wavPath;
        }

        /// <summary>
        /// Loads a local WAV file into a Unity AudioClip using UnityWebRequest.GetAudioClip.
        /// Returns the clip via onLoaded callback. Uses coroutine to schedule WebRequest.
        /// </summary>
        private static IEnumerator LoadWavAsAudioClip(string wavPath, Action<AudioClip> onLoaded, Action<string> onError)
        {
            string url = "file://" + wavPath.Replace("\\", "/"); // file:// url for UnityWebRequest

            using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.WAV))
            {
                // Yielding the request operation suspends the coroutine until the file has been
                // read or the request fails.
                yield return www.SendWebRequest();

                if (www.result != UnityWebRequest.Result.Success)
                {
                    UnityEngine.Debug.LogError($"LChaos: AudioLoader - failed loading wav into AudioClip: {www.error}");
                    onError?.Invoke(www.error);
                    yield break;
                }

                // The clip is extracted and handed to onLoaded while the request is still inside
                // its using block, before the request is disposed.
                AudioClip clip = DownloadHandlerAudioClip.GetContent(www);
                onLoaded?.Invoke(clip);
            }
        }
    }
}
