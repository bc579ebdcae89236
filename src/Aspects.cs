/*
 * Fits cameras to a fixed design aspect ratio. On Awake it swaps the design width and height when
 * portrait is set, asks CalcAspect for a centered viewport rect, and applies that rect to each
 * camera in fixedCamera. CalcAspect also shrinks the anchor's x and y scale by the same ratio and
 * leaves the fit factor in scale.
 */
using UnityEngine;

public class Aspects : MonoBehaviour {

	/// <summary>
	/// Never written: CalcAspect writes its own copy of the parameter, so this field
	/// always stays -1.
	/// </summary>
	static float resolutionScale    = -1;
	
	public bool portrait;
	public UIAnchor anchor;
	public Vector3 default_scale;
	
	// fix
	public float fixWidth  = 320;
	public float fixHeight = 480;	
	
	public Camera[] fixedCamera = new Camera[1];
	
	public float scale = 1;
	
	void Awake() {
		
		default_scale = anchor.transform.localScale;
		
		float fix_w = (portrait) ? fixHeight : fixWidth;
		float fix_h = (portrait) ? fixWidth  : fixHeight;
		
		if(fixedCamera != null){
			Rect re = CalcAspect(fix_w, fix_h, resolutionScale);
	        for (int i = 0; i < fixedCamera.Length; i++) {
				fixedCamera[i].rect = re;
			}
		} 
	} 
	
	/// <summary>
	/// Letterboxes when the screen is narrower than the target aspect and pillarboxes otherwise.
	/// Example: a 480x320 target (1.5) on a 1920x1080 screen (1.778) gives scale 1.185, so the else
	/// branch sets scale to 0.844, x to 0.078 and width to 0.844.
	/// </summary>
	Rect CalcAspect(float w, float h, float res_scale){
		
		float vw = Screen.width;
		float vh = Screen.height;
		
		float a_target = w / h;
		float a_com = vw / vh;
		
		scale = a_com / a_target;
		float anchorSet = a_target / a_com;
		anchor.transform.localScale = 
			new Vector3(anchor.transform.localScale.x * anchorSet, anchor.transform.localScale.y * anchorSet, anchor.transform.localScale.z);
		 	   
	       
		Rect re = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	    if (1f > scale){
	
				re.x = 0;
				re.width = 1.0f;
				re.y = (1.0f - scale) / 2.0f;
				re.height = scale;
				res_scale = vw / w;
				
	    } else {
				scale = 1.0f / scale;
				re.x = (1.0f - scale) / 2.0f;
				re.width = scale;
				re.y = 0;
				re.height = 1f;  
				res_scale = vh / h;
		}
		
		return re;
	}
	
	/// <summary>
	/// Uses the smaller of the two screen-to-scale ratios on both axes so proportions are kept,
	/// then multiplies the anchor position by it.
	/// </summary>
	void FitScreenSize() {
		Vector3 fitScale = new Vector3(
			Screen.width / transform.localScale.x, Screen.height / transform.localScale.y, 1
		);
		
		// 縦横比を保つ
		// 縦の長さよりも横の長さのほうが長い場合
		if (fitScale.x > fitScale.y) {
			fitScale.x = fitScale.y;
		} else if (fitScale.y > fitScale.x) {
			fitScale.y = fitScale.x;
		}
			
		Debug.Log(anchor.transform.position.x );
		Debug.Log(fitScale.x);
		// 縦横比を保ちつつ表示を拡大する
		anchor.transform.position = new Vector3(
		    anchor.transform.position.x * fitScale.x,
		    anchor.transform.position.y * fitScale.y,
		    anchor.transform.position.z * fitScale.z
		);
		 
		Debug.Log(anchor.transform.position.x );

	}
	
}
