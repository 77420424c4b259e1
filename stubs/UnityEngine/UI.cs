// Stand-in for the Unity engine's UI (UnityEngine.UI): Text and InputField as holders.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
    public class InputField : Behaviour
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
    }
}
