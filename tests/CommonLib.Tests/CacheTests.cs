using System;
using System.Threading;
using CommonLib.Caches;
using Xunit;

namespace CommonLib.Tests {
    public class CacheTests {
        [Fact]
        public void AddedValueComesBackUntilItExpires() {
            var cache = CacheManager.Instance;
            cache.Add("cache-test-key", "value");
            Assert.Equal("value", cache.Get<string>("cache-test-key"));
            Assert.True(cache.TryGetValue<string>("cache-test-key", out var value));
            Assert.Equal("value", value);

            Assert.False(cache.TryGetValue<string>("cache-test-never-added", out _));

            cache.Add("cache-test-short", "soon gone", DateTimeOffset.Now.AddSeconds(1));
            Assert.True(cache.TryGetValue<string>("cache-test-short", out _));
            Thread.Sleep(2500);
            Assert.False(cache.TryGetValue<string>("cache-test-short", out _));
        }
    }
}
