using UnityEngine;

namespace FensaVel.UI
{
    /// <summary>
    /// Keeps a Spine animation's renderer in the sorting order of the UI panel that holds it.
    /// </summary>
    public class SpineRenderModifier : MonoBehaviour
    {
        public void UpdateOrder()
        {
            UIPanel panel = GetComponentInParent<UIPanel>();
            GetComponent<Renderer>().sortingOrder = panel.sortingOrder;
        }
    }
}
