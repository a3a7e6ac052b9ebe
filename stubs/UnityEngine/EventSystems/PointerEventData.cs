// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData: the button, position and delta the game reads; nothing sends pointer events here.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
        }

        public InputButton button { get; }

        public Vector2 position { get; }

        public Vector2 delta { get; }
    }
}
