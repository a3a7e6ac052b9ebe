/*
 * Shows one face of a character thumbnail by activating only the child object at the index given.
 */
using UnityEngine;

namespace Project.App.Adventure
{
    public sealed class CharacterThumbnail : MonoBehaviour
    {
        // 顔オブジェクトリスト
        [SerializeField]
        GameObject[] faceObjectList;

        /// <summary>
        /// 表情ID設定
        /// </summary>
        /// <param name="id">表情ID</param>
        public void SetFaceID(int id)
        {
            for (int i = 0; i < faceObjectList.Length; i++)
            {
                if (faceObjectList[i] != null)
                {
                    // Only the slot whose index equals id is switched on. An id outside the array
                    // turns every slot off, and null slots are skipped.
                    faceObjectList[i].SetActive(i == id);
                }
            }
        }
    }
}
