/*
 * Adds Apply, which runs an action on each item of a sequence in order; an empty sequence runs
 * nothing.
 */
namespace Assets.Scripts.Extensions
{
    using System;
    using System.Collections.Generic;

	public static class EnumerableExtensions
	{
        public static void Apply<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                action(item);
            }
        }
	}
}
