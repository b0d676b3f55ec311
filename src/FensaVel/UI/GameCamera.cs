using UnityEngine;

namespace FensaVel.UI
{
    /// <summary>
    /// The UI camera's own view size, which in the editor can differ from the screen's.
    /// </summary>
    public class GameCamera : MonoBehaviour
    {
        public Vector2 GetScreenPixelDimensions()
        {
            Camera camera = GetComponent<Camera>();
            return new Vector2(camera.pixelWidth, camera.pixelHeight);
        }
    }
}
