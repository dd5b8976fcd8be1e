// Stand-in for the Unity engine's services to the game: input, the application, saved settings,
// resources, coroutine waits, and the bridge to Java on an Android device, which is not here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

		// The pointer, in world units.
		public static Vector3 mousePosition { get; internal set; }

		// True in the frame after the key was let go.
		public static bool GetKeyUp(KeyCode key)
		{
			return released.Contains(key);
		}
	}

	public static class Application
	{
		static string _PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");

		// The folder of the saved settings: the user's own by default. Setting it makes PlayerPrefs
		// read that folder's file anew, as a new process would.
		public static string persistentDataPath
		{
			get { return _PersistentDataPath; }
			set
			{
				_PersistentDataPath = value;
				PlayerPrefs.values = null;
			}
		}

		// Switches at the end of the frame.
		public static void LoadLevel(string name)
		{
			Player.nextScene = name;
		}

		public static void Quit()
		{
			Player.Quitting = true;
		}

		// There is no renderer: writes one line naming the file.
		public static void CaptureScreenshot(string filename)
		{
			Console.WriteLine("screenshot: " + filename);
		}
	}

	// Ints in memory, written to a file under Application.persistentDataPath on Save and read back
	// from it on first use.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] kv = line.Split('\t');
							values[kv[0]] = int.Parse(kv[1]);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values)
			{
				lines.Add(kv.Key + "\t" + kv.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	// The assets registered with Player.AddAsset, by path.
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Player.LoadAsset(path);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	// The Android device is not here: each call writes one line (class, method, arguments) and
	// answers the default of the type asked for; a static field of an object type answers a
	// stand-in object.
	public class AndroidJavaObject : IDisposable
	{
		readonly string _ClassName;

		internal AndroidJavaObject(string className)
		{
			_ClassName = className;
		}

		T Answer<T>(string member, object[] args)
		{
			Console.WriteLine("android: " + _ClassName + "." + member + "(" + string.Join(", ", args) + ")");
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Answer<object>(methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Answer<object>(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Answer<T>(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			T answer = Answer<T>(fieldName, new object[0]);
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(_ClassName + "." + fieldName);
			}
			return answer;
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
