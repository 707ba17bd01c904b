/*
 * An asset holding level description entries and looking them up by level reference. GetLevelInfo
 * logs an error when nothing matches. TryGetLevelInfo stays silent and reports success through its
 * return value. Both log when several entries share a level and then use the first one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace LevelManagement.LevelStory
{
    [CreateAssetMenu(fileName = "New Storytelling DB", menuName = "ScriptableObjects/Storytelling DB")]
    public class LevelStoryDataDB : ScriptableObject
    {
        [SerializeField] private List<LevelDescriptionInfo> levelDescriptionInfo;

        /// <summary>
        /// Builds a new list on every access, in entry order, keeping null or repeated levels.
        /// </summary>
        public ReadOnlyCollection<Level> Levels =>
            levelDescriptionInfo.Select(x => x.level).ToList().AsReadOnly();

        private LevelDescriptionInfo GetInfo(Level level, bool logErrors = true)
        {
            // The query is deferred, so Any, Count and First each rescan the list.
            var query = levelDescriptionInfo.Where(x => x.level == level);

            if (!query.Any())
            {
                if (logErrors)
                {
                    Debug.LogError(String.Format("{0} - No se ha encontrado ninguna descripción para {1}", name,
                        level));
                }

                return null;
            }

            if (query.Count() > 1)
            {
                // Duplicates are only reported; the first matching entry still wins.
                Debug.LogError(String.Format("{0} - Se han encontrado más de una entrada para {1}", name,
                    level));
            }

            return query.First();
        }

        public LevelDescriptionInfo GetLevelInfo(Level level)
        {
            return GetInfo(level);
        }

        public bool TryGetLevelInfo(Level level, out LevelDescriptionInfo info)
        {
            info = GetInfo(level, false);
            return info != null;
        }
    }
}
