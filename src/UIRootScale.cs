/*
 * Each frame, including in edit mode, keeps the UIRoot at a fixed design height and grows it when
 * the screen is relatively narrower than manualWidth by manualHeight.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour {
	private UIRoot uiRoot_;

	
	//追加分
	public int manualWidth = 1280;
	public int manualHeight = 720;
	
	
	public float ratio {
		get {
			if (!uiRoot_) {
				return 1.0f;
			}
			
			return (float)Screen.height / (float)uiRoot_.manualHeight;
		}
	}
	
	void Awake() {
		uiRoot_ = GetComponent<UIRoot>();
	}
	
	
	void Update() {
		if (!uiRoot_ || manualWidth <= 0 || manualHeight <= 0) {
			return;
		}
		
		var height = manualHeight;
		// Example: a 1280 by 720 design on a 1024 by 768 screen gives 1.333, so the height becomes
		// 960; wider screens keep 720.
		var ratio = (float)(Screen.height * manualWidth) / (float)(Screen.width * manualHeight);
		if (ratio > 1.0f) {
			height = (int)(height * ratio);
		}
		
		if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize) {
			uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
		}
		if (uiRoot_.manualHeight != height) {
			uiRoot_.manualHeight = height;
		}
		if (uiRoot_.minimumHeight > 1) {
			uiRoot_.minimumHeight = 1;
		}
		if (uiRoot_.maximumHeight < int.MaxValue) {
			uiRoot_.maximumHeight = int.MaxValue;
		}
	}
}
