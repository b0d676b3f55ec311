using System.Collections;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo
{
    /// <summary>
    /// A black mask over the whole UI that hides a screen switch: it fades in, then out again, and
    /// removes itself.
    /// </summary>
    public class AlphaMaskTransition : MonoBehaviour
    {
        UITexture mask;

        /// <summary>
        /// Puts a new, still transparent mask on top of the UI root.
        /// </summary>
        public static AlphaMaskTransition Create()
        {
            GameObject go = new GameObject("AlphaMaskTransition");
            go.transform.parent = MMUIManager.UIRoot;
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.depth = 10000;
            AlphaMaskTransition transition = go.AddComponent<AlphaMaskTransition>();
            transition.mask = go.AddComponent<UITexture>();
            transition.mask.color = new Color(0, 0, 0, 0);
            return transition;
        }

        /// <summary>
        /// Fades to black in fadeTime seconds and back in as many.
        /// </summary>
        public void SimpleFadeInOut(float fadeTime)
        {
            StartCoroutine(FadeInOut(fadeTime));
        }

        IEnumerator FadeInOut(float fadeTime)
        {
            float time = 0;
            while (time < fadeTime)
            {
                time += Time.deltaTime;
                mask.color = new Color(0, 0, 0, Mathf.Clamp01(time / fadeTime));
                yield return null;
            }
            while (time > 0)
            {
                time -= Time.deltaTime;
                mask.color = new Color(0, 0, 0, Mathf.Clamp01(time / fadeTime));
                yield return null;
            }
            Destroy(gameObject);
        }
    }
}
