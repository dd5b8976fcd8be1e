// Stand-in for the game's scene and prefab files, which are not written: it registers with the
// engine stand-in the scenes "title" and "play", the dialog prefab, and blank placeholders for the
// card and guide art and the sound clips. Only the objects that the scripts look up by name are
// built, at positions that keep off the board.
using UnityEngine;
using TMPro;
using RalmeBex;

public static class Scenes
{
	public static void Register()
	{
		Player.AddScene("title", Title);
		Player.AddScene("play", Play);
		Player.AddAsset("UI/Base/Dialog/dialog", Dialog);
		for (int i = 1; i <= 15; i++)
		{
			string n = i.ToString();
			if (i <= 8)
			{
				Player.AddAsset("Game/3x3_" + n, () => Sprite("3x3_" + n, null, 0, 0, 0, 1.6f));
				Player.AddAsset("Game/Guide/3x3_" + n, () => Guide("3x3_" + n, 1.5f));
			}
			Player.AddAsset("Game/4x4_" + n, () => Sprite("4x4_" + n, null, 0, 0, 0, 1.2f));
			Player.AddAsset("Game/Guide/4x4_" + n, () => Guide("4x4_" + n, 1.1f));
		}
		foreach (string clip in new string[] {"moved", "solved", "touched"})
		{
			Player.AddAsset("Sfx/" + clip, () => new AudioClip(clip));
		}
	}

	// Buttons come first, so that they are awake when the controller on the camera finds them.
	static void Title()
	{
		string[] names = {"Beginner", "Easy", "Normal", "Hard", "Challenge"};
		for (int i = 0; i < names.Length; i++)
		{
			Button(names[i], null, 0, 2.4f - 1.2f * i, 0);
		}
		MainCamera<TitleController>();
	}

	static void Play()
	{
		string[] names = {"Pause", "Guide", "Undo", "Restart"};
		for (int i = 0; i < names.Length; i++)
		{
			Button(names[i], null, -2.4f + 1.6f * i, -3.6f, 0);
		}
		Text("Mode", null, 0, 4.2f, 0);
		Text("Solved", null, -1.5f, 3.6f, 0);
		Text("SolvedCount", null, -0.5f, 3.6f, 0);
		Text("MoveCount", null, 1.5f, 3.6f, 0);
		MainCamera<PlayController>();
	}

	// The modal covers the screen in front of the board, and the buttons lie nearer still.
	static Object Dialog()
	{
		GameObject dialog = new GameObject("dialog");
		dialog.AddComponent<DialogBehaviour>();
		Sprite("modal", dialog, 0, 0, -1, 20).AddComponent<BoxCollider2D>();
		Text("Text", dialog, 0, 0.4f, -2);
		Button("Close", dialog, 2, 1.15f, -2);
		Button("OK", dialog, -0.9f, -1, -2);
		Button("Cancel", dialog, 0.9f, -1, -2);
		return dialog;
	}

	static void MainCamera<T>() where T : MonoBehaviour, new()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<T>();
	}

	static GameObject Child(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Sprite(string name, GameObject parent, float x, float y, float z, float scale)
	{
		GameObject go = Child(name, parent, x, y, z);
		go.transform.localScale = new Vector3(scale, scale, 1);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static GameObject Guide(string name, float scale)
	{
		GameObject go = Sprite(name, null, 0, 0, 0, scale);
		go.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
		return go;
	}

	static void Text(string name, GameObject parent, float x, float y, float z)
	{
		Child(name, parent, x, y, z).AddComponent<TextMeshPro>();
	}

	static void Button(string name, GameObject parent, float x, float y, float z)
	{
		GameObject button = Child(name, parent, x, y, z);
		button.AddComponent<ButtonBehaviour>();
		Sprite("normal", button, 0, 0, 0, 1);
		Sprite("hover", button, 0, 0, 0, 1);
	}
}
