namespace PrefabEvolution
{
    using UnityEngine;

    /// <summary>
    /// A collection of <see cref="UnityEngine.Object.hideFlags"/> modification utility methods
    /// </summary>
    internal static class PEHideFlagsUtility
    {

        /// <summary>
        /// Sets or unsets the <paramref name="flags"/> of this <see cref="UnityEngine.Object"/> hideFlags according to <paramref name="value"/>
        /// </summary>
        internal static void HideFlagsSet(this UnityEngine.Object obj, HideFlags flags, bool value)
        {
            // Only the bits in flags change; every other hideFlags bit is kept.
            if (value)
            {
                obj.AddHideFlags(flags);
            }
            else
            {
                obj.RemoveHideFlags(flags);
            }
        }

        /// <summary>
        /// Adds the passed <paramref name="flags"/> to this this <see cref="UnityEngine.Object"/>
        /// </summary>
        internal static void AddHideFlags(this UnityEngine.Object obj, HideFlags flags)
        {
            // OR makes adding idempotent: adding a flag that is already set changes nothing.
            obj.hideFlags = obj.hideFlags | flags;
        }

        /// <summary>
        /// Removes the passed <paramref name="flags"/> from this <see cref="UnityEngine.Object"/>
        /// </summary>
        internal static void RemoveHideFlags(this UnityEngine.Object obj, HideFlags flags)
        {
            // AND with the complement clears just these bits. Removing flags that are not set is a
            // no-op.
            obj.hideFlags = obj.hideFlags & (~flags);
        }
    }
}
