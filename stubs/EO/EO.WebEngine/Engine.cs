// Stand-in for EO.WebEngine (browser engine, not obtainable): a named engine holding the cookies and the
// cache folder that the views using it share. It renders nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace EO.WebEngine
{
    public class Engine
    {
        private static readonly Dictionary<string, Engine> engines = new Dictionary<string, Engine>(StringComparer.OrdinalIgnoreCase);
        private bool stopped;

        private Engine(string name)
        {
            Name = name;
            CachePath = Path.Combine(Path.GetTempPath(), "EO.WebEngine", name);
            Cookies = new CookieContainer();
        }

        public string Name { get; private set; }

        /// <summary>Folder of the engine's cache; the cookies file is kept there as "Cookies".</summary>
        public string CachePath { get; private set; }

        /// <summary>Whether a stopped engine may be started again by its next use.</summary>
        public bool AllowRestart { get; set; }

        bool IsRunning { get; set; }

        /// <summary>The cookies of every view that uses this engine.</summary>
        public CookieContainer Cookies { get; private set; }

        /// <summary>
        /// Returns the engine with that name. A stopped engine is dropped from the list, so the next call
        /// with createIfNotExist gives a fresh one. Without createIfNotExist an unknown name gives null.
        /// </summary>
        public static Engine FromName(string name, bool createIfNotExist)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            lock (engines)
            {
                Engine engine;
                if (!engines.TryGetValue(name, out engine) && createIfNotExist)
                {
                    engine = new Engine(name);
                    engines[name] = engine;
                }
                return engine;
            }
        }

        public void Start()
        {
            if (IsRunning) return;
            if (stopped && !AllowRestart) throw new InvalidOperationException($"Engine '{Name}' was stopped and may not restart.");
            Directory.CreateDirectory(CachePath);
            IsRunning = true;
        }

        /// <summary>Stops the engine and forgets its cookies; with waitForExit nothing more is to wait for here.</summary>
        public void Stop(bool waitForExit)
        {
            IsRunning = false;
            stopped = true;
            Cookies = new CookieContainer();
            lock (engines)
            {
                Engine current;
                if (engines.TryGetValue(Name, out current) && current == this) engines.Remove(Name);
            }
        }

        /// <summary>Starts the engine on first use (or again, when restarts are allowed).</summary>
        public void EnsureStarted()
        {
            if (!IsRunning) Start();
        }
    }
}
