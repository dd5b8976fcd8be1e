// Stand-in for the TextMesh Pro plug-in: a text component that holds its string (there is no
// renderer to draw it), and the Extents type that src/ud/GameData.cs names.
namespace TMPro
{
	public class TextMeshPro : UnityEngine.MonoBehaviour
	{
		public string text;
	}

	public struct Extents
	{
	}
}
