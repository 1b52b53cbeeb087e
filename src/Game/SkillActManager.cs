/*
 * Runs every combat action beyond plain animation: hero normal attacks raised by the player
 * manager, boss and monster skills raised by the monster manager, and hero skills the player
 * chooses. Init must run first; it builds pools of meteors, aim marks, arrows, fireballs and
 * strike effects, then subscribes to both managers' events. A hero skill enters through
 * PlayerSkill, which either fires it at once or stores it as a pending selection (owner, skill,
 * target group, target) until DetectMonster resolves a tap on a hero or a monster. Damage reaches
 * monsters through the Damage helpers, which drop hits while walking and launch arrows and
 * fireballs from the pools. Background, field, hit-effect and UI changes are only raised as events
 * for other components to carry out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Game
{
    public class SkillActManager : MonoBehaviour
    {
        /// <summary>
        /// Pool sizes, read once by initPooling. GetMeteor and GetAim walk their pools using
        /// MeteorCount and AimCount rather than the list counts, so these two values must not
        /// change after Init. Otherwise the cursor can index past the lists that were built.
        /// </summary>
        public int MeteorCount = 10;
        public int AimCount = 8;
        /// <summary>
        /// Sizes of the arrow and fireball pools built by initPooling. ShotArrow and ShotFireball
        /// wrap their cursors by the list count, so a larger pool only lets more projectiles be in
        /// flight at once.
        /// </summary>
        public int ArrowCount = 10;
        public int FireballCount = 10;

        private Vector3 FrontPosition = new Vector3(-2.5f, 0.1f, -10f);
        private Vector3 CamFirstPosition = new Vector3(0f, 0f, -10f);
        private float zoomInSize = 6f;
        private float zoomInCheck = 6.1f;

        enum HEAD_SHOT
        {
            TYPE1
            , TYPE2
        }

        /// <summary>
        /// Signature of the parameterless events, such as the character-info refresh raised after a
        /// skill changes hero stats.
        /// </summary>
        public delegate void SkillActManagerDelegate();

        public delegate void SkillActSkillDelegate(CommonData.SKILL_TYPE skillType);

        public delegate void SkillActScrollDelegate(GameObject obj);

        public delegate void SkillActUILockDelegate(bool isLock);

        public delegate void SkillActHitDelegate(Vector3 p, CommonData.DAMAGE_TYPE damageType);

        /// <summary>
        /// Signature of the follow-up action SlowRelease runs after its slow-motion lead-in. It
        /// receives the acting hero, an optional target, the skill, and whether that hero was in
        /// fever when the skill was chosen.
        /// </summary>
        public delegate void SkillActDelegate(Player.PlayerBase owner, Player.PlayerBase target, Skill.SkillBase s, bool isFever);

        public enum CAM_ACT
        {
            NORMAL
            , ZOOM_IN
            , ZOOM
            , ZOOM_OUT
            , MOVE_TO_TARGET
        }
        /// <summary>
        /// Picks which hero animation SlowReleaseProc starts once the lead-in ends. NONE starts
        /// none; the head shot passes it because HeadShotProc starts the special animation itself.
        /// </summary>
        private enum HERO_SKILL_ACT
        {
            NONE
            , ATTACK
            , STATE
            , SPECIAL1
        }
        private CAM_ACT CamAct = CAM_ACT.NORMAL;

        public GameObject PlayView;
        public Animator Anim;

        public PlayerManager PManager;
        public MonsterManager MManager;
        [Header("스킬용 프리팹")]
        public GameObject StrikeBase;
        public GameObject HeadShotBase;
        [Header("보스몬스터 스킬프리팹")]
        public GameObject SnakePoisonBase;
        public GameObject BeeStingerBase;
        public GameObject MummyBatsBase;
        public GameObject BandageLockBase;

        [Header("미티어풀링")]
        public GameObject MeteorBase;
        /// <summary>
        /// Meteor objects created in initPooling. GetMeteor reserves one by calling SetReady, and
        /// it skips any meteor that is live or already reserved.
        /// </summary>
        private List<Skill.MeteorManager> MeteorPools;
        /// <summary>
        /// Round-robin cursor where the next GetMeteor search starts. It is left one past the
        /// meteor last returned, so successive casts spread over the pool.
        /// </summary>
        private int meteorPoolIndex;
        private int meteorCount;

        [Header("조준사격 마크 풀링")]
        public GameObject AimBase;
        private List<Skill.AimManager> AimPools;
        /// <summary>
        /// Round-robin cursor where the next GetAim search starts. It advances in the same way as
        /// meteorPoolIndex.
        /// </summary>
        private int aimPoolIndex;

        /// <summary>
        /// Three strike effects. GetStrike hands out the first one that is not playing, and each
        /// one hides itself through Anim_OnAnimCompleteEvent when its animation ends.
        /// </summary>
        private List<SkillAnimBase> StrikePools;

        public SelvaTec.Component.SkillPlayEffectManager SkillPlayEffect;
        [Header("투사체 풀링 배치할 부모 객체")]
        public GameObject AttackWeaponArea;
        [Header("화살 풀")]
        public GameObject ArrowBase;
        private List<Item.Weapon.ArrowManager> ArrowList;
        /// <summary>
        /// Ring cursor into ArrowList. ShotArrow advances it on every attempt, whether or not an
        /// arrow was actually fired.
        /// </summary>
        private int arrowIndex = 0;

        [Header("파이어볼 풀")]
        public GameObject FireballBase;
        private List<Item.Weapon.FireballManager> FireballList;
        private int fireballIndex = 0;

        /// <summary>
        /// Stingers from the latest BEE_STINGER cast. StingerAct empties the list before spawning,
        /// and the last stinger's arrival makes every listed stinger attack.
        /// </summary>
        private List<Player.Monster.Skill.BeeStingerManager> stingers;

        private bool isSkillPlay = false;
        /// <summary>
        /// Set through SetWalk. While true, DamageTarget, DamageFront, DamageAll and DamageOther
        /// drop all damage, including normal attacks, meteor strikes and the head shot.
        /// </summary>
        private bool isWalking = false;
        /// <summary>
        /// Head-shot outcome, rolled once in StartHeadShot. It is read later, after the arrow has
        /// flown, to decide the damage and what the monster's HeadShotAct receives.
        /// </summary>
        private bool isHeadShot = false;
        private Vector3 ZoomInPosition;
        private Vector3 SkillTargetMonsterPosition;

        /// <summary>
        /// Pending-selection state. skillActive, activeSkill, SkillOwner, SkillTargetGroup and
        /// SkillTarget are set together by SetTargetSkill and reset together by ReleaseTargetSkill.
        /// DetectMonster reads SkillTargetGroup to decide what a tap means, and NONE means no skill
        /// is waiting.
        /// </summary>
        private bool skillActive = false;
        private Skill.SkillBase activeSkill;

        private Player.HeroManager SkillOwner = null;
        private CommonData.TARGET_GROUP SkillTargetGroup = CommonData.TARGET_GROUP.NONE;
        private CommonData.SKILL_TARGET SkillTarget = CommonData.SKILL_TARGET.SELF;

        /// <summary>
        /// Head-shot copies of the selection. StartType2 releases the selection before the
        /// head-shot coroutine runs, so the actor, target and skill must survive here until
        /// HeadShotProc clears them at its end.
        /// </summary>
        private Player.HeroManager SkillActor = null;
        private Player.MonsterBase SkillTargetMonster = null;
        private Skill.SkillBase ActSkill = null;
        private HEAD_SHOT headShotType = HEAD_SHOT.TYPE1;

        /// <summary>
        /// Handed to every pooled arrow and fireball through SetDummy during initPooling.
        /// </summary>
        public GameObject MonsterDummy;

        /// <summary>
        /// Every event below is raised through a helper that checks for null first, so running
        /// without any subscriber is allowed.
        /// </summary>
        public event SkillActManagerDelegate OnCharacterInfoUpdateEvent;

        public event SkillActSkillDelegate OnBackgroundDarkEvent;
        public event SkillActSkillDelegate OnBackgroundRollbackEvent;

        public event SkillActScrollDelegate OnAddFieldEvent;
        public event SkillActScrollDelegate OnRemoveFieldEvent;

        public event SkillActUILockDelegate OnUIClickLockEvent;

        public event SkillActHitDelegate OnPlayHitEffectEvent;

        /// <summary>
        /// Bat swarm from the most recent MUMMY_BATS cast. A new cast replaces the reference, so
        /// ClearBat reaches only the latest swarm.
        /// </summary>
        private Player.Monster.Skill.MummyBatsManager MBManager;

        /// <summary>
        /// Must be called once before any other member is used. A second call would rebuild every
        /// pool and, because += adds again, subscribe both handlers a second time, so each attack
        /// and monster skill would be handled twice.
        /// </summary>
        public void Init()
        {
            initPooling();
            stingers = new List<Player.Monster.Skill.BeeStingerManager>();

            PManager.OnAttackEvent += PManager_OnAttackEvent;
            MManager.OnSkillActEvent += MManager_OnSkillActEvent;
        }


        /// <summary>
        /// Routes a hero's normal attack by its NORMAL_ATTACK_TYPE. FRONT hits the hero's chosen
        /// AttackTarget if one is set, otherwise the current front monster. ALL and ALL_ONCE hit
        /// every monster, while OTHER and OTHER_ONCE hit the non-front monsters. Any other attack
        /// type does nothing.
        /// </summary>
        private void PManager_OnAttackEvent(Player.HeroManager hero, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.NORMAL_ATTACK_TYPE at, CommonData.SKILL_TYPE skill)
        {
            switch (at)
            {
                case CommonData.NORMAL_ATTACK_TYPE.FRONT:
                    if (hero.AttackTarget != null)
                    {
                        DamageTarget(hero, hero.AttackRange, hero.AttackTarget, pdmg, mdmg, dt, hat, skill);
                    }
                    else
                    {
                        DamageFront(hero, hero.AttackRange, pdmg, mdmg, dt, hat, skill);
                    }
                    break;
                case CommonData.NORMAL_ATTACK_TYPE.ALL:
                case CommonData.NORMAL_ATTACK_TYPE.ALL_ONCE:
                    // Spread attacks are always tagged MULTI_SHOT here, whatever skill type
                    // arrived with the event, so monsters see every spread hit as that skill.
                    DamageAll(hero, hero.AttackRange, pdmg, mdmg, dt, hat, CommonData.SKILL_TYPE.MULTI_SHOT);
                    break;
                case CommonData.NORMAL_ATTACK_TYPE.OTHER:
                case CommonData.NORMAL_ATTACK_TYPE.OTHER_ONCE:
                    // DamageOther falls back to the front monster when there are no other
                    // monsters. A lone monster therefore still takes OTHER attacks.
                    DamageOther(hero, hero.AttackRange, pdmg, mdmg, dt, hat, skill);
                    break;
            }
        }

        /// <summary>
        /// Handles a monster's skill in two passes. The first switch plays the skill through a
        /// dedicated boss routine or the generic MonsterSkillAct. The second shows a one-time tip
        /// chosen by skill and boss, gated by the matching StageData flag.
        /// </summary>
        private void MManager_OnSkillActEvent(Player.MonsterBase mb, Skill.SkillBase skill)
        {
            // Nothing happens outside PLAY. While a head shot holds the state at SKILL, monster
            // skills raised in that window are dropped rather than queued.
            if (CommonState.State == CommonData.PLAY_STATE.PLAY)
            {
                switch (skill.SkillType)
                {
                    case CommonData.SKILL_TYPE.SNAKE_POISON:
                        SnakePoisonAct(skill);
                        break;
                    case CommonData.SKILL_TYPE.BEE_STINGER:
                        StingerAct(mb, skill);
                        break;
                    case CommonData.SKILL_TYPE.MUMMY_BATS:
                        MummyBatsAct(mb, skill);
                        break;
                    case CommonData.SKILL_TYPE.BANDAGE_LOCK:
                        BandageLockAct(mb, skill);
                        break;
                    default:
                        MonsterSkillAct(skill);
                        break;
                }

                // Runs after the skill has already been applied, so a tip appears on top of its
                // effect. Skills without a case here show no tip.
                switch (skill.SkillType)
                {
                    case CommonData.SKILL_TYPE.EARTHQUAKE:
                        {
                            // EARTHQUAKE is shared by several bosses, so the tip is chosen by
                            // which boss cast it. Any other monster casting it gets no tip.
                            switch (mb.Monster)
                            {
                                case CommonData.MONSTER.GOBLIN_BOSS:
                                    if (Save.StageData.Instance.Stage1BossTip1 == false)
                                    {
                                        SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSSFAIL_ROOST, 3);
                                    }
                                    break;
                                case CommonData.MONSTER.FREAK_BEE_BOSS:
                                    if (Save.StageData.Instance.Stage3BossTip3 == false)
                                    {
                                        SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE3, 2);
                                    }
                                    break;
                                case CommonData.MONSTER.MUMMY_BOSS:
                                    if (Save.StageData.Instance.Stage4BossTip1 == false)
                                    {
                                        SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE4, null, 0);
                                    }
                                    break;
                                case CommonData.MONSTER.DRAGON_BOSS:
                                    if (Save.StageData.Instance.Stage5BossTip1 == false)
                                    {
                                        SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE5, null, 0);
                                    }
                                    break;
                            }
                        }
                        break;
                    case CommonData.SKILL_TYPE.SNAKE_POISON:
                        {
                            if (Save.StageData.Instance.Stage2BossTip1 == false)
                            {
                                SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE2, null, 0);
                            }
                        }
                        break;
                    case CommonData.SKILL_TYPE.BEE_STINGER:
                        {
                            if (Save.StageData.Instance.Stage3BossTip2 == false)
                            {
                                SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE3, 1);
                            }
                        }
                        break;
                    case CommonData.SKILL_TYPE.MUMMY_BATS:
                        if (Save.StageData.Instance.Stage4BossTip2 == false)
                        {
                            SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE4, 1);
                        }
                        break;
                    case CommonData.SKILL_TYPE.BANDAGE_LOCK:
                        if (Save.StageData.Instance.Stage4BossTip3 == false)
                        {
                            SelvaTec.Component.UI.TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE4, 2);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Places one poison effect on each hero slot. It reads Positions as knight, archer, wizard
        /// in order, so the array needs at least three entries.
        /// </summary>
        private void SnakePoisonAct(Skill.SkillBase skill)
        {
            Vector3[] pos = PManager.Positions;
            MakePoison(CommonData.HERO.KNIGHT, pos[0], skill);
            MakePoison(CommonData.HERO.ARCHER, pos[1], skill);
            MakePoison(CommonData.HERO.WIZARD, pos[2], skill);
        }
        /// <summary>
        /// Creates one poison effect per hero. Only the knight's instance reports completion, so
        /// ApplySkillAll runs once per cast even though three effects play.
        /// </summary>
        private void MakePoison(CommonData.HERO h, Vector3 p, Skill.SkillBase skill)
        {
            GameObject obj = Instantiate(SnakePoisonBase);
            Player.Monster.Skill.SnakePoisonManager spm = obj.GetComponent<Player.Monster.Skill.SnakePoisonManager>();
            if (h == CommonData.HERO.KNIGHT) spm.OnEffectCompleteEvent += Spm_OnEffectCompleteEvent; //공격은 한번만
            spm.Act(h, p, skill);
        }

        /// <summary>
        /// Raised when the knight's poison effect finishes. It plays the fire sound and applies the
        /// skill to all heroes in a single call, rather than once per effect.
        /// </summary>
        private void Spm_OnEffectCompleteEvent(CommonData.HERO hero, Skill.SkillBase skill)
        {
            if (hero == CommonData.HERO.KNIGHT)
            {
                SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.BOSS2_FIRE2);
            }
            PManager.ApplySkillAll(skill);
        }


        /// <summary>
        /// Forgets stingers from any earlier cast before the new volley starts, so the arrival
        /// handler only triggers this cast's stingers.
        /// </summary>
        private void StingerAct(Player.MonsterBase mb, Skill.SkillBase skill)
        {
            stingers.Clear();
            StartCoroutine(StringerSender(mb, skill));
        }

        /// <summary>
        /// Launches three stingers 0.1 s apart, at the knight, archer and wizard positions. The
        /// wizard's stinger is launched last, about 0.2 s after the first, and is the only one
        /// marked as last.
        /// </summary>
        private IEnumerator StringerSender(Player.MonsterBase mb, Skill.SkillBase skill)
        {
            Vector3[] pos = PManager.Positions;
            MakeStinger(CommonData.HERO.KNIGHT, pos[0], mb, skill, false);
            yield return new WaitForSeconds(0.1f);
            MakeStinger(CommonData.HERO.ARCHER, pos[1], mb, skill, false);
            yield return new WaitForSeconds(0.1f);
            MakeStinger(CommonData.HERO.WIZARD, pos[2], mb, skill, true);
        }


        /// <summary>
        /// Only the stinger marked isLast gets the arrival and attack handlers. Its arrival starts
        /// every stinger's attack, and its attack alone applies the skill to the party.
        /// </summary>
        private void MakeStinger(CommonData.HERO h, Vector3 toPos, Player.MonsterBase mb, Skill.SkillBase skill, bool isLast = false)
        {
            GameObject obj = Instantiate(BeeStingerBase);
            Player.Monster.Skill.BeeStingerManager bsm = obj.GetComponent<Player.Monster.Skill.BeeStingerManager>();
            if (isLast)
            {
                bsm.OnStingerArriveEvent += Stinger_OnStingerArriveEvent;
                bsm.OnAttackEvent += Stinger_OnAttackEvent;
            }
            bsm.Act(mb, h, toPos, skill);
            stingers.Add(bsm);
        }

        /// <summary>
        /// Single damage point of the stinger volley. It is raised only by the last stinger, so
        /// ApplySkillAll runs once even though three stingers strike.
        /// </summary>
        private void Stinger_OnAttackEvent(CommonData.HERO hero, Skill.SkillBase skill)
        {
            SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.BOSS3_FIRE2);
            PManager.ApplySkillAll(skill);
        }

        /// <summary>
        /// Raised when the last stinger arrives. By then the two earlier stingers are already in
        /// the list, so all three attack together.
        /// </summary>
        private void Stinger_OnStingerArriveEvent()
        {
            for (int i = 0; i < stingers.Count; i++)
            {
                Player.Monster.Skill.BeeStingerManager s = stingers[i];
                s.Attack();
            }
        }
        IEnumerator StingerAttackDelay()
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < stingers.Count; i++)
            {
                Player.Monster.Skill.BeeStingerManager s = stingers[i];
                s.Attack();
            }
        }

        /// <summary>
        /// Only acts in the BATTLE game state. It applies the skill to every hero first, then
        /// spawns the swarm under PlayView and forces the warrior's line.
        /// </summary>
        private void MummyBatsAct(Player.MonsterBase mb, Skill.SkillBase skill)
        {
            if (CommonState.GameState == CommonData.GAME_STATE.BATTLE)
            {
                PManager.ApplySkillAll(skill, false);
                GameObject obj = Instantiate(MummyBatsBase);
                obj.transform.SetParent(PlayView.transform, false);
                MBManager = obj.GetComponent<Player.Monster.Skill.MummyBatsManager>();
                MBManager.OnTurnoutEvent += MBManager_OnTurnoutEvent;
                MBManager.OnHitBatEvent += MBManager_OnHitBatEvent;
                // The integer overload of Random.Range excludes its upper bound, so the swarm has
                // 5 to 9 bats.
                int batCount = Random.Range(5, 10);
                MBManager.Act(batCount);
                CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1609);
            }
        }

        /// <summary>
        /// Keeps the bat's x and y but forces z to -2.6 for the hit effect, with NORMAL damage
        /// styling and the normal hit sound.
        /// </summary>
        private void MBManager_OnHitBatEvent(Vector3 p)
        {
            SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.NORMAL_HIT);
            PlayHitEffect(new Vector3(p.x, p.y, -2.6f), CommonData.DAMAGE_TYPE.NORMAL);
        }

        /// <summary>
        /// Raised by the swarm when it leaves. PManager.MummyBatRelease then frees the heroes.
        /// </summary>
        private void MBManager_OnTurnoutEvent()
        {
            PManager.MummyBatRelease();
        }
        /// <summary>
        /// Safe to call before any swarm exists, since a null reference is skipped. It clears only
        /// the swarm of the latest cast.
        /// </summary>
        public void ClearBat()
        {
            if (MBManager != null)
            {
                MBManager.ClearBat();
            }
        }

        /// <summary>
        /// Stops the running dialogue, then binds each of the three heroes in turn.
        /// </summary>
        private void BandageLockAct(Player.MonsterBase mb, Skill.SkillBase skill)
        {
            CommunicationManager.Instance.Stop();
            heroBind(CommonData.HERO.KNIGHT, skill);
            heroBind(CommonData.HERO.ARCHER, skill);
            heroBind(CommonData.HERO.WIZARD, skill);
        }

        /// <summary>
        /// The binding lasts the skill's SkillActiveTime. A hero slot that PManager.Hero returns as
        /// null is not bound.
        /// </summary>
        private void heroBind(CommonData.HERO h, Skill.SkillBase skill)
        {
            GameObject obj = Instantiate(BandageLockBase);
            Player.Monster.Skill.BandageLockManager blm = obj.GetComponent<Player.Monster.Skill.BandageLockManager>();
            Player.HeroManager hero = PManager.Hero(h);
            if (hero != null)
            {
                blm.Binding(hero, 1, skill.SkillActiveTime);
            }
        }

        /// <summary>
        /// Generic monster skill. ENEMY skills land on heroes and refresh the character info, and
        /// FRIENDLY skills buff monsters through MManager. A target of SELF, or any group other
        /// than these two, applies nothing in the first switch.
        /// </summary>
        private void MonsterSkillAct(Skill.SkillBase skill)
        {
            // Set only on the ENEMY/ONE path, where ApplySkillRandom reports whether a hero was
            // hit. The SILENT check below therefore cancels the player's pending selection only
            // when a hero was actually hit.
            bool isTargetExist = false;
            SelvaTec.Component.SoundManager.Instance.Play(skill.EffectSound);
            switch (skill.TargetGroup)
            {
                case CommonData.TARGET_GROUP.ENEMY:
                    {
                        switch (skill.Target)
                        {
                            case CommonData.SKILL_TARGET.ALL:
                                PManager.ApplySkillAll(skill);
                                UpdateCharacterInfo();
                                break;
                            case CommonData.SKILL_TARGET.FRONT:
                                PManager.ApplySkillFront(skill);
                                UpdateCharacterInfo();
                                break;
                            case CommonData.SKILL_TARGET.ONE:
                                isTargetExist = PManager.ApplySkillRandom(skill);
                                if (isTargetExist)
                                {
                                    UpdateCharacterInfo();
                                }
                                break;
                        }
                    }
                    break;
                case CommonData.TARGET_GROUP.FRIENDLY:
                    {
                        switch (skill.Target)
                        {
                            case CommonData.SKILL_TARGET.ALL:
                                MManager.SetAllApplySkill(skill);
                                break;
                            case CommonData.SKILL_TARGET.FRONT:
                                MManager.SetFrontApplySkill(skill);
                                break;
                            case CommonData.SKILL_TARGET.ONE:
                                MManager.SetRandomApplySkill(skill);
                                break;
                        }
                    }
                    break;
            }

            // EARTHQUAKE plays animator state 2 and always cancels any hero skill the player has
            // selected but not yet aimed.
            switch (skill.SkillType)
            {
                case CommonData.SKILL_TYPE.EARTHQUAKE:
                    Anim.SetInteger("STATE", 2);
                    ReleaseTargetSkill();
                    break;
                case CommonData.SKILL_TYPE.SILENT:
                    if (isTargetExist)
                    {
                        ReleaseTargetSkill();
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds every pool up front. Meteors go under the "SkillPool" object when it exists, and
        /// aim marks receive that object through Init. Arrows and fireballs go under
        /// AttackWeaponArea, get the monster dummy and start hidden. Strike effects are parented
        /// under poolRoot directly.
        /// </summary>
        private void initPooling()
        {
            GameObject poolRoot = GameObject.Find("SkillPool");
            MeteorPools = new List<Skill.MeteorManager>();
            for (int i = 0, max = MeteorCount; i < max; i++)
            {
                GameObject obj = Instantiate(MeteorBase);
                // GameObject.Find returns null when no "SkillPool" object is active. Meteors then
                // stay at the scene root.
                if (poolRoot != null)
                {
                    obj.transform.SetParent(poolRoot.transform, false);
                }
                Skill.MeteorManager mm = obj.GetComponent<Skill.MeteorManager>();
                MeteorPools.Add(mm);
            }

            AimPools = new List<Skill.AimManager>();
            for (int i = 0; i < AimCount; i++)
            {
                GameObject obj = Instantiate(AimBase);
                Skill.AimManager am = obj.GetComponent<Skill.AimManager>();
                am.Init(poolRoot);
                AimPools.Add(am);
            }

            ArrowList = new List<Item.Weapon.ArrowManager>();
            for (int i = 0; i < ArrowCount; i++)
            {
                GameObject arrow = Instantiate(ArrowBase);
                // AddWeaponArea skips parenting when AttackWeaponArea is unset, leaving the
                // projectile at the scene root.
                AddWeaponArea(arrow);

                Item.Weapon.ArrowManager am = arrow.GetComponent<Item.Weapon.ArrowManager>();
                am.SetDummy(MonsterDummy);
                am.Hide();
                ArrowList.Add(am);
            }
            FireballList = new List<Item.Weapon.FireballManager>();
            for (int i = 0; i < FireballCount; i++)
            {
                GameObject fireball = Instantiate(FireballBase);
                AddWeaponArea(fireball);

                Item.Weapon.FireballManager fm = fireball.GetComponent<Item.Weapon.FireballManager>();
                fm.SetDummy(MonsterDummy);
                fm.Hide();
                FireballList.Add(fm);
            }

            StrikePools = new List<SkillAnimBase>();
            // The strike pool holds exactly three effects. A fourth strike requested while three
            // are still playing gets null from GetStrike, and ShotStrike then deals no damage.
            for (int i = 0; i < 3; i++)
            {
                var strikeObj = Instantiate(StrikeBase);
                strikeObj.transform.SetParent(poolRoot.transform, false);
                SkillAnimBase strikeAnim = strikeObj.GetComponent<SkillAnimBase>();
                strikeAnim.OnAnimCompleteEvent += Anim_OnAnimCompleteEvent;
                strikeAnim.Hide();
                StrikePools.Add(strikeAnim);
            }
        }

        /// <summary>
        /// Linear scan for the first strike effect that is not playing. It returns null when all
        /// are busy, so callers must check the result.
        /// </summary>
        public SkillAnimBase GetStrike()
        {
            SkillAnimBase anim = null;
            for (int i = 0, max = StrikePools.Count; i < max; i++)
            {
                SkillAnimBase pool = StrikePools[i];
                if (pool.IsPlay == false)
                {
                    anim = pool;
                    break;
                }
            }
            return anim;
        }

        /// <summary>
        /// Shared completion handler for every pooled strike. Hiding the effect is what returns it
        /// to the pool.
        /// </summary>
        private void Anim_OnAnimCompleteEvent(SkillAnimBase anim)
        {
            anim.Hide();
        }

        /// <summary>
        /// Parents a projectile under AttackWeaponArea, keeping its local transform because the
        /// second argument is false. It does nothing when the area or the object is missing.
        /// </summary>
        private void AddWeaponArea(GameObject obj)
        {
            if (AttackWeaponArea != null && obj != null)
            {
                obj.transform.SetParent(AttackWeaponArea.transform, false);
            }
        }


        /// <summary>
        /// Toggles the walking gate read by the Damage helpers. While it is true, hits that land
        /// are dropped without damage.
        /// </summary>
        public void SetWalk(bool isWalk)
        {
            isWalking = isWalk;
        }

        /// <summary>
        /// Entry point when the player activates a hero skill. It runs only in PLAY, only for a
        /// hero in BATTLE, and only when no other skill is already pending. The skill is recorded
        /// as the selection first. Then it either fires at once, or only shows focus and waits for
        /// DetectMonster to resolve a tap.
        /// </summary>
        public void PlayerSkill(Player.HeroManager h, Skill.SkillBase s)
        {
            if (CommonState.State == CommonData.PLAY_STATE.PLAY && h.State == CommonData.HERO_STATE.BATTLE)
            {
                if (skillActive == false)
                {
                    // Records the hero and skill as the pending selection. Every branch below
                    // reads activeSkill and SkillOwner from here.
                    SetTargetSkill(h, s);

                    if (activeSkill != null)
                    {
                        // Fever state captured now, before the skill is activated. It travels
                        // through SlowRelease to the follow-up action, where AllRoundAttackSkill
                        // uses it to choose the fever meteor.
                        bool isMyHeroFever = CommonState.FeverState(h.HeroType) == CommonData.FEVER_STATE.FEVER;
                        bool darkRollback = true;
                        bool isDarkStart = true;
                        // METEOR and STRONG_ATTACK set isDarkStart to false. STRONG_ATTACK and
                        // METEOR also recompute darkRollback from the hero's fever state further
                        // down.
                        switch (activeSkill.SkillType)
                        {
                            case CommonData.SKILL_TYPE.METEOR:
                            case CommonData.SKILL_TYPE.STRONG_ATTACK:
                                isDarkStart = false;
                                break;
                        }
                        // A fevered archer's AIMING_ATTACK skips targeting. The archer attacks
                        // immediately, the skill is activated, and the selection is released.
                        if (CommonState.FeverState(h.HeroType) == CommonData.FEVER_STATE.FEVER && activeSkill.SkillType == CommonData.SKILL_TYPE.AIMING_ATTACK)
                        {
                            PManager.AttackMonster(CommonData.HERO.ARCHER, true, true);
                            activeSkill.Active();
                            ReleaseTargetSkill();
                        }
                        else
                        {
                            switch (activeSkill.TargetGroup)
                            {
                                case CommonData.TARGET_GROUP.FRIENDLY: //클릭한 위치의 히어로만
                                    switch (activeSkill.Target)
                                    {
                                        case CommonData.SKILL_TARGET.ONE:
                                            // For FRIENDLY skills with ONE or ONE_EXCEPT_ME,
                                            // heroes are only highlighted and the skill waits for
                                            // a tap. HERO.NONE highlights every hero, while
                                            // passing the owner's type leaves the owner out.
                                            PManager.SetFocus(true, CommonData.HERO.NONE);
                                            break;
                                        case CommonData.SKILL_TARGET.ONE_EXCEPT_ME:
                                            PManager.SetFocus(true, SkillOwner.HeroType);
                                            break;
                                        // Other FRIENDLY targets apply at once to the whole party.
                                        // The skill is counted, spoken, sounded and activated,
                                        // then the selection is released and the character info
                                        // refreshed.
                                        default:
                                            {
                                                Save.AchievementsData.Instance.AddSkillCount(s.SkillType);

                                                SkillOwner.ActSkillSay(s.SkillType);
                                                PlaySound(activeSkill);
                                                s.Active();
                                                SkillOwner.SetStateSkill();
                                                PManager.ApplySkillAll(s);
                                                ReleaseTargetSkill();
                                                if (OnCharacterInfoUpdateEvent != null)
                                                {
                                                    OnCharacterInfoUpdateEvent();
                                                }
                                            }
                                            break;
                                    }
                                    break;
                                case CommonData.TARGET_GROUP.ENEMY: //몹 클릭
                                    switch (activeSkill.Target)
                                    {
                                        case CommonData.SKILL_TARGET.ONE: //단일몬스터 타겟
                                            MManager.ShowFocus(true);
                                            break;
                                        case CommonData.SKILL_TARGET.ALL_EXCEPT_FRONT:
                                            // PROVOKE is cancelled with the WAIT sound when
                                            // ShowFocus reports false. Other ALL_EXCEPT_FRONT
                                            // skills just show the focus and wait for a tap.
                                            if (s.SkillType == CommonData.SKILL_TYPE.PROVOKE)
                                            {
                                                if (MManager.ShowFocus(true, true) == false)
                                                {
                                                    ReleaseTargetSkill();
                                                    SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.WAIT);
                                                }
                                            }
                                            else
                                            {
                                                MManager.ShowFocus(true, true);
                                            }
                                            break;
                                        case CommonData.SKILL_TARGET.FRONT: //타겟을 찾는다.
                                            // FRONT skills need a front monster. Fever charge,
                                            // achievement count, speech and sound all happen
                                            // before the lead-in, and FrontAttackSkill runs after
                                            // it.
                                            if (MManager.FrontMonster != null)
                                            {
                                                h.AddFeverCharge(CommonData.GetFeverChargeSkill(h.HeroType));

                                                if (activeSkill != null)
                                                {
                                                    Save.AchievementsData.Instance.AddSkillCount(activeSkill.SkillType);
                                                    SkillOwner.ActSkillSay(activeSkill.SkillType);
                                                }

                                                if (activeSkill != null)
                                                {
                                                    PlaySound(activeSkill);
                                                }

                                                switch (activeSkill.SkillType)
                                                {
                                                    case CommonData.SKILL_TYPE.STRONG_ATTACK:
                                                        // darkRollback is true unless the hero is fevered.
                                                        // For example, a fevered knight's STRONG_ATTACK
                                                        // passes false.
                                                        darkRollback = CommonState.FeverState(h.HeroType) != CommonData.FEVER_STATE.FEVER;
                                                        break;
                                                }
                                                // The follow-up closure ignores its target argument.
                                                // FrontAttackSkill looks up the front monster again
                                                // when the strike lands.
                                                SlowRelease(SkillOwner
                                                    , HERO_SKILL_ACT.ATTACK
                                                    , isDarkStart
                                                    , (player, target, skill, isFever) =>
                                                    {
                                                        FrontAttackSkill(player, skill);
                                                    }
                                                    , MManager.FrontMonster
                                                    , activeSkill
                                                    , darkRollback
                                                    , isMyHeroFever);
                                                activeSkill.Active();
                                                ReleaseTargetSkill();
                                            }
                                            else
                                            {
                                                //타겟이없음 활성화 취소
                                                SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.WAIT);
                                            }
                                            break;
                                        // Remaining ENEMY targets, such as ALL, fire without a
                                        // tap. The follow-up runs AllRoundAttackSkill, which
                                        // currently acts only on METEOR.
                                        default:
                                            {
                                                Save.AchievementsData.Instance.AddSkillCount(activeSkill.SkillType);
                                                SkillOwner.ActSkillSay(activeSkill.SkillType);
                                                PlaySound(activeSkill);

                                                switch (activeSkill.SkillType)
                                                {
                                                    case CommonData.SKILL_TYPE.METEOR:
                                                        darkRollback = CommonState.FeverState(h.HeroType) != CommonData.FEVER_STATE.FEVER;
                                                        break;
                                                }

                                                SlowRelease(h, HERO_SKILL_ACT.ATTACK
                                                    , isDarkStart
                                                    , (player, target, skill, isFever) =>
                                                    {
                                                        AllRoundAttackSkill(h, skill, isFever);
                                                    }
                                                    , null
                                                    , activeSkill
                                                    , darkRollback
                                                    , isMyHeroFever);
                                                activeSkill.Active();
                                                ReleaseTargetSkill();
                                                // Unlike the FRONT branch, fever charge is added
                                                // here after the skill has been activated and
                                                // released.
                                                h.AddFeverCharge(CommonData.GetFeverChargeSkill(h.HeroType));
                                            }
                                            break;
                                    }
                                    break;

                                // Skills with no recognised target group are treated as
                                // self-buffs. They are activated, played with a dark lead-in and
                                // applied to the owner alone.
                                default:
                                    activeSkill.Active();
                                    SlowRelease(SkillOwner, HERO_SKILL_ACT.ATTACK, true, null, null, activeSkill);
                                    SkillOwner.ApplySkill(activeSkill);
                                    ReleaseTargetSkill();
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follow-up for FRONT skills after the lead-in. Only STRONG_ATTACK has an effect; other
        /// skill types do nothing here.
        /// </summary>
        private void FrontAttackSkill(Player.PlayerBase p, Skill.SkillBase skill)
        {
            switch (skill.SkillType)
            {
                case CommonData.SKILL_TYPE.STRONG_ATTACK:
                    StartCoroutine(ShotStrike(p, skill));
                    break;
            }
        }

        /// <summary>
        /// Plays the strike effect on the front monster, then deals damage. isSkillPlay is true for
        /// the duration of the coroutine.
        /// </summary>
        private IEnumerator ShotStrike(Player.PlayerBase p, Skill.SkillBase skill)
        {

            isSkillPlay = true;
            if (MManager.FrontMonster != null)
            {
                SkillAnimBase anim = GetStrike();
                if (anim != null)
                {
                    Save.QuestData.Instance.AddAttackAgain();

                    // The monster's position is captured before the 0.1 s wait. The effect is
                    // placed there even if the monster moves in the meantime, slightly nearer the
                    // camera at z - 0.1.
                    Vector3 fm = MManager.FrontMonster.transform.position;
                    yield return new WaitForSeconds(0.1f);

                    CommonData.HERO h = p.HeroType;
                    var lv = Save.HeroData.Instance.Level(h);
                    var size = Common.GameData.Instance.Hero(h).SkillSize(lv);
                    anim.gameObject.transform.position = new Vector3(fm.x, fm.y, fm.z - 0.1f);
                    anim.SetSize(size);
                    anim.Show();
                    anim.Play();
                    yield return new WaitForSeconds(0.2f);
                    Anim.SetInteger("STATE", 2);

                    // Physical power times SkillPower, truncated to long. For example, power 200
                    // and SkillPower 1.5 give 300. A pet STRIKE_DAMAGE of 0.2 then adds 60, for
                    // 360.
                    long dmg = (long)(p.PhysicalAttackPower * skill.SkillPower);

                    //불기사 장신구 적용
                    float petStrike = Save.HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.STRIKE_DAMAGE);
                    if (petStrike > 0)
                    {
                        dmg = dmg + (long)(dmg * petStrike);
                    }

                    DamageFront(p, skill.AttackRange, dmg, 0, CommonData.DAMAGE_TYPE.SKILL, CommonData.HERO_ATTACK_TYPE.SWORD, CommonData.SKILL_TYPE.STRONG_ATTACK);
                }
            }
            // Runs whether or not a strike played, so the background is restored even when no
            // front monster or free strike effect was found.
            SetBackgroundRollback(CommonData.SKILL_TYPE.STRONG_ATTACK);
            isSkillPlay = false;
        }

        /// <summary>
        /// Follow-up for untargeted ENEMY skills. A null skill and any type other than METEOR are
        /// ignored.
        /// </summary>
        private void AllRoundAttackSkill(Player.PlayerBase p, Skill.SkillBase skill, bool isFever)
        {
            if (skill != null)
            {
                switch (skill.SkillType)
                {
                    case CommonData.SKILL_TYPE.METEOR:
                        {
                            if (isFever)
                            {
                                FeverMeteor(p);
                            }
                            else
                            {
                                StartCoroutine(ShotMeteor(p, skill));
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 피버가 걸렸을 때 미티어
        /// </summary>
        /// <param name="p"></param>
        private void FeverMeteor(Player.PlayerBase p)
        {
            // Drops a single meteor using the wizard's first attached skill rather than the skill
            // passed in. It requires the wizard to be present and to have at least one attached
            // skill.
            Save.QuestData.Instance.AddFrameRain();
            Player.HeroManager target = PManager.Hero(CommonData.HERO.WIZARD);
            if (target != null)
            {
                Skill.SkillBase s = target.AttachedSkill[0];
                CommonData.HERO h = p.HeroType;
                var lv = Save.HeroData.Instance.Level(h);
                var size = Common.GameData.Instance.Hero(h).SkillSize(lv);
                Skill.MeteorManager mm = GetMeteor();
                mm.SetSize(size);
                mm.Shot(p, s, Mm_OnStrikeEvent, null);
                AddFieldEvent(mm.gameObject);
            }

        }

        /// <summary>
        /// Drops SkillCount meteors from the pool, one after another. Each strike damages every
        /// monster through Mm_OnStrikeEvent.
        /// </summary>
        private IEnumerator ShotMeteor(Player.PlayerBase p, Skill.SkillBase skill)
        {
            Save.QuestData.Instance.AddHitMeteor();
            p.AddFeverCharge(CommonData.GetFeverChargeSkill(p.HeroType));

            meteorCount = 0;
            isSkillPlay = true;
            int count = skill.SkillCount;

            CommonData.HERO h = p.HeroType;
            var lv = Save.HeroData.Instance.Level(h);
            var size = Common.GameData.Instance.Hero(h).SkillSize(lv);
            for (int i = 0; i < count; i++)
            {
                Skill.MeteorManager mm = GetMeteor();
                mm.SetSize(size);
                // Only the last meteor gets the completion callback. For SkillCount 3, meteors 0
                // and 1 pass null and meteor 2 passes Mm_OnMeteorCompleteEvent, which ends the
                // volley.
                if (i == count - 1)
                {
                    mm.Shot(p, skill, Mm_OnStrikeEvent, Mm_OnMeteorCompleteEvent);
                }
                else
                {
                    mm.Shot(p, skill, Mm_OnStrikeEvent, null);
                }
                AddFieldEvent(mm.gameObject);
                // Random gap of 0.1 to 0.3 s between meteors. For example, three meteors finish
                // launching within 0.2 to 0.6 s.
                float t = Random.Range(0.1f, 0.3f);
                yield return new WaitForSeconds(t);
            }
        }

        /// <summary>
        /// Called once per meteor strike. It sets animator state 3 and deals magic damage to every
        /// monster, with physical damage fixed at 0.
        /// </summary>
        private void Mm_OnStrikeEvent(Player.PlayerBase p, Skill.SkillBase skill)
        {
            Anim.SetInteger("STATE", 3);

            //불타모드 장신구 적용
            long dmg = PManager.PowerByInt(CommonData.HERO.WIZARD, skill.SkillPower);
            // Damage comes from the wizard's power, whoever cast the meteor. A positive pet
            // METEOR_DAMAGE raises it by that fraction, so 500 with 0.1 becomes 550.
            float petMeteor = Save.HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.METEOR_DAMAGE);
            if (petMeteor > 0)
            {
                dmg = dmg + (long)(dmg * petMeteor);
            }
            DamageAll(p, skill.AttackRange, 0, dmg, CommonData.DAMAGE_TYPE.SKILL, CommonData.HERO_ATTACK_TYPE.SWORD, CommonData.SKILL_TYPE.METEOR);
        }

        /// <summary>
        /// Raised only by the last meteor of a volley. It removes that meteor from the field,
        /// restores the background and clears isSkillPlay.
        /// </summary>
        private void Mm_OnMeteorCompleteEvent(Skill.MeteorManager mm)
        {
            RemoveFieldEvent(mm.gameObject);
            SetBackgroundRollback(CommonData.SKILL_TYPE.METEOR);
            isSkillPlay = false;
        }

        /// <summary>
        /// Puts one aim mark on each monster. When there are more monsters than free marks, GetAim
        /// returns null and the extra monsters get no mark.
        /// </summary>
        public void SetAllAim()
        {
            List<Data.MonsterData> monsters = MManager.GetAllMonster();
            for (int i = 0, max = monsters.Count; i < max; i++)
            {
                Data.MonsterData m = monsters[i];
                Skill.AimManager am = GetAim();
                if (am != null)
                {
                    am.Active(m.Monster);
                }
            }
        }
        /// <summary>
        /// Clears the aim from every monster, then releases all AimCount pooled marks, including
        /// any never handed out.
        /// </summary>
        public void ReleaseAllAim()
        {
            List<Data.MonsterData> monsters = MManager.GetAllMonster();
            for (int i = 0, max = monsters.Count; i < max; i++)
            {
                Data.MonsterData m = monsters[i];
                m.Monster.ReleaseAim();
            }

            for (int i = 0; i < AimCount; i++)
            {
                Skill.AimManager am = AimPools[i];
                am.Release();
            }
        }

        /// <summary>
        /// Starts SlowReleaseProc without waiting for it. Callers continue at once, so code after
        /// the call runs before the follow-up action.
        /// </summary>
        private void SlowRelease(Player.HeroManager hero, HERO_SKILL_ACT skillAct, bool darkRollback = true, SkillActDelegate act = null, Player.PlayerBase p = null, Skill.SkillBase s = null, bool isDark = true, bool isFever = false)
        {
            StartCoroutine(SlowReleaseProc(hero, skillAct, darkRollback, act, p, s, isDark, isFever));
        }

        /// <summary>
        /// Lead-in for hero skills. It optionally slows time and darkens the background, plays the
        /// ready effect, then restores speed, starts the hero animation, optionally restores the
        /// background and finally runs the follow-up act. s must not be null whenever isDark or
        /// darkRollback is true, because its SkillType is read.
        /// </summary>
        private IEnumerator SlowReleaseProc(Player.HeroManager hero, HERO_SKILL_ACT skillAct, bool darkRollback, SkillActDelegate act = null, Player.PlayerBase p = null, Skill.SkillBase s = null, bool isDark = true, bool isFever = false)
        {
            if (isDark)
            {
                // WaitForSeconds uses scaled time. At a timeScale of 0.1, the 0.05 s wait below
                // lasts about 0.5 s of real time.
                Time.timeScale = 0.1f;
                SetBackgroundDark(s.SkillType);
            }
            PlaySkillReady(s);
            yield return new WaitForSeconds(0.05f);

            Time.timeScale = 1f;

            // The hero animation starts only after normal speed is restored. NONE falls through
            // without starting one.
            switch (skillAct)
            {
                case HERO_SKILL_ACT.ATTACK:
                    hero.SetAttackSkill();
                    break;
                case HERO_SKILL_ACT.STATE:
                    hero.SetStateSkill();
                    break;
                case HERO_SKILL_ACT.SPECIAL1:
                    hero.SetSpecialSkill1();
                    break;
            }

            if (darkRollback)
            {
                SetBackgroundRollback(s.SkillType);
            }

            // A second 0.05 s wait, now at normal speed, separates the animation start from the
            // follow-up action.
            yield return new WaitForSeconds(0.05f);
            if (act != null)
            {
                act(hero, p, s, isFever);
            }
        }

        /// <summary>
        /// Starts the full-screen ready effect and the skill's ready sound together.
        /// </summary>
        private void PlaySkillReady(Skill.SkillBase skill)
        {
            SkillPlayEffect.Play(true, null);
            PlaySound(skill);
        }


        /// <summary>
        /// Removes both hero and monster highlights. HERO.NONE excludes no hero from the reset.
        /// </summary>
        private void ClearFocus()
        {
            PManager.SetFocus(false, CommonData.HERO.NONE);
            MManager.ShowFocus(false);
        }

        /// <summary>
        /// Resets every field of the pending selection to its idle value and clears all focus.
        /// After this call, DetectMonster treats taps as having no skill waiting.
        /// </summary>
        public void ReleaseTargetSkill()
        {
            SkillOwner = null;
            activeSkill = null;
            skillActive = false;
            SkillTargetGroup = CommonData.TARGET_GROUP.NONE;
            SkillTarget = CommonData.SKILL_TARGET.SELF;

            if (OnUIClickLockEvent != null)
            {
                OnUIClickLockEvent(true);
            }

            ClearFocus();
        }

        /// <summary>
        /// Selecting a skill of the same type as the pending one cancels it instead, so a second
        /// press toggles it off. Any other skill replaces the selection.
        /// </summary>
        private void SetTargetSkill(Player.HeroManager h, Skill.SkillBase s)
        {
            if (activeSkill != null && s.SkillType == activeSkill.SkillType)
            {
                ReleaseTargetSkill();
            }
            else
            {
                SkillOwner = h;
                activeSkill = s;
                skillActive = true;
                SkillTargetGroup = s.TargetGroup;
                SkillTarget = s.Target;

                if (OnUIClickLockEvent != null)
                {
                    OnUIClickLockEvent(true);
                }
            }
        }

        /// <summary>
        /// STRONG_ATTACK, HEAD_SHOT and METEOR share the generic SKILL_READY sound. Every other
        /// skill plays its own EffectSound. A null skill plays nothing.
        /// </summary>
        void PlaySound(Skill.SkillBase skill)
        {
            if (skill != null)
            {
                switch (skill.SkillType)
                {
                    case CommonData.SKILL_TYPE.STRONG_ATTACK:
                    case CommonData.SKILL_TYPE.HEAD_SHOT:
                    case CommonData.SKILL_TYPE.METEOR:
                        SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.SKILL_READY);
                        break;
                    default:
                        SelvaTec.Component.SoundManager.Instance.Play(skill.EffectSound);
                        break;
                }
            }
        }


        /// <summary>
        /// Round-robin search from meteorPoolIndex, probing at most MeteorCount slots. For example,
        /// with 10 meteors, cursor 8 and slots 8 and 9 busy, it probes 8, 9, then 0, returns slot 0
        /// and leaves the cursor at 1. It returns null when every meteor is live or reserved.
        /// </summary>
        private Skill.MeteorManager GetMeteor()
        {
            Skill.MeteorManager m = null;
            for (int i = 0; i < MeteorCount; i++)
            {
                Skill.MeteorManager mp = MeteorPools[meteorPoolIndex];
                meteorPoolIndex++;
                if (meteorPoolIndex >= MeteorCount) meteorPoolIndex = 0;

                if (mp.IsLive == false && mp.IsReady == false)
                {
                    // SetReady reserves the meteor straight away. A second call before it launches
                    // therefore cannot hand out the same meteor, because IsReady is already true.
                    mp.SetReady();
                    m = mp;
                    break;
                }
            }

            return m;
        }

        /// <summary>
        /// Same round-robin search as GetMeteor, but it checks only IsLive and reserves nothing. It
        /// returns null when every mark is live.
        /// </summary>
        private Skill.AimManager GetAim()
        {
            Skill.AimManager a = null;
            for (int i = 0; i < AimCount; i++)
            {
                Skill.AimManager am = AimPools[aimPoolIndex];
                aimPoolIndex++;
                if (aimPoolIndex >= AimCount) aimPoolIndex = 0;

                if (am.IsLive == false)
                {
                    a = am;
                    break;
                }
            }
            return a;
        }

        /// <summary>
        /// Normal-attack path for an explicit monster target. It is dropped while walking and
        /// otherwise forwards to the dispatching DamageTarget.
        /// </summary>
        private void DamageTarget(Player.PlayerBase p, CommonData.ATTACK_RANGE ar, Player.MonsterBase m, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.SKILL_TYPE skill)
        {
            if (isWalking == false)
            {
                DamageTarget(p, m, ar, pdmg, mdmg, dt, hat, skill);
            }
        }


        /// <summary>
        /// Hits whatever MManager reports as the front monster. That monster may be null: the sword
        /// path skips null targets, and the projectile shots refuse them.
        /// </summary>
        private void DamageFront(Player.PlayerBase p, CommonData.ATTACK_RANGE ar, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.SKILL_TYPE skill)
        {
            if (isWalking == false)
            {
                Player.MonsterBase mb = MManager.FrontMonster;
                DamageTarget(p, mb, ar, pdmg, mdmg, dt, hat, skill);
            }
        }

        /// <summary>
        /// Applies the same damage separately to every monster in AllMonsters, so each one gets its
        /// own arrow, fireball or sword hit.
        /// </summary>
        private void DamageAll(Player.PlayerBase p, CommonData.ATTACK_RANGE ar, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.SKILL_TYPE skill)
        {
            if (isWalking == false)
            {
                List<Player.MonsterBase> monsters = MManager.AllMonsters;
                for (int i = 0, max = monsters.Count; i < max; i++)
                {
                    Player.MonsterBase m = monsters[i];
                    DamageTarget(p, m, ar, pdmg, mdmg, dt, hat, skill);
                }
            }
        }

        /// <summary>
        /// Hits every non-front monster. With none present, the attack goes to the front monster
        /// instead of being lost.
        /// </summary>
        private void DamageOther(Player.PlayerBase p, CommonData.ATTACK_RANGE ar, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.SKILL_TYPE skill)
        {
            if (isWalking == false)
            {
                List<Player.MonsterBase> monsters = MManager.OtherMonsters;
                if (monsters.Count == 0)
                {
                    DamageFront(p, ar, pdmg, mdmg, dt, hat, skill);
                }
                else
                {
                    for (int i = 0, max = monsters.Count; i < max; i++)
                    {
                        Player.MonsterBase m = monsters[i];

                        DamageTarget(p, m, ar, pdmg, mdmg, dt, hat, skill);
                    }
                }
            }
        }

        /// <summary>
        /// Delivers damage according to the hero's weapon. SWORD damages the target immediately,
        /// while ARROW and FIREBALL launch a pooled projectile that carries the damage values. Any
        /// other attack type does nothing.
        /// </summary>
        private void DamageTarget(Player.PlayerBase from, Player.PlayerBase target, CommonData.ATTACK_RANGE ar, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.SKILL_TYPE skill)
        {
            switch (hat)
            {
                case CommonData.HERO_ATTACK_TYPE.SWORD:
                    if (target != null)
                    {
                        target.Damaged(from, ar, pdmg, mdmg, dt, skill);
                    }
                    break;
                case CommonData.HERO_ATTACK_TYPE.ARROW:
                    bool isArcherFever = false;
                    // Arrows fly in fever mode when the archer is in fever or has AIMING_ATTACK
                    // active. The fever flag is set on the arrow just before it is shot.
                    if (CommonState.FeverState(CommonData.HERO.ARCHER) == CommonData.FEVER_STATE.FEVER || PManager.ActiveSkill(CommonData.HERO.ARCHER, CommonData.SKILL_TYPE.AIMING_ATTACK))
                    {
                        isArcherFever = true;
                    }
                    ShotArrow(from, target, pdmg, mdmg, dt, skill, isArcherFever);
                    break;
                case CommonData.HERO_ATTACK_TYPE.FIREBALL:
                    ShotFireball(from, target, pdmg, mdmg, dt, skill);
                    break;
            }
        }
        /// <summary>
        /// 화살쏘기
        /// </summary>
        /// <param name="f">from 원점</param>
        /// <param name="t">to 목적</param>
        /// <param name="pdmg">물리 대미지</param>
        /// <param name="mdmg">마법 대미지</param>
        /// <param name="dt">대미지 타입</param>
        private void ShotArrow(Player.PlayerBase f, Player.PlayerBase t, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.SKILL_TYPE skillType, bool isFever)
        {
            // Only the slot at the cursor is tried. If that arrow is still flying, the monster
            // group is not in PLAY, or the target is missing or dead, no arrow is shot.
            Item.MissileBase mb = ArrowList[arrowIndex];
            if (mb.IsPlay == false && MManager.State == CommonData.MONSTER_GROUP_STATE.PLAY && t != null && t.IsDead == false)
            {
                Item.Weapon.ArrowManager am = mb as Item.Weapon.ArrowManager;
                am.SetFever(isFever);
                mb.Shot(Item.MissileBase.MISSILE_TYPE.CURVE, f, t, pdmg, mdmg, dt, skillType, 1f);
            }
            // The cursor advances even when nothing was shot. For example, with 10 arrows, cursor
            // 9 moves to 10 and wraps to 0.
            arrowIndex++;
            if (arrowIndex >= ArrowList.Count) arrowIndex = 0;
        }

        /// <summary>
        /// 파이어볼 쏘기
        /// </summary>
        /// <param name="f">from 원점</param>
        /// <param name="t">to 목적</param>
        private void ShotFireball(Player.PlayerBase f, Player.PlayerBase t, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.SKILL_TYPE skill)
        {
            // Same single-slot attempt as ShotArrow. The fireball flies straight, and its size
            // comes from ShotSize at the hero's current level.
            Item.MissileBase mb = FireballList[fireballIndex];
            if (mb.IsPlay == false && MManager.State == CommonData.MONSTER_GROUP_STATE.PLAY && t != null && t.IsDead == false)
            {
                var lv = Save.HeroData.Instance.Level(f.HeroType);
                var size = Common.GameData.Instance.Hero(f.HeroType).ShotSize(lv);
                mb.Shot(Item.MissileBase.MISSILE_TYPE.STRAIGHT, f, t, pdmg, mdmg, dt, skill, size);
            }
            fireballIndex++;
            if (fireballIndex >= FireballList.Count) fireballIndex = 0;
        }

        /// <summary>
        /// Stops every fireball still in flight. Idle ones are left untouched.
        /// </summary>
        public void ClearFireBall()
        {
            for (int i = 0, max = FireballList.Count; i < max; i++)
            {
                Item.MissileBase fb = FireballList[i];
                if (fb.IsPlay)
                {
                    fb.Clear();
                }
            }
        }

        /// <summary>
        /// 강제로 타겟 발동 스킬 클리어
        /// </summary>
        public void TargetSkillRelease()
        {
            // Only a pending AIMING_ATTACK is cancelled. Any other pending skill stays selected.
            if (activeSkill != null)
            {
                switch (activeSkill.SkillType)
                {
                    case CommonData.SKILL_TYPE.AIMING_ATTACK:
                        ReleaseTargetSkill();
                        break;
                }
            }
        }

        /// <summary>
        /// 몬스터 대상 스킬
        /// </summary>
        /// <param name="p"></param>
        public void DetectMonster(Vector2 p)
        {
            // Casts a ray from the main camera through the tapped screen point. What the first hit
            // means depends on the pending SkillTargetGroup, and tapping nothing cancels the
            // selection.
            Ray ray = Camera.main.ScreenPointToRay(p);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                switch (SkillTargetGroup)
                {
                    case CommonData.TARGET_GROUP.FRIENDLY:
                        if (hit.collider.CompareTag("Hero"))
                        {
                            // The achievement is counted here, before HeroDetected checks that a
                            // skill is still active, so a tap on a hero counts even if nothing is
                            // applied.
                            Save.AchievementsData.Instance.AddSkillCount(activeSkill.SkillType);
                            Player.HitAreaManager hit1 = hit.collider.gameObject.GetComponent<Player.HitAreaManager>();
                            HeroDetected(hit1.ParentObj);
                        }
                        else
                        {
                            ReleaseTargetSkill();
                        }
                        break;
                    case CommonData.TARGET_GROUP.ENEMY:
                        if (hit.collider.CompareTag("Monster"))
                        {
                            Save.AchievementsData.Instance.AddSkillCount(activeSkill.SkillType);
                            Player.HitAreaManager hit2 = hit.collider.gameObject.GetComponent<Player.HitAreaManager>();
                            MonsterDetected(hit2.ParentObj);
                        }
                        else
                        {
                            ReleaseTargetSkill();
                        }
                        break;
                    // With no skill pending, tapping a hero in STATE_OVER calls PlayerSelected and
                    // StanPlay(false). Tapping a hero in any other state does nothing.
                    case CommonData.TARGET_GROUP.NONE:
                        if (hit.collider.CompareTag("Hero"))
                        {
                            Player.HitAreaManager hit3 = hit.collider.gameObject.GetComponent<Player.HitAreaManager>();
                            Player.HeroManager hm = hit3.ParentObj.GetComponent<Player.HeroManager>();
                            if (hm.State == CommonData.HERO_STATE.STATE_OVER)
                            {
                                hm.PlayerSelected();

                                SelvaTec.Component.SoundManager.Instance.StanPlay(false);
                            }

                        }
                        else
                        {
                            ReleaseTargetSkill();
                        }
                        break;
                    default:
                        ReleaseTargetSkill();
                        break;
                }
            }
            else
            {
                ReleaseTargetSkill();
            }
        }

        /// <summary>
        /// Resolves the tapped object to its HeroManager and forwards to the overload below.
        /// </summary>
        private void HeroDetected(GameObject obj)
        {
            Player.HeroManager m = obj.GetComponent<Player.HeroManager>();
            HeroDetected(m);
        }
        /// <summary>
        /// Applies the pending FRIENDLY skill to the tapped hero. With ShowSkillEffect false, the
        /// owner just plays the state animation. Otherwise the ready effect and a dark lead-in play
        /// first. The character info refreshes only when the tapped hero is the front one.
        /// </summary>
        private void HeroDetected(Player.HeroManager hm)
        {
            if (skillActive == true && activeSkill != null)
            {
                SkillOwner.ActSkillSay(activeSkill.SkillType);
                if (activeSkill.ShowSkillEffect == false)
                {
                    SkillOwner.SetStateSkill();
                }
                else
                {
                    PlaySkillReady(activeSkill);
                    SlowRelease(SkillOwner, HERO_SKILL_ACT.STATE, true, null, null, activeSkill);
                }
                hm.ApplySkill(activeSkill);
                activeSkill.Active();
                ReleaseTargetSkill();
                // The refresh is limited to the front hero, so buffs on other heroes do not raise
                // OnCharacterInfoUpdateEvent.
                if (hm.IsFront == true)
                {
                    UpdateCharacterInfo();
                }
            }
        }

        /// <summary>
        /// 몬스터 대상 스킬 실행
        /// </summary>
        /// <param name="obj"></param>
        private void MonsterDetected(GameObject obj)
        {
            Player.MonsterBase mb = obj.GetComponent<Player.MonsterBase>();
            MonsterDetected(mb);
        }
        /// <summary>
        /// Applies the pending ENEMY skill to the tapped monster. It acts only for targets ALL, ONE
        /// and ALL_EXCEPT_FRONT, and it always ends by releasing the selection, whether or not
        /// anything was applied.
        /// </summary>
        private void MonsterDetected(Player.MonsterBase mb)
        {
            // Captured up front because StartHeadShot releases the selection and nulls
            // activeSkill. skill.Active() below must still reach the chosen skill.
            Skill.SkillBase skill = activeSkill;
            bool effectActing = false;
            if (SkillTarget == CommonData.SKILL_TARGET.ALL || SkillTarget == CommonData.SKILL_TARGET.ONE || SkillTarget == CommonData.SKILL_TARGET.ALL_EXCEPT_FRONT)
            {
                switch (activeSkill.SkillType)
                {
                    case CommonData.SKILL_TYPE.AIMING_ATTACK:
                        Save.QuestData.Instance.AddAmingSkill();

                        SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.AIM_EFFECT);
                        SkillOwner.ActSkillSay(activeSkill.SkillType);
                        // The owner is given the tapped monster together with an aim mark from the
                        // pool to track it.
                        SkillOwner.SetAttackTarget(mb, GetAim());
                        SkillOwner.ApplySkill(activeSkill);
                        SkillOwner.SetStateSkill();
                        effectActing = true;
                        break;
                    case CommonData.SKILL_TYPE.PROVOKE:
                        // PROVOKE acts only when the tapped monster has IsProvokeAct set or is not
                        // the front monster. Otherwise nothing is applied, yet the selection is
                        // still released.
                        if (mb.IsProvokeAct == true || mb.IsFront == false)
                        {
                            Save.QuestData.Instance.AddComeOn();
                            SkillOwner.ActSkillSay(activeSkill.SkillType);
                            SkillOwner.ApplySkillOwn(activeSkill);
                            SkillOwner.SetStateSkill();
                            effectActing = true;
                        }
                        break;
                    case CommonData.SKILL_TYPE.HEAD_SHOT:
                        SkillOwner.AddFeverCharge(CommonData.GetFeverChargeSkill(SkillOwner.HeroType));
                        StartHeadShot(mb);
                        effectActing = true;
                        break;
                    default:
                        SkillOwner.ActSkillSay(activeSkill.SkillType);
                        effectActing = true;
                        break;
                }
            }

            // Only when a branch marked the skill as acting is it activated and applied to the
            // monster through MManager.
            if (effectActing == true)
            {
                skill.Active();
                MManager.SetApplySkill(mb, activeSkill);
            }
            ReleaseTargetSkill();
        }

        /// <summary>
        /// 헤드샷 시작
        /// </summary>
        /// <param name="mb"></param>
        private void StartHeadShot(Player.MonsterBase mb)
        {
            // Switches the play state to SKILL, which blocks both PlayerSkill and monster skills
            // until HeadShotProc restores PLAY.
            CommonState.SetState(CommonData.PLAY_STATE.SKILL);
            SkillActor = SkillOwner;
            SkillTargetMonster = mb;
            ActSkill = activeSkill;

            // Success chance starts at 0.5, and a positive pet HEADSHOT_UP adds to it. For
            // example, a pet value of 0.2 gives 0.7, so a roll of 0.65 succeeds. At 1 or more,
            // success is certain.
            float r = Random.Range(0f, 1f);
            float a = 0.5f;
            float petAbility = Save.HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.HEADSHOT_UP);
            if (petAbility > 0)
            {
                a = a + petAbility;
            }
            isHeadShot = (r <= a);
            StartType2();
        }
        private void StartType1()
        {
            ZoomInPosition = new Vector3(SkillActor.transform.position.x, SkillActor.transform.position.y, -10f);
            SkillTargetMonsterPosition = new Vector3(SkillTargetMonster.transform.position.x, SkillTargetMonster.transform.position.y, -10f);
            SetZoom(CAM_ACT.ZOOM_IN);
        }

        /// <summary>
        /// Releases the selection, which is why StartHeadShot copied it into SkillActor,
        /// SkillTargetMonster and ActSkill first. It then hides the target's state container and
        /// runs a dark lead-in without background rollback or hero animation.
        /// </summary>
        private void StartType2()
        {
            headShotType = HEAD_SHOT.TYPE2;

            ZoomInPosition = new Vector3(SkillTargetMonster.transform.position.x, SkillTargetMonster.transform.position.y, -10f);
            ReleaseTargetSkill();
            SkillTargetMonster.SetStateContainer(false);
            // HeadShotProc is started by its name as a string, so renaming that method without
            // changing this string would stop the head shot from running.
            SlowRelease(SkillActor, HERO_SKILL_ACT.NONE, false, (p, target, skill, isFever) =>
            {
                StartCoroutine("HeadShotProc");
            }, SkillTargetMonster, ActSkill);
        }

        private void HeadShotReady()
        {
        }

        /// <summary>
        /// Resolves the head shot after the lead-in. It applies the skill to the monster, starts
        /// the special animation, fires the arrow after 0.4 s and deals damage 0.15 s later. It
        /// then returns the actor to standing, clears the head-shot copies and restores PLAY.
        /// </summary>
        private IEnumerator HeadShotProc()
        {
            MManager.SetApplySkill(SkillTargetMonster, ActSkill);
            SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.APPLE_START);
            SkillActor.SetSpecialSkill1();
            yield return new WaitForSeconds(0.4f);

            // The arrow carries zero damage. The head-shot damage is dealt separately below, after
            // the arrow's 0.15 s flight.
            ShotHeadShotArrow();
            yield return new WaitForSeconds(0.15f);
            long dmg = 0;
            if (isHeadShot == true)
            {
                if (SkillTargetMonster.IsBoss == true)
                {
                    float p = 0.1f;
                    // On a boss, damage is 10% of its missing energy, rounded up. For example,
                    // FullEnergy 1000 and CurrentEnergy 400 give ceil(60) = 60.
                    dmg = Mathf.CeilToInt((SkillTargetMonster.FullEnergy - SkillTargetMonster.CurrentEnergy) * p);
                }
                else
                {
                    dmg = -2;
                }
                Save.AchievementsData.Instance.AddHeadShotSuccess();
            }

            //타겟몬스터의 헤드샷 스킬에 행동패턴을 초기화
            SkillTargetMonster.HeadShotAct(isHeadShot);

            // A miss deals no damage at all. Only a success plays animator state 4 and sends
            // critical damage along the sword path.
            if (isHeadShot == true)
            {
                Anim.SetInteger("STATE", 4);
                DamageTarget(SkillActor, CommonData.ATTACK_RANGE.BOTH, SkillTargetMonster, dmg, 0, CommonData.DAMAGE_TYPE.CRITICAL, CommonData.HERO_ATTACK_TYPE.SWORD, CommonData.SKILL_TYPE.HEAD_SHOT);
            }

            yield return new WaitForSeconds(0.5f);
            // The actor is returned to standing only if the party is not running, so a head shot
            // that ends mid-run keeps the run animation.
            if (PManager.HeroState != CommonData.HERO_STATE.RUN)
            {
                SkillActor.SetStand();
            }

            // Clearing the copies ends the head shot. PLAY is restored here, so new skills are
            // accepted again.
            SkillActor = null;
            SkillTargetMonster = null;
            ActSkill = null;
            CommonState.SetState(CommonData.PLAY_STATE.PLAY);
            SetBackgroundRollback(CommonData.SKILL_TYPE.HEAD_SHOT);
        }

        private void ZoomInComplete()
        {
            switch (headShotType)
            {
                case HEAD_SHOT.TYPE1:
                    SlowRelease(SkillActor, HERO_SKILL_ACT.ATTACK, true, (p, target, skill, isFever) =>
                    {
                        StartCoroutine(HeadShotAction(p, target, skill));
                    }, SkillTargetMonster, ActSkill);
                    break;
                case HEAD_SHOT.TYPE2:
                    StartCoroutine("ZoomInCompleteDelay");
                    break;
            }
        }

        private IEnumerator ZoomInCompleteDelay()
        {
            yield return new WaitForSeconds(0.1f);
            MManager.SetApplySkill(SkillTargetMonster, ActSkill);
            SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.APPLE_START);
            yield return new WaitForSeconds(0.5f);
            SetZoom(CAM_ACT.ZOOM_OUT);
        }

        private void ZoomOutComplete()
        {
            StartCoroutine("HeadShotComplete2");
        }

        /// <summary>
        /// Spawns a fresh head-shot arrow each time rather than taking one from a pool. It flies
        /// straight from the actor to the target monster, carrying no damage.
        /// </summary>
        void ShotHeadShotArrow()
        {
            GameObject headShot = Instantiate(HeadShotBase);
            Item.Weapon.HeadShotArrowManager arrow = headShot.GetComponent<Item.Weapon.HeadShotArrowManager>();
            SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.BOW);
            arrow.Shot(Item.MissileBase.MISSILE_TYPE.STRAIGHT, SkillActor, SkillTargetMonster, 0, 0, CommonData.DAMAGE_TYPE.SKILL, CommonData.SKILL_TYPE.HEAD_SHOT, 1f);
        }

        private IEnumerator HeadShotComplete2()
        {
            yield return new WaitForSeconds(0.05f);
            SkillActor.SetSpecialSkill1();
            yield return new WaitForSeconds(0.26f);
            SkillActor.ActSkillSay(ActSkill.SkillType);
            yield return new WaitForSeconds(0.4f);
            ShotHeadShotArrow();
            Time.timeScale = 0.1f;
            yield return new WaitForSeconds(0.05f);
            Time.timeScale = 1f;
            yield return new WaitForSeconds(0.5f);
            long dmg = 0;
            if (isHeadShot == true)
            {
                if (SkillTargetMonster.IsBoss == true)
                {
                    int lv = ActSkill.SkillLevel;
                    float p = (float)lv * 0.01f;
                    dmg = (int)((float)(SkillTargetMonster.FullEnergy - SkillTargetMonster.CurrentEnergy) * p);
                }
                else
                {
                    dmg = SkillTargetMonster.FullEnergy + 100; //죽이기.
                }
                Save.AchievementsData.Instance.AddHeadShotSuccess();
            }

            //타겟몬스터의 헤드샷 스킬에 행동패턴을 초기화
            SkillTargetMonster.HeadShotAct(isHeadShot);

            if (isHeadShot == true)
            {
                Anim.SetInteger("STATE", 4);
                DamageTarget(SkillActor, CommonData.ATTACK_RANGE.BOTH, SkillTargetMonster, dmg, 0, CommonData.DAMAGE_TYPE.CRITICAL, CommonData.HERO_ATTACK_TYPE.SWORD, CommonData.SKILL_TYPE.HEAD_SHOT);
            }

            yield return new WaitForSeconds(1f);
            SkillActor = null;
            SkillTargetMonster = null;
            ActSkill = null;
            CommonState.SetState(CommonData.PLAY_STATE.PLAY);
            SetBackgroundRollback(CommonData.SKILL_TYPE.HEAD_SHOT);
        }

        private void MoveToTargetUpdate()
        {
        }

        private void MoveToTargetComplete()
        {
            StartCoroutine("HeadShotCompleteDelay");
        }

        private IEnumerator HeadShotCompleteDelay()
        {
            float p = Random.Range(0f, 1f);
            bool isHead = (p > 0.5f);
            long dmg = 0;
            if (isHead == true)
            {
                if (SkillTargetMonster.IsBoss == true)
                {
                    dmg = SkillActor.PhysicalAttackPower + SkillActor.PhysicalAttackPower + SkillActor.PhysicalAttackPower + SkillActor.PhysicalAttackPower + SkillActor.PhysicalAttackPower;
                }
                else
                {
                    dmg = SkillTargetMonster.CurrentEnergy;
                }
            }
            else
            {
                dmg = SkillActor.PhysicalAttackPower + SkillActor.PhysicalAttackPower;
            }

            //타겟몬스터의 헤드샷 스킬에 행동패턴을 초기화
            SkillTargetMonster.HeadShotAct(isHead);

            DamageTarget(SkillActor, CommonData.ATTACK_RANGE.BOTH, SkillTargetMonster, dmg, 0, CommonData.DAMAGE_TYPE.CRITICAL, CommonData.HERO_ATTACK_TYPE.SWORD, CommonData.SKILL_TYPE.HEAD_SHOT);
            yield return new WaitForSeconds(1f);
            CommonState.SetState(CommonData.PLAY_STATE.PLAY);
            ZoomOutDirect();
            SkillActor = null;
            SkillTargetMonster = null;
            ActSkill = null;
        }

        private IEnumerator HeadShotAction(Player.PlayerBase p, Player.PlayerBase target, Skill.SkillBase skill)
        {
            ReleaseTargetSkill();
            yield return new WaitForSeconds(0.1f);
            SetZoom(CAM_ACT.MOVE_TO_TARGET);
            Time.timeScale = 0.1f;
            p.AttackMissileTarget(target);
            yield return new WaitForSeconds(0.03f);
            Time.timeScale = 1f;
        }

        private void ZoomOutDirect()
        {
        }

        private void SetZoom(CAM_ACT act)
        {
            CamAct = act;
        }

        private void ZoomInUpdate()
        {
        }

        private void ZoomOutUpdate()
        {
        }

        /// <summary>
        /// Raised after skills that change hero stats, so listeners can refresh the displayed
        /// character info.
        /// </summary>
        private void UpdateCharacterInfo()
        {
            if (OnCharacterInfoUpdateEvent != null)
            {
                OnCharacterInfoUpdateEvent();
            }
        }

        /// <summary>
        /// Raised at the start of a dark lead-in with the skill type, so listeners can darken the
        /// background for that skill.
        /// </summary>
        private void SetBackgroundDark(CommonData.SKILL_TYPE skillType)
        {
            if (OnBackgroundDarkEvent != null)
            {
                OnBackgroundDarkEvent(skillType);
            }
        }

        /// <summary>
        /// Counterpart of SetBackgroundDark. Strike, meteor and head-shot paths raise it once their
        /// effect ends.
        /// </summary>
        private void SetBackgroundRollback(CommonData.SKILL_TYPE skillType)
        {
            if (OnBackgroundRollbackEvent != null)
            {
                OnBackgroundRollbackEvent(skillType);
            }
        }

        /// <summary>
        /// Announces a meteor entering the field. Mm_OnMeteorCompleteEvent announces the volley's
        /// last meteor leaving through RemoveFieldEvent.
        /// </summary>
        private void AddFieldEvent(GameObject o)
        {
            if (OnAddFieldEvent != null)
            {
                OnAddFieldEvent(o);
            }
        }

        private void RemoveFieldEvent(GameObject o)
        {
            if (OnRemoveFieldEvent != null)
            {
                OnRemoveFieldEvent(o);
            }
        }

        /// <summary>
        /// 타격 효과 발동
        /// </summary>
        /// <param name="p"></param>
        private void PlayHitEffect(Vector3 p, CommonData.DAMAGE_TYPE dt)
        {
            // Forwards the position and damage type to whatever listener draws hit effects; bat
            // hits are the only caller here.
            if (OnPlayHitEffectEvent != null)
            {
                OnPlayHitEffectEvent(p, dt);
            }
        }
    }
}
