/*
 * A popup offering three shortcut buttons and a close button. LoadContent finds the buttons by
 * child name, and OnInitialize attaches the click handlers. Each shortcut opens another screen and
 * then closes this popup through the UI manager.
 */
using UnityEngine;
using System.Collections;
using FensaVel;
using FensaVel.UI;



namespace IxdeZo.UI
{
	public class StrengthenPopup : MMUIBaseWindow {

		
		//退出按钮,pet培养，英雄强化，天赋
		private GameObject btn_close;
		private GameObject btn_petCultvate;
		private GameObject btn_strengthenHero;
		private GameObject btn_genius;

		public override void LoadContent()
		{
			// The handlers attached in OnInitialize use these fields, so the fields must be filled
			// before it runs.
			btn_close = MMUIHelper.FindDeepChild(gameObject,"btn_close").gameObject;
			
			btn_petCultvate = MMUIHelper.FindDeepChild(gameObject,"btn_petCultvate").gameObject;
			
			btn_strengthenHero = MMUIHelper.FindDeepChild(gameObject,"btn_strengthenHero").gameObject;
			
			btn_genius = MMUIHelper.FindDeepChild(gameObject,"btn_genius").gameObject;
		}
		
		public override void OnInitialize()
		{
			base.OnInitialize();
			
			// The three shortcut buttons share JumpPage, which tells them apart by GameObject
			// name, so renaming a button in the prefab silently breaks its branch.
			UIEventListener.Get(btn_petCultvate).onClick = JumpPage;
			
			UIEventListener.Get(btn_strengthenHero).onClick = JumpPage;
			
			UIEventListener.Get(btn_genius).onClick = JumpPage;
			
			UIEventListener.Get(btn_close).onClick = ClosePage;
		}
		
		public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData) 
		{
			base.OnWindowOpen(hash, windowInfoData);
		}

		void ClosePage(GameObject btn)
		{
			Singleton<MMUIManager>.Instance.CloseWindow("StrengthenPopup");
		}
		
		void JumpPage(GameObject btn)
		{
			// The pet and genius targets go through JumpHelper, while the hero target opens its
			// window directly on the UI manager.
			if(btn.name == "btn_petCultvate")
			{
				IxdeZo.Data.JumpHelper.JumpTo("PetCultivateWindow");
			}
			else if(btn.name == "btn_strengthenHero")
			{
				Singleton<MMUIManager>.Instance.OpenWindow("HeroDetailWindow");
			}
			else if(btn.name == "btn_genius")
			{
				IxdeZo.Data.JumpHelper.JumpTo("GeniusWindow");
			}
            // This runs after every branch, even when the name matched none, so each shortcut
            // click closes the popup. ClosePage ignores its argument.
            ClosePage(btn_close);
		}
    }
}
