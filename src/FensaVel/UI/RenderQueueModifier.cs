using UnityEngine;

namespace FensaVel.UI
{
    /// <summary>
    /// Draws an effect's renderers just in front of or just behind a UI widget, by putting them in
    /// the render queue next to the widget's draw call.
    /// </summary>
    public class RenderQueueModifier : MonoBehaviour
    {
        public enum RenderType
        {
            FRONT,
            BACK,
        }

        public UIWidget m_target;

        public RenderType m_type = RenderType.FRONT;

        int lastQueue;

        void LateUpdate()
        {
            if (m_target == null || m_target.drawCall == null)
            {
                return;
            }
            int queue = m_target.drawCall.renderQueue + (m_type == RenderType.FRONT ? 1 : -1);
            if (queue != lastQueue)
            {
                lastQueue = queue;
                foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
                {
                    renderer.material.renderQueue = queue;
                }
            }
        }
    }
}
