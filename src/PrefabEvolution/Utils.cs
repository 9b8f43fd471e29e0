/*
 * Helper members in which Create returns null and IsBuildingPlayer returns false.
 */
using UnityEditor;
using UnityEngine;

namespace PrefabEvolution
{
    public static class Utils {
        public static T Create<T>() where T : class, new()
        {
           return null;
        }

        public static bool IsBuildingPlayer {
            get {
                return false; 
            }
        }
    }
}
