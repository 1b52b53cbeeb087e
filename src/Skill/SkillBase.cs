using System;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Save;

namespace SelvaTec.Skill {

    /// <summary>
    /// Base of every hero and monster skill. A subclass sets who owns it, what it targets and
    /// its effect, cool-down and active time, and adds one grade per skill level. A hero skill's
    /// level and lock state are the saved ones in HeroData (level 0 = locked); the slot it is
    /// attached to and its cool-down live here.
    /// </summary>
    public class SkillBase {

        /// <summary>
        /// One row of the grade table: the hero level a level needs, the gold it costs, and the
        /// power and hit count it gives.
        /// </summary>
        protected class SkillGrade {
            public int requireLevel;
            public long upgradePrice;
            public float power;
            public int count;

            public SkillGrade(int lv, long price, float p, int c) {
                requireLevel = lv;
                upgradePrice = price;
                power = p;
                count = c;
            }
        }

        protected CommonData.HERO owner = CommonData.HERO.NONE;
        protected CommonData.SKILL_CODE skillCode = CommonData.SKILL_CODE.NONE;
        protected CommonData.SKILL_TYPE skillType = CommonData.SKILL_TYPE.NONE;
        protected CommonData.TARGET_GROUP targetGroup = CommonData.TARGET_GROUP.NONE;
        protected CommonData.SKILL_TARGET target = CommonData.SKILL_TARGET.SELF;
        protected CommonData.ATTACK_RANGE attackRange = CommonData.ATTACK_RANGE.BOTH;

        protected string iconPath = null;
        protected CommonData.PrefabsName skillIconPrefab = CommonData.PrefabsName.NONE;
        protected CommonData.PrefabsName skillEffectPrefab = CommonData.PrefabsName.NONE;
        /// <summary>
        /// Effect shown on the caster itself (ApplySkillOwn); NONE means the caster shows nothing.
        /// </summary>
        protected CommonData.PrefabsName skillOwnerPrefab = CommonData.PrefabsName.NONE;
        protected SoundManager.SOUND effectSound = SoundManager.SOUND.NONE;

        private float skillCoolTime = 0f;
        private float skillActiveTime = 0f;
        private double applyCoolTime = 0d;
        private DateTime coolEndTime = DateTime.MinValue;
        private CommonData.SKILL_ACTIVE_STATE activeState = CommonData.SKILL_ACTIVE_STATE.ACTIVE;
        private bool isAttached = false;

        private List<SkillGrade> grades = new List<SkillGrade>();

        #region 설정

        /// <summary>
        /// Adds the grade for the next skill level, in level order: grade 0 is level 1.
        /// </summary>
        protected void AddSkillGrade(int requireLevel, long upgradePrice, float power, int count = 1) {
            grades.Add(new SkillGrade(requireLevel, upgradePrice, power, count));
        }

        protected void SetSkillCoolSec(float s) {
            skillCoolTime = s;
        }

        protected void SetSkillCoolMin(float m) {
            skillCoolTime = m * 60f;
        }

        protected void SetSkillActiveSec(float s) {
            skillActiveTime = s;
        }

        protected void SetSkillActiveMin(float m) {
            skillActiveTime = m * 60f;
        }

        #endregion

        #region 정보

        public virtual string Name {
            get { return string.Empty; }
        }

        public virtual string Info {
            get { return string.Empty; }
        }

        public virtual string UpgradeInfo {
            get { return string.Empty; }
        }

        public CommonData.HERO Hero {
            get { return owner; }
        }

        public CommonData.SKILL_CODE SkillCode {
            get { return skillCode; }
        }

        public CommonData.SKILL_TYPE SkillType {
            get { return skillType; }
        }

        public CommonData.TARGET_GROUP TargetGroup {
            get { return targetGroup; }
        }

        public CommonData.SKILL_TARGET Target {
            get { return target; }
        }

        public CommonData.ATTACK_RANGE AttackRange {
            get { return attackRange; }
        }

        public string IconPath {
            get { return iconPath; }
        }

        public CommonData.PrefabsName SkillOwnerPrefab {
            get { return skillOwnerPrefab; }
        }

        public SoundManager.SOUND EffectSound {
            get { return effectSound; }
        }

        /// <summary>
        /// A skill with an effect plays the slowed ready sequence when cast on a hero; one
        /// without only shows the caster's pose.
        /// </summary>
        public bool ShowSkillEffect {
            get { return skillEffectPrefab != CommonData.PrefabsName.NONE; }
        }

        /// <summary>
        /// Seconds the effect lasts on its target; 0 is an instant effect.
        /// </summary>
        public float SkillActiveTime {
            get { return skillActiveTime; }
        }

        #endregion

        #region 레벨

        /// <summary>
        /// Saved level of a hero skill, 0 while it is locked. Monster skills have no save and stay
        /// at 0, which reads their first grade.
        /// </summary>
        public int Level {
            get { return HeroData.Instance.SkillLevel(owner, skillCode); }
        }

        public int SkillLevel {
            get { return Level; }
        }

        /// <summary>
        /// LOCK until the saved skill is learned; then ATTACHED while it sits in a slot, else READY.
        /// </summary>
        public CommonData.SKILL_STATE State {
            get {
                CommonData.SKILL_STATE s = HeroData.Instance.SkillState(owner, skillCode);
                if (s != CommonData.SKILL_STATE.LOCK) {
                    s = isAttached ? CommonData.SKILL_STATE.ATTACHED : CommonData.SKILL_STATE.READY;
                }
                return s;
            }
        }

        /// <summary>
        /// Index of the grade of the current level (level 0 and 1 both read grade 0).
        /// </summary>
        private int CurrentGradeIndex {
            get { return Math.Max(Level - 1, 0); }
        }

        /// <summary>
        /// Index of the grade the next upgrade reaches; at the top it stays on the last grade.
        /// </summary>
        private int NextGradeIndex {
            get { return Math.Min(Level, grades.Count - 1); }
        }

        private SkillGrade Grade(int idx) {
            SkillGrade g = null;
            if (idx >= 0 && idx < grades.Count) {
                g = grades[idx];
            }
            return g;
        }

        /// <summary>
        /// A further grade exists above the current level.
        /// </summary>
        public bool IsCanUpgrade {
            get { return Level < grades.Count; }
        }

        /// <summary>
        /// Hero level the next level needs; for a locked skill, the level that unlocks it.
        /// </summary>
        public int RequireLevel {
            get {
                SkillGrade g = Grade(NextGradeIndex);
                return (g != null) ? g.requireLevel : 0;
            }
        }

        /// <summary>
        /// Gold for the next level.
        /// </summary>
        public long UpgradePrice {
            get {
                SkillGrade g = Grade(NextGradeIndex);
                return (g != null) ? g.upgradePrice : 0L;
            }
        }

        /// <summary>
        /// Power of the current grade, or of the next one with isNext. No grades give 0.
        /// </summary>
        public float HeroSkillPower(bool isNext = false) {
            SkillGrade g = Grade(isNext ? NextGradeIndex : CurrentGradeIndex);
            return (g != null) ? g.power : 0f;
        }

        public int HeroSkillCount(bool isNext = false) {
            SkillGrade g = Grade(isNext ? NextGradeIndex : CurrentGradeIndex);
            return (g != null) ? g.count : 0;
        }

        public float SkillPower {
            get { return HeroSkillPower(); }
        }

        public int SkillCount {
            get { return HeroSkillCount(); }
        }

        /// <summary>
        /// Learns a locked hero skill (level 0 to 1) once its owner reaches the first grade's hero
        /// level. Called when the skill is added and on every hero level-up.
        /// </summary>
        public void Unlock() {
            if (skillCode != CommonData.SKILL_CODE.NONE && grades.Count > 0) {
                if (HeroData.Instance.SkillState(owner, skillCode) == CommonData.SKILL_STATE.LOCK
                    && HeroData.Instance.Level(owner) >= grades[0].requireLevel) {
                    HeroData.Instance.SkillLevelUP(owner, skillCode);
                }
            }
        }

        public void SetAttach() {
            isAttached = true;
        }

        public void SetRelease() {
            isAttached = false;
        }

        #endregion

        #region 쿨타임

        public CommonData.SKILL_ACTIVE_STATE ActiveState {
            get { return activeState; }
        }

        public DateTime CoolEndTime {
            get { return coolEndTime; }
        }

        /// <summary>
        /// Length in seconds of the cool-down now running.
        /// </summary>
        public double ApplySkillCoolTime {
            get { return applyCoolTime; }
        }

        /// <summary>
        /// Casts the skill: its cool-down starts. In fever the owner's fever rate shortens it.
        /// </summary>
        public void Active() {
            float t = skillCoolTime;
            if (CommonState.FeverState(owner) == CommonData.FEVER_STATE.FEVER) {
                t = skillCoolTime * CommonData.GetFeverSkillCoolTime(owner);
            }
            SetCoolTime(t);
        }

        /// <summary>
        /// Starts a cool-down of t seconds from now.
        /// </summary>
        public void SetCoolTime(float t) {
            applyCoolTime = t;
            coolEndTime = SystemTimer.Instance.DateTime.AddSeconds(t);
            activeState = CommonData.SKILL_ACTIVE_STATE.COOL;
        }

        /// <summary>
        /// The cool-down has run out.
        /// </summary>
        public void SetStateActive() {
            activeState = CommonData.SKILL_ACTIVE_STATE.ACTIVE;
        }

        /// <summary>
        /// Ends any cool-down at once.
        /// </summary>
        public void InitCoolTime() {
            coolEndTime = SystemTimer.Instance.DateTime;
            activeState = CommonData.SKILL_ACTIVE_STATE.ACTIVE;
        }

        #endregion
    }
}
