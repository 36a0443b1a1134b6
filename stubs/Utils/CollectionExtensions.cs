// Stand-in for the maker's Daldevel.Utils library: extensions of arrays, lists and sequences.
namespace Daldevel.Utils;

public static class CollectionExtensions
{
    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        return ArrayUtils.IsNullOrEmpty(array);
    }

    /// <summary>Removes every item that matches.</summary>
    public static void Remove<T>(this List<T> list, Predicate<T> match)
    {
        list.RemoveAll(match);
    }

    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in items)
        {
            action(item);
        }
    }
}
