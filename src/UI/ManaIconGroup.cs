/*
 * Lights the first mana icons: mana 3 on five icons turns on icons 0 to 2 and turns off the rest.
 */
namespace Project.UI
{
    using UnityEngine;

    public sealed class ManaIconGroup : MonoBehaviour
    {
        [SerializeField]
        private ManaIcon[] iconList = default;

        public void ApplyMana(int mana)
        {
            for(int i = 0; i < iconList.Length; i++)
            {
                iconList[i].SetActive(i < mana);
            }
        }
    }
}
