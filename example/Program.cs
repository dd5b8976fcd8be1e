// The host's part: registers the scenes and assets, loads the title, and plays commands typed one a
// line, letting about a second of game time pass after each:
//   click X Y · drag X1 Y1 X2 Y2 · key Escape · focus false|true · wait SECONDS · show
// It ends at the end of input or when the game quits.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;

Scenes.Register();
Player.Load("title");
string line;
while (!Player.Quitting && (line = Console.ReadLine()) != null)
{
	string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
	switch (w.Length > 0 ? w[0] : "")
	{
		case "click": Player.Click(F(1), F(2)); break;
		case "drag": Player.Drag(F(1), F(2), F(3), F(4)); break;
		case "key": Player.KeyUp(Enum.Parse<KeyCode>(w[1])); break;
		case "focus": Player.Focus(bool.Parse(w[1])); break;
		case "wait": Player.Wait(F(1)); continue;
		case "show": Show(); break;
		case "": continue;
		default: Console.WriteLine("unknown command: " + line); continue;
	}
	Player.Wait(1);
}

// Each active object that draws, a line each: its name (with its parents'), position, text, and
// tint when not white.
static void Show()
{
	Console.WriteLine("scene " + Player.Scene);
	foreach (GameObject go in Player.Objects)
	{
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		TextMeshPro text = go.GetComponent<TextMeshPro>();
		if (go.activeInHierarchy && (sprite != null || text != null))
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				path = t.gameObject.name + "/" + path;
			}
			Vector3 p = go.transform.position;
			string shown = string.Format(CultureInfo.InvariantCulture, "  {0} {1:0.###} {2:0.###} {3:0.###}", path, p.x, p.y, p.z);
			if (text != null)
			{
				shown += " \"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
			}
			if (sprite != null && (sprite.color.r != 1 || sprite.color.g != 1 || sprite.color.b != 1))
			{
				shown += string.Format(CultureInfo.InvariantCulture, " tint {0:0.##} {1:0.##} {2:0.##}", sprite.color.r, sprite.color.g, sprite.color.b);
			}
			Console.WriteLine(shown);
		}
	}
}
