using System;
using UnityEditor;
using UnityEngine;

#pragma warning disable CS0414 // Remove unread private members

/// <summary>
/// The readme asset type.
/// </summary>
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    /// <summary>
    /// The readme section type.
    /// </summary>
    [Serializable]
    public class Section
    {
        /// <summary>
        /// Each section may set any of these four strings.
        /// </summary>
        public string heading, text, linkText, url;
    }
}
