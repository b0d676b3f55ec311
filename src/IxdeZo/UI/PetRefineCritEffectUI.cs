using System.Collections;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The crit banner shown when a refine gained more than one point in a slot, e.g. "暴击 x3".
    /// It stays up for showTime seconds; the last banner of a refine then removes itself, earlier
    /// ones only hide and are removed by the page.
    /// </summary>
    public class PetRefineCritEffectUI : MonoBehaviour
    {
        public float showTime = 1.2f;

        UILabel label_crit;
        bool destroyWhenShowEnd;

        void Awake()
        {
            label_crit = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_crit");
        }

        public void AddWhenShowEnd(bool isLast)
        {
            destroyWhenShowEnd = isLast;
        }

        public void Show(int num)
        {
            label_crit.text = "暴击 x" + num;
            gameObject.SetActive(true);
            StartCoroutine(ShowEnd());
        }

        IEnumerator ShowEnd()
        {
            yield return new WaitForSeconds(showTime);
            if (destroyWhenShowEnd)
            {
                GameObject.Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
