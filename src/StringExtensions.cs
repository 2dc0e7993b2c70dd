/*
 * Capitalises a string's first character and keeps the rest; null and empty strings come back
 * unchanged.
 */
using System.Linq;
using UnityEngine;

public static class StringExtensions
{
    public static string FirstCharToUpper(this string input)
    {
        if (input == null)
            return null;
        if (input == string.Empty)
            return string.Empty;

        char firstChar = input.First();

        return firstChar.ToString().ToUpper() + input.Substring(1);

    }
}
