using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriTia.Common.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The for each.
        /// </summary>
        /// <param name="enumerable">
        /// The enumerable.
        /// </param>
        /// <param name="forEachAction">
        /// The for each action.
        /// </param>
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> forEachAction)
        {
            foreach (T item in enumerable) forEachAction(item);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="enumerable">
        /// The this.
        /// </param>
        public static void Dispose<T>(this IEnumerable<T> enumerable) where T : IDisposable
        {
            // Items are disposed in enumeration order; an exception from one Dispose leaves the
            // rest undisposed.
            enumerable.ForEach(item => item.Dispose());
        }

        /// <summary>
        /// The dispose and remove.
        /// </summary>
        /// <param name="collection">
        /// The collection.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        public static bool DisposeAndRemove<T>(this ICollection<T> collection, T item) where T : IDisposable
        {
            bool result = collection.Remove(item);
            // The item is disposed even when Remove returns false because it was not in the
            // collection.
            item.Dispose();
            return result;
        }

        /// <summary>
        /// The dispose and clear.
        /// </summary>
        /// <param name="collection">
        /// The this.
        /// </param>
        public static void DisposeAndClear<T>(this ICollection<T> collection) where T : IDisposable
        {
            // Dispose before Clear, since the items are unreachable afterwards; a throwing Dispose
            // leaves the collection uncleared.
            collection.Dispose();
            collection.Clear();
        }

        /// <summary>
        /// The dispose and clear.
        /// </summary>
        /// <param name="dictionary">
        /// The this.
        /// </param>
        public static void DisposeAndClear<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
            where TValue : IDisposable
        {
            // Only values are disposed; keys stay untouched.
            dictionary.Values.Dispose();
            dictionary.Clear();
        }

        /// <summary>
        /// The is null or empty.
        /// </summary>
        /// <param name="enumerable">
        /// The this.
        /// </param>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (null == enumerable) return true;
            return !enumerable.Any();
        }

        /// <summary>
        /// The equals safely.
        /// </summary>
        /// <param name="enumerable">
        /// The enumerable.
        /// </param>
        /// <param name="otherEnumerable">
        /// The other enumerable.
        /// </param>
        public static bool EnumerableEquals<T>(this IEnumerable<T> enumerable, IEnumerable<T> otherEnumerable)
        {
            // Two null sequences are also unequal; two empty ones compare equal.
            if (null == enumerable || null == otherEnumerable) return false;

            // Counts occurrences so order is ignored but duplicates matter, e.g. {1,1,2} equals
            // {2,1,1} but not {1,2,2}.
            var dictionary = new Dictionary<T, int>();

            foreach (T item in enumerable)
            {
                if (dictionary.ContainsKey(item)) dictionary[item]++;
                else dictionary[item] = 1;
            }

            var keys = new List<T>(dictionary.Keys);

            foreach (T item in otherEnumerable)
            {
                int index = keys.FindIndex(listKey => listKey.Equals(item));
                if (index >= 0) dictionary[keys[index]]--;
                else return false;
            }

            // A nonzero count means the sequences differ: {1,2} against {1,2,2} drives the count
            // of 2 to -1.
            foreach (int value in dictionary.Values) if (0 != value) return false;
            return true;
        }
    }
}
