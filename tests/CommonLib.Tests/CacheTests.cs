/*
 * Checks the shared CacheManager instance in four cases. A stored value comes back through both
 * Get and TryGetValue. A key that was never added gives false and the type's default. An entry
 * with a one-second expiry is gone after a longer sleep. An expiry given in a different UTC offset
 * is treated as the same instant.
 */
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
            Assert.False(cache.TryGetValue<int>("cache-test-never-added", out var number));
            Assert.Equal(0, number);
            Assert.Equal(0, cache.Get<int>("cache-test-never-added"));

            cache.Add("cache-test-short", "soon gone", DateTimeOffset.Now.AddSeconds(1));
            Assert.True(cache.TryGetValue<string>("cache-test-short", out _));
            // Sleeping 2.5 seconds leaves a margin past the one-second expiry, so small timing
            // jitter cannot flip the next assertion.
            Thread.Sleep(2500);
            Assert.False(cache.TryGetValue<string>("cache-test-short", out _));

            // 다른 시간대로 준 만료 시각도 같은 순간으로 읽습니다.
            cache.Add("cache-test-offset", 7, DateTimeOffset.Now.ToOffset(TimeSpan.FromHours(-10)).AddMinutes(1));
            Assert.True(cache.TryGetValue<int>("cache-test-offset", out number));
            Assert.Equal(7, number);
        }
    }
}
