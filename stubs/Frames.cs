// Stand-in for the engine's player loop: the host calls Frames.Tick to play one frame (Start,
// Update, 2D trigger contacts, coroutines, deferred Destroy, and async continuations posted to the
// main thread, as the engine's own synchronisation context does). Log lines go to the console.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace StandIn
{
    public static class Frames
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<UnityEngine.Object> pendingDestroy = new List<UnityEngine.Object>();
        static readonly MainThread context = new MainThread();

        /// <summary>Receives every log line; the console by default.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>True while a coroutine is still running.</summary>
        public static bool Busy => coroutines.Count > 0;

        internal static void Write(string source, object message) => Output($"[{source}] {message}");

        /// <summary>Makes a prefab asset: it is not in the scene and its components do not wake.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name) { isAsset = true };
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        public static void Tick(int frames = 1, float deltaTime = 1f / 60f)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            for (int i = 0; i < frames; i++)
            {
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                context.RunPosted();
                var behaviours = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
                foreach (var b in behaviours.Where(b => !b.started))
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
                foreach (var b in behaviours.Where(b => b)) Messages.Send(b, "Update");
                Collider2D.Contacts();
                foreach (var co in coroutines.ToArray()) co.Step();
                coroutines.RemoveAll(c => c.done);
                DestroyPending();
            }
        }

        static void DestroyPending()
        {
            foreach (var o in pendingDestroy.ToArray())
            {
                if (o is GameObject g) g.DestroyNow();
                else if (o is Component c) c.DestroyNow();
                else { o.destroyed = true; UnityEngine.Object.live.Remove(o); }
            }
            pendingDestroy.Clear();
        }

        sealed class MainThread : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
            internal void RunPosted()
            {
                // As in the engine, an exception thrown by an async continuation is logged, not fatal.
                for (int n = posted.Count; n > 0 && posted.TryDequeue(out var p); n--)
                    try { p.Item1(p.Item2); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
