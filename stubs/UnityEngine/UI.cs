// Stand-in for the Unity engine, which these machines lack: the UI text that shows the lives.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
}
