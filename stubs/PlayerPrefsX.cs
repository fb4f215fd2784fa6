// A small replacement for the PlayerPrefsX helper that the scripts call: an int array kept in
// PlayerPrefs as one string of numbers separated by commas.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray) => PlayerPrefs.SetString(key, string.Join(",", intArray));

    /// <summary>A key never set gives an empty array.</summary>
    public static int[] GetIntArray(string key) =>
        PlayerPrefs.GetString(key).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
}
