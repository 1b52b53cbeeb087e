/*
 * Plays a one-shot pop animation that shows a property's icon. Show picks one of four pop variants
 * by setting the Animator's "Pop" integer. An animation event then calls OnPopComplete, which
 * clears the flag and the parameter so the next Show can run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Game.Component
{
    public class ForgeRewardAniManager : MonoBehaviour
    {
        #region  Property && Field

        public Animator Anim;
        public Image RewardIcon;

        private bool isPlay;

        public bool IsPlay
        {
            get { return isPlay; }
        }

        #endregion

        public void Init()
        {
            // Clears the flag and the parameter and jumps straight to "Default", so a pop that was
            // cut off cannot block later Show calls.
            isPlay = false;
            Anim.SetInteger("Pop", 0);
            Anim.Play("Default");
        }

        #region  Pop
        /** 팝효과 추가 start **/
        public void Show(CommonData.PROPERTY_CODE code)
        {
            // A request is dropped, not queued, while a pop is running, while "Pop" is still
            // non-zero, or for NONE.
            if (!isPlay && Anim.GetInteger("Pop") == 0 && code != CommonData.PROPERTY_CODE.NONE)
            {
                // The int overload excludes its upper bound, so the variant is 1, 2, 3 or 4.
                int popAni = UnityEngine.Random.Range(1, 5);

                Sprite s = HeroResourceManager.Instance.PropertyIcon(code);
                // With no sprite for the code, the previous icon stays shown, but the pop still
                // plays.
                if (s != null)
                {
                    RewardIcon.sprite = s;
                    RewardIcon.SetNativeSize();
                }

                isPlay = true;
                Anim.SetInteger("Pop", popAni);
            }
        }
        #endregion

        /// <summary>
        /// 애니메이션 완료 호출 함수
        /// <see cref="Animator"/> 통해 컨트롤
        /// </summary>
        public void OnPopComplete()
        {
            isPlay = false;
            Anim.SetInteger("Pop", 0);
        }
    }
}
