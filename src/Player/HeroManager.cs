/*
 * Drives one hero unit in battle on top of PlayerBase. InitPlayer wires the Spine, hit-area, fever
 * and attack events. After that, each UpdatePlayer frame either slides the hero toward a slot or
 * acts on the hero state kept in CommonState: the attack countdown, the push-back glide, the slot
 * glide or the stun timer. Each frame also advances the vertical jump and checks skill cooldowns
 * and burn. A normal attack runs through SetSpineAttackAni, AttackStart and AttackCal into
 * OnAttackEventAct. SpinePlaying blocks new attacks until the Spine Complete callback clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Item.Weapon;
using SelvaTec.Skill;
using SelvaTec.Component;
using SelvaTec.Game.Component;
using SelvaTec.Save;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Balance;
using SelvaTec.Lang;
using SelvaTec.Game;
using SelvaTec.Player.Monster.Skill;
using static SelvaTec.Common.CommonData;

namespace SelvaTec.Player
{
    /// <summary>
    /// 영웅 매니저
    /// </summary>
    public abstract class HeroManager : PlayerBase
    {
        /// <summary>
        /// Set by SetSpineAni for any clip other than IDLE_NAME. Cleared by State_Complete, the
        /// stand methods, DebuffAction and the stun release. While it is true, AttackUpdateType1
        /// holds its countdown, and SetSpineAttackAni does nothing unless forceAct is passed.
        /// </summary>
        private bool SpinePlaying; //에니메이션 실행중인가?
        /// <summary>
        /// True from ToMove until MoveUpdate reaches toPosition. While it is set, UpdatePlayer
        /// skips all state handling, including the fever gauge update, but the jump, cooldown and
        /// burn checks still run.
        /// </summary>
        private bool isMove; //이동중인가?
        /// <summary>
        /// Chosen in ToMove when the hero starts 4 units or more from the target. It selects
        /// LongMoveSpeed instead of MoveSpeed in MoveUpdate.
        /// </summary>
        private bool isLongMove; //긴 거리 이동인가?
        /// <summary>
        /// Drives the vertical hop of the Spine object in UpdatePlayer. SetJump sets JUMP_UP, which
        /// climbs to JumpUpLimit, passes through JUMP_STAY, and then falls in JUMP_DOWN back to
        /// STAND at y 0.
        /// </summary>
        private CommonData.HERO_JUMP_STATE JumpState;//점프 상태
        /// <summary>
        /// Holds the state that CommonState had for this hero just before the last SetState call.
        /// </summary>
        private CommonData.HERO_STATE BackState;
        /// <summary>
        /// 무기들
        /// </summary>
        public List<WeaponBase> Weapons;
        /// <summary>
        /// 공격 딜레이. 액션에 관련된 딜레이
        /// </summary>
        protected float AttackDelay;

        /// <summary>
        /// Seconds left before the next normal attack. InitAttackWaitTime reloads it from
        /// AttackSpeed, and AttackUpdateType1 counts it down. The speed-up and aiming skills set it
        /// to 0 so the next attack fires on the next battle frame.
        /// </summary>
        private float AttackWaitingTime;
        /// <summary>
        /// Slot coordinate picked from HeroPosition by ToMove. MoveUpdate compares it with
        /// transform.localPosition.
        /// </summary>
        private Vector3 toPosition;//목표 포지션
        /// <summary>
        /// Each base stat pairs with a growth value, combined as stat + Level * (grow * Level) in
        /// PurePPower and PureMPower, so growth scales with the square of the level. For example,
        /// Str 10 with StrGrow 0.5 at level 4 gives 10 + 4 * 2 = 18.
        /// </summary>
        protected int Str;
        protected float StrGrow;
        protected int Dex;
        protected float DexGrow;
        protected int Int;
        protected float IntGrow;
        /// <summary>
        /// The entry of Weapons currently worn. Its AttackDamage is added flat to power after the
        /// enchant multiplier, and AttachWeapon releases it when another weapon is attached.
        /// </summary>
        private WeaponBase AttachedWeapon;
        /// <summary>
        /// Armor codes passed to HeroData.SetArmorChange as the previous piece on the next head or
        /// body change.
        /// </summary>
        private CommonData.ARMOR_CODE attachedHead;
        private CommonData.ARMOR_CODE attachedBody;


        /// <summary>
        /// Shows the silence count when SetSilent turns silence on, and receives count updates
        /// through UpdateSilentCount.
        /// </summary>
        public SilentCountManager SilentCounter;

        /// <summary>
        /// Placed and then hidden by SetMaskPos. Only SetSilent turns it on or off afterwards.
        /// </summary>
        [Header("마스크")]
        public GameObject SilentMaskView;

        /// <summary>
        /// Scaled down while the hero rises and back up to 1 while it falls, so it reads as a
        /// shadow during the jump.
        /// </summary>
        [Header("그림자")]
        public GameObject ShadowView;
        /// <summary>
        /// Avatar part renderers. The Set*Pos helpers place them, the attach methods swap their
        /// sprites, and RunAnim and SetStand switch between the running right leg and the standing
        /// right leg.
        /// </summary>
        [Header("헤어")]
        public SpriteRenderer HairSprite;
        [Header("몸")]
        public SpriteRenderer BodySprite;
        [Header("오른쪽팔")]
        public SpriteRenderer RightArmSprite;
        [Header("왼쪽팔")]
        public SpriteRenderer LeftArmSprite;
        [Header("오른쪽달리기 다리")]
        public SpriteRenderer RightRunLegSprite;
        [Header("오른쪽 다리")]
        public SpriteRenderer RightLegSprite;
        [Header("왼쪽 다리")]
        public SpriteRenderer LeftLegSprite;
        [Header("무기")]
        public SpriteRenderer WeaponSprite;//무기



        /// <summary>
        /// The clip names are filled by the subclass through the Set*Name helpers during
        /// InitSpineAnimName. State_Complete compares the playing clip with IDLE_NAME and RUN_NAME,
        /// and IDLE_NAME is the one clip that never sets SpinePlaying.
        /// </summary>
        private string IDLE_NAME;//아이들 에니메이션
        /// <summary>
        /// Kept index-aligned with AttackMotionTime by AddAttackName, so one random index picks
        /// both a clip and its damage delay.
        /// </summary>
        private List<string> ATTACK_NAME;//(여러 개)공격 에니메이션들
        private string RUN_NAME;//달리기 에니메이션
        private string JUMP_NAME;
        private string STATE_OVER_NAME;//상태 이상 에니메이션
        private string MULTI_ATTACK_NAME;//멀티 공격 에니메이션
        private string SKILL_ATTACK_NAME;//스킬 공격 에니메이션
        private string SKILL_STATE_NAME;//스킬 상태변화 에니메이션
        private string SKILL_SPECIAL1_NAME;//스킬 특별1 에니메이션
        /// <summary>
        /// Seconds between starting the multi-shot clip and applying its damage. A value of 0
        /// applies the damage in the same call.
        /// </summary>
        private float multiAttackDelay;//멀티 공격 지연값
        /// <summary>
        /// 공격 무기 지정 영역
        /// </summary>
        protected GameObject AttackWeaponArea;
        /// <summary>
        /// Created only when SpineAnim is present. Each entry is the delay for the clip at the same
        /// index of ATTACK_NAME.
        /// </summary>
        private List<float> AttackMotionTime;//공격 모션 지연값(여러 개)
        /// <summary>
        /// Time.time when the jump reached JumpUpLimit. UpdateJumpStay measures the stay from it.
        /// </summary>
        private float jumpUpStart; //점프에서 내려갈 때
        /// <summary>
        /// Move and jump speeds are units per second scaled by Time.deltaTime, and the shadow
        /// speeds are scale units per second. At 60 fps, JumpUpSpeed 18 climbs 0.3 per frame and
        /// reaches the 1.5 limit in 5 frames. With JumpStayTime 0, the stay state lasts a single
        /// frame.
        /// </summary>
        private const float JumpUpLimit = 1.5f;//제한
        private const float MoveSpeed = 15f;//보통 이동
        private const float LongMoveSpeed = 22f;//멀리가기 이동
        private const float JumpUpSpeed = 18f;//점프 올라갈때
        private const float JumpUpShadowSpeed = 6f;//점프 올라갈때
        private const float JumpDownSpeed = 16f;//점프 내려옥때
        private const float JumpDownShadowSpeed = 4f;//점프 내려올때
        private const float JumpStayTime = 0f;//점프 머물다 가는 시간
        /// <summary>
        /// Monster aimed at by the aiming skill. SetAttackTarget subscribes to its death event, and
        /// releasing AIMING_ATTACK unsubscribes, releases the aim and clears this field.
        /// </summary>
        private MonsterBase attackTarget;//원격 유닛의 지정 대상
        /// <summary>
        /// 1회 타겟을 잡아서 공격하는 형태(검투사)
        /// </summary>
        protected PlayerBase onceTarget;

        /// <summary>
        /// Receives each attached skill whose cooldown has ended, from SkillCoolChecker.
        /// </summary>
        public SkillReadyManager SkillReady;//스킬 준비 핸들러


        /// <summary>
        /// Slot index set by ToMove. BattlePosUpdate and SetBattlePos use it to index HeroPosition.
        /// </summary>
        private int heroPositionIndex;
        /// <summary>
        /// Set through SetJumpPosition. It must hold an entry for every index later passed to
        /// ToMove.
        /// </summary>
        protected Vector3[] HeroPosition;//영웅의 진영 전투 포지션들


        /// <summary>
        /// 마법 배리어
        /// </summary>
        protected MagicBarrierManager BManager;
        /// <summary>
        /// Target of the glide in PushBackUpdate. PushBack sets it.
        /// </summary>
        private Vector3 PushBackPos;



        /// <summary>
        /// Component on HitArea whose collider event hands the colliding skill to HitDragonMeteor.
        /// </summary>
        HitAreaManager HManager;

        /// <summary>
        /// 피버 게이지
        /// </summary>
        public HeroFeverManager FeverManager;
        /// <summary>
        /// Effect spawned when fever starts and destroyed by ReleaseFeverEffect.
        /// </summary>
        GameObject FeverApplyEffectObj;
        /// <summary>
        /// Scales both attack powers as allEnchantCount * enchantPower + 1. SetAllEnchantCount
        /// replaces the total and AddEnchantCount adds to it.
        /// </summary>
        int allEnchantCount;//모든 영웅 레벨 합

        /// <summary>
        /// 무기 제작 알람 아이콘
        /// </summary>
        public GameObject WeaponAlarmIcon;
        /// <summary>
        /// Set by WeaponAlarm and reset to NONE by CloseAlarm, together with the alarm icon.
        /// </summary>
        CommonData.WEAPON_CODE madeWeapon;

        /// <summary>
        /// 스턴 에니메이션 정지
        /// </summary>
        public GameObject StateOverView;
        /// <summary>
        /// 피버 에니메이션
        /// </summary>
        public Spine.Unity.SkeletonAnimation FeverAnim;
        /// <summary>
        /// Set through SetMonsterManager. SetSpineAttackAni reads its State and monster counts to
        /// decide whether an attack may go out, so it has to be set before the first attack.
        /// </summary>
        MonsterManager MManager;//몬스터 매니저

        /// <summary>
        /// Set by SetBanding. InitDebuff releases its binding when it is present.
        /// </summary>
        BandageLockManager bandLock = null;//붕대 잠금 매니저

        /// <summary>
        /// One second, used both as the untouchable window after SetStanMotion and as the length of
        /// the animation lock in DebuffAction.
        /// </summary>
        const float STAN_RELEASE_DELAY_LIMIT = 1f;//스턴이 풀리는 기간
        float StanReleaseDelayTime = 0f;//스턴이 풀리는 타이머


        /// <summary>
        /// Skill type that AttackCal receives for normal attacks. SetSpineAttackAni sets it per
        /// hero type before each attack, and it stays ARROW until then.
        /// </summary>
        CommonData.SKILL_TYPE attackSkill = CommonData.SKILL_TYPE.ARROW;

        /// <summary>
        /// Called from InitPlayer only when SpineAnim is present, after ATTACK_NAME and
        /// AttackMotionTime exist, so the subclass can call AddAttackName and the other name
        /// setters here.
        /// </summary>
        protected abstract void InitSpineAnimName();
        /// <summary>
        /// Base seconds per attack before Dex shortens it in PureAttackSpeed.
        /// </summary>
        protected float AttackTerm = 5f;//공격 주기.
        /// <summary>
        /// Multiplier applied to the stat formula in PurePPower and PureMPower.
        /// </summary>
        protected float Power = 1f;
        /// <summary>
        /// Seconds taken off AttackTerm per point of Dex + Level * DexGrow.
        /// </summary>
        protected float DexPerSpeed = 0.001f;//독립 공격 1초당 1.5 감소(대략 4분에 0.4초 추가 발사)
        /// <summary>
        /// Shortest allowed seconds per attack, a floor for PureAttackSpeed and AttackSpeed.
        /// SetMaxAttackSpeed replaces it, and it defaults to 1.
        /// </summary>
        float maxAttackSpeed = 1f;
        /// <summary>
        /// Seconds spent in BATTLE while FIRE_DAMAGE is applied. SkillDebuffUpdate stuns the hero
        /// when it reaches 1.5.
        /// </summary>
        float fireTerm = 0f;//화염 공격 지속 시간
        /// <summary>
        /// Set once the burn has caused its stun, and it blocks another burn stun. DebuffAction,
        /// StanRelease and a fresh FIRE_DAMAGE application with no burn effect present all clear
        /// it.
        /// </summary>
        bool fireDamageAct = false;//불피해 행동

        /// <summary>
        /// These counters space out attack voice lines. A line plays when the count reaches the
        /// limit, after which the limit is re-rolled with Random.Range(3, 6), whose int upper bound
        /// is exclusive, so the next gap is 3, 4 or 5 hits.
        /// </summary>
        private int attackCheck = 0;//음성 체크
        private int attackLimit = 3;//음성 체크

        private int criAttackCheck = 0;//음성 체크
        private int criAttackLimit = 3;//음성 체크

        /// <summary>
        /// debuffList, which includes SILENT, is what ClearDebuff and InitDebuff release.
        /// DebuffList, without SILENT, is what SetDebuffBlink checks to decide whether the blink
        /// may stop.
        /// </summary>
        CommonData.SKILL_TYPE[] debuffList = { CommonData.SKILL_TYPE.SILENT, CommonData.SKILL_TYPE.ATTACK_SPEED_DOWN, CommonData.SKILL_TYPE.ATTACK_POWER_DOWN };
        CommonData.SKILL_TYPE[] DebuffList = { CommonData.SKILL_TYPE.ATTACK_SPEED_DOWN, CommonData.SKILL_TYPE.ATTACK_POWER_DOWN };


        /// <summary>
        /// Local x targets for PushBack. pushBackEndX is used when isEnd is true and pushBackX
        /// otherwise, while y and z keep the hero's current values.
        /// </summary>
        float pushBackEndX = -4.83f;
        float pushBackX = -3.51f;


        /// <summary>
        /// 이벤트 오브젝트 이동 완료 이벤트
        /// </summary>
        public event HeroManagerDelegate OnMoveCompleteEvent;
        /// <summary>
        /// 기절 풀림 이벤트
        /// </summary>
        public event HeroManagerDelegate OnStateOverClearEvent;
        /// <summary>
        /// 스탯 갱신시 이벤트
        /// </summary>
        public event HeroManagerUpdateDelegate OnStateUpdateEvent;
        /// <summary>
        /// 피버 시작 이벤트
        /// </summary>
        public event HeroManagerUpdateDelegate OnFeverStartEvent;
        /// <summary>
        /// 피버 종료 이벤트
        /// </summary>
        public event HeroManagerUpdateDelegate OnFeverCompleteEvent;
        /// <summary>
        /// 스턴, 기절 에니메이션이 실행된 경우(디버프, 디버프 해제기도 해당)
        /// </summary>
        public event HeroManagerUpdateDelegate OnStateOverEvent;
        /// <summary>
        /// 개별 영웅의 레벨업을 통한 계급 갱신 이벤트
        /// </summary>
        public event HeroGradeDelegate OnGradeUpEvent;
        /// <summary>
        /// Signature for OnGradeUpEvent. LevelUp passes the grade read before and after
        /// HeroData.LevelUP.
        /// </summary>
        public delegate void HeroGradeDelegate(HERO hero, int oldGrade, int newGrade);


        public delegate void HeroManagerDelegate();
        public delegate void HeroManagerUpdateDelegate(HeroManager h);


        #region 아바타 설정 SetPos

        /// <summary>
        /// Expects six values in p: local x, y, z, then Euler x, y, z. Fewer than six throws
        /// IndexOutOfRangeException, and a null obj is skipped.
        /// </summary>
        private void SetPos(GameObject obj, params float[] p)
        {
            if(obj != null)
            {
                obj.transform.localPosition = new Vector3(p[0], p[1], p[2]);
                obj.transform.localEulerAngles = new Vector3(p[3], p[4], p[5]);
            }
        }

        /// <param name="p"> enum PARTS 참고</param>
        protected void SetMaskPos(params float[] p)
        {
            // The mask is hidden right after placement, so it appears only when SetSilent shows
            // it.
            SetPos(SilentMaskView, p);

            CommonUtil.SetActive(SilentMaskView, false);
        }

        /// <param name="p"> enum PARTS 참고</param>
        protected void SetWeaponPos(params float[] p)
        {
            SetPos(WeaponSprite.gameObject, p);
        }
        /// <param name="p"> enum PARTS 참고</param>
        protected void SetHairPos(params float[] p)
        {
            SetPos(HairSprite.gameObject, p);
        }
        /// <param name="p"> enum PARTS 참고</param>
        protected void SetBodyPos(params float[] p)
        {
            SetPos(BodySprite.gameObject, p);
        }
        /// <param name="p"> enum PARTS 참고</param>
        protected void SetRightArm(params float[] p)
        {
            SetPos(RightArmSprite.gameObject, p);
        }
        /// <param name="p"> enum PARTS 참고</param>
        protected void SetLeftArm(params float[] p)
        {
            SetPos(LeftArmSprite.gameObject, p);
        }
        /// <param name="p"> enum PARTS 참고</param>
        protected void SetRightLeg(params float[] p)
        {
            SetPos(RightLegSprite.gameObject, p);
        }
        /// <param name="p"> enum PARTS 참고</param>
        protected void SetLeftLeg(params float[] p)
        {
            SetPos(LeftLegSprite.gameObject, p);
        }

        /// <param name="p"> enum PARTS 참고</param>
        protected void SetRightRunLeg(params float[] p)
        {
            SetPos(RightRunLegSprite.gameObject, p);
        }

        #endregion



        #region 사용자 정보

        /// <summary>
        /// 전체 영웅 강화 합
        /// </summary>
        public int AllEnchantCount
        {
            get
            {
                return allEnchantCount;
            }
        }


        /// <summary>
        /// 이벤트 오브젝트 강화 레벨을 통해 전체 합 갱신
        /// </summary>
        /// <param name="c"></param>
        public void SetAllEnchantCount(int c)
        {
            allEnchantCount = c;
        }

        /// <summary>
        /// 단일 영웅 레벨 추가
        /// </summary>
        /// <param name="c"></param>
        public void AddEnchantCount(int c = 1)
        {
            allEnchantCount += c;
        }


        /// <summary>
        /// 레벨
        /// </summary>
        public int Level
        {
            get
            {
                // Read from HeroData on every access, so the stat and speed properties reflect a
                // level-up at once.
                return HeroData.Instance.Level(HeroType);
            }
        }
        /// <summary>
        /// 계급
        /// </summary>
        public int Grade
        {
            get
            {
                return HeroData.Instance.Grade(HeroType);
            }
        }

        #endregion


        #region 상태 정보

        /// <summary>
        /// 이동 상태
        /// </summary>
        public bool IsMove
        {
            get
            {
                return isMove;
            }
        }

        /// <summary>
        /// 상태 정보
        /// </summary>
        public CommonData.HERO_STATE State
        {
            get
            {
                // Hero state is kept in CommonState keyed by HeroType, not on this object, so
                // every state read and write in this class goes through CommonState.
                return CommonState.HeroState(HeroType);
            }
        }
        /// <summary>
        /// 층 정보
        /// </summary>
        public int PositionIndex
        {
            get
            {
                // Returns the HitArea layer that ToMove assigned, one of the LAYER.HERO_* values,
                // not the slot index passed to ToMove.
                return HitArea.layer;
            }
        }
        #endregion

        #region 생성-소멸
        protected override void InitPlayer()
        {
            // ATTACK_NAME is created whether or not SpineAnim is set. AttackMotionTime and the
            // clip names are set up only when SpineAnim is present.
            ATTACK_NAME = new List<string>();//공격 모션 세팅

            CommonUtil.SetActive(WeaponAlarmIcon, false);

            addFocusTerm = 0.3f;
            PlayerType = PLAYER_TYPE.HERO;//플레이어 타입 지정
            // GameObject.Find searches the scene by name and gives null when no active object has
            // that name.
            AttackWeaponArea = GameObject.Find("AttackWeaponArea");

            if (SpineAnim != null)
            {
                AttackMotionTime = new List<float>();

                InitSpineAnimName(); //스파인 에니메이션 명칭 세팅

                // State_Complete runs whenever a clip on this skeleton completes, so the hero can
                // return to the clip that matches its state after an attack or skill clip.
                SpineAnim.AnimationState.Complete += State_Complete;
            }

            //스킬 리스트 생성
            AttachedSkill = new List<SkillBase>();
            // Three null slots are placed so attached skills can be addressed by index 0 to 2.
            // SkillCoolChecker and InitSkillCool skip null entries.
            AttachedSkill.Add(null);
            AttachedSkill.Add(null);
            AttachedSkill.Add(null);

            Skills = new List<SkillBase>();//전체 스킬 리스트

            Weapons = new List<WeaponBase>();//보유 무기 리스트
            /******spine*****/
            AttackWaitingTime = AttackSpeed;
            CommonState.OnAttackEvent += CommonState_OnAttackEvent;

            HManager = HitArea.GetComponent<HitAreaManager>();
            // Collider hits on the hero's hit area go to HitDragonMeteor, which applies the skill
            // and plays the stun clip for a moment.
            HManager.OnColliderEvent += HManager_OnColliderEvent;

            // Subclass setup runs after the hit area is wired and before the fever manager is
            // initialised.
            InitHero();


            if (FeverManager != null)
            {
                FeverManager.OnFeverStartEvent += FeverManager_OnFeverStartEvent;
                FeverManager.OnFeverCompleteEvent += FeverManager_OnFeverCompleteEvent;

                // The fever handlers are subscribed before Init, so any event raised during Init
                // already reaches this object.
                FeverManager.Init(HeroType);
            }
            if (FeverAnim != null)
            {
                // The fever overlay plays once per fever start, and its completion hides it again.
                FeverAnim.AnimationState.Complete += AnimationState_Complete;
                CommonUtil.SetActive(FeverAnim.gameObject, false);
            }

            if (StateOverView != null)
            {
                CommonUtil.SetActive(StateOverView, false);
            }

            // Ends setup on the idle clip with the standing legs, and moves any state other than
            // IDLE or WAIT to BATTLE, or to WAIT during a boss action.
            SetStand();
        }

        private void AnimationState_Complete(Spine.TrackEntry trackEntry)
        {
            CommonUtil.SetActive(FeverAnim.gameObject, false);
        }

        /// <summary>
        /// Resets the gauge and removes the fever effect, for example between phases.
        /// </summary>
        public void InitFever()
        {
            FeverManager.InitGauge();
            ReleaseFeverEffect();
        }

        private void FeverManager_OnFeverCompleteEvent(CommonData.HERO h)
        {
            // The effect is removed before listeners hear that fever ended.
            ReleaseFeverEffect();
            if (OnFeverCompleteEvent != null)
            {
                OnFeverCompleteEvent(this);
            }
        }

        public void ReleaseFeverEffect()
        {
            if (FeverApplyEffectObj != null)
            {
                Destroy(FeverApplyEffectObj);
            }
        }

        /// <summary>
        /// Shows the one-shot overlay, counts quest progress, and parents the apply effect to the
        /// hero with SetParent(…, false) so it keeps its prefab-local transform. It then applies
        /// per-hero rules and notifies listeners last.
        /// </summary>
        private void FeverManager_OnFeverStartEvent(CommonData.HERO h)
        {
            CommonUtil.SetActive(FeverAnim.gameObject, true);

            FeverAnim.AnimationState.SetAnimation(0, "Fever", false);
            SoundManager.Instance.Play(SoundManager.SOUND.BUFF);
            QuestData.Instance.AddFeverSkill();
            FeverApplyEffectObj = GetEffect(CommonData.PrefabsName.FEVER_APPLY_EFFECT);
            FeverApplyEffectObj.transform.SetParent(gameObject.transform, false);


            switch (h)
            {
                //강회된 경우 스킬 캔슬 : 강회 > 피버
                case HERO.ARCHER:
                    // An archer in aiming mode loses the aiming skill when fever begins, so aiming
                    // and fever never overlap.
                    if (ActiveSkill(SKILL_TYPE.AIMING_ATTACK))
                    {
                        ApplySkillRelease(SKILL_TYPE.AIMING_ATTACK);
                    }
                    break;
                //피버 지속 시간 추가
                case HERO.WIZARD:
                    QuestData.Instance.SetWizardFever();
                    break;
            }

            if (OnFeverStartEvent != null)
            {
                OnFeverStartEvent(this);
            }
        }




        private void HManager_OnColliderEvent(SkillBase s)
        {
            // Every collider event is treated as the dragon meteor skill.
            HitDragonMeteor(s);
        }


        #region 스킬 - 용의 숨결

        /// <summary>
        /// 용의 숨결 스킬 처리
        /// </summary>
        /// <param name="s"></param>
        public void HitDragonMeteor(SkillBase s)
        {
            // Applies the skill and plays the stun clip for one second without changing the hero
            // state, so attacks in BATTLE continue once the clip is replaced.
            ApplySkill(s);

            SetStateOverMoment();
        }

        #endregion
        #endregion


        /// <summary>
        /// 페이즈 종료로 인한 일괄 상태 해제
        /// </summary>
        public void InitState()
        {
            // Clears the clip lock, focus, touch prompt and all applied skills.
            SpinePlaying = false;

            SetFocus(false);
            SetTouchme(false);
            ClearApplySkill();
        }



        #region 스파인 에니메이션 설정

        /// <summary>
        /// 점프 좌표 지정(영웅 이동시 호출)
        /// </summary>
        /// <param name="p"></param>
        public void SetJumpPosition(Vector3[] p)
        {
            // Keeps the array reference. ToMove, BattlePosUpdate and SetBattlePos index into it
            // with the slot index.
            HeroPosition = p;
        }


        /// <summary>
        /// 스탠드 상태 에니메이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void SetIdleName(string n)
        {
            IDLE_NAME = n;
        }
        /// <summary>
        /// 공격 상태 에니베이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void AddAttackName(string n, float t = 0f)
        {
            // Both lists grow together so an index chosen for the clip also selects its delay. A t
            // of 0 applies damage as soon as the clip starts.
            ATTACK_NAME.Add(n);
            AttackMotionTime.Add(t);
        }
        /// <summary>
        /// 달리기 상태 에니메이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void SetRunName(string n)
        {
            RUN_NAME = n;
        }
        /// <summary>
        /// 점프 상태 에니메이션 변수 세팅, 이동시킬 때 사용
        /// </summary>
        /// <param name="n"></param>
        protected void SetJumpName(string n)
        {
            JUMP_NAME = n;
        }
        /// <summary>
        /// 상태이상 에니메이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void SetStateOverName(string n)
        {
            STATE_OVER_NAME = n;
        }
        /// <summary>
        /// 멀티 공격 상태 에니메이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void SetMultiAttackName(string n, float p)
        {
            MULTI_ATTACK_NAME = n;
            // Stored together so a multi-shot always pairs this clip with its own delay.
            multiAttackDelay = p;
        }
        /// <summary>
        /// 스킬 공격 상태 에니메이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void SetSkillAttackName(string n)
        {
            SKILL_ATTACK_NAME = n;
        }
        /// <summary>
        /// 스킬 상태변화(버프, 디버프 포함) 상태 에니메이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void SetSkillStateName(string n)
        {
            SKILL_STATE_NAME = n;
        }
        /// <summary>
        /// 스킬 기타1 상태 에니메이션 변수 세팅
        /// </summary>
        /// <param name="n"></param>
        protected void SetSkillSpecial1(string n)
        {
            SKILL_SPECIAL1_NAME = n;
        }



        /// <summary>
        /// 공격 에니메이션 실행. 
        /// </summary>
        /// <param name="isMultiShot">멀티샷인가. 멀티샷인 경우 단일 모션 무시</param>
        /// <param name="isCri">크리티컬인가. 로그에 쓰임</param>
        /// <param name="forceAct">강제 실행인가. 스킬 한 번 사용시 사라지는 버프 등에 씀</param>
        public void SetSpineAttackAni(bool isMultiShot = false, bool isCri = false, bool forceAct = false)
        {
            // Forcing clears the lock, so the attack starts even in the middle of another clip.
            if (forceAct)
            {
                SpinePlaying = false;
            }

            if (!SpinePlaying)
            {
                float multiPer = 0f;
                // The multi-shot chance comes from the balance table at the current level, plus
                // any pet multishot bonus.
                BalanceHero b = GameData.Instance.Hero(HeroType);
                if (b != null)
                {
                    multiPer = b.MultiPer(Level);
                }

                float pa = HeroData.Instance.PetAbility(EQUIPMENT_ABILITY.MULTISHOT_UP);
                if (pa > 0f)
                {
                    multiPer += pa;
                }

                // Hero types other than these three keep whatever attackSkill held before.
                switch (HeroType)
                {
                    case HERO.KNIGHT: attackSkill = SKILL_TYPE.SWORD; break;
                    case HERO.ARCHER: attackSkill = SKILL_TYPE.ARROW; break;
                    case HERO.WIZARD: attackSkill = SKILL_TYPE.FIREBALL; break;
                }

                float delay = 0f;
                string ANI_NAME=null;


                //멀티샷 체크
                bool isMulti = false;
                // A forced multi-shot sets attackType to ALL directly. Otherwise two uniform draws
                // decide.
                if (isMultiShot)
                {
                    isMulti = true;
                    attackType = NORMAL_ATTACK_TYPE.ALL;
                }
                else
                {
                    // The shot is multi when pr < pr1 < pr + multiPer. For multiPer m between 0
                    // and 1, the chance is m - m²/2, and it never exceeds 0.5. For example, m =
                    // 0.2 gives 0.2 - 0.02 = 0.18.
                    float pr = UnityEngine.Random.Range(0f, 1f);
                    float pr1 = UnityEngine.Random.Range(0f, 1f);
                    if ((pr < pr1) && (pr1 < pr + multiPer))
                    {
                        isMulti = true;//멀티샷 발동
                    }
                }

                // A multi-shot takes the multi clip and its delay, and widens attackType to ALL.
                if (isMulti)
                {
                    attackType = NORMAL_ATTACK_TYPE.ALL;
                    ANI_NAME = MULTI_ATTACK_NAME;
                    delay = multiAttackDelay;
                }
                //강회 중, 강회 + 멀티는 없음, 강회 = 후방만.
                if (ActiveSkill(SKILL_TYPE.AIMING_ATTACK) && attackType == NORMAL_ATTACK_TYPE.ALL)
                {
                    attackType = NORMAL_ATTACK_TYPE.FRONT;
                    int idx = UnityEngine.Random.Range(0, ATTACK_NAME.Count);//3회 중 하나 한개만 나감.
                    ANI_NAME = ATTACK_NAME[idx];
                    delay = AttackMotionTime[idx];
                }

      


                //일반 공격중, 이백 쏘는경우도 포함
                if (ANI_NAME == null)
                {
                    // This branch is reached when no multi-shot was chosen. It picks a random
                    // single clip with its matching delay.
                    int idx = UnityEngine.Random.Range(0, ATTACK_NAME.Count);
                    ANI_NAME = ATTACK_NAME[idx];
                    delay = AttackMotionTime[idx];
                }

                // An attack goes out only while the monster group is in PLAY. A multi-shot needs
                // at least one monster, a single shot needs a front monster, and an active aiming
                // skill attacks regardless of targets.
                bool isAttackOk = false;


                //[상태이상 처리 적용]

                //일반은 공격 가능
                if (MManager.State == CommonData.MONSTER_GROUP_STATE.PLAY)
                {
                    //진영 몬스터 활성화시 공격
                    if (isMulti)
                    {
                        if (MManager != null && MManager.MonsterCount > 0)
                        {
                            isAttackOk = true;
                        }
                    }
                    else
                    {
                        if (MManager != null && MManager.FrontMonster != null)
                        {
                            isAttackOk = true;
                        }
                    }
                    //강회시 공격
                    if (ActiveSkill(SKILL_TYPE.AIMING_ATTACK))
                    {
                        // Aiming attacks even without a front monster, since it strikes its own
                        // marked target.
                        isAttackOk = true;
                    }

                }

                if (isAttackOk)
                {
                    SetSpineAni(ANI_NAME);

                    //즉시 공격 발사
                    if (delay == 0f)
                    {
                        // With no delay, damage is applied in the same call as the clip change.
                        AttackStart(isMulti, isCri);
                    }
                    else
                    {
                        // A delayed attack waits in a coroutine and then runs the same
                        // AttackStart.
                        StartCoroutine(AttackStartDelay(delay, isMulti, isCri));
                    }

                }
            }
        }

        /// <summary>
        /// 공격 이펙트 딜레이 시간
        /// </summary>
        IEnumerator AttackStartDelay(float t, bool isMulti, bool isCri)
        {
            // WaitForSeconds counts scaled time, so a change of Time.timeScale stretches or
            // shortens this gap.
            yield return new WaitForSeconds(t);
            AttackStart(isMulti, isCri);
        }

        
        /// <summary>
        /// Only the front hero gains fever charge from its own attacks.
        /// </summary>
        void chargeFever()
        {
            if (isFront)
            {
                FeverManager.AddCharge(CommonData.GetFeverChargeAttack(HeroType));
            }
        }


        public void SetFeverView(bool isShow)
        {
            if (isShow)
            {
                FeverManager.Show();
            }
            else
            {
                FeverManager.Hide();
            }

        }

        /// <summary>
        /// Fever charge, the subclass hook, and the damage roll happen in this order on every
        /// attack, using the attackType chosen in SetSpineAttackAni.
        /// </summary>
        private void AttackStart(bool isAll, bool isCri)
        {
            chargeFever();

            //에니메이션과 동시 실행되는 다른 일, 소리는 여기에
            AttackStartProc();
            // The damage is sent with whatever attackType holds now, and AttackDamage then resets
            // it to FRONT.
            AttackCal(attackType, 0f, attackSkill, isCri);//멀티샷이 아닌 경우 AttackTerm 사용
        }


        /// <summary>
        /// 공격 시작 에니메이션과 함께 나갈 수 있는  일. 분리해서 써야 함.
        /// </summary>
        protected virtual void AttackStartProc()
        {

        }
        /// <summary>
        /// 에니메이션 실행 중복 방지
        /// </summary>
        private void SetSpineAni(string n, bool loop = false)
        {
            // While instantStateOver is raised by DebuffAction, every clip change is dropped,
            // including idle. Any clip other than IDLE_NAME sets SpinePlaying, so looping run or
            // stun clips also hold the attack countdown until a Complete callback or a stand
            // method clears the flag.
            if (!instantStateOver)
            {
                if (!IDLE_NAME.Equals(n))
                {
                    SpinePlaying = true;
                }

                SpineAnim.AnimationState.SetAnimation(0, n, loop);
            }
        }

        /// <summary>
        /// 모든 영웅의 에니메이션 재생이 완료 된 경우
        /// </summary>
        private void State_Complete(Spine.TrackEntry trackEntry)
        {
            // When a clip other than run or idle finishes, the next clip is chosen from the shared
            // state. RUN resumes running, STATE_OVER restarts the stun loop, and IDLE, BATTLE,
            // WAIT and PUSH_BACK go through SetStand. SpinePlaying is cleared in every case, which
            // lets the attack countdown resume.
            string animName = SpineAnim.AnimationName;

            //실행중인 에니메이션이 달리거나, 아이들 상태가 아닌경우
            if (!RUN_NAME.Equals(animName) && !IDLE_NAME.Equals(animName))
            {

                switch (CommonState.HeroState(HeroType))
                {
                    case CommonData.HERO_STATE.IDLE:
                        SetStand();
                        break;
                    case CommonData.HERO_STATE.RUN:
                        RunAnim();
                        break;
                    case CommonData.HERO_STATE.BATTLE:
                        SetStand();
                        break;
                    case CommonData.HERO_STATE.WAIT:
                        SetStand();
                        break;
                    case CommonData.HERO_STATE.STATE_OVER:
                        SetStateOver();
                        break;
                    case CommonData.HERO_STATE.PUSH_BACK:
                        SetStand();
                        break;
                }
            }

            SpinePlaying = false;

        }
        #endregion

        #region 무기 관련

        /// <summary>
        /// 기본 무기 추가
        /// </summary>
        /// <param name="wb"></param>
        protected void AddWeapon(WeaponBase wb)
        {
            Weapons.Add(wb);
        }

        /// <summary>
        /// XML에서 설정된 무기 추가
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected WeaponBase AddWeaponData(WeaponData data)
        {
            // The item index is Weapons.Count before the add, so it equals the weapon's position
            // in Weapons, which AttachWeapon and SetWeaponSprite use. A weapon that HeroData marks
            // as being made is also registered with SystemTimer.
            WeaponBase w = new WeaponBase();
            w.SetItemIndex(Weapons.Count);
            w.SetWeaponData(HeroType, data);
            AddWeapon(w);

            if (HeroData.Instance.WeaponMaking(HeroType, data.weaponCode))
            {
                SystemTimer.Instance.AddMakingWeapon(HeroType, HeroData.Instance.GetWeapon(HeroType, data.weaponCode));
            }
            return w;
          
        }
        #endregion


        /// <summary>
        /// 3.67 - 5.33
        /// </summary>
        public void SetFront()
        {
            isFront = true;
        }


        /// <summary>
        /// 달리기 상태로 바꿀 때만 쓸 수 있음.(들어갈 때 사용)
        /// </summary>
        private void RunAnim()
        {
            // The running leg replaces the standing right leg, and the run clip loops.
            if (RightRunLegSprite != null)
            {
                RightRunLegSprite.gameObject.SetActive(true);
            }

            if (RightLegSprite != null)
            {
                RightLegSprite.gameObject.SetActive(false);
            }

            SetSpineAni(RUN_NAME, true);
        }



        public void ArriveBattleField()
        {
            // A fresh countdown means the first attack after arrival waits a full period.
            InitAttackWaitTime();
            SetStand();
        }


        /// <summary>
        /// 달리기 상태로 바꾸는 명령(퇴장)
        /// </summary>
        public void SetRun()
        {
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.RUN);
            RunAnim();
        }
        /// <summary>
        /// 상황에 맞는 에니메이션, 달리기 아이들에서 부분
        /// </summary>
        public void SetState(CommonData.HERO_STATE s)
        {
            // The state being left is kept in BackState before the new one is written.
            BackState = CommonState.HeroState(HeroType);

            // Entering BATTLE restarts the countdown so the first attack waits a full AttackSpeed.
            if (s == CommonData.HERO_STATE.BATTLE)
            {
                InitAttackWaitTime();
            }

            CommonState.SetHeroState(HeroType, s);
        }

        /// <summary>
        /// 대기(idle) 시 에니메이션만
        /// </summary>
        public void SetIdleStand()
        {
            // Sets IDLE and the idle clip, but leaves the leg sprites unchanged, unlike SetStand.
            SpinePlaying = false;

            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.IDLE);
            SetSpineAni(IDLE_NAME, true);
        }
        /// <summary>
        /// (구) 초기 세팅 상태와 유사, 설정 배치 필요
        /// </summary>
        public void SetStand()
        {
            // Only states other than IDLE and WAIT are converted. They become WAIT during
            // BOSS_ACTION and BATTLE otherwise, each with a fresh countdown. IDLE and WAIT stay as
            // they are, so in those states only the clip and legs change.
            SpinePlaying = false;

            CommonData.HERO_STATE state = CommonState.HeroState(HeroType);


            if (state != CommonData.HERO_STATE.IDLE && state != CommonData.HERO_STATE.WAIT)
            {
                InitAttackWaitTime();

                if (CommonState.GameState != CommonData.GAME_STATE.BOSS_ACTION)
                {
                    CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.BATTLE);
                }
                else
                {
                    CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.WAIT);

                }
            }
            if (RightRunLegSprite != null)
            {
                RightRunLegSprite.gameObject.SetActive(false);
            }
            if (RightLegSprite != null)
            {
                RightLegSprite.gameObject.SetActive(true);
            }
            SetSpineAni(IDLE_NAME, true);

        }


        /// <summary>
        /// 대기(idle) 강제 세팅
        /// </summary>
        public void SetForceStand()
        {
            // Resets the legs and clip without touching the shared state.
            SpinePlaying = false;

            if (RightRunLegSprite != null)
            {
                RightRunLegSprite.gameObject.SetActive(false);
            }
            if (RightLegSprite != null)
            {
                RightLegSprite.gameObject.SetActive(true);
            }


            SetSpineAni(IDLE_NAME, true);
        }



        /// <summary>
        /// 스킬 사용시 애니메이션
        /// </summary>
        public void SetAttackSkill()
        {
            SetSpineAni(SKILL_ATTACK_NAME);
        }

        /// <summary>
        /// 스킬 사용시 애니메이션
        /// </summary>
        public void SetStateSkill()
        {
            SetSpineAni(SKILL_STATE_NAME);
        }
        /// <summary>
        /// 스킬 사용시 애니메이션
        /// </summary>
        public void SetSpecialSkill1()
        {
            SetSpineAni(SKILL_SPECIAL1_NAME);
        }

        /// <summary>
        /// 점프 시 애니메이션
        /// </summary>
        public void SetJump()
        {
            SetSpineAni(JUMP_NAME);
            // UpdatePlayer starts the vertical hop on the next frame.
            JumpState = CommonData.HERO_JUMP_STATE.JUMP_UP;
        }
        /// <summary>
        /// 일단 컨트롤 x
        /// </summary>
        public void SetWait()
        {
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.WAIT);
        }

        /// <summary>
        /// 상태 이상 처리
        /// </summary>
        public void SetStateOver()
        {
            // In STATE_OVER, UpdatePlayer no longer runs AttackUpdate, so attacks stop until the
            // state changes.
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.STATE_OVER);
            SetSpineAni(STATE_OVER_NAME, true);

        }


        /// <summary>
        /// 에니메이션만 잠깐 실행 후 아이들로 전환
        /// </summary>
        public void SetStateOverMoment()
        {
            // Stopping by the same string cancels any running copy, so a repeat call restarts the
            // one-second window.
            StopCoroutine("StateOverAct");
            StartCoroutine("StateOverAct");
        }
        private IEnumerator StateOverAct()
        {
            // The shared state is left as it is, so only the picture changes.
            SetSpineAni(STATE_OVER_NAME, true);
            yield return new WaitForSeconds(1f);
            SetSpineAni(IDLE_NAME, true);
        }

        /// <summary>
        /// 상태 변경 + 에니메이션만 잠깐 실행 후 전투로 전환(스킬용)
        /// </summary>
        public void SetStateOverMomentChangeState()
        {
            // A repeat call restarts the one-second window and its state change.
            StopCoroutine("StateOverChangeStateAct");
            StartCoroutine("StateOverChangeStateAct");
        }
        private IEnumerator StateOverChangeStateAct()
        {
            //상태 변경
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.STATE_OVER);
            // Attacks pause for the second because the state is STATE_OVER. Afterwards the state
            // returns to BATTLE, whatever it was before.
            SetSpineAni(STATE_OVER_NAME, true);

            yield return new WaitForSeconds(1f);
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.BATTLE);
            SetSpineAni(IDLE_NAME,true);
        }


        /// <summary>
        /// 상태 이상 해제 시 전투로 간다(sendlog 영긍서 수정)
        /// </summary>
        public void ClearStateOver()
        {
            // Hides the stun view, restores the state view, returns to stand, and notifies
            // listeners.
            SetTouchme(false);
            SetStateView(true);
            CommonUtil.SetActive(StateOverView,false);
            SetStand();

            if (OnStateOverClearEvent != null)
            {
                OnStateOverClearEvent();
            }
        }


        /// <summary>
        /// 디버프 상태 에니메이션 출력
        /// </summary>
        public void SetDebuffAct()
        {
            // A restart while the lock is up leaves instantStateOver raised, so the stun clip call
            // at the top of the new run is dropped and the clip already playing continues.
            StopCoroutine("DebuffAction");
            StartCoroutine("DebuffAction");
        }
        private IEnumerator DebuffAction()
        {
            // The stun clip is set before the lock goes up, because SetSpineAni ignores every call
            // while instantStateOver is true.
            SetSpineAni(STATE_OVER_NAME, true);
            // For one second no clip changes, and AttackUpdateType1 skips its countdown.
            instantStateOver = true;
            yield return new WaitForSeconds(STAN_RELEASE_DELAY_LIMIT);
            instantStateOver = false;
            SpinePlaying = false;
            // After the lock, the clip matching the current state is restored: idle for standing
            // states, run while running or moving to a slot, and stun for STATE_OVER and
            // TIME_OVER.
            switch (State)
            {
                case HERO_STATE.IDLE:
                case HERO_STATE.BATTLE:
                case HERO_STATE.WAIT:
                case HERO_STATE.PUSH_BACK:
                    SetSpineAni(IDLE_NAME, true);
                    break;
                case HERO_STATE.RUN:
                case HERO_STATE.BATTLE_POS:
                    SetSpineAni(RUN_NAME, true);
                    break;
                case HERO_STATE.STATE_OVER:
                case HERO_STATE.TIME_OVER:
                    SetSpineAni(STATE_OVER_NAME, true);
                    break;

            }

            // Clearing this allows the burn to stun the hero again after another 1.5 seconds in
            // battle.
            fireDamageAct = false;
        }

        public void SetTimeOver()
        {
            // TIME_OVER is handled by no branch of UpdatePlayer, so the hero stays in the stun
            // loop without attacking.
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.TIME_OVER);
            SetSpineAni(STATE_OVER_NAME, true);
        }

        #region 전투 상태
        private void CommonState_OnAttackEvent(bool isAttack)
        {
            // The isAttack argument is ignored. Any attack event during PLAY restarts the
            // countdown.
            if (CommonState.State == CommonData.PLAY_STATE.PLAY)
            {
                InitAttackWaitTime();
            }
        }


        /// <summary>
        /// 강제 퇴장 준비
        /// </summary>
        public void PushBackReady()
        {
            SoundManager.Instance.StanPlay(false);

            CommonUtil.SetActive(StateOverView, false);

            
            SetTouchme(false);
            // Leaving aiming mode before the push-back frees its marked target.
            ApplySkillRelease(SKILL_TYPE.AIMING_ATTACK);

        }

        /// <summary>
        /// 퇴장
        /// </summary>
        /// <param name="isEnd">마지막 페이즈("이전세키" or "세키와키리") 와 쓸 때를 구분: 마지막은 정지해서 Spot이 해제 된 경우 새로운 Spot에 대한 걸음걸이 이펙트 실행</param>
        public void PushBack(bool isEnd)
        {
            // The hero glides along x toward the chosen target. y and z keep their current values.
            if (isEnd)
            {
                PushBackPos = new Vector3(pushBackEndX, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
            }
            else
            {
                PushBackPos = new Vector3(pushBackX, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
            }
            // PushBackUpdate keeps running every frame in this state, even after the hero has
            // snapped to the target.
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.PUSH_BACK);
        }

        public void BattlePosition()
        {
            // BattlePosUpdate glides toward the current slot and calls SetStand when it arrives.
            CommonState.SetHeroState(HeroType, CommonData.HERO_STATE.BATTLE_POS);
        }

        #endregion


        /// <summary>
        /// 영웅별 초기화(각 영웅에서 구현됨)
        /// </summary>
        protected virtual void InitHero()
        {
        }

        /// <summary>
        /// 원/근 공격 무기 오브젝트를 지정하여 내보냄(각 영웅에서 구현됨)
        /// </summary>
        /// <param name="at">공격 타입: DefaultData.xml</param>
        protected virtual void AttackMissile(CommonData.NORMAL_ATTACK_TYPE at)
        {
        }

        public override void AttackMissileTarget(PlayerBase p)
        {
            // The target argument is ignored, and missiles go out as ALL.
            AttackMissile(CommonData.NORMAL_ATTACK_TYPE.ALL);
        }



        /// <summary>
        /// 영웅 에니메이션 설정
        /// </summary>
        protected override void UpdatePlayer()
        {
            // Moving takes priority. No state handling and no fever update happen until MoveUpdate
            // reports arrival.
            if (isMove)
            {
                MoveUpdate();
            }
            else
            {
                // The state is read once per frame and also passed to the fever gauge below.
                CommonData.HERO_STATE state = CommonState.HeroState(HeroType);
                switch (state)
                {
                    case CommonData.HERO_STATE.BATTLE:
                        AttackUpdate();
                        break;

                    case CommonData.HERO_STATE.PUSH_BACK:
                        PushBackUpdate();
                        break;
                    case CommonData.HERO_STATE.BATTLE_POS:
                        BattlePosUpdate();
                        break;
                    case CommonData.HERO_STATE.STATE_OVER:
                        // The stun stays untouchable for one second. Touch is enabled once the
                        // timer reaches zero.
                        if (StanReleaseDelayTime > 0f)
                        {
                            StanReleaseDelayTime -= Time.deltaTime;
                            if (StanReleaseDelayTime <= 0f)
                            {
                                SetTouchme(true);
                                StanReleaseDelayTime = 0f;
                                //피버 인디케이터 에니메이션 정지중일 필요 없음.
                            }
                        }
                        break;
                }

                //피버 게이지는 히어로 상태에 따라 감소중("전투", "상태이상"에서만 감소함).
                FeverManager.FeverUpdate(state, isFront);
            }




            //실제 점프 좌표 이동 + 그림자도 갱신
            switch (JumpState)
            {
                // The hop moves only the Spine child, so the hero root used by MoveUpdate stays
                // where it is.
                case CommonData.HERO_JUMP_STATE.JUMP_UP:
                    UpdateJumpUp();
                    break;
                case CommonData.HERO_JUMP_STATE.JUMP_STAY:
                    UpdateJumpStay();
                    break;
                case CommonData.HERO_JUMP_STATE.JUMP_DOWN:
                    UpdateJumpDown();
                    break;
            }



            // Cooldown and burn checks run every frame, whether the hero is moving or not.
            SkillCoolChecker();
            SkillDebuffUpdate();
        }

        /// <summary>
        /// Burn time accumulates only in BATTLE, with FIRE_DAMAGE applied and no burn stun pending.
        /// At 1.5 seconds, about 90 frames at 60 fps, SetStanMotion moves the hero to STATE_OVER,
        /// which stops the accumulation, and a hero-specific line is spoken.
        /// </summary>
        void SkillDebuffUpdate()
        {
            //불 데미지 적용중
            //화상 상태에선 일정 시간에 대한 효과 리프레쉬 할 필요가 없음~ 이펙트도 일정 시간에 대한 거니까.
            if (CommonState.HeroState(HeroType) == CommonData.HERO_STATE.BATTLE && applySkillList != null && (applySkillList.ContainsKey(SKILL_TYPE.FIRE_DAMAGE)) && !fireDamageAct)
            {
                fireTerm += Time.deltaTime;
                if (fireTerm >= 1.5f)
                {
                    fireDamageAct = true;
                    fireTerm = 0f;

                    SetStanMotion();

                    switch (HeroType)
                    {
                        case HERO.KNIGHT:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1710);
                            break;
                        case HERO.ARCHER:
                            CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2710);
                            break;
                        case HERO.WIZARD:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3711);
                            break;
                    }

                }

            }
        }


        void PushBackUpdate()
        {
            // Each frame covers 5 * deltaTime of the remaining gap, about 8 percent at 60 fps, so
            // the glide slows as it nears the target.
            Vector3 t = Vector3.Lerp(base.gameObject.transform.localPosition, PushBackPos, 5f * Time.deltaTime);
            base.gameObject.transform.localPosition = t;
            // The hero snaps to the target within 0.1 units. The state stays PUSH_BACK afterwards.
            if (Vector3.Distance(t, PushBackPos) < 0.1f)
            {
                base.gameObject.transform.localPosition = PushBackPos;
            }
        }
        void BattlePosUpdate()
        {
            // Same easing as push-back at twice the rate, about 17 percent of the gap per frame at
            // 60 fps.
            Vector3 t = Vector3.Lerp(base.gameObject.transform.localPosition, HeroPosition[heroPositionIndex], 10f * Time.deltaTime);
            base.gameObject.transform.localPosition = t;
            if (Vector3.Distance(t, HeroPosition[heroPositionIndex]) < 0.1f)
            {
                base.gameObject.transform.localPosition = HeroPosition[heroPositionIndex];
                // SetStand turns BATTLE_POS into BATTLE, or into WAIT during a boss action, which
                // ends this glide.
                SetStand();
            }
        }

        /// <summary>
        /// 즉시 세트
        /// </summary>
        public void SetBattlePos()
        {
            // Places the hero on its current slot at once, without a glide or a state change.
            base.gameObject.transform.localPosition = HeroPosition[heroPositionIndex];
        }



        /// <summary>
        /// 스킬 준비 상태 체크
        /// </summary>
        private void SkillCoolChecker()
        {
            // Only heroes not in front are checked. A COOL skill whose CoolEndTime is already
            // before SystemTimer's time becomes active and is handed to SkillReady.
            if (!isFront)
            {
                if (AttachedSkill != null)
                {
                    for (int i = 0, cnt = AttachedSkill.Count; i < cnt; i++)
                    {
                        SkillBase sb = AttachedSkill[i];
                        if (sb != null)
                        {
                            if (sb.ActiveState == CommonData.SKILL_ACTIVE_STATE.COOL)
                            {
                                System.DateTime now = SystemTimer.Instance.DateTime;
                                // TotalSeconds turns negative only after the end time has passed,
                                // so a skill ending exactly now waits one more frame.
                                if ((sb.CoolEndTime - now).TotalSeconds < 0)
                                {
                                    sb.SetStateActive();
                                    SkillReady.SetSkill(sb);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Calls InitCoolTime on every attached skill that is still cooling. Active skills and null
        /// slots are left alone.
        /// </summary>
        public void InitSkillCool()
        {
            if (AttachedSkill != null)
            {
                for (int i = 0, cnt = AttachedSkill.Count; i < cnt; i++)
                {
                    SkillBase sb = AttachedSkill[i];
                    if (sb != null)
                    {
                        if (sb.ActiveState == CommonData.SKILL_ACTIVE_STATE.COOL)
                        {
                            sb.InitCoolTime();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 마법 상태 해제
        /// </summary>
        public void ReleaseMagicState()
        {
            // Ends every buff and debuff that changes power, speed, critical chance or silence, in
            // one call.
            ApplySkillRelease(SKILL_TYPE.ATTACK_POWER_UP);
            ApplySkillRelease(SKILL_TYPE.ATTACK_POWER_DOWN);
            ApplySkillRelease(SKILL_TYPE.ATTACK_SPEED_UP);
            ApplySkillRelease(SKILL_TYPE.ATTACK_SPEED_DOWN);
            ApplySkillRelease(SKILL_TYPE.CRITICAL_UP);
            ApplySkillRelease(SKILL_TYPE.SILENT);
        }

        #region 버티컬 IN-OUT
        /// <summary>
        /// The hop moves the Spine child, not the hero root, so jumping never disturbs the slot
        /// coordinates.
        /// </summary>
        GameObject GetObject
        {
            get
            {
                return SpineAnim.gameObject;
            }
        }
        /// <summary>
        /// The shadow shrinks toward a floor of 0.1 while the body climbs. When the climb reaches
        /// JumpUpLimit, the height is clamped to exactly 1.5 and the stay begins.
        /// </summary>
        private void UpdateJumpUp()
        {
            float s = ShadowView.gameObject.transform.localScale.x;
            s -= JumpUpShadowSpeed * Time.deltaTime;
            if (s < 0.1f)
            {
                s = 0.1f;
            }
            ShadowView.gameObject.transform.localScale = new Vector3(s, s, s);

            float f = GetObject.transform.localPosition.y;
            f += JumpUpSpeed * Time.deltaTime;
            GetObject.transform.localPosition = new Vector3(GetObject.transform.localPosition.x, f, GetObject.transform.localPosition.z);

            if (f >= JumpUpLimit)
            {
                jumpUpStart = Time.time;
                JumpState = CommonData.HERO_JUMP_STATE.JUMP_STAY;
                GetObject.transform.localPosition = new Vector3(GetObject.transform.localPosition.x, JumpUpLimit, GetObject.transform.localPosition.z);
            }
        }

        private void UpdateJumpStay()
        {
            if (Time.time - jumpUpStart >= JumpStayTime)
            {
                JumpState = CommonData.HERO_JUMP_STATE.JUMP_DOWN;
            }
        }
        /// <summary>
        /// The shadow grows back toward 1 while the body falls at JumpDownSpeed, about 0.27 per
        /// frame at 60 fps, so the fall from 1.5 takes about 6 frames. At y 0 or below, the height
        /// snaps to 0 and the shadow to full size.
        /// </summary>
        private void UpdateJumpDown()
        {
            float s = ShadowView.gameObject.transform.localScale.x;
            s += JumpDownShadowSpeed * Time.deltaTime;
            if (s > 1f)
            {
                s = 1f;
            }

            ShadowView.gameObject.transform.localScale = new Vector3(s, s, s);

            float f = GetObject.transform.localPosition.y;
            f -= JumpDownSpeed * Time.deltaTime;
            GetObject.transform.localPosition = new Vector3(GetObject.transform.localPosition.x, f, GetObject.transform.localPosition.z);

            if (f <= 0)
            {
                JumpState = CommonData.HERO_JUMP_STATE.STAND;
                GetObject.transform.localPosition = new Vector3(GetObject.transform.localPosition.x, 0, GetObject.transform.localPosition.z);
                ShadowView.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        #endregion


        /// <summary>
        /// 공격 대기시간 초기화
        /// </summary>
        public void InitAttackWaitTime()
        {
            // AttackSpeed is recomputed here, so buffs, debuffs and a front change take effect
            // from the next period.
            AttackWaitingTime = AttackSpeed;
        }
        /// <summary>
        /// 공격 업데이트
        /// </summary>
        private void AttackUpdate()
        {
          AttackUpdateType1();
        }


        /// <summary>
        /// 공격 로직 (1/10초 기반)
        /// </summary>
        private IEnumerator AttackProc()
        {
            // Coroutine form of the attack timer. It waits the whole AttackWaitingTime in one
            // yield rather than counting down per frame, so state changes during the wait are seen
            // only after it ends.
            while (true)
            {
                if (!isMove)
                {
                    CommonData.HERO_STATE hstate = CommonState.HeroState(HeroType);

                    //전투 중 (일시정지 배속변경 몬스터 사망이 아닌 경우)
                    if (hstate == CommonData.HERO_STATE.BATTLE)//(쓸데없는 처리 줄이기 위해서)
                    {

                        if (CommonState.State == CommonData.PLAY_STATE.PLAY && !instantStateOver)
                        {
                            if (!SpinePlaying)
                            {
                                // Waiting happens only while no clip is playing. After the wait
                                // the countdown is reloaded and the attack is tried if play is
                                // still running.
                                yield return new WaitForSeconds(AttackWaitingTime);
                                InitAttackWaitTime();
                                if (CommonState.State == CommonData.PLAY_STATE.PLAY)
                                {
                                    SetSpineAttackAni(false, false);
                                }
                            }
                        }
                    }
                }

                yield return null;


            }
        }



        /// <summary>
        /// The countdown drops only during PLAY, outside the debuff lock, and while no clip is
        /// playing. For example, an AttackSpeed of 1.2 seconds at 60 fps fires after 72 counted
        /// frames, and frames spent in an attack clip add to the real gap.
        /// </summary>
        private void AttackUpdateType1() 
        {
            //전투 중 (일시정지 배속변경 몬스터 사망이 아닌 경우)
            if (CommonState.State == CommonData.PLAY_STATE.PLAY && !instantStateOver)
            {
                if (!SpinePlaying)
                {
                    // Time spent playing a clip is not counted, so the real gap between attacks is
                    // the clip length plus AttackWaitingTime.
                    AttackWaitingTime -= Time.deltaTime;
                    if (AttackWaitingTime <= 0)
                    {
                        InitAttackWaitTime();
                        if (CommonState.State == CommonData.PLAY_STATE.PLAY)
                        {
                            SetSpineAttackAni();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Variant with no countdown. An attack is tried on any frame where play is running and no
        /// clip is playing, so attacks follow each other back to back.
        /// </summary>
        private void AttackUpdateType2()
        {
            //전투 중 (일시정지 배속변경 몬스터 사망이 아닌 경우)
            if (CommonState.State == CommonData.PLAY_STATE.PLAY && !instantStateOver)
            {
                if (!SpinePlaying)
                {
                    if (CommonState.State == CommonData.PLAY_STATE.PLAY)
                    {
                        SetSpineAttackAni();
                    }
                }
            }
        }



        /// <summary>
        /// 피버 게이지 증가
        /// </summary>
        /// <param name="p"></param>
        public override void AddFeverCharge(float p)
        {
            // Only the front hero's gauge fills. Charge offered to others is dropped.
            if (isFront)
            {
                FeverManager.AddCharge(p);
            }
        }





        /// <summary>
        /// 이동시 업데이트
        /// </summary>
        private void MoveUpdate()
        {
            // MoveTowards advances at a constant rate and never overshoots. A 6-unit long move at
            // 22 units per second lasts about 0.27 seconds.
            float m = (isLongMove == true) ? LongMoveSpeed : MoveSpeed;
            Vector3 t = Vector3.MoveTowards(transform.localPosition, toPosition, m * Time.deltaTime);
            transform.localPosition = t;

            // Within 0.05 units the hero snaps to the slot, gets a fresh countdown, stops moving
            // and raises OnMoveCompleteEvent.
            if (Vector3.Distance(t, toPosition) <= 0.05f)
            {
                InitAttackWaitTime();

                isMove = false;
                transform.localPosition = toPosition;
                if (OnMoveCompleteEvent != null)
                {
                    OnMoveCompleteEvent();
                }
            }

        }

        /// <summary>
        /// 고정 좌표 화면에 즉시 이동
        /// </summary>
        /// <param name="p"></param>
        /// <param name="front"></param>
        public void SetPosition(Vector3 p, bool front = false)
        {

        }
        /// <summary>
        /// 이동. 이동 지점 HitArea 세팅 계산
        /// </summary>
        public void ToMove(int posIndex, bool front = false)
        {
            // Slot 0 maps to HERO_2, 1 to HERO_1 and 2 to HERO_3. Any other index keeps the
            // previous layer but still indexes HeroPosition.
            heroPositionIndex = posIndex;
            switch (posIndex)
            {
                case 0:
                    HitArea.layer = (int)LAYER.HERO_2;
                    break;
                case 1:
                    HitArea.layer = (int)LAYER.HERO_1;
                    break;
                case 2:
                    HitArea.layer = (int)LAYER.HERO_3;
                    break;
            }



            toPosition = HeroPosition[posIndex];
            isMove = true;
            // isFront decides fever charging, the cooldown checks, attack speed and UpdateState
            // notifications.
            isFront = front;

            // A distance of 4 or more selects the faster long move. For example, 5 units take
            // about 0.23 seconds at 22 instead of 0.33 seconds at 15.
            float d = Vector3.Distance(base.transform.position, toPosition);
            if (d >= 4f)
            {
                isLongMove = true;
            }
            else
            {
                isLongMove = false;
            }

            // The hop plays on the Spine child while MoveUpdate slides the root.
            SetJump();
        }




        /// <summary>
        /// 공격 딜레이 설정(XML 기준)
        /// </summary>
        /// <param name="ad"></param>
        protected void SetAttackDelay(float ad)
        {
            AttackDelay = ad;
        }



        /// <summary>
        /// 최고 공속 세팅(XML 기준)
        /// </summary>
        /// <param name="s"></param>
        protected void SetMaxAttackSpeed(float s)
        {
            // Floor used by PureAttackSpeed and AttackSpeed, in seconds per attack, so a smaller
            // value allows faster attacks.
            maxAttackSpeed = s;
        }


        /// <summary>
        /// 에니메이션 내 이벤트 탑재
        /// </summary>
        public void OnAttackMotion()
        {
            // Spawns the missile visuals for the current attackType. Damage is applied separately
            // through AttackCal, so the two are not linked here.
            AttackMissile(attackType);
        }


        /// <summary>
        /// 공격 효과 계산
        /// </summary>
        protected virtual void AttackCal(CommonData.NORMAL_ATTACK_TYPE at, float delay, CommonData.SKILL_TYPE skill, bool requireCritical = false)
        {
            long pdmg = PhysicalAttackPower;//물리 공격 추가 옵션 계산
            long mdmg = MagicalAttackPower;//마법 공격 추가 옵션 계산

            long pdmgAct = pdmg;
            long mdmgAct = mdmg;
            CommonData.DAMAGE_TYPE crt = CommonData.DAMAGE_TYPE.NORMAL;
            // Random.Range(0f, 1f) can return both ends. A critical chance of 0 or less never
            // crits, and 1 or more always crits.
            float a = UnityEngine.Random.Range(0f, 1f);
            float critical = Critical();
            bool isCri = (a < critical);
            // A requested critical or an active aiming skill forces the critical outcome, whatever
            // the roll.
            if (requireCritical || ActiveSkill(CommonData.SKILL_TYPE.AIMING_ATTACK))
            {
                isCri = true;
            }


            if (isCri)
            {
                // For example, 1000 power with the CriticalPer value of 1.2 that the
                // CRITICAL_ATTACK release sets becomes 1200, and with the 3.0 from CRITICAL_ATTACK
                // it becomes 3000.
                pdmgAct = (int)(pdmg * CriticalPer);
                mdmgAct = (int)(mdmg * CriticalPer);
                crt = CommonData.DAMAGE_TYPE.CRITICAL;

                PlayCriticalVoice();

            }

            else
            {
                PlayNormalVoice();
            }

            // Damage values leave this class only through AttackDamage.
            AttackDamage(pdmgAct, mdmgAct, crt, skill);
        }

        /// <summary>
        /// The normal and critical voice counters run independently, so each kind of hit keeps its
        /// own spacing.
        /// </summary>
        private void PlayNormalVoice()
        {
            attackCheck++;
            if (attackCheck >= attackLimit)
            {
                attackCheck = 0;
                attackLimit = UnityEngine.Random.Range(3, 6);
                PlayVoiceSound(VOICE_SOUND.NORMAL_ATTACK);
            }
        }
        private void PlayCriticalVoice()
        {
            criAttackCheck++;
            if (criAttackCheck >= criAttackLimit)
            {
                criAttackCheck = 0;
                criAttackLimit = UnityEngine.Random.Range(3, 6);
                PlayVoiceSound(VOICE_SOUND.CRITICAL_ATTACK);
            }
        }


        /// <summary>
        /// 공격 수치 적용을 위한 interface로 전달, 미러링 등의 효과가 있을 경우 수정하여 전달
        /// </summary>
        protected void AttackDamage(long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.SKILL_TYPE skill)
        {
            // Listeners receive the current attackType with the damage.
            OnAttackEventAct(this, pdmg, mdmg, dt, HeroAttackType, attackType, skill);
            // After every hit attackType returns to FRONT, so ALL from a multi-shot or OTHER from
            // ALL_ATTACK lasts for one hit.
            attackType = CommonData.NORMAL_ATTACK_TYPE.FRONT;

            //enchant한 부머랑 강화 제거
            switch (attackType)
            {
                case NORMAL_ATTACK_TYPE.ALL_ONCE:
                case NORMAL_ATTACK_TYPE.OTHER_ONCE:
                    attackType = NORMAL_ATTACK_TYPE.FRONT;
                    break;

            }
       


        }





        #region 무기 에니메이션 및 기타 치장
        /// <summary>
        /// 무기 장착
        /// </summary>
        public void AttachWeapon(int idx, bool sendLog = true)
        {
            // An index at or beyond Weapons.Count is ignored. Otherwise the previous weapon is
            // released and logged, then the new one is attached, logged and drawn, and the stats
            // are refreshed.
            if (idx < Weapons.Count)
            {
                WeaponBase w = Weapons[idx];
                if (AttachedWeapon != null)
                {
                    AttachedWeapon.AttachReleaseItem();
                    if (sendLog)
                    {
                        GameLog.Instance.SetWeapon(AttachedWeapon.HeroType, AttachedWeapon.WeaponCode);
                    }
                }

                AttachedWeapon = w;
                AttachedWeapon.AttachItem();


                if (sendLog)
                {
                    GameLog.Instance.SetWeapon(AttachedWeapon.HeroType, AttachedWeapon.WeaponCode);
                }

                HeroResourceManager.Instance.SetWeaponSprite(WeaponSprite, HeroType, idx);

                UpdateState();
            }
        }



        /// <summary>
        /// 헤어 탈거 후 장착
        /// </summary>
        /// <param name="hac"></param>
        public void AttachHeadAmor(CommonData.ARMOR_CODE code, bool sendLog = true)
        {
            // A -1 index from ArmorDataManager means the code has no costume for this hero, and
            // nothing changes.
            int idx = ArmorDataManager.Instance.GetCostumeIndex(HeroType, code);

            if (idx != -1)//의태에 의해서 무시되는 경우에 대한 검사
            {
                // The hair is hidden while the save and sprite swap happen, then shown with the
                // new sprite.
                CommonUtil.SetActive(HairSprite.gameObject, false);

                //save
                HeroData.Instance.SetArmorChange(HeroType, attachedHead, code, sendLog);

                attachedHead = code;
                HeroResourceManager.Instance.SetHeadSprite(HairSprite, HeroType, idx);
                CommonUtil.SetActive(HairSprite.gameObject, true);
                UpdateState();
            }

        }


        /// <summary>
        /// robe 탈거 후 장착
        /// </summary>
        /// <param name="hac"></param>
        public void AttachBodyAmor(CommonData.ARMOR_CODE code, bool sendLog = true)
        {
            // A -1 index means no costume for this hero. Otherwise the change is saved with the
            // previous code and every limb sprite is swapped for the new code.
            int idx = ArmorDataManager.Instance.GetCostumeIndex(HeroType, code);

            if (idx != -1)//의태에 의해서 무시되는 경우에 대한 검사
            {
                //save
                HeroData.Instance.SetArmorChange(HeroType, attachedBody, code, sendLog);

                attachedBody = code;

                string animName = string.Empty;
                switch (HeroType)
                {
                    case HERO.KNIGHT: animName = "Warrior"; break;
                    case HERO.ARCHER: animName = "Archer"; break;
                    case HERO.WIZARD: animName = "Wizard"; break;
                }

                HeroResourceManager.Instance.SetBodySprite(code, BodySprite, RightArmSprite, LeftArmSprite, RightLegSprite, LeftLegSprite, RightRunLegSprite);

                UpdateState();
            }
        }
        #endregion

        #region 레벨업


        /// <summary>
        /// 레벨업
        /// </summary>
        public void LevelUp(int addLv = 1)
        {
            // The grade is read before and after HeroData.LevelUP. The event fires whenever the
            // level-up succeeds and the new grade is under 21, even if the grade did not change.
            int oldGrade = HeroData.Instance.Grade(HeroType);

            bool lvup = HeroData.Instance.LevelUP(HeroType,addLv);


            if (lvup)
            {
                int newGrade = HeroData.Instance.Grade(HeroType);
                if (newGrade < 21)
                {
                    if (OnGradeUpEvent != null)
                    {
                        OnGradeUpEvent(HeroType, oldGrade, newGrade);
                    }
                }
            }

            // The effect, sound, gold log, skill unlock and stat refresh all run whether or not
            // HeroData accepted the level-up.
            AddSpineAnim(GetEffect(CommonData.PrefabsName.LEVEL_UP));


            SoundManager.Instance.Play(SoundManager.SOUND.LEVEL_UP);//소리


            // Records a gold entry with fixed amounts and a text naming the hero type and the
            // levels added.
            PropertyLogSet.Instance.AddLog(PROPERTY_CODE.GOLD, false, 100L, 10L, 90L, string.Format("{0} 레벨업 {1}", HeroType, addLv));//재화 감소정보

            // Unlock is called on every skill after each level-up.
            for (int i = 0, cnt = Skills.Count; i < cnt; i++)
            {
                SkillBase s = Skills[i];
                s.Unlock();
            }

            UpdateState();
        }




        #endregion

        #region 사용자 스탯 (서버 부분 제거, 자체 적용으로 변경)


        //단일 스탯(펫 적용)
        public int PurePPower
        {
            get
            {
                int power = 0;
                switch (HeroType)
                {
                    case HERO.KNIGHT:
                        // The knight's physical power comes from Str and the archer's from Dex,
                        // floored after Power. Str 10, StrGrow 0.5, level 4 and Power 1 give 18.
                        // Other hero types get 0 here.
                        power = Mathf.FloorToInt((Str + Level * (StrGrow * Level)) * Power);
                        break;


                    case HERO.ARCHER:
                        power = Mathf.FloorToInt((Dex + Level * (DexGrow * Level)) * Power);
                        break;


                }

                return power;

            }
        }
        public int PureMPower
        {
            get
            {
                int power = 0;

                switch (HeroType)
                {
                    case HERO.WIZARD:
                        // Only the wizard has magical power here. Every other type returns 0, and
                        // a 0 is carried through PureAllMPower and DamageOptionCal unchanged.
                        power = Mathf.FloorToInt((Int + Level * (IntGrow * Level)) * Power);
                        break;
                }
                return power;
            }
        }

        /// <summary>
        /// 장비에 의한 보정이 있는 단일 영웅 파워
        /// </summary>
        public long PureAllPPower
        {
            get
            {
                // When the pure value is 0, every step keeps it at 0, and the weapon damage is not
                // added either.
                long result = 0;
                float eps = 0f;
                HeroEquipment he = EquipmentData.Instance.GetHeroEquipment(HeroType);
                if (he != null)
                {
                    eps = he.enchantPower;
                }



                // Steps compound in order. For example, 100 with a 0.1 stage bonus gives 110,
                // IS_POWER doubles that to 220, 10 enchants at 0.05 multiply by 1.5 to 330, and a
                // weapon with 50 damage makes 380.
                result = PurePPower;
                if (result != 0)
                {
                    result += Mathf.CeilToInt((float)result * StageData.Instance.AddStagePowerPer);
                }

                // Doubling rounds up after the stage bonus has been applied.
                if (PlayData.Instance.IS_POWER)
                {
                    result = Mathf.CeilToInt((float)result * 2f);
                }


                //강회 레벨 계산
                if (result != 0)
                {
                    // The enchant multiplier is allEnchantCount*eps+1. For example, 20 enchants at
                    // 0.05 give 2.0x. The cast to long drops the fraction.
                    result = (long)((float)result * ((float)allEnchantCount * eps + 1));

                    //장비 추가: enchant와 별개의 계산
                    result += AttachedWeaponDamage;
                }
                return result;
            }
        }
        public override long PhysicalAttackPower
        {
            get
            {
                // Adds ability, pet, stage-type, buff and debuff factors on top of PureAllPPower.
                return DamageOptionCal(PureAllPPower);
            }
        }

        /// <summary>
        /// 장비에 의한 보정이 있는 단일 영웅 파워
        /// </summary>
        public long PureAllMPower
        {
            get
            {
                long result = 0;
                float eps = 0f;
                HeroEquipment he = EquipmentData.Instance.GetHeroEquipment(HeroType);
                if (he != null)
                {
                    eps = he.enchantPower;
                }

                result = PureMPower;
                if (result != 0)
                {
                    // Unlike the physical path, the stage bonus here is truncated. With 15 power
                    // and 0.1, magical gains 1 where physical gains 2.
                    result += (int)((float)result * StageData.Instance.AddStagePowerPer);
                }
                if (PlayData.Instance.IS_POWER)
                {
                    result = Mathf.CeilToInt((float)result * 2f);
                }

                //강회 레벨 계산

                if (result != 0)
                {
                    result = (long)((float)result * ((float)allEnchantCount * eps + 1));

                    //장비 추가: enchant와 별개의 계산
                    result += AttachedWeaponDamage;
                }
                return result;
            }
        }



        public override long MagicalAttackPower
        {
            get
            {
                return DamageOptionCal(PureAllMPower);
            }
        }


        long DamageOptionCal(long pow)
        {
            long result = pow;
            if (result > 0)
            {
                // Only positive power is adjusted. Each factor multiplies the running result, so a
                // 1000 base with ability 0.1, pet 0.05, buff 0.2 and debuff 0.5 goes 1100, 1155,
                // 1386, 693.
                if (HeroData.Instance.GetHero(HeroType).ability_damage != 0)
                {
                    result += (int)((float)result * HeroData.Instance.GetHero(HeroType).ability_damage);
                }

                //pet cal
                float p = HeroData.Instance.PetAbility(EQUIPMENT_ABILITY.DAMAGE);
                if (p > 0f)
                {
                    result += Mathf.CeilToInt((float)result * p);
                }

                //스테이지 타입 추가
                float ps = HeroData.Instance.PetAbility(CommonState.StageType);
                if (ps > 0f)
                {
                    result += Mathf.CeilToInt((float)result * ps);
                }

                //버프 보정값 추가(강화 부분은 상단에 달림.)
                //피버, 클로버는 영웅까지 전달됨, 무기 공격력은 여기서 합산
                if (AddAttackPowerPer != 0f)
                {
                    // Buffs add a share of the value built so far, and the debuff below then
                    // removes its share of that larger value.
                    result += (long)((float)result * AddAttackPowerPer);
                }
                //디버프 보정값 추가
                if (DebuffAttackPowerPer != 0f)
                {
                    // A debuff of 1.0 brings the result to 0. Larger values push it below 0.
                    result -= (long)((float)result * DebuffAttackPowerPer);
                }
            }
            return result;
        }

        /// <summary>
        /// 착용 무기
        /// </summary>
        public CommonData.WEAPON_CODE AttachedWeaponCode
        {
            get
            {
                CommonData.WEAPON_CODE result = CommonData.WEAPON_CODE.NONE;
                if (AttachedWeapon != null)
                {
                    result = AttachedWeapon.WeaponCode;
                }
                return result;
            }
        }

        public long AttachedWeaponDamage
        {
            get
            {
                long result = 0;
                if (AttachedWeapon != null)
                {
                    result = AttachedWeapon.AttackDamage;
                }
                return result;
            }
        }



        /// <summary>
        /// 착용 무기
        /// </summary>
        public int AttachedWeaponEnchant
        {
            get
            {
                int result = 0;
                if (AttachedWeapon != null)
                {
                    result = AttachedWeapon.EnchantLevel;
                }
                return result;
            }
        }


        /// <summary>
        /// 일반 공격 사용시 공속(피버 상태 반영 x:XML최대 속도까지)
        /// </summary>
        public float PureAttackSpeed
        {
            get
            {
                // Seconds per attack, with the level counted linearly here unlike the squared form
                // in the power stats. Dex 100, level 50 and DexGrow 2 give 200 points, 200 * 0.001
                // = 0.2, so 5 - 0.2 = 4.8 seconds, floored at maxAttackSpeed.
                float result = AttackTerm - (Dex + Level * (DexGrow)) * DexPerSpeed;
                if (result < MaxPureAttackSpeed)
                {
                    result = MaxPureAttackSpeed;
                }


                return result;
            }
        }
        //UI 표기용 


        public string PureAttackSpeedDisplay
        {
            get
            {
                // Converts seconds per attack to attacks per second for display, capped at 5. For
                // example, 0.25 seconds shows 4.00, and 0.1 seconds shows 5.00.
                float sp = 1f / PureAttackSpeed;

                if (sp > 5f)
                {
                    sp = 5f;
                }

                return string.Format("{0:F2}", sp);
            }
        }


        /// <summary>
        /// 최고 공속값
        /// </summary>
        public float MaxPureAttackSpeed
        {
            get
            {
                return maxAttackSpeed;
            }
        }

        public string MaxPureAttackSpeedDisplay
        {
            get
            {
                float sp = 1f / MaxPureAttackSpeed;
                if (sp > 5f)
                {
                    sp = 5f;
                }
                return string.Format("{0:F2}", sp);
            }
        }


        /// <summary>
        /// 전방 최고속도(피버 포함)
        /// </summary>
        public float MaxFrontAttackSpeed
        {
            get
            {
                return GameData.Instance.MaxSpeed(HeroType);
            }
        }
        public string MaxFrontAttackSpeedDisplay
        {
            get
            {
                float sp = 1f / MaxFrontAttackSpeed;
                if (sp > 5f)
                {
                    sp = 5f;
                }
                return string.Format("{0:F2}", sp);
            }
        }

        public float AttackSpeed
        {
            get
            {
                // max is the table's fastest period for this hero. Any result below it is raised
                // to it further down, so no path attacks faster than max.
                float max = MaxFrontAttackSpeed;
                float pureSpeed = PureAttackSpeed;

                float result = pureSpeed;
                //강화 스킬에 의한 공속.
                result -= HeroData.Instance.GetHero(HeroType).ability_speed;

                // Skill speed ability shortens the period, but never below maxAttackSpeed.
                if (result < maxAttackSpeed) {
                    result = maxAttackSpeed;
                }
                //피버, 영웅 스킬 특성에 따른 max 공속
                if (PlayData.Instance.IS_AUTO_PLAY || AddAttackSpeed != 0f || ActiveSkill(SKILL_TYPE.AIMING_ATTACK))
                {
                    result = max;
                }
                else if (CommonState.AttackPushed)
                {
                    if (isFront)
                    {
                        result = max;
                    }
                }
                else if (PlayData.Instance.IS_SPEED)
                {
                    if (isFront)
                    {
                        result = max;
                    }
                }
                else
                {
                    if (isFront)
                    {
                        result = max;
                    }
                }

                // Every branch above gives a front hero the max period. A hero not in front keeps
                // its own value unless auto play, a speed buff or aiming is active.
                if (result < max)
                {
                    result = max;
                }

                // The debuff adds a share of the pure period. For example, max 0.5 with pure 4.8
                // and a 0.5 debuff gives 0.5 + 2.4 = 2.9 seconds.
                if (DebuffAttackSpeedPer != 0f)
                {
                    result += pureSpeed * DebuffAttackSpeedPer;
                }
                
                return result;
            }
        }
        /// <summary>
        /// 장비에 의한 추가 치명타
        /// </summary>
        public float PureCritical
        {
            get
            {
                // Each Dex point adds 0.5 percent, capped at 40 percent. Dex 60 gives 0.3, and any
                // Dex of 80 or more gives 0.4.
                float result = (float)Dex * 0.005f;
                if (result > 0.4f)
                {
                    result = 0.4f;
                }
                return result;
            }
        }
        public float AddedCritical
        {
            get
            {
                return AddCriticalPer;
            }
        }
        public float AbilityCritical
        {
            get
            {
                return HeroData.Instance.GetHero(HeroType).ability_critical;
            }
        }


        /// <summary>
        /// 치명타 확률
        /// </summary>
        /// <returns></returns>
        public float Critical()
        {
            // When the sum is 0 or less, as it can be under the -1 from PERFACT_ATTACK, the roll
            // in AttackCal never lands below it, so only forced criticals remain.
            float result = PureCritical + AddCriticalPer + HeroData.Instance.GetHero(HeroType).ability_critical;

            // Critical mode makes every normal attack critical.
            if (PlayData.Instance.IS_CRITICAL)
            {
                result = 1f;
            }
            return result;
        }

        /// <summary>
        /// 초당 공격 횟수(피버 상태 반영 o)
        /// </summary>
        public string AttackSpeedDisplay
        {
            get
            {
                float ms = GameData.Instance.MaxSpeed(HeroType);
                float sp = 1f / AttackSpeed;
                string result = string.Format("{0} : {1:F2}", Language.Instance.UI_3, sp);
                // Shows Max only when AttackSpeed exactly equals the table maximum, which holds
                // when a branch assigned max and no debuff was added.
                if (ms == AttackSpeed)
                {
                    result = string.Format("{0} : Max", Language.Instance.UI_3);
                }

                return result;
            }
        }
        #endregion


        /// <summary>
        /// 사용자 능력치 갱신 갱신(착용 무기 변경, 계급에 따른 아바타 변경시 발동) : UI 중점 갱신
        /// </summary>
        protected override void UpdateState()
        {
            // Only the front hero notifies listeners that its stats changed.
            if (isFront)
            {
                if (OnStateUpdateEvent != null)
                {
                    OnStateUpdateEvent(this);
                }
            }
        }

        public bool StateOver
        {
            get
            {
                return (CommonState.HeroState(HeroType) == HERO_STATE.STATE_OVER);
            }
        }
        public bool Wait
        {
            get
            {
                return (CommonState.HeroState(HeroType) == HERO_STATE.WAIT);
            }
        }

        public bool IsChangePosition
        {
            get
            {
                bool result = false;
                HERO_STATE state = CommonState.HeroState(HeroType);
                // Only IDLE, RUN and BATTLE allow a slot change. Stunned, waiting, pushed-back and
                // moving-to-slot states do not.
                if (state == HERO_STATE.IDLE || state == HERO_STATE.RUN || state == HERO_STATE.BATTLE)
                {
                    result = true;
                }
                return result;
            }
        }

        #region 디버프 관리


        /// <summary>
        /// 다른 디버프에 의한 스턴
        /// </summary>
        private void SetStanMotion()
        {
            // The timer makes the hero untouchable for one second through the STATE_OVER branch of
            // UpdatePlayer. The fever gauge is hidden while stunned.
            StanReleaseDelayTime = STAN_RELEASE_DELAY_LIMIT;
            CommonUtil.SetActive(StateOverView, true);
            FeverManager.Hide();
            SetStateOver();
            SetStateView(false);
        }

        /// <summary>
        /// 다른 디버프에 의한 스턴 해제 => 스턴 이펙트를 정지함.
        /// </summary>
        public void SetReleaseStanMotion()
        {

            // Runs only in STATE_OVER. It restores the countdown, stun view, fever gauge and state
            // view, and SetStand returns the hero to BATTLE or WAIT.
            CommonData.HERO_STATE state = CommonState.HeroState(HeroType);
            if (state == CommonData.HERO_STATE.STATE_OVER)
            {
                InitAttackWaitTime();
                SpinePlaying = false;

                CommonUtil.SetActive(StateOverView, false);
                FeverManager.Show();
                SetFocus(false);
                SetTouchme(false);

                SetStand();

                SetStateView(true);
                SoundManager.Instance.StanPlay(false);
            }
        }

        /// <summary>
        /// 고유 효과 적용 이후 수행됨. (스킬 효과 추가를 할 경우 연차가 길어진다고 판단하여, 바이브레이션 효과로 처리함)
        /// </summary>
        /// <param name="d"></param>
        protected override void ApplySkillActMotion(SkillApplyData d)
        {
            CommonData.HERO_STATE hs = CommonState.HeroState(HeroType);


            // Each case is a skill's effect on this hero. ApplySkillReleaseExpend undoes most of
            // them when the skill ends.
            switch (d.Skill.SkillType)
            {
                case SKILL_TYPE.EARTHQUAKE:
                case SKILL_TYPE.SNAKE_POISON:
                case SKILL_TYPE.BEE_STINGER:
                case SKILL_TYPE.BEE_SCRATCH:
                    SetStanMotion();
                    SoundManager.Instance.StanPlay(true);

                    if (OnStateOverEvent != null)
                    {
                        OnStateOverEvent(this);
                    }
                    break;
                case SKILL_TYPE.FIRE_DAMAGE:
                    {
                        // The burn effect is looked up by its clone name. Reapplying while it
                        // exists leaves the effect and the burn timer as they are.
                        Transform fireEffect = gameObject.transform.Find("FireDamageEffect(Clone)");
                        if (fireEffect == null)
                        {
                            fireDamageAct = false;
                            fireTerm = 0f;


                            GameObject o = GetEffect(CommonData.PrefabsName.FIRE_DAMAGE);
                            o.transform.SetParent(gameObject.transform, false);
                        }
                    }
                    break;
                case SKILL_TYPE.MUMMY_BATS:
                    SetStateOver();
                    break;



                case SKILL_TYPE.SPEED_UP_LV1:
                    // Spine plays at double speed, so clips and their lock end sooner. The release
                    // sets the scale back to 1.
                    SpineAnim.timeScale = 2f;
                    break;
                case SKILL_TYPE.PERFACT_ATTACK:
                    // A critical bonus of -1 lowers the chance in Critical by a full 1.
                    AddCriticalPer = -1f;
                    break;
                case SKILL_TYPE.CRITICAL_ATTACK:
                    // The release sets the critical multiplier to 1.2, not to a saved earlier
                    // value.
                    CriticalPer = 3f;
                    break;
                case SKILL_TYPE.MULTI_SHOT:
                    // Fires missiles and damage to all targets immediately, outside the normal
                    // attack timer.
                    AttackMissile(CommonData.NORMAL_ATTACK_TYPE.ALL);
                    AttackCal(CommonData.NORMAL_ATTACK_TYPE.ALL, 0.2f, attackSkill);
                    break;
                case SKILL_TYPE.ALL_ATTACK:
                    // Lasts one hit, since AttackDamage resets attackType to FRONT after each hit.
                    attackType = CommonData.NORMAL_ATTACK_TYPE.OTHER;
                    break;



                case SKILL_TYPE.CRITICAL_UP:
                    // Replaces any earlier critical bonus rather than adding to it.
                    AddCriticalPer = d.Skill.SkillPower;
                    AddSpineAnim(GetEffect(CommonData.PrefabsName.SKILL_CRITICAL_UP));
                    break;
                case SKILL_TYPE.ATTACK_SPEED_UP:
                    // Zeroing the countdown makes the next attack fire on the next battle frame
                    // with no clip playing.
                    AttackWaitingTime = 0f;
                    AddAttackSpeed = d.Skill.SkillPower;
                    AddSpineAnim(GetEffect(CommonData.PrefabsName.SKILL_SPEED_UP));
                    break;
                case SKILL_TYPE.ATTACK_POWER_UP:

                    AddAttackPowerPer = d.Skill.SkillPower;
                    AddSpineAnim(GetEffect(CommonData.PrefabsName.SKILL_POWER_UP));

                    break;

                case SKILL_TYPE.ATTACK_POWER_DOWN:
                    DebuffAttackPowerPer = d.Skill.SkillPower;
                    SetDebuffBlink(true, SKILL_TYPE.ATTACK_POWER_DOWN);
                    PlayEffect(CommonData.PrefabsName.SKILL_DEBUFF);
                    SetDebuffAct();
                    switch (HeroType)
                    {
                        case HERO.KNIGHT:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1801);
                            break;
                        case HERO.ARCHER:
                            CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2801);
                            break;
                        case HERO.WIZARD:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3801);
                            break;
                    }
                    break;


                case SKILL_TYPE.ATTACK_SPEED_DOWN:
                    DebuffAttackSpeedPer = d.Skill.SkillPower;
                    SetDebuffBlink(true, SKILL_TYPE.ATTACK_SPEED_DOWN);
                    PlayEffect(CommonData.PrefabsName.SKILL_DEBUFF);
                    SetDebuffAct();
                    switch (HeroType)
                    {
                        case HERO.KNIGHT:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1801);
                            break;
                        case HERO.ARCHER:
                            CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2801);
                            break;
                        case HERO.WIZARD:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3801);
                            break;
                    }
                    break;
                case SKILL_TYPE.SILENT:
                    PlayEffect(CommonData.PrefabsName.SKILL_DEBUFF);
                    // The silence count comes from the skill power and is halved and truncated for
                    // the wizard. A power of 5 gives 5 * 0.5 = 2.5, which becomes 2.
                    int sc = (int)d.Skill.SkillPower;
                    if (HeroType == HERO.WIZARD)
                    {
                        sc = (int)((float)sc * 0.5f);
                    }

                    SetSilent(true, sc);
                    SetDebuffAct();
                    switch (HeroType)
                    {
                        case HERO.KNIGHT:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1802);
                            break;
                        case HERO.ARCHER:
                            CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2802);
                            break;
                        case HERO.WIZARD:
                            CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3802);
                            break;
                    }
                    break;
                case SKILL_TYPE.CURE_DEBUFF:
                    PlayEffect(CommonData.PrefabsName.SKILL_CURE_DEBUFF);
                    // Releases every debuff in debuffList and stops the blink.
                    ClearDebuff();
                    break;
                case SKILL_TYPE.AIMING_ATTACK:
                    AddSpineAnim(GetEffect(CommonData.PrefabsName.SKILL_AIMING_OWNER));
                    // Attacks start at once, and while aiming lasts every hit is critical and at
                    // the fastest period.
                    AttackWaitingTime = 0f;
                    break;

                case SKILL_TYPE.PROVOKE:
                    AddSpineAnim(GetEffect(CommonData.PrefabsName.SKILL_PROVOKE_OWNER));
                    break;

            }
        }


        /// <summary>
        /// 스킬 타입에 따라 에니메이션 변화가 필요한 경우
        /// </summary>
        /// <param name="skill"></param>
        public void SetSkillMotion(CommonData.SKILL_TYPE skill)
        {
            switch (skill)
            {
                case SKILL_TYPE.AIMING_ATTACK:
                    AddSpineAnim(GetEffect(CommonData.PrefabsName.SKILL_AIMING_OWNER));
                    break;
            }

        }

        /// <summary>
        /// 상태이상 치료
        /// </summary>
        public void ClearDebuff()
        {
            bool soundAct = false;
            // Releases the debuffs that are present. The cure achievement is counted once per
            // call, however many are removed.
            for (int i = 0, cnt = debuffList.Length; i < cnt; i++)
            {
                CommonData.SKILL_TYPE key = debuffList[i];

                if (applySkillList.ContainsKey(key))
                {
                    ApplySkillRelease(key);

                    if (!soundAct)
                    {
                        soundAct = true;
                        AchievementsData.Instance.AddCureDebuff();
                    }
                }
            }
            DebuffBlink(false);
        }



        /// <summary>
        /// 페이즈 종료시 디버프 초기화
        /// </summary>
        public void InitDebuff()
        {
            for (int i = 0, cnt = debuffList.Length; i < cnt; i++)
            {
                CommonData.SKILL_TYPE key = debuffList[i];

                if (applySkillList.ContainsKey(key))
                {
                    ApplySkillRelease(key);
                }
            }

            // Burn is not in debuffList, so phase end releases it separately. The stun view, touch
            // prompt and any bandage binding are cleared as well.
            if (applySkillList.ContainsKey(SKILL_TYPE.FIRE_DAMAGE))
            {
                ApplySkillRelease(SKILL_TYPE.FIRE_DAMAGE);
            }

            DebuffBlink(false);
            CommonUtil.SetActive(StateOverView, false);
            SetTouchme(false);

            if (bandLock != null)
            {
                bandLock.ReleaseBinding();
            }
        }

        /// <summary>
        ///  디버프 깜빡임 관리
        /// </summary>
        private void SetDebuffBlink(bool isAct, CommonData.SKILL_TYPE st)
        {
            if (isAct)
            {
                DebuffBlink(true);
            }
            else
            {
                // The blink stops only if no other debuff in DebuffList is still active. Silence
                // is not in that list, so it never keeps the blink on.
                bool act = true;
                for (int i = 0, cnt = DebuffList.Length; i < cnt; i++)
                {
                    CommonData.SKILL_TYPE k = DebuffList[i];
                    if (st != k && ActiveSkill(DebuffList[i]))
                    {
                        act = false;
                        break;
                    }
                }
                if (act)
                {
                    DebuffBlink(false);
                }
            }
        }

        public bool IsSilent
        {
            get
            {
                // True while SILENT is in applySkillList.
                return (applySkillList.ContainsKey(CommonData.SKILL_TYPE.SILENT));
            }
        }

        protected override void ApplySkillReleaseExpend(SKILL_TYPE skill)
        {
            // Mirrors ApplySkillActMotion for each skill type. It resets each value to its fixed
            // default, not to what it held before the skill.
            switch (skill)
            {
                case SKILL_TYPE.EARTHQUAKE:
                case SKILL_TYPE.SNAKE_POISON:
                case SKILL_TYPE.BEE_STINGER:
                case SKILL_TYPE.BEE_SCRATCH:
                    SetReleaseStanMotion();
                    break;
                case SKILL_TYPE.SPEED_UP_LV1:
                    SpineAnim.timeScale = 1f;
                    break;
                case SKILL_TYPE.PERFACT_ATTACK:
                    AddCriticalPer = 0f;
                    break;
                case SKILL_TYPE.CRITICAL_ATTACK:
                    // Sets the multiplier to 1.2 rather than restoring an earlier value.
                    CriticalPer = 1.2f;
                    break;
                case SKILL_TYPE.ALL_ATTACK:
                    attackType = CommonData.NORMAL_ATTACK_TYPE.FRONT;
                    break;
                case SKILL_TYPE.CRITICAL_UP:
                    AddCriticalPer = 0f;
                    break;
                case SKILL_TYPE.ATTACK_SPEED_UP:
                    AddAttackSpeed = 0f;
                    break;
                case SKILL_TYPE.ATTACK_POWER_UP:
                    AddAttackPowerPer = 0f;
                    break;
                case SKILL_TYPE.SILENT:
                    SetSilent(false);
                    break;
                case SKILL_TYPE.ATTACK_SPEED_DOWN:
                    DebuffAttackSpeedPer = 0f;
                    SetDebuffBlink(false, SKILL_TYPE.ATTACK_SPEED_DOWN);
                    break;
                case SKILL_TYPE.ATTACK_POWER_DOWN:
                    DebuffAttackPowerPer = 0f;
                    SetDebuffBlink(false, SKILL_TYPE.ATTACK_POWER_DOWN);
                    break;
                case SKILL_TYPE.FIRE_DAMAGE:
                    Transform fireEffect = gameObject.transform.Find("FireDamageEffect(Clone)");
                    if (fireEffect != null)
                    {
                        Destroy(fireEffect.gameObject);
                    }
                    break;
            }
        }

        /// <summary>
        /// 타입별 종료 (강화)
        /// </summary>
        /// <param name="skill"></param>
        protected override void ApplySkillReleaseAfter(SKILL_TYPE skill)
        {
            switch (skill)
            {
                // Ending aiming restarts the countdown, detaches from the target's death event,
                // releases the aim and forgets the target.
                case SKILL_TYPE.AIMING_ATTACK:

                    InitAttackWaitTime();
                    if (attackTarget != null)
                    {
                        attackTarget.OnDieEvent -= AttackTarget_OnDieEvent;
                        attackTarget.ReleaseAim();
                    }
                    attackTarget = null;

                    break;
                case SKILL_TYPE.SILENT:
                    UpdateState();
                    break;
            }
        }

        public void ReleaseStateOver()
        {
            // Zeroing the timer lets PlayerSelectedAct release the stun even inside the one-second
            // window.
            StanReleaseDelayTime = 0f;
            PlayerSelected();
        }

        /// <summary>
        /// 스탠드(기절) 해제
        /// </summary>
        protected override void PlayerSelectedAct()
        {
            // A selection acts only on a stunned hero, and only once the untouchable timer has run
            // out.
            CommonData.HERO_STATE state = CommonState.HeroState(HeroType);

            if (state != CommonData.HERO_STATE.STATE_OVER)
            {
                return;
            }

            if (StanReleaseDelayTime <= 0f)
            {
                StanRelease();
            }
        }

        /// <summary>
        /// 스탠드 해제 (강화)
        /// </summary>
        private void StanRelease()
        {
            // Releases all four stun skill types. A burn stun is not one of them, so it is ended
            // directly with SetReleaseStanMotion. FIRE_DAMAGE itself stays applied.
            ApplySkillRelease(SKILL_TYPE.EARTHQUAKE);
            ApplySkillRelease(SKILL_TYPE.SNAKE_POISON);
            ApplySkillRelease(SKILL_TYPE.BEE_STINGER);
            ApplySkillRelease(SKILL_TYPE.BEE_SCRATCH);

            if (applySkillList.ContainsKey(SKILL_TYPE.FIRE_DAMAGE))
            {
                SetReleaseStanMotion();
            }

            AddSpineAnim(GetEffect(CommonData.PrefabsName.SKILL_CURE_DEBUFF));
            SoundManager.Instance.Play(SoundManager.SOUND.CURE_EFFECT);


            // With the flag cleared, the burn can stun again after another 1.5 seconds in battle,
            // since fireTerm was reset when the stun started.
            if (fireDamageAct)
            {
                fireDamageAct = false;
            }

        }

        /// <summary>
        /// 무덤 박쥐 해제
        /// </summary>
        protected override void MummyBatReleaseAct()
        {
            // Returns to stand, which moves the mummy-bat STATE_OVER into BATTLE, or into WAIT
            // during a boss action.
            SetStand();
        }

        /// <summary>
        /// 공격 동작 추가(버프 활성화시 임시로 추가되는 기능) : 강화 스킬
        /// </summary>
        protected override void AttackAct()
        {
            // An extra attack is played only while play is running. It still needs the clip lock
            // to be clear, since SetSpineAttackAni is called without forceAct.
            if (CommonState.State == CommonData.PLAY_STATE.PLAY)
            {
                SetSpineAttackAni();
            }
        }


        public void SetAttackTarget(MonsterBase p, AimManager aim)
        {
            // Any earlier target is detached and its aim released before the new one is marked.
            if (attackTarget != null)
            {
                attackTarget.OnDieEvent -= AttackTarget_OnDieEvent;
                attackTarget.ReleaseAim();
            }

            attackTarget = p;
            // p must not be null, because its death event is subscribed straight away.
            attackTarget.OnDieEvent += AttackTarget_OnDieEvent;

            aim.Active(attackTarget);
        }

        private void AttackTarget_OnDieEvent(PlayerBase m, CommonData.SKILL_TYPE skill)
        {
            // The target's death ends aiming, which clears attackTarget through
            // ApplySkillReleaseAfter.
            ApplySkillRelease(SKILL_TYPE.AIMING_ATTACK);
        }





        public MonsterBase AttackTarget
        {
            get
            {
                return attackTarget;
            }
        }


        /// <summary>
        /// 1회 타겟을 잡아서 공격하는 형태(검투사)
        /// </summary>
        public PlayerBase OnceTarget
        {
            get
            {
                return onceTarget;
            }
        }


        /// <summary>
        /// Shows or hides the silence count and mask together. The count only matters when showing.
        /// </summary>
        protected override void SetSilent(bool isShow, int count = 0)
        {
            if (isShow)
            {
                SilentCounter.Show(count);
            }
            else
            {
                SilentCounter.Hide();
            }
           SilentMaskView.SetActive(isShow);
        }

        protected override void UpdateSilentCount(int c)
        {
            if (SilentCounter != null)
            {
                SilentCounter.UpdateCount(c);
            }
        }

        /// <summary>
        /// 피해를 방어하는 배리어 생성
        /// </summary>
        /// <param name="barrierBase"></param>
        public void SetBarrier(GameObject barrierBase)
        {
            // Each call spawns a new barrier under the hero and points BManager at it.
            GameObject o = Instantiate(barrierBase);
            o.transform.SetParent(gameObject.transform, false);

            BManager = o.GetComponent<MagicBarrierManager>();

            int sl = 0;
            // HERO_1, HERO_2 and HERO_3 map to SKILL_1, SKILL_2 and SKILL_3. Any other hit-area
            // layer leaves sl at 0.
            switch (HitArea.layer)
            {
                case (int)LAYER.HERO_1: sl = (int)LAYER.SKILL_1; break;
                case (int)LAYER.HERO_2: sl = (int)LAYER.SKILL_2; break;
                case (int)LAYER.HERO_3: sl = (int)LAYER.SKILL_3; break;
            }


            BManager.Show(sl);
        }

        /// <summary>
        /// 배리어 제거
        /// </summary>
        public void ReleaseBarrier()
        {
            // Destroys the barrier that BManager points at and forgets it, so a second call does
            // nothing.
            if (BManager != null)
            {
                Destroy(BManager.gameObject);
                BManager = null;
            }
        }
        /// <summary>
        /// 피버게이지 보기//퀘스트 ui 생성시 제작 영웅 전광판때문에 생김.
        /// </summary>
        public void SetFeverGauge(bool isShow)
        {
            // Switches the gauge object on or off, apart from the Show and Hide that SetFeverView
            // uses.
            FeverManager.gameObject.SetActive(isShow);
        }


        #endregion

        #region 무기 제작 알람 표시
        public void WeaponAlarm(CommonData.WEAPON_CODE code)
        {
            // Remembers the finished weapon code and shows the alarm icon until CloseAlarm.
            madeWeapon = code;
            CommonUtil.SetActive(WeaponAlarmIcon, true);
        }
        public void CloseAlarm()
        {
            madeWeapon = CommonData.WEAPON_CODE.NONE;
            CommonUtil.SetActive(WeaponAlarmIcon, false);
        }

        #endregion


        #region 스탯 : 엑셀을 위한 Get

        /// <summary>
        /// 힘(세팅 수치)
        /// </summary>
        public int STAT_STR
        {
            get
            {
                return Str;
            }
        }
        /// <summary>
        /// 힘(출력용 수치)
        /// </summary>
        public int StrInfo
        {
            get
            {
                // The display value rounds up and leaves out Power, while PurePPower floors after
                // Power. Str 10, StrGrow 0.3 and level 3 show ceil(12.7) = 13.
                return Mathf.CeilToInt(Str + Level * (StrGrow * Level));
            }
        }

        /// <summary>
        /// 민첩(세팅 수치)
        /// </summary>
        public int STAT_DEX
        {
            get
            {
                return Dex;
            }
        }
        /// <summary>
        /// 민첩(출력용 수치)
        /// </summary>
        public int DexInfo
        {
            get
            {
                return Mathf.CeilToInt(Dex + Level * (DexGrow * Level));
            }
        }

        public int STAT_INT
        {
            get
            {
                return Int;
            }
        }
        public int IntInfo
        {
            get
            {
                return Mathf.CeilToInt(Int + Level * (IntGrow * Level));
            }
        }



        #endregion

        #region actor info
        /// <summary>
        /// Str and Dex here add Level * grow once, a linear form, and round up. Int uses the
        /// squared-level form and rounds down. Str 10, StrGrow 0.5, level 4 and point 2 give
        /// ceil(12 * 2) = 24.
        /// </summary>
        public int PowerByStr(float point)
        {
            return Mathf.CeilToInt((Str + Level * StrGrow) * point);
        }
        public int PowerByDex(float point)
        {
            return Mathf.CeilToInt((Dex + Level * DexGrow) * point);
        }
        public int PowerByInt(float point)
        {
            return Mathf.FloorToInt((Int + Level * (IntGrow * Level)) * point);
        }
        #endregion


        #region 포지션 : 화면 클릭시 체크
        public Vector3 Position
        {
            get
            {
                // World position. LocalPosition below is the value the move and glide methods work
                // with.
                return this.gameObject.transform.position;
            }
        }

        public Vector3 LocalPosition
        {
            get
            {
                return this.gameObject.transform.localPosition;
            }
        }


        #endregion

        #region 기타
        public void SetMonsterManager(MonsterManager m)
        {
            // Required before the first attack, since SetSpineAttackAni reads this manager's state
            // and monsters.
            MManager = m;
        }


        public void SetBanding(BandageLockManager bm)
        {
            // Stored so InitDebuff can release the binding at phase end.
            bandLock = bm;
        }
        #endregion

    }
}
