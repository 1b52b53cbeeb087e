/*
 * Base behaviour for a Spine-animated battle character, hero or monster, which subclasses extend
 * through its many empty virtual hooks. Skills applied to the character pass an immunity roll for
 * non-monster heroes, then act once or are stored as timed entries keyed by skill type. The
 * per-frame update counts those timers down and releases expired entries. It also handles the
 * status-icon row, effect prefabs, focus and aim markers, the head-shot animation, the debuff
 * colour blink, sounds, and the attack, damage and death events. Init must run before the game
 * update so the collections exist, and SetPrefabs must come before any effect is spawned.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Engine;
using SelvaTec.Game.Component;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Player
{
    public class PlayerBase : SelvaTecBehaviour
    {

        public enum EFFECT_SOUND
        {
            /// <summary>
            /// NONE maps to no clip in PlayEffectSound, so requesting it plays nothing.
            /// </summary>
            NONE = 0,
            ATTACK
        }

        public enum VOICE_SOUND
        {
            /// <summary>
            /// Values select VoiceSoundClips by position: NORMAL_ATTACK uses index 0 and
            /// CRITICAL_ATTACK uses index 1.
            /// </summary>
            NORMAL_ATTACK = 0,
            CRITICAL_ATTACK
        }

        public delegate void PlayerBaseAttackEvent(HeroManager h, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.NORMAL_ATTACK_TYPE at, CommonData.SKILL_TYPE skill);

        public event PlayerBaseAttackEvent OnAttackEvent;

        public delegate void PlayerBaseDamagedDelegate(PlayerBase p, long dmg, CommonData.DAMAGE_TYPE dt);

        public delegate void PlayerBaseDieDelegate(PlayerBase m, CommonData.SKILL_TYPE skill);

        public delegate void PlayerBaseMisileDieDelegate(PlayerBase m, CommonData.SKILL_TYPE skill);

        public CommonData.HERO HeroType;
        public CommonData.HERO_ATTACK_TYPE HeroAttackType;
        protected CommonData.PLAYER_TYPE PlayerType;
        public SkeletonAnimation SpineAnim;
        public GameObject Touchme;
        public GameObject StateContainer;
        public GameObject StateView;
        public GameObject[] Missiles;
        public GameObject ApplePoint;
        public GameObject SkillAlarm;
        public List<SkillBase> AttachedSkill;
        public List<SkillBase> Skills;
        public TalkBoxManager TalkManager;
        public AudioSource EffectSound;
        public AudioClip[] EffectSoundClips;
        public AudioSource VoiceSound;
        public AudioClip[] VoiceSoundClips;
        protected CommonData.NORMAL_ATTACK_TYPE attackType;
        protected float CriticalPer = 1.2f;
        protected float AddCriticalPer;
        protected float AddAttackSpeed;
        protected float AddAttackPowerPer;
        protected float DebuffAttackSpeedPer;
        protected float DebuffAttackPowerPer;
        protected float AddDefencePer;
        /// <summary>
        /// Timed effects keyed by skill type, so there is at most one entry per type; a repeated
        /// application of the same type merges into that entry instead of adding a second.
        /// </summary>
        protected Dictionary<CommonData.SKILL_TYPE, SkillApplyData> applySkillList;
        public bool isRealtime = false;
        /// <summary>
        /// Non-looping effect animations from AddSpineAnim that are still playing; each one is
        /// removed and destroyed when its completion event fires.
        /// </summary>
        List<SkillAnimBase> SkillAnimList;
        private GameObject Focus;
        private Dictionary<CommonData.PrefabsName, GameObject> PrefabsList;
        private GameObject AttackTargetEffect;
        protected float addFocusTerm = 0f;
        public Material ColorMaterial;
        public bool AutoInit = true;
        public GameObject HitArea;
        protected CommonData.ATTACK_RANGE attackRang;
        protected CommonData.STAND_TYPE standType;
        private CommonData.MONSTER monster;
        /// <summary>
        /// Starts true, and Init, Hide and OnDie set it true again; nothing in this class sets it
        /// false.
        /// </summary>
        protected bool isDead = true;
        protected bool isFront = false;
        protected bool isBoss = false;
        protected bool isUniq = false;
        protected bool isProvokeAct = false;
        /// <summary>
        /// While true, OnDie hides only the Spine object and lets the head-shot completion handler
        /// deactivate the whole character.
        /// </summary>
        protected bool isHeadShot = false;
        protected bool instantStateOver = false;
        /// <summary>
        /// Callbacks registered by SetMisileDie, run in registration order by OnDie and cleared by
        /// PlayerInit.
        /// </summary>
        List<PlayerBaseMisileDieDelegate> MisileDieList;
        private HeadShotManager headShotManager;
        public AimManager aimManager;
        /// <summary>
        /// Row offsets used only by SetStateCenter, indexed by icon count minus one.
        /// </summary>
        private float[] StateIconPos = new float[] { 0f, -0.319f, -0.619f, -0.919f, -1.226f };
        private bool isDebuffBlink = false;
        private Color debuffBlinkColor = new Color(0.59f, 0.16f, 0.57f);
        private Color originalColor = Color.white;

        public bool IsFront
        {
            get { return isFront; }
        }

        public bool IsBoss
        {
            get { return isBoss; }
        }

        public bool IsProvokeAct
        {
            get { return isProvokeAct; }
        }

        public bool IsDead
        {
            get
            {
                return isDead;
            }
        }

        public CommonData.ATTACK_RANGE AttackRange
        {
            get { return attackRang; }
        }

        public CommonData.STAND_TYPE StandType
        {
            get
            {
                return standType;
            }
        }

        public CommonData.MONSTER Monster
        {
            get
            {
                return monster;
            }
        }

        /// <summary>
        /// The stand type defaults to GROUND when the caller omits it.
        /// </summary>
        protected void SetMonster(CommonData.MONSTER m, CommonData.STAND_TYPE st = CommonData.STAND_TYPE.GROUND)
        {
            this.monster = m;
            standType = st;
        }

        public void Init()
        {
            // The lists and the effect dictionary are created here, so SetMisileDie, AddSpineAnim
            // and the status-effect methods depend on Init having run first.
            MisileDieList = new List<PlayerBaseMisileDieDelegate>();
            isDead = true;
            SkillAnimList = new List<SkillAnimBase>();
            SpineAnim.SetRealtime(isRealtime);
            applySkillList = new Dictionary<CommonData.SKILL_TYPE, SkillApplyData>();
            // SetFocus only toggles a focus object that already exists; it never creates one.
            SetFocus(false);
            SetTouchme(false);
            InitColor();
            InitStateView();
            // With AutoInit off, InitPlayer is skipped here and is expected to run later through
            // InitPlayerBase.
            if (AutoInit) InitPlayer();
        }

        public void Show()
        {
            // Show only reactivates the object and leaves isDead as it is.
            CommonUtil.SetActive(this.gameObject, true);
        }

        public void Hide()
        {
            // Hiding marks the character dead and moves it to local x = 50 before deactivating it.
            isDead = true;
            this.gameObject.transform.localPosition = new Vector3(50f, 0, 0);
            CommonUtil.SetActive(this.gameObject, false);
        }

        protected void PlayEffectSound(EFFECT_SOUND es)
        {
            // Voice and effect sounds are both gated by the same EffectPlay setting.
            if (SetupData.Instance.EffectPlay)
            {

                AudioClip clip = null;
                switch (es)
                {
                    case EFFECT_SOUND.ATTACK: clip = EffectSoundClips[0]; break;
                }

                if (clip != null)
                {
                    // Any clip already playing on this source is stopped, so a new attack sound
                    // cuts off the previous one instead of mixing with it.
                    if (EffectSound.isPlaying)
                    {
                        EffectSound.Stop();
                    }
                    EffectSound.clip = clip;
                    EffectSound.Play();
                }
            }
        }

        protected void PlayVoiceSound(VOICE_SOUND vs)
        {
            if (SetupData.Instance.EffectPlay)
            {
                AudioClip clip = null;
                switch (vs)
                {
                    case VOICE_SOUND.NORMAL_ATTACK: clip = VoiceSoundClips[0]; break;
                    case VOICE_SOUND.CRITICAL_ATTACK: clip = VoiceSoundClips[1]; break;
                }

                if (clip != null)
                {
                    if (VoiceSound.isPlaying)
                    {
                        VoiceSound.Stop();
                    }
                    VoiceSound.clip = clip;
                    VoiceSound.Play();
                }
            }
        }

        protected void PlaySound1(int idx) { }

        /// <summary>
        /// 상태 이상공격에 걸렸을 경우 시간 체크 업데이트
        /// </summary>
        protected override void GameUpdateProc()
        {
            // Timers are updated before UpdatePlayer, so a subclass update in the same frame
            // already sees expired effects removed.
            StateOverUpdate();
            UpdatePlayer();
        }

        void StateOverUpdate()
        {
            if (applySkillList != null && applySkillList.Count > 0)
            {
                // The keys are copied first because ApplySkillRelease removes entries from the
                // dictionary inside this loop.
                List<CommonData.SKILL_TYPE> list = new List<CommonData.SKILL_TYPE>(applySkillList.Keys);
                if (list != null)
                {
                    int cnt = list.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        CommonData.SKILL_TYPE key = list[i];
                        SkillApplyData d = applySkillList[key];
                        d.ActiveTime -= Time.deltaTime;
                        switch (key)
                        {
                            // Silence passes only the remaining whole seconds, truncated toward
                            // zero, so 2.7 seconds left reports 2. This case skips the blank-icon
                            // check below.
                            case CommonData.SKILL_TYPE.SILENT: UpdateSilentCount((int)d.ActiveTime); break;
                            default:
                                {
                                    // Effects with a blank icon switch it once the remaining time
                                    // drops to BlankTime or below.
                                    if (d.isBlankIcon && d.ActiveTime <= d.BlankTime)
                                    {
                                        d.SetBlank();
                                    }
                                }
                                break;
                        }

                        // An entry is released in the same frame its time reaches zero or goes
                        // below it.
                        if (d.ActiveTime <= 0f)
                        {
                            ApplySkillRelease(key);
                        }
                    }
                }
            }
        }


        public void SetRealtime(bool isReal)
        {
            SpineAnim.SetRealtime(isReal);
        }

        /// <summary>
        /// Prefab 포인트 설정 
        /// </summary>
        /// <param name="p"></param>
        public void SetPrefabs(Dictionary<CommonData.PrefabsName, GameObject> p)
        {
            // The dictionary is kept by reference; GetBase, GetEffect, ShowFocus and
            // SetAttackTarget all look prefabs up in it.
            this.PrefabsList = p;
        }

        protected GameObject GetBase(CommonData.PrefabsName n)
        {
            GameObject g = null;
            // SetPrefabs must have been called before this lookup.
            if (PrefabsList == null) Common.Util.Log("설정안됨..");
            if (PrefabsList.ContainsKey(n))
            {
                g = PrefabsList[n];
            }
            // Returns null when the name has no prefab registered, and GetEffect then produces no
            // object.
            return g;
        }

        /// <summary>
        /// Focus 보이는 여부 설정
        /// </summary>
        /// <param name="isShow"></param>
        public void SetFocus(bool isShow)
        {
            if (Focus != null)
            {
                Focus.SetActive(isShow);
            }
        }

        /// <summary>
        /// Unlike SetFocus, this creates the focus marker from the FOCUS prefab on demand and
        /// destroys it when hidden, so the marker exists only while shown.
        /// </summary>
        public void ShowFocus(bool isShow)
        {
            if (isShow)
            {
                if (Focus == null)
                {
                    GameObject g = GameObject.Instantiate(GetBase(CommonData.PrefabsName.FOCUS));
                    g.transform.SetParent(StateContainer.transform, false);
                    // The marker sits at height addFocusTerm inside StateContainer, with a local z
                    // of -0.2.
                    g.transform.localPosition = new Vector3(0f, addFocusTerm, -0.2f);
                    this.Focus = g;
                }
            }
            else
            {
                if (Focus != null)
                {
                    GameObject.Destroy(Focus);
                    Focus = null;
                }
            }
        }

        /// <summary>
        /// 터치미 보이는 여부 설정
        /// </summary>
        /// <param name="isShow"></param>
        public void SetTouchme(bool isShow)
        {
            // Does nothing when no Touchme object is assigned.
            if (Touchme != null) Touchme.SetActive(isShow);
        }

        /// <summary>
        /// 전투 배틀 나갈 경우 이펙트 제거 
        /// </summary>
        public void ClearApplySkill()
        {
            // Every entry is destroyed and removed directly, without ApplySkillRelease, so the
            // release hooks, release speech and UpdateState do not run.
            List<CommonData.SKILL_TYPE> list = new List<CommonData.SKILL_TYPE>(applySkillList.Keys);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                CommonData.SKILL_TYPE key = list[i];
                SkillApplyData d = applySkillList[key];
                if (d.EffectView != null)
                {
                    GameObject.Destroy(d.EffectView);
                }
                applySkillList.Remove(key);
            }
        }


        /// <summary>
        /// 스킬을 적용시킴 
        /// </summary>
        /// <param name="skill"></param>
        public void ApplySkillOwn(SkillBase skill)
        {
            // Only skills with an owner prefab act on their caster; the data is handed straight to
            // ApplySkillAct and never stored, so no timer or icon is involved.
            if (skill.SkillOwnerPrefab != CommonData.PrefabsName.NONE)
            {
                SkillApplyData sad = new SkillApplyData(HeroType, skill);
                ApplySkillAct(sad);
            }
        }

        public void ShowShield()
        {
            // Shown whenever an immunity roll resists a skill in ApplySkill.
            SoundManager.Instance.Play(SoundManager.SOUND.SKILL_DEFENCE);
            AddSpineAnim(GetEffect(CommonData.PrefabsName.SHIELD));
        }

        public void ApplySkill(SkillBase skill)
        {
            bool isAct = true;

            // Monsters always receive the skill; only other hero types roll for immunity.
            if (this.HeroType != CommonData.HERO.MONSTER)
            {
                // A single uniform roll in [0, 1] is compared with the immunity rate. With a hero
                // rate of 0.2 and a pet bonus of 0.1, a roll of 0.25 is under 0.3, so the skill is
                // resisted.
                float per = Random.Range(0f, 1f);
                float rate = 0f;
                float pets = 0f;
                switch (skill.SkillType)
                {
                    case CommonData.SKILL_TYPE.SNAKE_POISON:
                    case CommonData.SKILL_TYPE.BEE_STINGER:
                    case CommonData.SKILL_TYPE.EARTHQUAKE:
                    case CommonData.SKILL_TYPE.BEE_SCRATCH:
                        {
                            // These four skill types share the general status-effect immunity, and
                            // pets add nothing to it.
                            rate = HeroData.Instance.GetHero(this.HeroType).ability_state_over_immunity;
                            if (per <= rate)
                            {
                                SelvaTec.Common.Util.Log("상태이상 무시");
                                isAct = false;
                            }
                        }
                        break;
                    case CommonData.SKILL_TYPE.SILENT:
                        {
                            pets = HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.SILENT_IMMUNITY);
                            rate = HeroData.Instance.GetHero(this.HeroType).ability_silent_immunity;
                            if (per <= (rate + pets))
                            {
                                isAct = false;
                            }
                        }
                        break;

                    case CommonData.SKILL_TYPE.ATTACK_POWER_DOWN:
                        {
                            pets = HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.POWER_DOWN_IMMUNITY);
                            rate = HeroData.Instance.GetHero(this.HeroType).ability_power_down_immunity;
                            if (per <= (rate + pets))
                            {
                                isAct = false;
                            }
                        }
                        break;

                    case CommonData.SKILL_TYPE.ATTACK_SPEED_DOWN:
                        {
                            rate = HeroData.Instance.GetHero(this.HeroType).ability_speed_down_immunity;
                            if (per <= rate)
                            {
                                isAct = false;
                            }
                        }
                        break;
                }
            }

            // A resisted skill falls through to the shield effect instead of being applied.
            if (isAct)
            {
                ActSkillSay(skill.SkillType);
                // A zero active time means an instant effect: it acts once and is never stored in
                // applySkillList.
                if (skill.SkillActiveTime == 0f)
                { //  일시 효과
                    SkillApplyData sad = new SkillApplyData(HeroType, skill);
                    ApplySkillAct(sad);
                }
                else
                {
                    // A timed skill's icon is created only on its first application; later
                    // applications reuse the stored entry and its icon.
                    if (!applySkillList.ContainsKey(skill.SkillType))
                    {   // 지속형은 최초 적용 
                        SkillApplyData sad = new SkillApplyData(HeroType, skill);
                        applySkillList.Add(skill.SkillType, sad);
                        ApplySkillIcon(sad);
                        ApplySkillAct(sad);
                    }
                    else
                    {   // 지속형 중첩 처리
                        SkillApplyData sad = applySkillList[skill.SkillType];
                        switch (sad.Skill.SkillType)
                        {
                            // Fire damage merges a repeat through AddSkillTime, while every other
                            // type merges through UpdateSkill. Both then act again below.
                            case CommonData.SKILL_TYPE.FIRE_DAMAGE: sad.AddSkillTime(skill); break;
                            default:
                                {
                                    sad.UpdateSkill(skill);
                                }
                                break;
                        }

                        ApplySkillAct(sad);
                    }
                }
            }
            else
            {
                ShowShield();
            }
        }

        /// <summary>
        /// 이펙트를 생성함 
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        protected GameObject GetEffect(CommonData.PrefabsName n)
        {
            // Returns an instance parented under this character that keeps the prefab's local x
            // and y and forces a local z of -0.1; returns null if the prefab is not registered.
            GameObject g = null;
            GameObject prefab = GetBase(n);
            if (prefab != null)
            {
                g = GameObject.Instantiate(prefab);
                g.transform.SetParent(this.gameObject.transform, false);
                g.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y, -0.1f);
            }
            return g;
        }

        /// <summary>
        /// 이펙트를 보여줌
        /// </summary>
        /// <param name="n"></param>
        protected void PlayEffect(CommonData.PrefabsName n)
        {
            // Plays a shared component from SkillEffectManager on this object instead of
            // instantiating a prefab; an unknown name is only logged.
            SkillComponent sp = SkillEffectManager.Instance.GetSkillComponent(n);
            if (sp != null)
            {
                sp.Play(this.gameObject);
            }
            else
            {
                SelvaTec.Common.Util.Log("Err > " + n);
            }
        }

        protected void ApplySkillIcon(SkillApplyData d)
        {
            GameObject g = null;
            // Only these six buff and debuff types get an icon; every other type leaves g null and
            // adds nothing.
            switch (d.Skill.SkillType)
            {
                case CommonData.SKILL_TYPE.CRITICAL_UP: g = GetEffect(CommonData.PrefabsName.CRITICAL_UP); break;
                case CommonData.SKILL_TYPE.ATTACK_SPEED_UP: g = GetEffect(CommonData.PrefabsName.SPEED_UP); break;
                case CommonData.SKILL_TYPE.ATTACK_SPEED_DOWN: g = GetEffect(CommonData.PrefabsName.SPEED_DOWN); break;
                case CommonData.SKILL_TYPE.ATTACK_POWER_UP: g = GetEffect(CommonData.PrefabsName.POWER_UP); break;
                case CommonData.SKILL_TYPE.ATTACK_POWER_DOWN: g = GetEffect(CommonData.PrefabsName.POWER_DOWN); break;
                case CommonData.SKILL_TYPE.DEFENCE_UP: g = GetEffect(CommonData.PrefabsName.DEFENCE_UP); break;
            }

            if (g != null)
            {
                // The icon joins the StateView row, and the entry keeps it so release can destroy
                // it.
                AddState(g);
                d.SetIcon(g);
            }
        }

        public bool ActiveSkill(CommonData.SKILL_TYPE st)
        {
            bool b = false;
            // Returns false before Init has created the dictionary.
            if (applySkillList != null)
            {
                b = applySkillList.ContainsKey(st);
            }
            return b;
        }

        protected void ApplySkillAct(SkillApplyData d)
        {
            ApplySkillActMotion(d);
            ApplySkillSay(d.Skill.SkillType);
            UpdateState();
        }

        protected void ApplySkillRelease(CommonData.SKILL_TYPE skill)
        {
            // Does nothing when the type is not active. Otherwise ApplySkillReleaseExpend runs
            // while the entry still exists, and ApplySkillReleaseAfter runs after it is gone.
            if (applySkillList.ContainsKey(skill))
            {
                ApplySkillReleaseExpend(skill);
                SkillApplyData sa = applySkillList[skill];
                if (sa != null && sa.EffectView != null)
                {
                    GameObject.Destroy(sa.EffectView);
                }
                applySkillList.Remove(skill);
                ApplySkillReleaseAfter(skill);
                ReleaseSkillSay(skill);
                UpdateState();
            }
        }

        protected virtual void ApplySkillReleaseAfter(CommonData.SKILL_TYPE skill)
        {

        }

        protected void AddSpineAnim(GameObject g, float xpos = 0f, float ypos = 0f, bool isFix = false, bool isState = false)
        {
            if (g != null)
            {
                // Non-fixed placement offsets the object's own position by xpos and ypos. Fixed
                // placement sets the world x and y to exactly xpos and ypos. In both cases z is
                // set 0.3 below the character's world z.
                if (!isFix)
                {
                    g.transform.SetParent(this.gameObject.transform, false);
                    g.transform.position = new Vector3(g.transform.position.x + xpos, g.transform.position.y + ypos, this.gameObject.transform.position.z - 0.3f);
                }
                else
                {
                    g.transform.SetParent(this.gameObject.transform, false);
                    g.transform.position = new Vector3(xpos, ypos, this.gameObject.transform.position.z - 0.3f);
                }

                // The object must carry a SkillAnimBase. Looping animations are not tracked or
                // destroyed here, so their owner must remove them.
                SkillAnimBase anim = g.GetComponent<SkillAnimBase>();
                if (anim.PlayType != SkillAnimBase.PLAY_TYPE.LOOP)
                {
                    anim.OnAttackEvent += Anim_OnAttackEvent;
                    anim.OnAnimCompleteEvent += Anim_OnAnimCompleteEvent;
                    SkillAnimList.Add(anim);
                }

                // Reparenting keeps the local offset it had under the character, which is now
                // measured from StateContainer.
                if (isState)
                {
                    g.transform.SetParent(StateContainer.transform, false);
                }
            }
        }

        private void Anim_OnAnimCompleteEvent(SkillAnimBase anim)
        {
            // The check skips animations that this character does not track.
            if (SkillAnimList.Contains(anim))
            {
                SkillAnimList.Remove(anim);
                Object.Destroy(anim.gameObject);
            }
        }

        private void Anim_OnAttackEvent(SkillAnimBase anim)
        {
        }

        public void PlayerSelected()
        {
            SetStateView(true);
            PlayerSelectedAct();
            // Every selection also records an entry for this hero through AddStateOverClear.
            AchievementsData.Instance.AddStateOverClear(HeroType);
        }

        public void MummyBatRelease()
        {
            MummyBatReleaseAct();
        }

        protected virtual void MummyBatReleaseAct()
        {

        }

        protected void SetStateView(bool isShow)
        {
            // Each child of StateView must have a StateManager, because it is initialised
            // unchecked whenever the view is shown.
            StateView.SetActive(isShow);
            if(isShow) {
                for (int i = 0, max = StateView.transform.childCount; i < max; i++) {
                    Transform tr = StateView.transform.GetChild(i);
                    if(tr != null) {
                        StateManager sm = tr.gameObject.GetComponent<StateManager>();
                        sm.Init();
                    }
                }
            }
            // The icon row is re-laid out whether the view is being shown or hidden.
            UpdateStateView();
        }

        public void SetAttack()
        {
            AttackAct();
        }

        protected void AddSkill(SkillBase skill)
        {
            Skills.Add(skill);
        }

        protected void AttachAndAddSkill(SkillBase skill)
        {
            // The slot index is the skill count before adding, so the nth skill added goes into
            // attached slot n, if such a slot exists.
            SetSkill(Skills.Count, skill);
            Skills.Add(skill);
            skill.Unlock();
        }

        public void SetSkill(int idx, SkillBase s)
        {
            // An index outside AttachedSkill is ignored. If s is already attached elsewhere, the
            // two slots swap. Example: slots [A, B] with SetSkill(0, B) gives find 1 and cs A, so
            // the result is [B, A]. Otherwise the displaced skill is released.
            if (idx < AttachedSkill.Count)
            {
                int find = AttachedSkill.IndexOf(s);
                SkillBase cs = AttachedSkill[idx];
                if (find != -1)
                {
                    AttachedSkill[find] = cs;
                }
                else if (cs != null)
                {
                    cs.SetRelease();
                }
                AttachedSkill[idx] = s;
                s.SetAttach();
                UpdateState();
            }
        }

        public void InitPlayerBase()
        {
            InitPlayer();
        }

        public void PlayerInit()
        {
            // Missile-death callbacks from the previous round are dropped before the subclass
            // reinitialises.
            if (MisileDieList.Count > 0) MisileDieList.Clear();
            PlayerInitProc();
        }

        protected virtual void PlayerInitProc()
        {

        }

        protected virtual void PlayerSelectedAct()
        {

        }

        protected virtual void ApplySkillActMotion(SkillApplyData d)
        {
        }

        protected virtual void ApplySkillReleaseExpend(CommonData.SKILL_TYPE skill) { }

        /// <summary>
        /// Play설정 및 크리티컬을 포함한 값설정 
        /// </summary>
        protected virtual void InitPlayer()
        {

        }

        protected virtual void UpdatePlayer()
        {

        }

        protected virtual void AttackAct()
        {

        }

        protected virtual void UpdateState()
        {

        }

        public virtual void AttackMissileTarget(PlayerBase p)
        {

        }

        /// <summary>
        /// 물리공격력 구하기 
        /// </summary>
        public virtual long PhysicalAttackPower
        {
            get
            {
                // The base returns 0 here and for magical power, so AllAttackPower is 0 unless a
                // subclass overrides them.
                return 0;
            }
        }

        /// <summary>
        /// 마법 공격력 구하기 
        /// </summary>
        public virtual long MagicalAttackPower
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// 모두 공격력 구하기 
        /// </summary>
        public virtual long AllAttackPower
        {
            get
            {
                return PhysicalAttackPower + MagicalAttackPower;
            }
        }

        /// <summary>
        /// 공격 부모위치 설정
        /// </summary>
        public virtual Vector3 AttackPosition
        {
            get
            {
                return Vector3.zero;
            }
        }

        public virtual Vector3 AttackFixPosition
        {
            get
            {
                return Vector3.zero;
            }
        }

        protected virtual void UpdateSilentCount(int c)
        {

        }

        protected virtual void SetSilent(bool isShow, int count = 0)
        {

        }

        public virtual bool Damaged(PlayerBase p, CommonData.ATTACK_RANGE attackRange, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.SKILL_TYPE skill)
        {
            return false;
        }

        public virtual void Healing(long heal)
        {

        }

        public virtual void AddFeverCharge(float p)
        {

        }

        /// <summary>
        /// 스테이트뷰 내의 이펙트 제거
        /// </summary>
        protected void InitStateView()
        {
            // Unity defers Destroy to the end of the frame, so childCount stays the same during
            // the loop and forward indexing reaches every child.
            Transform ts = StateView.transform;
            for (int i = 0, max = ts.childCount; i < max; i++)
            {
                Transform bt = ts.GetChild(i);
                if (bt != null)
                {
                    GameObject.Destroy(bt.gameObject);
                }
            }
        }

        public void SetAttackTarget(bool isAct)
        {
            if (isAct)
            {
                // The aiming marker is placed under SkillAlarm. Hiding it destroys the object but
                // leaves the field holding a reference.
                GameObject g = GetBase(CommonData.PrefabsName.SKILL_AIMING);
                AttackTargetEffect = GameObject.Instantiate(g);
                SetSkillAlarm(AttackTargetEffect);
            }
            else
            {
                if (AttackTargetEffect != null)
                {
                    GameObject.Destroy(AttackTargetEffect);
                }
            }
        }

        protected virtual void AddState(GameObject obj)
        {
            if (obj != null)
            {
                // Local values are kept, so the icon's position comes from the following
                // re-layout.
                obj.transform.SetParent(StateView.transform, false);
                UpdateStateView();
            }
        }

        void Sm_OnStateEndEvent(GameObject g)
        {
            GameObject.Destroy(g);
            // Destroy is deferred, so the re-layout waits 0.1 seconds until the ended icon is no
            // longer counted among the children.
            StartCoroutine("UpdateDelay");
        }

        IEnumerator UpdateDelay()
        {
            yield return new WaitForSeconds(0.1f);
            UpdateStateView();
        }

        private void UpdateStateView()
        {
            // Heroes get a shifted, centred row and monsters a row starting at zero; any other
            // player type leaves the layout unchanged.
            switch (this.PlayerType)
            {
                case CommonData.PLAYER_TYPE.HERO: SetStateCenter(); break;
                case CommonData.PLAYER_TYPE.MONSTER: SetStateSeq(); break;
            }
        }

        private void SetStateSeq()
        {
            int max = StateView.transform.childCount;
            if (max != 0)
            {
                // Icons are placed 0.6 apart from local x 0, so three icons sit at 0, 0.6 and 1.2;
                // the container itself is not moved.
                float term = 0.6f;  // 거리
                float iconX = 0f;
                for (int i = 0; i < max; i++)
                {
                    Transform t = StateView.transform.GetChild(i);
                    if (t != null)
                    {
                        t.localPosition = new Vector3(iconX, 0f, 0f);
                        iconX += term;
                    }
                }
            }
        }

        private void SetStateCenter()
        {
            int max = StateView.transform.childCount;
            if (max != 0)
            {
                // For heroes the whole row is shifted by a table offset for the icon count, so
                // three icons move it to -0.619. More than five icons reuse the last table offset.
                float xpos = StateIconPos[Mathf.Min(max, StateIconPos.Length) - 1];
                StateView.transform.localPosition = new Vector3(xpos, 0f, 0f);

                // Spacing matches the monster row: icons sit at 0, 0.6, 1.2 and so on, inside the
                // shifted container.
                float term = 0.6f;  // 거리
                float iconX = 0f;
                for (int i = 0; i < max; i++)
                {
                    Transform t = StateView.transform.GetChild(i);
                    if (t != null)
                    {
                        t.localPosition = new Vector3(iconX, 0f, 0f);
                        iconX += term;
                    }
                }
            }
        }

        protected virtual void RemoveState()
        {
        }

        protected void OnDamage(long dmg, CommonData.DAMAGE_TYPE dt)
        {
            // Display listeners receive this character, the damage amount and its type.
            if (OnDamagedDisplayEvent != null)
            {
                OnDamagedDisplayEvent(this, dmg, dt);
            }
        }

        public virtual void ActSkillSay(CommonData.SKILL_TYPE st)
        {

        }

        public virtual void ApplySkillSay(CommonData.SKILL_TYPE skill)
        {

        }

        public virtual void ReleaseSkillSay(CommonData.SKILL_TYPE skill)
        {

        }

        public void SetStateContainer(bool isShow)
        {
            StateContainer.SetActive(isShow);
        }

        /// <summary>
        /// 헤드샷 애니메이션 설정 
        /// </summary>
        /// <param name="obj"></param>
        protected void SetHeadShotAnim(GameObject obj)
        {
            // Marks the character for a head-shot death, attaches the animation at ApplePoint and
            // listens for its completion. The object must carry a HeadShotManager.
            if (obj != null)
            {
                isHeadShot = true;
                obj.transform.SetParent(ApplePoint.transform, false);
                headShotManager = obj.GetComponent<HeadShotManager>();
                headShotManager.OnCompleteEvent += HeadShotManager_OnCompleteEvent;
            }
        }

        private void HeadShotManager_OnCompleteEvent(bool isSuccess)
        {
            // The head-shot object is removed and the state row restored. The whole character is
            // deactivated only if it died while the shot still counted.
            GameObject.Destroy(headShotManager.gameObject);
            SetStateContainer(true);
            if (isHeadShot && isDead)
            {
                CommonUtil.SetActive(this.gameObject, false);
            }
        }

        public void HeadShotAct(bool isHead)
        {
            if (headShotManager != null)
            {
                // A miss clears the head-shot flag, so the completion handler will not deactivate
                // the character.
                if (!isHead)
                {
                    isHeadShot = false;
                }
                headShotManager.Shot(isHead);
            }
        }

        /// <summary>
        /// 스킬 알람 위치에 오브젝트 배치
        /// </summary>
        /// <param name="obj"></param>
        protected void SetSkillAlarm(GameObject obj)
        {
            // Parents the object under SkillAlarm, keeping the object's local values.
            if (obj != null)
            {
                obj.transform.SetParent(SkillAlarm.transform, false);
            }
        }

        /// <summary>
        /// 도발 애니메이션 
        /// </summary>
        protected void SetProvoke()
        {
            // Plays the shared provoke effect at SkillAlarm; nothing happens if the component is
            // not found.
            SkillComponent skillComponent = SkillEffectManager.Instance.GetSkillComponent(CommonData.PrefabsName.SKILL_PROVEK);
            if (skillComponent != null)
            {
                skillComponent.Play(this.SkillAlarm);
            }
        }

        public void SetAim(AimManager aim)
        {
            // Passing null just clears the field; a non-null aim is moved under SkillAlarm.
            this.aimManager = aim;
            if (this.aimManager != null)
            {
                this.aimManager.gameObject.transform.SetParent(SkillAlarm.transform, false);
            }
        }

        public void ReleaseAim()
        {
            if (aimManager != null)
            {
                aimManager.Release();
            }
            // The reference is cleared even when no aim was set.
            aimManager = null;
        }

        public event PlayerBaseDamagedDelegate OnDamagedDisplayEvent;

        public event PlayerBaseDieDelegate OnDieEvent;

        event PlayerBaseMisileDieDelegate OnMissileDieEvent;

        protected void DebuffBlink(bool isAct = true)
        {
            if (isAct)
            {
                // The flag prevents a second blink coroutine from starting while one is already
                // running.
                if (!isDebuffBlink)
                {
                    isDebuffBlink = true;
                    StartCoroutine("DebuffBlinkAct");
                }
            }
            else
            {
                isDebuffBlink = false;
                // StopCoroutine by name matches the name-based StartCoroutine above. Colours then
                // return to white.
                StopCoroutine("DebuffBlinkAct");
                InitColor();
            }
        }

        public void InitColor()
        {
            SpineAnim.Skeleton.SetColor(Color.white);
            if (ColorMaterial != null) ColorMaterial.color = Color.white;
        }

        IEnumerator DebuffBlinkAct()
        {
            float checker = 0f;
            bool toDebuff = true;
            // Speed is fixed from the first frame's deltaTime. At 60 fps it is about 0.167, so
            // checker, computed as 1 - 0.833^n, passes 0.95 after 17 frames, which is the length
            // of each half of the blink.
            float speed = 10 * Time.deltaTime;
            while (true)
            {
                Color c = Color.white;
                if (toDebuff)
                {
                    c = ToChange(SpineAnim.skeleton.GetColor(), debuffBlinkColor, speed);
                }
                else
                {
                    c = ToChange(SpineAnim.skeleton.GetColor(), originalColor, speed);
                }

                // checker approaches 1 by the same fraction per frame. Crossing 0.95 snaps the
                // colour to its target and reverses the direction.
                checker = Mathf.Lerp(checker, 1f, speed);
                if (checker >= 0.95f)
                {
                    checker = 0f;
                    if (toDebuff)
                    {
                        toDebuff = false;
                        c = debuffBlinkColor;
                    }
                    else
                    {
                        toDebuff = true;
                        c = originalColor;
                    }
                }

                SpineAnim.skeleton.SetColor(c);
                if (ColorMaterial != null) ColorMaterial.color = c;
                // The loop never ends by itself; only DebuffBlink(false) stops it.
                yield return null;
            }
        }

        Color ToChange(Color f, Color t, float speed)
        {
            // Each channel moves the fraction speed toward its target, and Mathf.Lerp clamps that
            // fraction to [0, 1]. The three-argument Color constructor sets alpha to 1.
            float r = Mathf.Lerp(f.r, t.r, speed);
            float g = Mathf.Lerp(f.g, t.g, speed);
            float b = Mathf.Lerp(f.b, t.b, speed);
            return new Color(r, g, b);
        }

        public void StartAni()
        {
            if (SpineAnim != null) SpineAnim.timeScale = 1f;
        }


        public void PauseAni()
        {
            // A time scale of 0 freezes the Spine animation until StartAni restores 1.
            if (SpineAnim != null) SpineAnim.timeScale = 0f;
        }

        protected void OnDie(CommonData.SKILL_TYPE skill)
        {
            isDead = true;
            ReleaseAim();
            ShowFocus(false);
            // Missile-death callbacks run only when at least one die listener is subscribed; they
            // follow it in registration order.
            if (OnDieEvent != null)
            {
                OnDieEvent(this, skill);
                int max = MisileDieList.Count;
                for (int i = 0; i < max; i++) {
                    MisileDieList[i](this, skill);
                }
            }
            // A head-shot death hides only the Spine object, so the head-shot animation can finish
            // before its completion handler deactivates the character.
            if (isHeadShot)
            {
                CommonUtil.SetActive(SpineAnim.gameObject, false);
            }
            else
            {
                CommonUtil.SetActive(this.gameObject, false);
            }
        }

        public void SetMisileDie(PlayerBaseMisileDieDelegate e)
        {
            // Requires Init to have created the list. Entries accumulate until PlayerInit clears
            // them.
            MisileDieList.Add(e);
        }

        protected void OnAttackEventAct(HeroManager h, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.NORMAL_ATTACK_TYPE at, CommonData.SKILL_TYPE skill)
        {
            // Subclasses call this to forward an attack's damages, damage type, attack types and
            // skill to subscribers; nothing is raised without subscribers.
            if (OnAttackEvent != null)
            {
                OnAttackEvent(h, pdmg, mdmg, dt, hat, at, skill);
            }
        }
    }
}
