using System.Collections.Generic;
using Assets.Scripts.Audio.Effects;
using UnityEngine;

namespace Tests.Player
{
    internal static class Build
    {
        // Adds a component and sets its serialized fields, as a scene load does.
        public static T Add<T>(this GameObject go, params (string field, object value)[] fields) where T : Component
        {
            var component = go.AddComponent<T>();
            foreach (var (field, value) in fields) EngineHost.SetField(component, field, value);
            return component;
        }

        // The effects manager's source: every clip it played.
        public static List<(AudioClip clip, float volume)> Sounds() =>
            new GameObject("audio").AddComponent<AudioEffectsManager>().GetComponentInChildren<AudioSource>().Played;
    }
}
