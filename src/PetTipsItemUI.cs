/*
 * One row of a pet's source tips: it shows a text for a PetSourceType and, when its go button is
 * pressed, opens the matching window and closes both the pet detail popup and the pet window.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
using FensaVel;

public class PetTipsItemUI : MonoBehaviour {

    UILabel label_tips;
    GameObject btn_go;

    PetSourceType thePetSource;

	// Use this for initialization
    void Awake() {
        // LoadContent has to run before the listener is attached, because btn_go is found there.
        LoadContent();
        UIEventListener.Get(btn_go).onClick = JumpTo;
    }

    private void LoadContent()
    {
        label_tips = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_tips");
        btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
    }

    void Start( ) {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetThisPetSource(PetSourceType type)
    {
        thePetSource = type;
        // Each source gets its own label text: gift pack, store draw, team secret realm or store
        // purchase. A source not listed keeps the previous text.
        switch (thePetSource)
        {
            case PetSourceType.Gift:
                label_tips.text = "特权——礼包赠送";
                break;
            case PetSourceType.PetDrawing:
                label_tips.text = "商城——宠物抽取";
                break;
            case PetSourceType.Secret:
                label_tips.text = "组队秘境——闯关赠送";
                break;
            case PetSourceType.PetStore:
                label_tips.text = "商城——宠物购买";
                break;
            default:
                break;
        }
    }

    private void JumpTo(GameObject btn)
    {
        // Gift opens nothing; PetDrawing and PetStore open the store's Pet page; Secret jumps to
        // TeamWindow.
        switch (thePetSource)
        {
            case PetSourceType.Gift:
                break;
            case PetSourceType.PetDrawing:
                Singleton<MMUIManager>.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Pet"));
                break;
            case PetSourceType.Secret:
                JumpHelper.JumpTo("TeamWindow");
                break;
            case PetSourceType.PetStore:
                Singleton<MMUIManager>.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Pet"));
                break;
            default:
                break;
        }
        // These two closes run for every source, Gift included, so the popup and the pet window
        // close even when nothing opens.
        Singleton<MMUIManager>.Instance.CloseWindow("PetDetailPopup");
        Singleton<MMUIManager>.Instance.CloseWindow("PetWindow");
    }
}
