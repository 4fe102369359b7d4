// Stand-in for Unity's uGUI (UnityEngine.UI): the components the scripts hold.
namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = string.Empty; }
	public class RawImage : Behaviour {}
}
