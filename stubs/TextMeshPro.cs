// Stand-in for TextMeshPro (TMPro): text components that hold their text and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text;
		public Color color;
	}

	public class TextMeshProUGUI : MonoBehaviour
	{
		public string text;
		public Color color;
	}
}
