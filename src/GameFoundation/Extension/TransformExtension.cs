/*
 * Helpers for reaching a Transform's last child or next sibling and for destroying all its
 * children.
 */
using UnityEngine;

namespace GameFoundation.Extension
{
    public static class TransformExtension
    {
        public static Transform LastChild(this Transform trans)
        {
            // The transform must have at least one child.
            return trans.GetChild(trans.childCount - 1);
        }

        public static Transform NextSibling(this Transform trans)
        {
            var index = trans.GetSiblingIndex() + 1;
            // Returns null for the last sibling. The transform must have a parent.
            if (index >= trans.parent.childCount) {
                return null;
            }
            
            return trans.parent.GetChild(index);
        }
        
        public static void DestroyChildren(this Transform trans)
        {
            foreach (Transform child in trans) {
                // Object.Destroy is deferred to the end of the frame, so the children stay in
                // place while the loop enumerates them.
                Object.Destroy(child.gameObject);
            }
        }
    }
}
