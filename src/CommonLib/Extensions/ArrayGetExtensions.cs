using System.Collections.Generic;
using System.Linq;

namespace CommonLib.Extensions {
    public static class ArrayGetExtensions {
        /// <summary>
        ///     배열에서 특정 인덱스의 요소를 가져옵니다.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static T Get<T>(this IEnumerable<T>? value, int index) {
            if (value == null) return default;

            // An index past the end returns default(T) instead of throwing; Count() walks the
            // whole sequence first.
            if (value.Count() - 1 >= index) return value.ElementAt(index);

            return default;
        }
    }
}
