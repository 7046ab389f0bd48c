// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.SceneManagement: only what the
// scripts and the host call. Scenes are not written, so LoadScene only prints the scene asked for.
namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		UnityAction<T0> listeners;
		public void AddListener(UnityAction<T0> call) { listeners += call; }
		public void Invoke(T0 arg0) { if (listeners != null) listeners(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { public float fillAmount = 1; }
	public class CanvasScaler : Behaviour { public Vector2 referenceResolution = new Vector2(800, 600); }

	public class Slider : Behaviour
	{
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
		float current;

		// A new value raises onValueChanged.
		public float value
		{
			get { return current; }
			set
			{
				if (current == value) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Debug.Log("Scene: loading " + sceneName); }
	}
}
