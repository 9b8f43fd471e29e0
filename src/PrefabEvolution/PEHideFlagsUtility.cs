/*
 * Extension methods that set or clear chosen hide flags on any Unity object and leave the other
 * flags as they are.
 */
using UnityEditor;
using UnityEngine;
using UnityEditor.SceneManagement;
using UnityEngine.SceneManagement;
using System;

namespace PrefabEvolution
{
internal static class PEHideFlagsUtility
{
    internal static void HideFlagsSet(this UnityEngine.Object obj, HideFlags flags, bool value)
    {
        if (value) {
            AddHideFlags(obj, flags);
        } else {
            RemoveHideFlags(obj, flags);
        }
    }

    internal static void AddHideFlags(this UnityEngine.Object obj, HideFlags flags)
    {
        // OR sets the given bits and keeps the others.
        obj.hideFlags = obj.hideFlags | flags;
    }

    internal static void RemoveHideFlags(this UnityEngine.Object obj, HideFlags flags)
    {
        // AND with the complement clears only the given bits; HideInHierarchy|NotEditable minus
        // NotEditable leaves HideInHierarchy.
        obj.hideFlags = obj.hideFlags & ~flags;
    }

}
}
