/*
 * Extension helpers that destroy or collect a transform's direct children. The Transform overloads
 * append to the caller's list, the GameObject overload clears it first, and the generic overload
 * keeps only children that carry a component of type T.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVAVIO
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Destroys all the children, no matter if they are alive or not.
        /// </summary>
        public static void DestroyImmediateAllChild(this Transform tr)
        {
            // Walks from the last index down because DestroyImmediate removes each child at once
            // and shifts the later indices, so counting up would skip children.
            for (int i = tr.childCount - 1; i >= 0; --i)
            {
                Object.DestroyImmediate(tr.GetChild(i).gameObject);
            }
        }

        public static void GetChildren(this Transform tr, List<Transform> children)
        {
            int n = tr.childCount;
            for (int i = 0; i < n; ++i)
            {
                children.Add(tr.GetChild(i));
            }
        }

        /// <summary>
        /// Fills the list with the direct children, and only them.
        /// </summary>
        public static void GetChildren(this GameObject go, List<GameObject> children)
        {
            children.Clear();
            int n = go.transform.childCount;
            for (int i = 0; i < n; ++i)
            {
                children.Add(go.transform.GetChild(i).gameObject);
            }
        }

        public static void GetChildren<T>(this Transform tr, List<Transform> children)
        {
            int n = tr.childCount;
            for (int i = 0; i < n; ++i)
            {
                // Only direct children are tested, so grandchildren carrying T are not collected.
                if (tr.GetChild(i).gameObject.GetComponent<T>() != null)
                    children.Add(tr.GetChild(i));
            }
        }
    }
}
