/*
 * Displays a selectable character card that eases toward a target position and angle each frame.
 * Following the inherited IsSelect flag, it switches at once between normal and enlarged scale and
 * shows or hides its frame. SetMovePosAndAngle only sets the target so the card glides there,
 * while SetPosAndAngle also places it immediately. ApplyParam keeps only the character ID.
 */
using Framework;
using Project.Common;
using Project.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class CharacterSelectCard : BaseCard<MasterCharacter.Data>
    {
        private readonly Vector3 DefaultScale = new Vector3(0.55f, 0.55f, 1.0f);
        private readonly Vector3 SelectStateScale = new Vector3(0.75f, 0.75f, 1.0f);

        [SerializeField] private GameObject selectFrameObj = null;
        [SerializeField] private Image[] raycastTargetList = null;
        [SerializeField] private GameObject[] blackOutObjList = null;

        private Vector3 handCardPos = Vector3.zero;
        private float handCardAngle = 0;

        public bool Interactable
        {
            set
            {
                foreach (Image image in raycastTargetList)
                {
                    image.raycastTarget = value;
                }
            }
        }

        /// <summary>
        /// The card starts at default scale, unselected, not blacked out and accepting pointer
        /// hits.
        /// </summary>
        private void Awake()
        {
            transform.localScale = DefaultScale;
            selectFrameObj.SetActive(false);
            BlackOut(false);
            Interactable = true;
        }

        public override void ApplyParam(MasterCharacter.Data param)
        {
            ID = param.ID;
        }

        private void Update()
        {
            // A factor of 12 on unscaled time covers about 20 percent of the remaining distance
            // per 60 fps frame, and motion continues when Time.timeScale is zero.
            transform.localPosition = Vector3.Lerp(transform.localPosition, handCardPos, Time.unscaledDeltaTime * 12f);
            SetAngle(Mathf.Lerp(angle, handCardAngle, Time.unscaledDeltaTime * 12f));
            transform.localScale = IsSelect ? SelectStateScale : DefaultScale;
            selectFrameObj.SetActive(IsSelect);
        }

        public void SetMovePosAndAngle(Vector3 pos, float angle)
        {
            handCardPos = pos;
            handCardAngle = angle;
        }

        /// <summary>
        /// Use this for initial placement, so the card does not glide in from its old position.
        /// </summary>
        public void SetPosAndAngle(Vector3 pos, float angle)
        {
            SetMovePosAndAngle(pos, angle);
            transform.localPosition = handCardPos;
            SetAngle(handCardAngle);
        }

        public void BlackOut(bool isBlackOut)
        {
            foreach (GameObject blackObj in blackOutObjList)
            {
                blackObj.SetActive(isBlackOut);
            }
        }
    }
}
