/*
 * Serializable pair of a locale code and its string data.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TextLocaleData
{
    public string Locale;
    public StringData StringData;
}
