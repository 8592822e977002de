/*
 * Stores deactivated objects in lists keyed by their name. GetItem takes the oldest surviving
 * object filed under the name, or builds a new GameObject carrying T, then parents and activates
 * it. Abandon deactivates an object and files it under its current name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps abandoned widgets by name and hands them out again instead of making new ones.
/// </summary>
public static class BMPool
{
    private static readonly Dictionary<string, List<GameObject>> abandoned = new Dictionary<string, List<GameObject>>();

    public static T GetItem<T>(string name, Transform parent) where T : Component
    {
        List<GameObject> items;
        GameObject item = null;
        if (abandoned.TryGetValue(name, out items))
        {
            // Items destroyed since they were abandoned are dropped.
            items.RemoveAll(go => go == null);
            if (items.Count > 0)
            {
                item = items[0];
                items.RemoveAt(0);
            }
        }
        if (item == null)
        {
            item = new GameObject(name);
            item.AddComponent<T>();
        }
        // With false, the item keeps its local position, rotation and scale under the new parent.
        item.transform.SetParent(parent, false);
        item.SetActive(true);
        return item.GetComponent<T>();
    }

    public static void Abandon(GameObject item)
    {
        item.SetActive(false);
        List<GameObject> items;
        if (!abandoned.TryGetValue(item.name, out items))
        {
            items = new List<GameObject>();
            abandoned[item.name] = items;
        }
        // An object abandoned twice is listed once, so it cannot be handed out to two callers.
        if (!items.Contains(item))
        {
            items.Add(item);
        }
    }
}
