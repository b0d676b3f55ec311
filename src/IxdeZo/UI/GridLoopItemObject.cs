using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One cell of a GridLoopScrollView: the widget made from the view's item prefab and the data
    /// it currently shows. Cells are reused, so the data changes with each InitOrReset.
    /// </summary>
    public class GridLoopItemObject
    {
        public UIWidget Widget;

        public LoopItemData Data;
    }
}
