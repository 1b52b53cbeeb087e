using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Player
{
    /// <summary>
    /// Base of every monster and boss. A subclass names the monster, its stand type, defences,
    /// energy range, idle and hit motions and its leveled magic; this base keeps its energy, takes
    /// hits through the defences, dies, moves in the formation, plays its Spine motions and casts
    /// its magic on timers. Bosses add per-level skill chances and check timers, and the dragon
    /// reports its flight through the dragon events.
    /// </summary>
    public class MonsterBase : PlayerBase
    {
        public delegate void MonsterBaseDelegate();
        public delegate void MonsterBaseSkillDelegate(MonsterBase mb, SkillBase skill);
        public delegate void MonsterBaseDragonAttackDelegate(int area);

        /// <summary>
        /// Point missiles fly to and damage numbers rise from.
        /// </summary>
        public GameObject AttackPoint;

        protected string monsterName = string.Empty;
        protected long currentEnergy = 0;
        protected long fullEnergy = 0;

        private long minEnergy = 0;
        private long maxEnergy = 0;
        /// <summary>
        /// Share of physical and of magic damage blocked, 0 to 1.
        /// </summary>
        private float defence = 0f;
        private float magicDefence = 0f;

        private string idleName = null;
        private string damagedName = null;

        private List<SkillActData> skillActList;
        /// <summary>
        /// Magic whose motion is playing; it is cast when the motion ends.
        /// </summary>
        private SkillActData actSkillData = null;

        private List<SkillPerData> bossSkillPerList;
        private SkillPerData bossSkillPer = null;
        private float skillActTime = 0f;
        private float dfActTime = 0f;
        private bool spineActPlayCheck = true;
        private bool criticalLock = false;

        private CommonData.MONSTER_STATE state = CommonData.MONSTER_STATE.IDLE;

        private bool isMove = false;
        private Vector3 toPosition;
        private const float MoveSpeed = 10f;

        private MonsterBaseDelegate onDamagedCallback;

        public event MonsterBaseSkillDelegate OnSkillActEvent;
        public event MonsterBaseDelegate OnMoveCompleteEvent;
        public event MonsterBaseDelegate OnHeroReadyEvent;

        public event MonsterBaseDelegate OnDragonFlyStartEvent;
        public event MonsterBaseDelegate OnDragonFly1Event;
        public event MonsterBaseDelegate OnDragonFly2Event;
        public event MonsterBaseDelegate OnDragonFlyCompleteEvent;
        public event MonsterBaseDelegate OnDragonAttackReadyEvent;
        public event MonsterBaseDragonAttackDelegate OnDragonAttackEvent;
        public event MonsterBaseDelegate OnDragonAttackCompleteEvent;
        public event MonsterBaseDelegate OnDragonGroundStartEvent;
        public event MonsterBaseDelegate OnDragonGroundCompleteEvent;

        #region 생성

        protected override void InitPlayer()
        {
            PlayerType = CommonData.PLAYER_TYPE.MONSTER;
            HeroType = CommonData.HERO.MONSTER;

            skillActList = new List<SkillActData>();
            bossSkillPerList = new List<SkillPerData>();

            InitMonster();
            SetMotionName();

            SpineAnim.AnimationState.Complete += AnimationState_Complete;
            SpineAnim.AnimationState.Event += AnimationState_Event;
        }

        /// <summary>
        /// Takes a pooled clone into play: alive, back at full energy, idle, with no effects,
        /// magic timers restarted.
        /// </summary>
        protected override void PlayerInitProc()
        {
            isDead = false;
            isFront = false;
            isProvokeAct = false;
            isHeadShot = false;
            isMove = false;
            criticalLock = false;
            spineActPlayCheck = true;
            actSkillData = null;
            AddDefencePer = 0f;
            state = CommonData.MONSTER_STATE.IDLE;

            ClearApplySkill();
            aimManager = null;
            ShowFocus(false);

            Show();
            CommonUtil.SetActive(SpineAnim.gameObject, true);
            SpineAnim.timeScale = 1f;
            SetStateContainer(true);
            CommonUtil.SetActive(StateView, true);
            InitColor();

            for (int i = 0, max = skillActList.Count; i < max; i++)
            {
                skillActList[i].Init();
            }

            SetIDLE();
            MonsterInit();

            InitEnergy();
            InitComplete();
        }

        /// <summary>
        /// Energy for this life: a random value in the energy range, raised by the stage's
        /// monster energy rate for the current level.
        /// </summary>
        private void InitEnergy()
        {
            long e = minEnergy + (long)((maxEnergy - minEnergy) * Random.Range(0f, 1f));

            fullEnergy = (long)(e * StageData.Instance.MonsterEnergyPer);
            currentEnergy = fullEnergy;
        }

        #endregion

        #region 서브클래스 설정

        protected virtual void InitMonster()
        {
        }

        protected virtual void SetMotionName()
        {
        }

        /// <summary>
        /// Runs each time the monster is taken into play, before its energy is set.
        /// </summary>
        protected virtual void MonsterInit()
        {
        }

        /// <summary>
        /// Runs each time the monster is taken into play, once its energy is set.
        /// </summary>
        protected virtual void InitComplete()
        {
        }

        protected virtual void AnimationComplete(string currentName)
        {
        }

        protected virtual void AnimationEvent(string eventName)
        {
        }

        /// <summary>
        /// Runs after a hit the monster survived, with the damage it took.
        /// </summary>
        protected virtual void SetDanageAct(long dmg)
        {
        }

        /// <summary>
        /// Runs every frame while the monster is alive.
        /// </summary>
        protected virtual void UpdateExtend()
        {
        }

        public virtual void ActionModeStart()
        {
        }

        protected virtual void DragonBreathEndProc()
        {
        }

        protected void SetDefence(float d)
        {
            defence = d;
        }

        protected void SetMagicDefence(float d)
        {
            magicDefence = d;
        }

        protected void SetEnergyRange(long min, long max)
        {
            minEnergy = min;
            maxEnergy = max;
        }

        protected void SetIdleName(string n)
        {
            idleName = n;
        }

        protected void SetDamagedName(string n)
        {
            damagedName = n;
        }

        /// <summary>
        /// Adds a leveled magic cast with motion aniName; the caller adds its level bands. A
        /// front magic is only cast while the monster is in front.
        /// </summary>
        protected SkillActData SetSkill(string aniName, CommonData.MONSTER_MAGIC magic, CommonData.MONSTER_STATE ms, bool front)
        {
            SkillActData d = new SkillActData(aniName, CommonData.GetMonsterSkill(magic), ms, front);
            skillActList.Add(d);
            return d;
        }

        #endregion

        #region 보스 스킬

        /// <summary>
        /// Adds a boss row used up to stage level lv: seconds between skill checks, seconds between
        /// debuff checks, and one chance per boss skill.
        /// </summary>
        protected void AddBossSkillPer(int lv, float skillTerm, float debuffTerm, float[] per)
        {
            bossSkillPerList.Add(new SkillPerData(lv, skillTerm, debuffTerm, per));
        }

        /// <summary>
        /// Row for the current stage level: the first whose level is not below it, else the last.
        /// </summary>
        private SkillPerData CurrentSkillPer()
        {
            SkillPerData d = null;
            int lv = StageData.Instance.StageLevel;
            for (int i = 0, max = bossSkillPerList.Count; i < max; i++)
            {
                if (lv <= bossSkillPerList[i].LevelBelow)
                {
                    d = bossSkillPerList[i];
                    break;
                }
            }

            if (d == null && bossSkillPerList.Count > 0)
            {
                d = bossSkillPerList[bossSkillPerList.Count - 1];
            }
            return d;
        }

        /// <summary>
        /// Restarts both check timers with the terms of the current level's row.
        /// </summary>
        protected void InitSkillCheckTime()
        {
            bossSkillPer = CurrentSkillPer();
            skillActTime = 0f;
            dfActTime = 0f;
        }

        protected float[] ChooseSkillPer()
        {
            SkillPerData d = CurrentSkillPer();
            return (d != null) ? d.ActPer : new float[0];
        }

        protected float BossSkillCheckTime
        {
            get { return (bossSkillPer != null) ? bossSkillPer.SkillTerm : 0f; }
        }

        protected float BossDFCheckTime
        {
            get { return (bossSkillPer != null) ? bossSkillPer.DebuffTerm : 0f; }
        }

        protected float SkillActTime
        {
            get { return skillActTime; }
            set { skillActTime = value; }
        }

        protected float DFActTime
        {
            get { return dfActTime; }
            set { dfActTime = value; }
        }

        /// <summary>
        /// False while a skill pause froze the boss's animation, until it is resumed.
        /// </summary>
        protected bool SpineActPlayCheck
        {
            get { return spineActPlayCheck; }
            set { spineActPlayCheck = value; }
        }

        /// <summary>
        /// Casts a skill now: the battle applies it to its targets.
        /// </summary>
        protected void SkillEventAct(SkillBase skill)
        {
            if (OnSkillActEvent != null)
            {
                OnSkillActEvent(this, skill);
            }
        }

        #endregion

        #region 상태

        public CommonData.MONSTER_STATE State
        {
            get { return state; }
            set { state = value; }
        }

        public long CurrentEnergy
        {
            get { return currentEnergy; }
        }

        public long FullEnergy
        {
            get { return fullEnergy; }
        }

        public bool Compare(GameObject obj)
        {
            return this.gameObject == obj;
        }

        /// <summary>
        /// Sets the one callback told after every hit or heal (the boss gauge).
        /// </summary>
        public void SetOnDamagedEven(MonsterBaseDelegate e)
        {
            onDamagedCallback = e;
        }

        /// <summary>
        /// The monster has arrived in the battle; its magic timers run from now.
        /// </summary>
        public void SetPlayState()
        {
            if (state == CommonData.MONSTER_STATE.IDLE)
            {
                state = CommonData.MONSTER_STATE.PLAY;
            }
        }

        /// <summary>
        /// Stops acting and stands idle (the battle is over or paused).
        /// </summary>
        public void SetIdle()
        {
            state = CommonData.MONSTER_STATE.IDLE;
            actSkillData = null;
            SetIDLE();
        }

        /// <summary>
        /// While locked (the dragon in flight), hits cannot be critical.
        /// </summary>
        protected void SetCriticalLock(bool isLock)
        {
            criticalLock = isLock;
        }

        public override Vector3 AttackPosition
        {
            get { return AttackPoint.transform.position; }
        }

        public override Vector3 AttackFixPosition
        {
            get { return AttackPoint.transform.position; }
        }

        #endregion

        #region 이동

        public void SetPosition(Vector3 p)
        {
            isMove = false;
            toPosition = p;
            transform.localPosition = p;
        }

        public void ToMove(Vector3 p)
        {
            toPosition = p;
            isMove = true;
        }

        public void SetFront()
        {
            isFront = true;
        }

        public void SetFront(Vector3 p)
        {
            ToMove(p);
            SetFront();
        }

        public void SetBack()
        {
            isFront = false;
        }

        public void SetBack(Vector3 p)
        {
            ToMove(p);
            SetBack();
        }

        private void MoveUpdate()
        {
            Vector3 t = Vector3.MoveTowards(transform.localPosition, toPosition, MoveSpeed * Time.deltaTime);
            transform.localPosition = t;

            if (Vector3.Distance(t, toPosition) <= 0.05f)
            {
                isMove = false;
                transform.localPosition = toPosition;
                if (OnMoveCompleteEvent != null)
                {
                    OnMoveCompleteEvent();
                }
            }
        }

        #endregion

        #region 업데이트

        protected override void UpdatePlayer()
        {
            if (isDead)
            {
                return;
            }

            if (isMove)
            {
                MoveUpdate();
            }

            if (CommonState.State == CommonData.PLAY_STATE.PLAY && state == CommonData.MONSTER_STATE.PLAY)
            {
                MagicUpdate();
            }

            UpdateExtend();
        }

        /// <summary>
        /// Every magic timer runs each frame; the first magic that fires this frame is cast.
        /// </summary>
        private void MagicUpdate()
        {
            int lv = StageData.Instance.StageLevel;
            SkillActData act = null;
            for (int i = 0, max = skillActList.Count; i < max; i++)
            {
                SkillActData d = skillActList[i];
                if (d.IsAct(lv, Time.deltaTime) && act == null)
                {
                    if (!d.Front || isFront)
                    {
                        act = d;
                    }
                }
            }

            if (act != null)
            {
                actSkillData = act;
                state = act.SkillState;
                SetMotion(act.SkillAniName, false);
            }
        }

        #endregion

        #region 모션

        protected void SetMotion(string n, bool loop = false)
        {
            if (n != null)
            {
                SpineAnim.AnimationState.SetAnimation(0, n, loop);
            }
        }

        protected void SetIDLE()
        {
            SetMotion(idleName, true);
        }

        private void AnimationState_Complete(Spine.TrackEntry trackEntry)
        {
            if (isDead)
            {
                return;
            }

            string n = trackEntry.Animation.Name;
            if (actSkillData != null && actSkillData.SkillAniName.Equals(n))
            {
                SkillBase skill = actSkillData.Skill;
                actSkillData = null;
                state = CommonData.MONSTER_STATE.PLAY;
                SkillEventAct(skill);
                SetIDLE();
            }
            else if (damagedName != null && damagedName.Equals(n))
            {
                SetIDLE();
            }

            AnimationComplete(n);
        }

        private void AnimationState_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (!isDead)
            {
                AnimationEvent(e.Data.Name);
            }
        }

        #endregion

        #region 피해

        /// <summary>
        /// A ground-only attack misses a flying monster and a sky-only attack misses one on the
        /// ground.
        /// </summary>
        private bool InRange(CommonData.ATTACK_RANGE ar)
        {
            bool ret = true;
            switch (ar)
            {
                case CommonData.ATTACK_RANGE.GROUND:
                    ret = standType != CommonData.STAND_TYPE.FLY;
                    break;
                case CommonData.ATTACK_RANGE.SKY:
                    ret = standType != CommonData.STAND_TYPE.GROUND;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Damage left after a defence share (plus any defence buff) is blocked.
        /// </summary>
        private long AfterDefence(long dmg, float d)
        {
            float block = System.Math.Max(0f, System.Math.Min(1f, d + AddDefencePer));
            return (long)(dmg * (1f - block));
        }

        /// <summary>
        /// Takes a hero's hit. An invincible monster shows the invincible mark (-2) and a miss
        /// shows the miss mark (-1); otherwise the damage left after the defences, raised by the
        /// attacker's boss and the pet's flying-monster bonus, comes off the energy (in time attack
        /// the energy stays and the damage only scores). A head shot kills any monster but a boss.
        /// </summary>
        public override bool Damaged(PlayerBase p, CommonData.ATTACK_RANGE attackRange, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.SKILL_TYPE skill)
        {
            if (isDead)
            {
                return false;
            }

            if (state == CommonData.MONSTER_STATE.INVINCIBILITY)
            {
                OnDamage(-2, CommonData.DAMAGE_TYPE.MISS);
                return false;
            }

            if (!InRange(attackRange))
            {
                OnDamage(-1, CommonData.DAMAGE_TYPE.MISS);
                return false;
            }

            long dmg = 0;
            if (skill == CommonData.SKILL_TYPE.HEAD_SHOT && !isBoss)
            {
                dmg = currentEnergy;
            }
            else
            {
                dmg = AfterDefence(pdmg, defence) + AfterDefence(mdmg, magicDefence);

                float bossAdd = HeroData.Instance.GetHero(p.HeroType).BossAddDamage(Monster);
                if (bossAdd > 0f)
                {
                    dmg += (long)(dmg * bossAdd);
                }

                if (standType != CommonData.STAND_TYPE.GROUND)
                {
                    float fly = HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.FLY_MONSTER_DAMAGE);
                    if (fly > 0f)
                    {
                        dmg += (long)(dmg * fly);
                    }
                }
            }

            if (dmg < 0)
            {
                dmg = 0;
            }

            if (criticalLock && dt == CommonData.DAMAGE_TYPE.CRITICAL)
            {
                dt = CommonData.DAMAGE_TYPE.NORMAL;
            }

            if (CommonState.GameMode != CommonData.GAME_MODE.TIME_ATTACK)
            {
                currentEnergy -= dmg;
                if (currentEnergy < 0)
                {
                    currentEnergy = 0;
                }
            }

            OnDamage(dmg, dt);
            if (onDamagedCallback != null)
            {
                onDamagedCallback();
            }

            if (currentEnergy <= 0)
            {
                Die(skill);
            }
            else
            {
                SetDanageAct(dmg);
                if (state == CommonData.MONSTER_STATE.PLAY && damagedName != null)
                {
                    SetMotion(damagedName, false);
                }
            }

            return true;
        }

        public override void Healing(long heal)
        {
            if (!isDead)
            {
                currentEnergy += heal;
                if (currentEnergy > fullEnergy)
                {
                    currentEnergy = fullEnergy;
                }
                if (onDamagedCallback != null)
                {
                    onDamagedCallback();
                }
            }
        }

        private void Die(CommonData.SKILL_TYPE skill)
        {
            state = CommonData.MONSTER_STATE.DIE;
            actSkillData = null;
            ClearApplySkill();
            isProvokeAct = false;
            AddDefencePer = 0f;
            OnDie(skill);
        }

        #endregion

        #region 스킬 적용

        /// <summary>
        /// What a skill does to a monster: heal, defence up, provoke (the monster is held in
        /// front) and the head shot apple.
        /// </summary>
        protected override void ApplySkillActMotion(SkillApplyData d)
        {
            switch (d.Skill.SkillType)
            {
                case CommonData.SKILL_TYPE.HEALING:
                    PlayEffect(CommonData.PrefabsName.SKILL_HEALING);
                    Healing((long)(fullEnergy * d.Skill.SkillPower));
                    break;
                case CommonData.SKILL_TYPE.DEFENCE_UP:
                    PlayEffect(CommonData.PrefabsName.SKILL_DEFENCE_UP);
                    AddDefencePer = d.Skill.SkillPower;
                    break;
                case CommonData.SKILL_TYPE.PROVOKE:
                    isProvokeAct = true;
                    SetProvoke();
                    break;
                case CommonData.SKILL_TYPE.HEAD_SHOT:
                    SetHeadShotAnim(GetEffect(CommonData.PrefabsName.SKILL_HEADSHOT));
                    break;
            }
        }

        protected override void ApplySkillReleaseExpend(CommonData.SKILL_TYPE skill)
        {
            switch (skill)
            {
                case CommonData.SKILL_TYPE.DEFENCE_UP:
                    AddDefencePer = 0f;
                    break;
                case CommonData.SKILL_TYPE.PROVOKE:
                    isProvokeAct = false;
                    break;
            }
        }

        #endregion

        #region 드래곤

        public void DragonBreathEnd()
        {
            DragonBreathEndProc();
        }

        protected void DragonFlyStart()
        {
            if (OnDragonFlyStartEvent != null) OnDragonFlyStartEvent();
        }

        protected void DragonFly1()
        {
            if (OnDragonFly1Event != null) OnDragonFly1Event();
        }

        protected void DragonFly2()
        {
            if (OnDragonFly2Event != null) OnDragonFly2Event();
        }

        protected void DragonFlyComplete()
        {
            if (OnDragonFlyCompleteEvent != null) OnDragonFlyCompleteEvent();
        }

        protected void DragonAttack(int area)
        {
            if (OnDragonAttackEvent != null) OnDragonAttackEvent(area);
        }

        protected void DragonAttackComplete()
        {
            if (OnDragonAttackCompleteEvent != null) OnDragonAttackCompleteEvent();
        }

        protected void DragonGroundStart()
        {
            if (OnDragonGroundStartEvent != null) OnDragonGroundStartEvent();
        }

        protected void DragonGroundComplete()
        {
            if (OnDragonGroundCompleteEvent != null) OnDragonGroundCompleteEvent();
        }

        #endregion
    }
}
