/*
 * A serializable inspector entry pairing a level with its display texts, an optional image and an
 * optional icon. Text fields default to empty strings rather than null.
 */
using System;
using UnityEngine;

namespace LevelManagement.LevelStory
{
    [Serializable]
    public class LevelDescriptionInfo
    {
        public Level level;

        [TextArea(1, 10)] [Header("Name")] public string levelName = string.Empty;

        [Header("Category")] public string category = string.Empty;

        [Header("Location")] public string location = string.Empty;

        [TextArea(1, 20)] [Header("Level description")]
        public string description = string.Empty;

        [Header("Level image")] public Texture2D levelImage;
        [Header("Extra Icon")] public Sprite extraIcon;
    }
}
