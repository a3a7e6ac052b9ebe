/*
 * Draws an integer with one digit image per column, the lowest digit in column 0, and can hide
 * leading zeros.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class ImageNum : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] spriteList = default;
        [SerializeField]
        private Image[] imageList = default;
        [SerializeField]
        private bool zeroFill = true;

        public void SetNum(int num)
        {
            for (int column = 0; column < imageList.Length; column++)
            {
                var value = num % 10;
                imageList[column].sprite = spriteList[value];

                num /= 10;  // 桁を移動.
                // Without zero fill, a column above column 0 is hidden when its digit and every
                // higher digit are zero; 42 on four columns shows only 4 and 2, and 0 still shows
                // column 0.
                if(zeroFill)
                {
                    imageList[column].gameObject.SetActive(true);
                }
                else if (0 < column && value == 0 && num == 0)
                {
                    imageList[column].gameObject.SetActive(false);
                }
                else
                {
                    imageList[column].gameObject.SetActive(true);
                }
            }
        }
    }
}
