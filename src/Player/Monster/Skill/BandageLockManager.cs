/*
 * Binds a hero in a bandage that the player must tap free. Binding attaches this object to the
 * hero, puts the hero into a state-over and starts a timer; taps on the bandage count toward the
 * release total only after the start animation completes. Release comes when enough taps land,
 * when the timer runs out, or when the hero's state-over is cleared elsewhere. Each of these paths
 * goes through ReleaseBinding, and the object is destroyed when its wake animation finishes.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Game;

namespace SelvaTec.Player.Monster.Skill
{
    public class BandageLockManager : MonoBehaviour
    {
        public SkeletonAnimation SpineAnim;
        private const string BAND_START = "Lock_Start";
        private const string BAND_IDLE = "Lock_Idle";
        private const string BAND_RELEASE = "Lock_Wake";

        private HeroManager hero;

        enum BAND_STATE
        {
            START,
            IDLE,
            RELEASE
        }
        private BAND_STATE state;
        private int unlockCount;
        private int totalUnlockCount;
        private float activeTime;

        void Start()
        {
            SpineAnim.AnimationState.Complete += AnimationState_Complete;
        }

        /// <summary>
        /// The next step depends on which animation just finished: the start animation opens the
        /// tapping phase, and the wake animation ends the object's life.
        /// </summary>
        void AnimationState_Complete(TrackEntry trackEntry)
        {
            var currentAniName = SpineAnim.AnimationName;
            if(BAND_START.Equals(currentAniName))
            {
                hero.SetTouchme(true);
                state = BAND_STATE.IDLE;
                SpineAnim.AnimationState.SetAnimation(0, BAND_IDLE, true);
            }else if(BAND_RELEASE.Equals(currentAniName))
            {
                GameObject.Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// hitCount is the number of taps needed and at is the number of seconds before an
        /// automatic release. The timer coroutine is started by name so that ReleaseBinding can
        /// stop it by the same name.
        /// </summary>
        public void Binding(HeroManager h, int hitCount, float at)
        {
            unlockCount = 0;
            totalUnlockCount = hitCount;
            activeTime = at;

            state = BAND_STATE.START;
            hero = h;
            hero.SetBanding(this);
            hero.OnStateOverClearEvent += Hero_OnStateOverClearEvent;
            // Passing false keeps the local position, rotation and scale, so the bandage sits at
            // its own offset relative to the hero.
            this.gameObject.transform.SetParent(h.gameObject.transform, false);
            hero.SetStateOver();
            SpineAnim.AnimationState.SetAnimation(0, BAND_START, false);
            StartCoroutine("BindingTimer");
        }

        void Hero_OnStateOverClearEvent()
        {
            ReleaseBinding();
        }

        IEnumerator BindingTimer()
        {
            yield return new WaitForSeconds(activeTime);
            ReleaseBinding();
        }

        void Update()
        {
            if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
            {
                DetectPoint(Input.mousePosition);
            }

            if (Input.touchCount > 0)
            {
                int count = Input.touchCount;
                for (int i = 0; i < count; ++i)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        DetectPoint(Input.GetTouch(i).position);
                    }
                }
            }
        }

        void DetectPoint(Vector3 p)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(p);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.CompareTag("MummyBand") && hit.collider.gameObject.Equals(this.gameObject))
                {
                    ReleaseBand();
                }
            }
        }

        void ReleaseBand()
        {
            // Taps during the start or release animation are ignored. With hitCount 3 the third
            // tap releases the hero; with hitCount 0 or less the first tap does.
            if (state == BAND_STATE.IDLE)
            {
                StopCoroutine("PopBand");
                StartCoroutine("PopBand");
                unlockCount++;
                if (unlockCount >= totalUnlockCount)
                {
                    SoundManager.Instance.Play(SoundManager.SOUND.BOSS4_BANDRELEASE);
                    ReleaseBinding();
                    // Only the three listed hero types say a line; any other type is released
                    // without one.
                    switch (hero.HeroType)
                    {
                        case CommonData.HERO.KNIGHT:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1608);
                            break;
                        case CommonData.HERO.ARCHER:
                            CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2610);
                            break;
                        case CommonData.HERO.WIZARD:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3607);
                            break;
                    }                    
                }
            }
            
        }

        public void ReleaseBinding()
        {
            // Unsubscribing first means a later state-over clear on the hero no longer reaches
            // this bandage.
            hero.OnStateOverClearEvent -= Hero_OnStateOverClearEvent;
            this.gameObject.transform.localScale = new Vector3(1, 1, 1);
            state = BAND_STATE.RELEASE;
            StopCoroutine("BindingTimer");
            state = BAND_STATE.RELEASE;
            SpineAnim.AnimationState.SetAnimation(0, BAND_RELEASE, false);
            hero.SetTouchme(false);
            hero.SetStand();
           
        }

        /// <summary>
        /// Enlarges the bandage by 20% for 0.1 seconds as tap feedback; ReleaseBand restarts it, so
        /// rapid taps do not stack several pops.
        /// </summary>
        IEnumerator PopBand()
        {
            this.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            yield return new WaitForSeconds(0.1f);
            this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
