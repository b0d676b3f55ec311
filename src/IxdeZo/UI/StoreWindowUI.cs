using System.Collections;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The store window: one page per store ("Normal", "Dress", "Genius", "Pet", "Guild",
    /// "PetStore"), chosen by the "Page" entry of the open hash or by the page's tab. The optional
    /// "Source" entry names the window the pages' back buttons return to.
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

        public override void LoadContent()
        {
            base.LoadContent();
            // A child named "tab_" and a page's key shows that page.
            foreach (GameObject go in pages)
            {
                string page = go.name;
                Transform tab = MMUIHelper.FindDeepChild(gameObject, "tab_" + page);
                if (tab != null)
                {
                    UIEventListener.Get(tab.gameObject).onClick = btn => ShowPage(page);
                }
            }
        }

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
                ShowPage(hash["Page"].ToString());
            }
        }

        void ShowPage(string page)
        {
            foreach (GameObject go in pages)
            {
                go.SetActive(go.name == page);
                // The page shown fills itself from its manager.
                if (go.activeSelf)
                {
                    go.SendMessage("RefreshUI", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
