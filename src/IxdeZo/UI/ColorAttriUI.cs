namespace IxdeZo.UI
{
    using UnityEngine;
    using IxdeZo.Data;

    /// <summary>
    /// One colour (or jewel) attribute row of an equipment: the primary attribute name on this
    /// object's label and the bonus on the "label_bonus" child, laid out like BaseAttriUI.
    /// </summary>
    public class ColorAttriUI : MonoBehaviour
    {
        UILabel attriDes;
        UILabel attriValue;

        void Awake()
        {
            attriDes = GetComponent<UILabel>();
            attriValue = transform.FindChild("label_bonus").GetComponent<UILabel>();
        }

        public void SetAttri(FLAttri attri, float value)
        {
            attriDes.text = AttributeUIUtil.GetFLAttriString(attri) + "：";
            // Colour attributes are always bonuses, so the value carries a plus sign, e.g. "+12".
            attriValue.text = "+" + value.ToString("0");
            ResetWidth();
        }

        public void SetDepth(int depth)
        {
            attriDes.depth = depth;
            // The value is drawn 2 depth levels above the description so that it renders on top.
            attriValue.depth = depth + 2;
        }

        void ResetWidth()
        {
            // Width is estimated as 20 units per character, and the value label is placed at that x.
            attriDes.width = attriDes.text.Length * 20;
            attriValue.transform.localPosition = new Vector3(attriDes.width, 0, 0);
        }
    }
}
