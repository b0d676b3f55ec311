/*
 * Fills the pet-store page with one PetStoreItemUI per PetStoreManager entry, laid out in a
 * two-row grid inside a scroll view. The page shows the item 22 count and refreshes it on the
 * "ItemChange" key while active. It also wires a back button that goes to CastleWindow.
 */
using UnityEngine;

public class PetStorePageUI : MonoBehaviour, FensaVel.IValueChangeEventListener
{
    private GameObject btn_back;
    private UILabel label_petCoin;
    private GameObject btn_petCoin;

    private Transform content;
    public GameObject StoreItem;

	#region IValueChangeEventListener implementation
	public void Register (FensaVel.IValueChangeEvent valueChangeEvent)
	{
		valueChangeEvent.ValueChangeEvent += new FensaVel.ValueChangeDelete (UIResponceOnValueChange);
	}
	public void UnRegister (FensaVel.IValueChangeEvent valueChangeEvent)
	{
		valueChangeEvent.ValueChangeEvent -= new FensaVel.ValueChangeDelete (UIResponceOnValueChange);
	}
	public void UIResponceOnValueChange (object oldValue, object newValue, string key)
	{
		if(gameObject.activeSelf){
			// Only the coin label is refreshed here; the item grid is rebuilt only by RefreshUI.
			if(key=="ItemChange")
				RefreshLabel();
		}
	}
	#endregion

    void Awake()
    {
        LoadContent();
        UIEventListener.Get(btn_back).onClick = (go) =>
        {
            // Unlike the drawing page, this back path doesn't consult a stored source window.
            FensaVel.UI.MMUIManager.Instance.CloseWindow("StoreWindow");
            FensaVel.UI.MMUIManager.Instance.OpenWindow("CastleWindow");
        };
		Register (IxdeZo.Data.UserDataEventManager.Instance);
    }

	void OnDestroy ()
	{
		UnRegister (IxdeZo.Data.UserDataEventManager.Instance);
	}

    void LoadContent()
    {
        btn_back = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
        label_petCoin = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_petCoin");
        content = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "content");
    }

    public void RefreshUI()
    {
        GenerateItems();
        RefreshLabel();
    }

    public void RefreshLabel()
    {
        label_petCoin.text = IxdeZo.Data.ItemManager.Instance.GetItemNumById(22).ToString();
    }

    public void GenerateItems()
    {
        // Old items are removed and the scroll reset before rebuilding, so a refresh starts from
        // the top with no leftovers.
        FensaVel.UI.MMUIHelper.DestroyAllChildren(content);
        content.GetComponent<UIScrollView>().ResetPosition();
        for (int i = 0; i < IxdeZo.Data.PetStoreManager.Instance.PetStoreItemList.Count; i++)
        {
            // Columns are filled two at a time: i / 2 picks the column 220 apart and i % 2 the row
            // 315 lower. For example i = 0 is at (-230, 97), i = 1 at (-230, -218) and i = 2 at
            // (-10, 97).
            Vector3 tempVector3 = new Vector3(-230f, 97, 0);
            GameObject theItem = (GameObject)Instantiate(StoreItem);
            theItem.transform.parent = content;
            theItem.transform.localScale = Vector3.one;
            theItem.transform.localPosition = tempVector3 + new Vector3((i / 2) * 220f, (i % 2) * -315f, 0);
            // Entries are read at keys 1 to Count, one for each grid position.
            theItem.GetComponent<PetStoreItemUI>().SetStoreItem(IxdeZo.Data.PetStoreManager.Instance.PetStoreItemList[i + 1]);
        }
    }
}
