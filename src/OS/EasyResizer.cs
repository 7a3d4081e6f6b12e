using DG.DeInspektor.Attributes;
using DG.Tweening;
using ZENROZA;
using UnityEngine;

namespace OS
{
	public class EasyResizer : MonoBehaviour
	{
		public static readonly float HD = 9f / 16f;
		[SerializeField] [DeEmptyAlert(true)] private GlobalUISettings Uis;

		[DeHeader("Roots to be resized", "FFFFFFFF", "4C7353AA", FontStyle.Bold, 11)]
		[SerializeField] private Transform[] ToBeResized;
		[SerializeField] private Transform[] SpritesToBeResized;
		[SerializeField] private Transform[] SpritesToBeResizedAndMovedY;
		[SerializeField] private Camera CameraResize;

		[DeHeader("Side canvases root", "FFFFFFFF", "4C7353AA", FontStyle.Bold, 11)]
		private Setuppable Setup;

		public static float ScreenRatio;
		public static bool BackgroundCanvasesEnabled;
		public static bool ThinnerThanHd;


		public static EasyResizer I;
		void Awake()
		{
			if (I == null)
			{
				I = this;
			}
			else
			{
				Debug.Log("EasyResizer DUPLICATED!");
				Destroy(gameObject);
			}
		}

		void Start()
		{
			ScreenRatio = ((float)Screen.width) / ((float)Screen.height);

			// A 4:3 screen gives 1.333 and 16:9 gives 1.778, so both are enabled. The 1.249 limit
			// sits just under 5:4 (1.25), so that ratio is enabled too, while portrait ratios
			// below 1 are not.
			BackgroundCanvasesEnabled = ScreenRatio > 1.249;// 4 / 3 = 1.3333f
			ThinnerThanHd = ScreenRatio < HD;
		}

		private float lastPrintedLog = 0.0f;
		private bool resized;
		void Update ()
		{
			if(CameraResize != null)
			{
				CameraResize.transform.position = new Vector3(1.62f, CameraResize.transform.position.y, CameraResize.transform.position.z);
				CameraResize.rect = new Rect(new Vector2(CameraResize.rect.position.x, -0.3f), CameraResize.rect.size);
			}
			if(BackgroundCanvasesEnabled)
			{
				foreach(var t in ToBeResized)
				{
					if(t != null) t.DOScale(Uis.DesktopReduceBy, 0f);
				}
				// The reductions are applied once; the camera's place is kept every frame.
				if(!resized) ReduceSprites(Uis.DesktopReduceBy);
				if(CameraResize != null)
				{
					// Grows the view by what the scale took away. A DesktopReduceBy of 0.8 gives
					// 1.2, so an orthographic size of 5 becomes 6.
					float orthoInc = 1f + (1f - Uis.DesktopReduceBy);
					if(!resized) CameraResize.orthographicSize *= orthoInc;
					CameraResize.transform.position = new Vector3(1.8f, CameraResize.transform.position.y, CameraResize.transform.position.z);
				}
			} 
			else 
			{
				if(ThinnerThanHd)
				{
					// This is below 1 because the ratio is under HD. For 9:19.5, 0.4615 / 0.5625 ≈
					// 0.82, so sprites scale to 0.82 and the orthographic size grows by 1.18.
					float ratioToHdReduce = (ScreenRatio / HD);
					if(!resized) ReduceSprites(ratioToHdReduce);
					if(CameraResize != null)
					{
						if(!resized) CameraResize.orthographicSize = CameraResize.orthographicSize * (1f + (1f - ratioToHdReduce));
						CameraResize.transform.position = new Vector3(2.1f, CameraResize.transform.position.y, CameraResize.transform.position.z);
						CameraResize.rect = new Rect(new Vector2(CameraResize.rect.position.x, -0.3f), CameraResize.rect.size);
					}
				}
			}
			resized = true;
		}

		private void ReduceSprites(float reduceBy)
		{
			foreach(var t in SpritesToBeResized)
			{
				if(t != null)
				{
					t.DOScale(t.localScale.x * reduceBy, 0f);
				}
			}
			foreach(var t in SpritesToBeResizedAndMovedY)
			{
				if(t != null)
				{
					t.DOScale(t.localScale.x * reduceBy, 0f).OnComplete(() =>
						{
							t.DOMoveY(t.transform.position.y * reduceBy, 0f);
						});
				}
			}
		}
    }
}
