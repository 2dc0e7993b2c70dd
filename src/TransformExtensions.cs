/*
 * Adds Transform extension methods that search a transform's descendants depth-first, in child
 * order, for objects whose tag equals a given string. The parent itself is never tested. One
 * method collects every match, and the other returns the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{
    public static List<GameObject> FindObjectsWithTag(this Transform parent, string tag)
    {
        List<GameObject> taggedGameObjects = new List<GameObject>();
 
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.tag == tag)
            {
                taggedGameObjects.Add(child.gameObject);
            }
            if (child.childCount > 0)
            {
                // The recursion appends each subtree's matches right after its root, so the
                // results come out in depth-first pre-order.
                taggedGameObjects.AddRange(FindObjectsWithTag(child, tag));
            }
        }
        return taggedGameObjects;
    }

    public static GameObject FindObjectWithTag(this Transform parent, string tag)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.tag == tag)
            {
                return child.gameObject;
            }
            if (child.childCount > 0)
            {
                GameObject taggedGameObject = FindObjectWithTag(child, tag);
                // A null from a subtree means it had no match, so the search moves on to the next
                // sibling.
                if (taggedGameObject != null)
                {
                    return taggedGameObject;
                }
            }
        }
        return null;
    }
}
