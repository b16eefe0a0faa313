// Stand-in for ModestTree's LinqExtensions (shipped with Zenject 2), written from this game's calls.
using System.Collections.Generic;

namespace ModestTree
{
    public static class LinqExtensions
    {
        /// <summary>A one-item sequence; deliberately not a List.</summary>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }
    }
}
