// Stand-in for Unity's UI components (UnityEngine.UI): the fields the game sets and reads.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }

	public class Image : MonoBehaviour
	{
		public float fillAmount = 1;
		public bool raycastTarget = true;
	}

	public class Slider : MonoBehaviour { public float value; }
}
