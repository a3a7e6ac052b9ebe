/*
 * Page view contracts. IShopPageView's transform member can be satisfied by a MonoBehaviour's own
 * transform property.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public interface IShopPageView
    {
        void Open();
        void Close();
        Transform transform { get; }
    }

    public interface IConfigPageView
    {
        void Open(System.Action onStart);
        void Close();
    }
}
