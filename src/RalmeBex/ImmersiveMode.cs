using UnityEngine;

namespace RalmeBex {
	public class ImmersiveMode {

	private static	AndroidJavaObject _AndroidJavaObject = null;

	// get AndroidJavaObject
	private static AndroidJavaObject GetAndroidJavaObject() {
		// The current activity is fetched once and cached for the life of the app.
		if(_AndroidJavaObject == null) {
			using(AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) { 
				_AndroidJavaObject = player.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
		return _AndroidJavaObject;
	}

	// call method : ActivateImmersiveMode
	// to AndroidJavaObject
	// call java method
	public static void ActivateImmersiveMode() {
		AndroidJavaObject ajo = GetAndroidJavaObject ();
		if (ajo != null) {
			// ActivateImmersiveMode must be defined as a Java method on the current activity.
			ajo.Call("ActivateImmersiveMode");
		}
	}

	// call method DeactivateImmersiveMode
	// to AndroidJavaObject
	// call java method
	public static void DeactivateImmersiveMode() {
		AndroidJavaObject ajo = GetAndroidJavaObject();
		if (ajo != null) {
			ajo.Call("DeactivateImmersiveMode");
		}
	}

	}
}
