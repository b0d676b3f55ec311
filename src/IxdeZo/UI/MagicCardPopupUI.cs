/*
 * Shows the face-down cards for the MagicCardInfo passed in the open hash, and turns one card per
 * click. LoadContent must run first, because OnInitialize binds a click handler to each card it
 * collected. Each open resets every card. A click asks the info object to open a card, and it
 * changes the display only when the open count has changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The lucky card (hash "magicCard") dealt face down on several cards: the first card turned
    /// shows its first reward for free, a second one its second reward for 50 diamonds.
    /// </summary>
    public class MagicCardPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        List<MagicCardItem> cardList = new List<MagicCardItem>();
        MagicCardInfo magicCard;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            // Passing true also collects cards that are inactive, so hidden cards still get
            // handlers and resets.
            cardList.AddRange(gameObject.GetComponentsInChildren<MagicCardItem>(true));
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
            foreach (MagicCardItem card in cardList)
            {
                // Each handler captures its own copy, so every click reports the card that was
                // clicked.
                MagicCardItem thisCard = card;
                UIEventListener.Get(card.gameObject).onClick = a => OnCardClick(thisCard);
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            magicCard = hash["magicCard"] as MagicCardInfo;
            foreach (MagicCardItem card in cardList)
            {
                card.Reset();
            }
        }

        void OnCardClick(MagicCardItem card)
        {
            if (card.IsSelected)
            {
                return;
            }
            // OpenMagicCard alone decides whether an open happens. Comparing OpenTimes before and
            // after is how a click learns whether it did, and a refused open leaves the card face
            // down and the prices unchanged.
            int openTimes = magicCard.OpenTimes;
            magicCard.OpenMagicCard();
            if (magicCard.OpenTimes == openTimes)
            {
                return;
            }
            card.SetThisReward(magicCard.CurrentReward);
            foreach (MagicCardItem other in cardList)
            {
                // Every card gets true only right after the first open, when OpenTimes goes from 0
                // to 1. After the second open it gets false.
                other.OpenPrice(magicCard.OpenTimes == 1);
            }
        }
    }
}
