using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Opens and closes CanvasGroups, and picks or shuffles with UnityEngine.Random, so a seeded run
/// repeats.
/// </summary>
public static class BrateNixUtility
{
    #region CanvasGroup
    /// <summary>
    /// Shown, tappable and blocking touches.
    /// </summary>
    public static void Open(CanvasGroup canvasGroup)
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Hidden, and letting touches through.
    /// </summary>
    public static void Close(CanvasGroup canvasGroup)
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
    #endregion

    #region Extensions
    /// <summary>
    /// A random element, or default (null) when there is none.
    /// </summary>
    public static T Random<T>(this IEnumerable<T> source)
    {
        IList<T> list = source as IList<T> ?? source.ToList();
        if (list.Count == 0)
            return default(T);

        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Shuffles the list in place.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
    #endregion
}
