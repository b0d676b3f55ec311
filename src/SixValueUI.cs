using UnityEngine;

public class SixValueUI : MonoBehaviour {
	public Vector3 PosInOne;//value == 1时六边形的本地坐标
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Clamps value into (0, 1]; zero becomes 0.1 so the point never sits on the center, e.g. 0.5
	/// puts it halfway to PosInOne.
	/// </summary>
	public void SetValue(float value){
		if(value == 0f ) 
			value = 0.1f;
		if(value >= 1f)
			value = 1f;
		transform.localPosition = PosInOne*value;
	}
}
