using System;
using System.Collections.Generic;
using UnityEngine;

namespace FensaVel.UI
{
    /// <summary>
    /// A vertical list of rows made from itemPrefab, one row per data entry, each filled by the
    /// caller's callback. Rows are cellHeight apart, with the focused row at the view's origin.
    /// </summary>
    public class LoopScrollView : MonoBehaviour
    {
        public GameObject itemPrefab;

        public float cellHeight = 100;

        List<LoopItemObject> itemObjects = new List<LoopItemObject>();

        int focusIndex;

        /// <summary>
        /// Replaces the rows of an earlier fill with one row per entry of datas. With resetPosition
        /// the list scrolls back to the first row; without it, it stays at the row it showed.
        /// </summary>
        public void CommonInitOrReset(List<LoopItemData> datas, Action<LoopItemObject, LoopItemData> onItemInit, bool resetPosition = true)
        {
            foreach (LoopItemObject item in itemObjects)
            {
                Destroy(item.widget.gameObject);
            }
            itemObjects.Clear();

            foreach (LoopItemData data in datas)
            {
                GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                LoopItemObject item = new LoopItemObject();
                item.widget = go.GetComponent<UIWidget>();
                itemObjects.Add(item);
                onItemInit(item, data);
            }
            FocusOn(resetPosition ? 0 : focusIndex);
        }

        /// <summary>
        /// Scrolls the list so that the row at index sits at the view's origin.
        /// </summary>
        public void FocusOn(int index)
        {
            focusIndex = index;
            for (int i = 0; i < itemObjects.Count; i++)
            {
                itemObjects[i].widget.transform.localPosition = new Vector3(0, (index - i) * cellHeight, 0);
            }
        }
    }
}
