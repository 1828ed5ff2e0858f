/*
 * Tracks the GameObjects added to a list view. ClearList forgets all of them, and also destroys
 * them when destroyItems is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollList : MonoBehaviour
{
    public readonly List<GameObject> _items = new List<GameObject>();

    public void ClearList(bool destroyItems)
    {
        if (destroyItems)
        {
            foreach (GameObject item in _items)
            {
                // Unity's Destroy takes effect at the end of the frame, so the objects remain
                // until then.
                Destroy(item);
            }
        }
        _items.Clear();
    }

    public void AddItem(GameObject item)
    {
        _items.Add(item);
    }
}
