/*
 * Wraps the process-wide memory cache as a get-or-create helper keyed by a string or by any
 * object's JSON form.
 */
using System;
using System.Runtime.Caching;
using Newtonsoft.Json;

namespace Norvovex.Cms
{
	public class InMemoryCache
    {
        /// <summary>
        /// A new policy per read, so expiry is seven days from each store.
        /// </summary>
        public static CacheItemPolicy DefaultPolicy => new CacheItemPolicy
        {
            AbsoluteExpiration = DateTime.Now.AddDays(7),
        };
        public static T Get<T>(object cacheKey, Func<T> getItemCallback) where T : class
        {
            return Get(cacheKey, null, getItemCallback);
        }
        public static T Get<T>(object cacheKey, CacheItemPolicy cachePolicy, Func<T> getItemCallback) {
            var key = cacheKey as string;
            // Non-string keys become JSON, so new { id = 5 } keys as {"id":5}.
            var keyString = key ?? JsonConvert.SerializeObject(cacheKey);
            // A cached value of another type, or null, counts as a miss and reruns the callback.
            var item = MemoryCache.Default.Get(keyString) is T cached ? cached : default(T);
            if (item != null)
                return item;
            item = getItemCallback();
            MemoryCache.Default.Set(new CacheItem(keyString, item), cachePolicy ?? DefaultPolicy);
            return item;
        }
    }
}
