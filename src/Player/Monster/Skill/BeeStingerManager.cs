/*
 * Moves a stinger in two legs toward a hero position. Act places it at an offset from the monster
 * and sends it to a point above the target, where it waits and raises OnStingerArriveEvent. Attack
 * then turns it and sends it down to the target, where it raises OnAttackEvent with the hero and
 * skill and destroys itself. Movement advances only while the game is in PLAY.
 */
using UnityEngine;
using SelvaTec.Player.Monster;
using SelvaTec.Common;
using SelvaTec.Skill;
using SelvaTec.Data;

namespace SelvaTec.Player.Monster.Skill
{
    public class BeeStingerManager : MonoBehaviour
    {
        public GameObject StingerView;

        enum STATE
        {
            IDLE,
            SHOT_START,
            ATTACK_IDLE,
            ATTACK            
        }
        private STATE state;
        private Vector3 AttackStartPos;
        private CommonData.HERO hero;
        
        private Vector3 endPos;
        private SkillBase skill;

        public delegate void BeeStingerLastDelegate();
        public event BeeStingerLastDelegate OnStingerArriveEvent;

        public delegate void BeeStingerDelegate(CommonData.HERO hero, SkillBase skill);
        public event BeeStingerDelegate OnAttackEvent;

        public void Act(MonsterBase mb, CommonData.HERO h, Vector3 targetPos, SkillBase s)
        {
            hero = h;
            skill = s;
            Vector3 monsterPos = mb.transform.position;
            this.gameObject.transform.position = new Vector3(monsterPos.x - 1, monsterPos.y + 6, -2.5f);
            // The waiting point keeps the target's x but uses a fixed height and the same z of
            // -2.5 as the start.
            AttackStartPos = new Vector3(targetPos.x, 10.89f, -2.5f);
            endPos = targetPos;
            state = STATE.SHOT_START;
        }

        public void Attack()
        {
            // Calls made before the stinger has arrived, or after the dive has started, are
            // ignored.
            if (state == STATE.ATTACK_IDLE)
            {
                StingerView.transform.Rotate(new Vector3(0, 0, 125));
                state = STATE.ATTACK;
            }
        }

        void Update()
        {
            if (CommonState.State == CommonData.PLAY_STATE.PLAY)
            {
                switch (state)
                {
                    case STATE.SHOT_START:
                        UpdateShotStart();
                        break;
                    case STATE.ATTACK:
                        UpdateAttackStart();
                        break;

                }
            }
        }

        void UpdateShotStart()
        {
            // Each frame covers 10 × deltaTime of the remaining distance, about 16% at 60 fps, so
            // the stinger slows as it nears the point and needs the 0.1 threshold to finish.
            Vector3 v = Vector3.Lerp(this.gameObject.transform.position, AttackStartPos, 10f * Time.deltaTime);
            this.gameObject.transform.position = v;
            if(Vector3.Distance(v, AttackStartPos) < 0.1f)
            {
                state = STATE.ATTACK_IDLE;

                if (OnStingerArriveEvent != null)
                {
                    OnStingerArriveEvent();
                }
            }
        }


        void UpdateAttackStart()
        {
            Vector3 v = Vector3.Lerp(this.gameObject.transform.position, endPos, 8f * Time.deltaTime);
            this.gameObject.transform.position = v;
            // The dive stops within 1 unit and snaps to endPos before raising the event.
            if (Vector3.Distance(v, endPos) < 1f)
            {
                state = STATE.IDLE;
                this.gameObject.transform.position = endPos;
                if (OnAttackEvent != null)
                {
                    OnAttackEvent(hero, skill);
                }
                GameObject.Destroy(this.gameObject);
            }
        }
    }
}
