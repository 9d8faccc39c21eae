// Stand-in for the EZGUI UI library (not served by any registry): UIScrollList, a vertical list that scrolls its items.
using System.Collections.Generic;
using UnityEngine;

// The items are the labels of the list's active children (the game reads them as SpriteText), laid
// out top down one line (characterSize) each with itemSpacing between them; the scroll position
// (0 = top, 1 = bottom) shifts them by the part that does not fit in viewableArea.
public class UIScrollList : MonoBehaviour
{
    public Vector2 viewableArea;
    public float itemSpacing;
    public List<SpriteText> mItems = new List<SpriteText>();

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
            if (!child.gameObject.activeSelf)
                continue;
            SpriteText item = child.GetComponent<SpriteText>();
            if (item != null)
                mItems.Add(item);
        }
        PositionItems();
    }

    private void PositionItems()
    {
        float content = 0f;
        for (int i = 0; i < mItems.Count; i++)
            content += (mItems[i] == null ? 0f : mItems[i].characterSize) + (i > 0 ? itemSpacing : 0f);
        float offset = mScrollPos * Mathf.Max(0f, content - viewableArea.y);

        float y = viewableArea.y * 0.5f - offset;
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] == null)
                continue;
            float h = mItems[i].characterSize;
            Transform t = mItems[i].transform;
            t.localPosition = new Vector3(t.localPosition.x, y - h * 0.5f, t.localPosition.z);
            y -= h + itemSpacing;
        }
    }
}
