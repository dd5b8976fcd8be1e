/*
 * Checks that each Android bridge call writes one console line, in call order, with the Java
 * class, method and arguments, and that the language lookup returns null. The two immersive mode
 * calls share one currentActivity() lookup, logged before them.
 */
using RalmeBex;
using UnityEngine;
using Xunit;

/// <summary>
/// The Android bridge: each call reaches the device stand-in with its method name and arguments.
/// </summary>
public class NativeTests : GameTest
{
	[Fact]
	public void NativeAndImmersiveModeCallTheDevice()
	{
		StartTitle();
		Native.Toast("hello");
		Assert.Null(Native.GetLanguage());
		Native.ShareScreen(Camera.main.GetComponent<TitleController>(), "title", "subject", "text");
		// Frames must run before the share of screen.png, under persistentDataPath, is logged
		// after its screenshot.
		Player.Wait(0.1f);
		ImmersiveMode.ActivateImmersiveMode();
		ImmersiveMode.DeactivateImmersiveMode();
		string path = Application.persistentDataPath + "/screen.png";
		Assert.Equal(new[]
		{
			"android: com.ralmebex.Native.Toast(hello)",
			"android: com.ralmebex.Native.GetLanguage()",
			"screenshot: screen.png",
			"android: com.ralmebex.Native.ShareImageFromFile(" + path + ", title, subject, text, )",
			"android: com.unity3d.player.UnityPlayer.currentActivity()",
			"android: com.unity3d.player.UnityPlayer.currentActivity.ActivateImmersiveMode()",
			"android: com.unity3d.player.UnityPlayer.currentActivity.DeactivateImmersiveMode()",
		}, Output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
	}
}
