/*
 * Calls static methods on one Android Java class so Unity code can show toasts, read the language
 * and device ID, and share a screenshot. The class handle is created on first use and cached for
 * later calls. Sharing runs as a coroutine on a MonoBehaviour the caller passes in.
 */
using UnityEngine;
using System.Collections;

namespace RalmeBex {
	public class Native {
		private static AndroidJavaClass _AndroidJavaClass = null;

		// get AndroidJavaClass
		private static AndroidJavaClass GetAndroidJavaClass() {
			// Only the first call creates the handle; later calls reuse it.
			if(_AndroidJavaClass  == null) {
				_AndroidJavaClass = new AndroidJavaClass("com.ralmebex.Native");
			}
			return _AndroidJavaClass;
		}
		
		// call toast
		public static void Toast(string message) {
			AndroidJavaClass ajc= GetAndroidJavaClass();
			if (ajc != null) {
				ajc.CallStatic("Toast", new object[] {message});
			}
		}

		// get default language
		public static string GetLanguage() {
			AndroidJavaClass ajc= GetAndroidJavaClass();
			if (ajc != null) {
				return ajc.CallStatic<string>("GetLanguage");
			}
			// Fallback language, returned only when no class handle is available.
			return "en";
		}

		// Capture Screen And Share
		private static IEnumerator CaptureScreenAndShare( 
						string func, 
						string title, string subject, string text, string package ) {
			// Waits until the frame has finished rendering, so the capture holds a complete frame.
			yield return new WaitForEndOfFrame();
			
			AndroidJavaClass ajc= GetAndroidJavaClass();
			if (ajc != null) {
				Application.CaptureScreenshot("screen.png");
				// The Java side receives this full path, not the bare file name.
				string path = Application.persistentDataPath + "/screen.png";
				// file share
				ajc.CallStatic( func, new object[] { path, title, subject, text, package});
			}

		}

		// capture screen and share
		public static void ShareScreen(MonoBehaviour mb, string title, string subject, string text) {
			// A null package leaves the target app unspecified.
			mb.StartCoroutine(CaptureScreenAndShare("ShareImageFromFile", 
			                                        title, subject, text, null));		
		}		

		// capture screen and share
		public static void ShareScreenToFacebook(MonoBehaviour mb, string title, string subject, string text) {
			// Same capture, but the Java method is given a fixed app package as its target.
			mb.StartCoroutine(CaptureScreenAndShare("ShareImageFromFileToApp", 
			                                        title, subject, text, "com.facebook.katana"));		
		}

		// get device id
		public static string GetDeviceID() {
			AndroidJavaClass ajc= GetAndroidJavaClass();
			if (ajc != null) {
				return ajc.CallStatic<string>("GetDeviceID");
			}
			return string.Empty;
		}

	}
}
