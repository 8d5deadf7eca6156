/*
 * Scales a RectTransform's size and anchored position with screen width, from a reference rect and
 * screen size recorded in the editor. In edit mode with KeepRatioInEdiotr off, Update stores the
 * current values as that reference. With it on, Update previews the scaling and marks the
 * transform DontSave. In play mode scaling runs in Awake, and again every frame unless
 * CaclulcateOnlyOntStart.
 */
using UnityEngine;

[RequireComponent (typeof(RectTransform))]
[ExecuteInEditMode]
public class UIWidthDependence : MonoBehaviour {
	RectTransform _rect;
	public RectTransform rect {
		get {
			if(_rect == null)
				_rect = GetComponent<RectTransform>();
			return _rect;
		}
	}

	public bool KeepRatioInEdiotr;
	public bool CaclulcateOnlyOntStart;
	public Rect InitialRect = new Rect();
	[HideInInspector]
	public Rect InitialScreen = new Rect();

	void Awake(){
		if(Application.isPlaying){
			ApplyTransformation();
		}
	}

	void Update(){
		if(!Application.isPlaying){
			if(!KeepRatioInEdiotr){
				InitialRect = new Rect(rect.anchoredPosition.x, rect.anchoredPosition.y, rect.rect.width, rect.rect.height);
				InitialScreen = new Rect(0,0,Screen.width, Screen.height);
				rect.hideFlags = HideFlags.None;
			}
			else{
				ApplyTransformation();
				rect.hideFlags = HideFlags.DontSave;
			}
		}
		else{
			if(!CaclulcateOnlyOntStart)
			{
				ApplyTransformation();
			}
		}
	}

	public void ApplyTransformation(){
		// Example: a 1000-wide reference screen and a 200x100 rect at (50,20) give a ratio of 5,
		// so a 1500-wide screen yields 300x150 at (75,30).
		float initialScreenRatio = InitialScreen.width / InitialRect.width;
		float initialRectRatio  = InitialRect.height / InitialRect.width;
		float width  = Screen.width / initialScreenRatio;
		float height = width * initialRectRatio;
		float y_ratio  = InitialRect.y / InitialRect.height;
		float x_ratio  = InitialRect.x / InitialRect.width;
		float y  = height * y_ratio;
		float x  = width * x_ratio;

		rect.anchoredPosition = new Vector2(x,y);
		rect.sizeDelta = new Vector2(width,height);
	}

	void OnDestroy(){
		rect.hideFlags = HideFlags.None;
	}
}
