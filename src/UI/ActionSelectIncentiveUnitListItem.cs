/*
 * Shows one card for each unit in a list, using a fixed set of serialized card slots, and hides
 * the slots beyond the list's length.
 */
namespace Project.UI
{
    using System.Collections.Generic;
    using Framework;
    using Project.Common;
    using Project.Data;
    using UnityEngine;

    public sealed class ActionSelectIncentiveUnitListItem : MonoBehaviour
    {
        [SerializeField]
        private SimpleUnitCard[] cardList = default;

        public void ApplyUnitList(List<UnitData> unitList)
        {
            for (int i = 0; i < cardList.Length; i++)
            {
                // With 3 cards and 2 units, card 3 is hidden; units beyond the card count are
                // never shown.
                if(unitList.Count <= i)
                {
                    cardList[i].gameObject.SetActive(false);
                    continue;
                }

                cardList[i].ApplyParam(unitList[i]);
                cardList[i].AttachCardImage(AssetLoader.I.GetSprite(unitList[i].CardImageRID));
            }
        }
    }
}
