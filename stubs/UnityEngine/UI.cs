// Stand-in for the Unity engine: the UI texts and buttons.
namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps text and click listeners only; nothing is drawn.
    /// </summary>
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke() => listeners.ToList().ForEach(call => call());
        }

        public bool interactable = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}
