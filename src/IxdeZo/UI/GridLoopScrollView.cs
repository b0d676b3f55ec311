using System.Collections.Generic;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Scroll view that lays its items out on a grid: each data entry is keyed by its cell, column
    /// X from the left and row Y from the top, and shown by a cell made from itemPrefab. Cells of
    /// an earlier fill are handed to its remove callback and kept for reuse.
    /// </summary>
    public class GridLoopScrollView : MonoBehaviour
    {
        /// <summary>
        /// A cell position: X is the column, Y the row.
        /// </summary>
        public class GridIndex
        {
            public int X;
            public int Y;

            public GridIndex(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        public delegate void ItemInitDelegate(GridLoopItemObject item, LoopItemData data);

        public delegate void ItemRemoveDelegate(GridLoopItemObject item, LoopItemData data);

        /// <summary>
        /// Cells per row; callers compute each entry's cell from it.
        /// </summary>
        public int MaxColumn = 5;

        public GameObject itemPrefab;

        public float cellWidth = 120;

        public float cellHeight = 120;

        List<GridLoopItemObject> shownItems = new List<GridLoopItemObject>();
        List<GridLoopItemObject> freeItems = new List<GridLoopItemObject>();
        ItemRemoveDelegate removeDelegate;

        public void InitOrReset(Dictionary<GridIndex, LoopItemData> itemDatas, ItemInitDelegate initDelegate, ItemRemoveDelegate itemRemoveDelegate)
        {
            // The cells of the previous fill go back to the pool through the remove callback that
            // came with them.
            foreach (GridLoopItemObject item in shownItems)
            {
                removeDelegate(item, item.Data);
                item.Data = null;
                item.Widget.gameObject.SetActive(false);
                freeItems.Add(item);
            }
            shownItems.Clear();
            removeDelegate = itemRemoveDelegate;

            foreach (KeyValuePair<GridIndex, LoopItemData> pair in itemDatas)
            {
                GridLoopItemObject item = GetFreeItem();
                // Cell (0, 0) sits at the view's origin; columns go right and rows go down.
                item.Widget.transform.localPosition = new Vector3(pair.Key.X * cellWidth, -pair.Key.Y * cellHeight, 0);
                item.Widget.gameObject.SetActive(true);
                item.Data = pair.Value;
                initDelegate(item, pair.Value);
                shownItems.Add(item);
            }
        }

        GridLoopItemObject GetFreeItem()
        {
            if (freeItems.Count > 0)
            {
                GridLoopItemObject free = freeItems[freeItems.Count - 1];
                freeItems.RemoveAt(freeItems.Count - 1);
                return free;
            }
            GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            GridLoopItemObject item = new GridLoopItemObject();
            item.Widget = go.GetComponent<UIWidget>();
            return item;
        }
    }
}
