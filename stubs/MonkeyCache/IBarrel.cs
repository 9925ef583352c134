// Stand-in for the IBarrel interface of the MonkeyCache package (namespace MonkeyCache), which is
// not served here: only the members the apps call.
using System;

namespace MonkeyCache
{
    /// <summary>
    /// A key/value cache whose entries expire after a given time.
    /// </summary>
    public interface IBarrel
    {
        void Add<T>(string key, T data, TimeSpan expireIn);

        T Get<T>(string key);

        bool IsExpired(string key);

        void Empty(params string[] key);
    }
}
