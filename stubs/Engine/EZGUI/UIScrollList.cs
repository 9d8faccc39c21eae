// Stand-in for the EZGUI UI library (not served by any registry): UIScrollList, a vertical list that scrolls its items.
using System.Collections.Generic;
using UnityEngine;

// The items are the list's active children, laid out top down with itemSpacing between them; the
// scroll position (0 = top, 1 = bottom) shifts them by the part that does not fit in viewableArea.
public class UIScrollList : MonoBehaviour
{
    public Vector2 viewableArea;
    public float itemSpacing;
    public List<Component> mItems = new List<Component>();

    private float mScrollPos;

    public void ScrollListTo(float pos)
    {
        mScrollPos = Mathf.Clamp01(pos);
        PositionItems();
    }

    public void ForceUpdate()
    {
        mItems.Clear();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
                mItems.Add(child);
        }
        PositionItems();
    }

    private void PositionItems()
    {
        float content = 0f;
        for (int i = 0; i < mItems.Count; i++)
            content += ItemHeight(mItems[i]) + (i > 0 ? itemSpacing : 0f);
        float offset = mScrollPos * Mathf.Max(0f, content - viewableArea.y);

        float y = viewableArea.y * 0.5f - offset;
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] == null)
                continue;
            float h = ItemHeight(mItems[i]);
            Transform t = mItems[i].transform;
            t.localPosition = new Vector3(t.localPosition.x, y - h * 0.5f, t.localPosition.z);
            y -= h + itemSpacing;
        }
    }

    private static float ItemHeight(Component item)
    {
        if (item == null)
            return 0f;
        SpriteRoot sprite = item.GetComponent<SpriteRoot>();
        return sprite == null ? 0f : sprite.height;
    }
}
