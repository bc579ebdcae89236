/*
 * Static helpers for logging, alpha changes and picking the 3D object under a screen point.
 */
using UnityEngine;

public static class Utils {
	public static void Log (System.Object message){
		// Millisecond is only the 0 to 999 part of the current second, not a full timestamp.
		Debug.Log (message + " t:" + System.DateTime.Now.Millisecond);
	}

	//色変更
	public static Color Alpha (Color c, float a){
		return new Color (c.r, c.g, c.b, a);
	}
	
	//Raycast
	public static GameObject GetRaycastObj (Camera c, Vector2 pos){
		RaycastHit hit = new RaycastHit ();
		//origin is camera
		
		//生成変数rayはカメラをスクリーンに指定したもの
		//rayはタップした場所からRayを撃っている
		Ray ray = c.ScreenPointToRay(new Vector3(
			pos.x,
			pos.y
			));
		
		// Returns the closest hit collider's object, or null when the ray hits nothing.
		if(Physics.Raycast(ray, out hit)){
			//hitには当たったオブジェクトの情報が代入される
			return hit.collider.gameObject;
		}
		
		return null;
	}
}
