// Stand-in for the Unity engine: the UnityEngine.UI components that the game sets (nothing is drawn).
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}
}
