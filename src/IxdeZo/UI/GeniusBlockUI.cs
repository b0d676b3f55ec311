/*
 * Drives one genius slot widget, showing either a genius's name, level and icon, or a locked
 * state. Awake finds the child objects by name, so both Initialize methods must run after Awake.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class GeniusBlockUI : MonoBehaviour
    {
        private GameObject nameLabel;
        private GameObject lvLabel;

        private GameObject tLock;
        private GameObject tK;
        private GameObject geniusIcon;

        public void InitializeGeniusBlock(GeniusInfo inGen)
        {
            tK.SetActive(true);
            tLock.SetActive(false);
            nameLabel.SetActive(true);
            lvLabel.SetActive(true);

            nameLabel.GetComponent<UILabel>().text = inGen.Name;
            // The level text is the number followed by a 阶 suffix, and the sprite name is tf_ plus
            // the genius id, e.g. tf_12.
            lvLabel.GetComponent<UILabel>().text = inGen.CurrentLevel + "阶";

            geniusIcon.GetComponent<UISprite>().spriteName = "tf_" + inGen.Id;
        }

        /// <summary>
        /// Hides the labels and frame and shows only the lock; the icon is left unchanged.
        /// </summary>
        public void InitializeLockBlock()
        {
            tK.SetActive(false);
            tLock.SetActive(true);
            nameLabel.SetActive(false);
            lvLabel.SetActive(false);
        }

        void Awake()
        {
            nameLabel = MMUIHelper.FindDeepChild(gameObject, "nameLabel").gameObject;
            lvLabel = MMUIHelper.FindDeepChild(gameObject, "lvlLabel").gameObject;
            tLock = MMUIHelper.FindDeepChild(gameObject, "tLock").gameObject;
            tK = MMUIHelper.FindDeepChild(gameObject, "tK").gameObject;
            geniusIcon = MMUIHelper.FindDeepChild(gameObject, "tIcon").gameObject;
        }
    }
}
