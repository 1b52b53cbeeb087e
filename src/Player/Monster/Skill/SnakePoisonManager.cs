/*
 * Drops poison straight down onto a hero position. Act places it above the target and plays the
 * drop animation, and Update slides it down while the game is in PLAY. On landing it plays the
 * effect animation and raises OnEffectCompleteEvent with the hero and skill. The object destroys
 * itself whenever its Spine animation state reports an animation complete.
 */
using UnityEngine;
using Spine.Unity;
using SelvaTec.Common;
using SelvaTec.Skill;

namespace SelvaTec.Player.Monster.Skill
{
    public class SnakePoisonManager : MonoBehaviour
    {
        public SkeletonAnimation SpineAnim;
        public delegate void SnakePoisonDelegate(CommonData.HERO hero, SkillBase skill);
        public event SnakePoisonDelegate OnEffectCompleteEvent;

        private const string DROP = "B_Snake_Chim1";
        private const string EFFECT = "B_Snake_Chim2";

        private float startY = 11.68f;
        private float startZ = -2.5f;

        private CommonData.HERO hero;
        private Vector3 endPos;
        private SkillBase skill;

        private bool isAct;

        void Start()
        {
            SpineAnim.AnimationState.Complete += AnimationState_Complete;
        }

        void AnimationState_Complete(Spine.TrackEntry trackEntry)
        {
            GameObject.Destroy(this.gameObject);
        }

        public void Act(CommonData.HERO h, Vector3 targetPos, SkillBase s)
        {
            skill = s;
            hero = h;
            // Only x and y come from the target; z is forced to startZ, so the start and end
            // points lie in the same plane.
            endPos = new Vector3(targetPos.x, targetPos.y, startZ);
            this.gameObject.transform.position = new Vector3(targetPos.x, startY, startZ);
            SpineAnim.AnimationState.SetAnimation(0, DROP, true);
            isAct = true;
        }

        void Update()
        {
            if (CommonState.State == CommonData.PLAY_STATE.PLAY && isAct == true)
            {
                Vector3 v = Vector3.Lerp(this.gameObject.transform.position, endPos, 8f * Time.deltaTime);
                this.gameObject.transform.position = v;
                // isAct is cleared first, so the landing, the effect animation and the event each
                // happen once.
                if (Vector3.Distance(v, endPos) < 1f)
                {
                    isAct = false;
                    SpineAnim.AnimationState.SetAnimation(0, EFFECT, false);
                    this.gameObject.transform.position = endPos;
                    if (OnEffectCompleteEvent != null)
                    {
                        OnEffectCompleteEvent(hero, skill);
                    }
                }
            }
        }
    }
}
