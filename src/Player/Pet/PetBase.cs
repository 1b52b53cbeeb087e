/*
 * Drives one pet's Spine animations and its sideways movement inside its parent. Init must be
 * called to load the pet's data by PetCode before GetAbility can return anything. Forward and the
 * two push-back calls only set a target position and a mode. Update then eases the local position
 * toward that target each frame until it snaps into place. SkillAct shows a one-shot effect, and
 * the Complete handler hides it again.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data.Pet;
using SelvaTec.Common;


namespace SelvaTec.Player.Pet
{
    public class PetBase : MonoBehaviour
    {
        /// <summary>
        /// Both animation references must be assigned; Start, SetRun, SetIdle and SkillAct use them
        /// without checks.
        /// </summary>
        [Header("스파인 애니메이션")]
        public SkeletonAnimation Anim;   // 펫 애니메이션
        [Header("스킬 효과 스파인 애니메이션")]
        public SkeletonAnimation SkillAnim;   // 스킬 효과 애니메이션

        [Header("펫 코드")]
        public CommonData.PET_CODE PetCode;

        [Header("대기 애니메이션 이름"),Spine.Unity.SpineAnimation]
        public string IDLE;
        [Header("달리기 애니메이션 이름"), Spine.Unity.SpineAnimation]
        public string RUN;

        /// <summary>
        /// Stays null when PetCode is NONE or when Init has not run.
        /// </summary>
        protected PetData petData;
        /// <summary>
        /// Current movement mode read by Update; only FORWARD and PUSH_BACK move the pet.
        /// </summary>
        private CommonData.PET_ACT act;
        private float DefaultPos;
        /// <summary>
        /// X targets for the two push-back steps, in the parent's local space; y and z are kept.
        /// </summary>
        private float PushBackPos1 = -1.07f;
        private float PushBackPos2 = -2.73f;
        /// <summary>
        /// Target local position shared by the forward and push-back moves.
        /// </summary>
        private Vector3 backPos = Vector3.zero;
        private void Start()
        {
            // Any completed entry on SkillAnim hides its object, which ends the one-shot effect
            // started by SkillAct.
            SkillAnim.AnimationState.Complete += AnimationState_Complete;
        }

        private void AnimationState_Complete(TrackEntry trackEntry)
        {
            CommonUtil.SetActive(SkillAnim.gameObject, false);
        }

        /// <summary>
        /// Data must load before InitProc so that subclasses overriding it can read petData.
        /// </summary>
        public void Init()
        {
            LoadPetData();
            InitProc();
        }


        private void LoadPetData()
        {
            if (PetCode != CommonData.PET_CODE.NONE)
            {
                petData = PetDataManager.Instance.GetPetData(PetCode);
            }
        }


        /// <summary>
        /// Empty hook for subclasses, run after petData is loaded.
        /// </summary>
        protected virtual void InitProc()
        {
        }


        /// <summary>
        /// Returns null when no pet data was loaded, so callers must check.
        /// </summary>
        public List<PetAbility> GetAbility
        {
            get
            {
                List<PetAbility> ability = null;

                if (petData != null)
                {
                    ability = petData.ability;
                }

                return ability;
            }
        }



        /// <summary>
        /// Resets x to 0 at once, keeping y and z, and leaves the movement mode unchanged.
        /// </summary>
        public void PosInit()
        {
            gameObject.transform.localPosition = new Vector3(0, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        }
        public void SetRun()
        {
            Anim.AnimationState.SetAnimation(0, RUN, true);
        }
        public void SetIdle()
        {
            Anim.AnimationState.SetAnimation(0, IDLE, true);
        }

        /// <summary>
        /// Targets x = 0 from the current y and z; the move ends in the idle animation.
        /// </summary>
        public void Forward()
        {
            backPos = new Vector3(0, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            act = CommonData.PET_ACT.FORWARD;
        }
        /// <summary>
        /// Targets x = -1.07 from the current y and z; the animation is left as it is.
        /// </summary>
        public void PushbackSetp1()
        {
            backPos = new Vector3(PushBackPos1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            act = CommonData.PET_ACT.PUSH_BACK;
        }
        public void PushbackSetp2()
        {
            backPos = new Vector3(PushBackPos2, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            act = CommonData.PET_ACT.PUSH_BACK;
        }

        void Update()
        {
            switch (act)
            {
                case CommonData.PET_ACT.FORWARD:
                    UpdateForward();
                    break;
                case CommonData.PET_ACT.PUSH_BACK:
                    UpdatePushBack();
                    break;
            }
        }
        /// <summary>
        /// Each frame covers 5 * deltaTime of the remaining gap, about 8% at 60 fps, so the motion
        /// slows as the pet nears the target. Within 0.1 units it snaps into place, switches to the
        /// idle loop and stops.
        /// </summary>
        private void UpdateForward()
        {
            var backAct = Vector3.Lerp(gameObject.transform.localPosition, backPos, 5 * Time.deltaTime);
            gameObject.transform.localPosition = backAct;
            if (Vector3.Distance(backAct, backPos) < 0.1f)
            {
                gameObject.transform.localPosition = backPos;
                SetIdle();
                act = CommonData.PET_ACT.IDLE;
            }
        }
        /// <summary>
        /// Same easing and snap as UpdateForward, but the animation is not changed on arrival.
        /// </summary>
        private void UpdatePushBack()
        {
            var backAct = Vector3.Lerp(gameObject.transform.localPosition, backPos, 5 * Time.deltaTime);
            gameObject.transform.localPosition = backAct;
            if (Vector3.Distance(backAct, backPos) < 0.1f)
            {
                gameObject.transform.localPosition = backPos;
                act = CommonData.PET_ACT.IDLE;
            }
        }
        /// <summary>
        /// Plays the effect once without looping, so the Complete handler fires afterwards and
        /// hides it.
        /// </summary>
        public void SkillAct()
        {
            CommonUtil.SetActive(SkillAnim.gameObject, true);
            SkillAnim.AnimationState.SetAnimation(0, "pet_skill_EF", false);
        }

    }
}
