/*
 * Replacement for the PlayerPrefsX helper script: arrays kept as strings in PlayerPrefs, elements
 * split by ';'. A key never set reads as an empty array.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray) => PlayerPrefs.SetString(key, string.Join(";", intArray));

    public static int[] GetIntArray(string key) => Elements(key).Select(int.Parse).ToArray();

    public static void SetVector3Array(string key, Vector3[] vector3Array)
    {
        PlayerPrefs.SetString(key, string.Join(";", vector3Array.Select(v => string.Join(",", new[] { v.x, v.y, v.z }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))))));
    }

    public static Vector3[] GetVector3Array(string key)
    {
        return Elements(key).Select(e => e.Split(',').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray()).Select(f => new Vector3(f[0], f[1], f[2])).ToArray();
    }

    static string[] Elements(string key) => PlayerPrefs.GetString(key).Split(';', StringSplitOptions.RemoveEmptyEntries);
}
