/*
 * Shows one attribute as a name label on this object, followed by a value label from the child
 * "label_bonus" placed right after the name.
 */
namespace IxdeZo.UI
{
    using UnityEngine;
    using IxdeZo.Data;
    public class BaseAttriUI : MonoBehaviour
    {
        UILabel attriDes;
        UILabel attriValue;

        void Awake()
        {
            attriDes = GetComponent<UILabel>();
            // Needs a direct child named "label_bonus" that carries a UILabel.
            attriValue =transform.FindChild("label_bonus").GetComponent<UILabel>();
        }

	    // Use this for initialization
	    void Start () 
        {	
	    }
	
	    // Update is called once per frame
	    void Update () 
        {	
	    }

        public void SetAttri(SLAttri attri, float value)
        {
            attriDes.text = AttributeUIUtil.GetSLAttriString(attri)+"："; 
            attriValue.text = value.ToString("0");
            ResetWidth();
        }

        public void SetDepth(int depth)
        {
            attriDes.depth = depth;
            // The value label sits two depth steps above the name label.
            attriValue.depth = depth + 2;
        }

        void ResetWidth()
        {
            // The name width is 20 units per character and the value label moves to that x, so a
            // 4-character name puts the value at x = 80.
            attriDes.width = attriDes.text.Length * 20;
            attriValue.transform.localPosition = new Vector3(attriDes.width, 0, 0);
        }
    }
}
