// Stand-in for Barrel of the MonkeyCache.FileStore package (namespace MonkeyCache.FileStore), which
// is not served here. It keeps the entries in memory, one store per ApplicationId, as JSON text, so
// what Get returns is a copy of what Add was given.
using System;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel : IBarrel
    {
        #region Variables
        private static readonly ConcurrentDictionary<string, Barrel> barrels = new ConcurrentDictionary<string, Barrel>();
        private readonly ConcurrentDictionary<string, Entry> entries = new ConcurrentDictionary<string, Entry>();
        #endregion

        #region Properties
        /// <summary>
        /// Names the store; it must be set before Current is first used.
        /// </summary>
        public static string ApplicationId { get; set; }

        /// <summary>
        /// The store of the current ApplicationId.
        /// </summary>
        public static IBarrel Current
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ApplicationId))
                    throw new InvalidOperationException("Barrel.ApplicationId must be set before Barrel.Current is used.");
                return barrels.GetOrAdd(ApplicationId, _ => new Barrel());
            }
        }
        #endregion

        #region Constructors
        private Barrel()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stores a copy of data under key (replacing any earlier entry); it expires after expireIn.
        /// </summary>
        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            entries[key] = new Entry(JsonConvert.SerializeObject(data), DateTime.UtcNow.Add(expireIn));
        }

        /// <summary>
        /// A copy of the data stored under key, expired or not; default(T) when nothing is stored.
        /// </summary>
        public T Get<T>(string key)
        {
            if (key == null || !entries.TryGetValue(key, out Entry entry))
                return default(T);
            return JsonConvert.DeserializeObject<T>(entry.Json);
        }

        /// <summary>
        /// True when nothing is stored under key or its time has run out.
        /// </summary>
        public bool IsExpired(string key)
        {
            if (key == null || !entries.TryGetValue(key, out Entry entry))
                return true;
            return DateTime.UtcNow >= entry.ExpiresAt;
        }

        /// <summary>
        /// Removes the entries stored under the keys.
        /// </summary>
        public void Empty(params string[] key)
        {
            foreach (var k in key ?? Array.Empty<string>())
            {
                if (k != null)
                    entries.TryRemove(k, out _);
            }
        }
        #endregion

        private sealed class Entry
        {
            public Entry(string json, DateTime expiresAt)
            {
                Json = json;
                ExpiresAt = expiresAt;
            }

            public string Json { get; }
            public DateTime ExpiresAt { get; }
        }
    }
}
