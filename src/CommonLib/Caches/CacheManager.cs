/*
 * Wraps the ASP.NET runtime cache (HttpRuntime.Cache) in generic add and lookup calls. Every
 * instance, whether the static Instance or one built with the public constructor, reads and writes
 * the same process-wide cache. Entries get an absolute expiry and no sliding expiry.
 */
using System;
using System.Web;
using System.Web.Caching;

namespace CommonLib.Caches {
    public class CacheManager : IDisposable {
        private static readonly CacheManager instance = new CacheManager();

        public static CacheManager Instance => instance;

        private Cache cache = HttpRuntime.Cache;

        public CacheManager() {
        }

        /// <summary>
        /// Omitting the expiry, or passing default, makes the entry expire ten minutes after
        /// insertion.
        /// </summary>
        public void Add<T>(string key, T value, DateTimeOffset absoluteExpiration = default) {
            if (absoluteExpiration == default) {
                absoluteExpiration = DateTimeOffset.Now.AddMinutes(10);
            }

            // Insert replaces any entry under the same key, and TimeSpan.Zero turns sliding
            // expiration off.
            cache.Insert(key, value, null, absoluteExpiration.LocalDateTime, TimeSpan.Zero);
        }

        public T Get<T>(string key) {
            return (T) (cache.Get(key) ?? default(T));
        }

        public bool TryGetValue<T>(string key, out T value) {
            var item = cache.Get(key);
            value = (T)(item ?? default(T));
            
            // Presence is judged on the raw cache item, so a missing key reports false.
            return item != null;
        }

        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                    cache = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposedValue;
    }
}
