/*
 * Stores one value under a fixed PlayerPrefs key as a string. Saving uses ToString, and loading
 * converts back with Convert.ChangeType. Load returns false with a default value when the key is
 * missing or conversion fails.
 */
using System;
using UnityEngine;

namespace Persistence
{
    public class PlayerPrefDataSaver<T> : IDataSaver<T>
    {
        private readonly string key;

        public PlayerPrefDataSaver(string key)
        {
            this.key = key;
        }

        public bool Load(out T data)
        {
            if(!PlayerPrefs.HasKey(key))
            {
                data = default;
                return false;
            }

            try
            {
                string stringData = PlayerPrefs.GetString(key);
                // Types convertible from string, such as int or float, parse here. Other types
                // throw and fall into the catch.
                data = (T) Convert.ChangeType(stringData, typeof(T));
                return true;
            }
            catch
            {
                data = default;
                return false;
            }
        }

        public void Save(T data)
        {
            // A null reference value throws here.
            string stringData = data.ToString();
            PlayerPrefs.SetString(key,stringData);
        }
        
        public void Delete()
        {
            if(PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);   
            }
        }
    }
}
