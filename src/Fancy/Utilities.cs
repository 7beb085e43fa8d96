/*
 * Static transform helpers; LoadChildren copies a parent's children into a new array.
 */
using UnityEngine;

namespace Fancy
{
    public static class Utilities
    {
        // The direct children of parent, in order.
        public static Transform[] LoadChildren(Transform parent)
        {
            // Sized from childCount, so a childless parent gives an empty array rather than null.
            Transform[] children = new Transform[parent.childCount];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = parent.GetChild(i);
            }
            return children;
        }
    }
}
