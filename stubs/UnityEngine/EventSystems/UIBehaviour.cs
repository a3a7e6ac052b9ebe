// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;

        // A part that a scene would hold: a new child carrying T, as the stand-in fills a scene's fields.
        internal T CreateChild<T>(string name) where T : Component
        {
            var child = new GameObject(name);
            child.transform.SetParent(transform, false);
            return typeof(T) == typeof(RectTransform) ? (T)(Component)child.transform : child.AddComponent<T>();
        }
    }
}
