/*
 * String and engine helpers: title-casing, removing one character, a depth-first search of child
 * transforms by name, and a layer-mask test.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Extension methods on strings and engine types.
/// </summary>
public static class Extensions
{
    public static string ToTitleCase(this string text)
    {
        // Lowercasing first matters because ToTitleCase leaves all-caps words unchanged; with it,
        // "HELLO WORLD" becomes "Hello World".
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
    }

    public static string RemoveChar(this string text, char character)
    {
        // Removes every occurrence, not just the first.
        return text.Replace(character.ToString(), string.Empty);
    }

    /// <summary>
    /// The first descendant of that name, searched depth first.
    /// </summary>
    public static Transform FindChildRecursively(this Transform parent, string name)
    {
        // Each child is tested, then its whole subtree, before the next sibling; the parent itself
        // is never tested, and null means no match.
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = child.FindChildRecursively(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static bool IsInLayerMask(this GameObject gameObject, LayerMask layerMask)
    {
        // A layer maps to one bit: an object on layer 3 gives bit 8, so a mask whose value is 8
        // matches.
        return (layerMask.value & (1 << gameObject.layer)) != 0;
    }
}
