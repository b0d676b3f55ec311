/*
 * Fits a UI element's scale and position to the screen's aspect ratio. Each value is treated as a
 * linear function of width over height, drawn through values authored for 16:9 and 4:3. With a
 * TweenPosition, the fitted position becomes the tween's end, and the start shifts by the same
 * amount along one axis.
 */
using UnityEngine;
using XLua;

namespace FensaVel.UI
{
	public enum TweenDir
	{
		horizontal,
		Vertical,
	}

	[LuaCallCSharp (GenFlag.No)]
	public class UIAdjust : MonoBehaviour {

		/// <summary>
		/// When set, Adjust runs every time the component is enabled.
		/// </summary>
		[SerializeField]
		private bool SelfAuto = false;

		public Vector3 PositionIn16_9;
		public Vector3 PositionIn4_3;
		
		public Vector3 ScaleIn16_9 = new Vector3(1f,1f,1f);
		public Vector3 ScaleIn4_3;

		/// <summary>
		/// Static and shared by all instances, and Ratio keeps the most recently computed aspect
		/// ratio.
		/// </summary>
		public static GameCamera GameCamera;
		public static float Ratio;

		public static bool IsEditorMode = false;

		public TweenDir TweenDir = TweenDir.Vertical;
		public Vector3 TweenFrom;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		void OnEnable()
		{
			if(SelfAuto)
			{
				Adjust ();
			}
		}

		public void Adjust()
		{
			GameObject ui_camera = GameObject.Find("UICamera");
			GameCamera = GameObject.Find ("UICamera").GetComponent<GameCamera> ();
			
			this.transform.localScale = GetAdjustValue(ScaleIn16_9, ScaleIn4_3);
			var tween = this.GetComponent<TweenPosition>();
			if(tween != null)
			{
				var adjustPos = GetAdjustValue(PositionIn16_9, PositionIn4_3);
				ReprocessTweenComp(adjustPos, tween);
			}
			else
			{
				this.transform.localPosition = GetAdjustValue(PositionIn16_9, PositionIn4_3);
			}
		}

		public void AdjustTween()
		{
			GameObject ui_camera = GameObject.Find("UICamera");
			
			GameCamera = GameObject.Find ("UICamera").GetComponent<GameCamera> ();

			var tween = this.GetComponent<TweenPosition>();
			if(tween != null)
			{
				var adjustPos = GetAdjustValue(PositionIn16_9, PositionIn4_3);
				ReprocessTweenComp(adjustPos, tween);
			}
		}

		public void AdjustPrefab()
		{
			GameObject ui_camera = GameObject.Find("UICamera");
			GameCamera = GameObject.Find ("UICamera").GetComponent<GameCamera> ();

			this.transform.localScale = GetAdjustValue(ScaleIn16_9, ScaleIn4_3);
			this.transform.localPosition = GetAdjustValue(PositionIn16_9, PositionIn4_3);
		}

		private Vector3 GetAdjustValue(Vector3 valueIn16to9, Vector3 valueIn4to3)
		{
			float ratio16to9 = 1920f / 1080f;
			float ratio4to3 = 1280f / 960f;
			
			if(IsEditorMode)
			{
				Vector2 screenSize = GameCamera.GetScreenPixelDimensions();
				Ratio = screenSize.x / screenSize.y;

				// Portrait screens, with a ratio below 1, use 9:16 and 3:4 as the reference points
				// instead.
				if(Ratio < 1.0f)  
				{
					ratio16to9 = 9f/16f;
					ratio4to3 = 3f/4f;
				}
			}
			else
			{
				Ratio = (float)Screen.width / (float)Screen.height;
				if(Ratio < 1.0f)  
				{
					ratio16to9 = 9f/16f;
					ratio4to3 = 3f/4f;
				}
			}

			// Example: x is 100 at 16:9 (1.778) and 0 at 4:3 (1.333), giving k = 225 and b = -300,
			// so a 3:2 screen (1.5) gets 37.5. Ratios outside the pair extrapolate.
			Vector3 kParam = (valueIn16to9 - valueIn4to3) / (ratio16to9 - ratio4to3);
			Vector3 bParam = valueIn4to3 - kParam * ratio4to3;

			return kParam * Ratio + bParam;
		}

		private void ReprocessTweenComp(Vector3 newPos, TweenPosition tween)
		{
			tween.to = newPos;
			float delataDis = 0.0f;
			switch(TweenDir)
			{
				case TweenDir.horizontal:
					delataDis = newPos.x - PositionIn16_9.x;
					tween.from = new Vector3(TweenFrom.x + delataDis, newPos.y, 0);
					break;
				case TweenDir.Vertical:
					// Example: a 16:9 y of 0, a fitted y of 20 and a TweenFrom y of -500 give a
					// start of (fitted x, -480, 0).
					delataDis = newPos.y - PositionIn16_9.y;
					tween.from = new Vector3(newPos.x, TweenFrom.y + delataDis, 0);
					break;
			}
		}
	}
}
