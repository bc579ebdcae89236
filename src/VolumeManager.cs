/*
 * A scene component exposing ChangeVolume, a public method with no arguments and an empty body.
 */
using UnityEngine;

public class VolumeManager : MonoBehaviour {

	public void ChangeVolume (){
	}
}
