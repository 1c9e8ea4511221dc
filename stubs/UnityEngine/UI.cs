// Stand-in for the engine's UI module (not the real engine): texts and toggles hold their values.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}
