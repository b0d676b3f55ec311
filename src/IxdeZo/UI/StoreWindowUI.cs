using System.Collections;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The store window: one page per store ("Genius", "Pet", "Guild", "PetStore"), chosen by the
    /// "Page" entry of the open hash. The optional "Source" entry names the window the pages'
    /// back buttons return to.
    /// </summary>
    public class StoreWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// Window to reopen when the store is left; the pages clear it after use.
        /// </summary>
        public static string sourceWindowKey = string.Empty;

        /// <summary>
        /// The store pages; each object's name is the page key it answers to.
        /// </summary>
        [SerializeField]
        private GameObject[] pages;

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Opened without a source, the back buttons fall back to the castle.
            if (hash.ContainsKey("Source"))
            {
                sourceWindowKey = hash["Source"].ToString();
            }
            // Without a page key the page shown last stays shown.
            if (hash.ContainsKey("Page"))
            {
                string page = hash["Page"].ToString();
                foreach (GameObject go in pages)
                {
                    go.SetActive(go.name == page);
                    // The shown page draws its goods.
                    if (go.activeSelf)
                    {
                        go.SendMessage("RefreshUI", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
