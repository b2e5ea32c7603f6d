/*
 * Adds a component of type T only when the GameObject lacks one, and returns the existing or the
 * new instance.
 */
using UnityEngine;

namespace GameFoundation.Extension
{
    public static class GameObjectExtension
    {
        public static T TryAddComponent<T>(this GameObject go) where T : Component
        {
            var instance = go.GetComponent<T>();
            if (instance != null) {
                return instance;
            }

            return go.AddComponent<T>();
        }
    }
}
