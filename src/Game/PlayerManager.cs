/*
 * Coordinates a party of three heroes and an optional pet on behalf of the rest of the game. Heros
 * is indexed Knight, Archer, Wizard, and most public calls either fan out to every hero or pick
 * one hero through that fixed mapping. Each hero's events are relayed outward through this
 * manager's own events. The shared CommonState.Position index (0 to 2) sets which slot each hero
 * stands in. Position swaps are tracked by counting hero move completions, and incoming skills are
 * filtered by each hero's movement before being applied, with the pet able to shield one target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Player;
using SelvaTec.Player.Pet;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Game
{
    /// <summary>
    /// Acts as the single entry point between the battle flow and the three HeroManager instances;
    /// InitProc must run before any skill, position or lookup call, because it builds the slot
    /// array, the skill target list and the event wiring.
    /// </summary>
    public class PlayerManager : GroupManagerBase
    {
        /// <summary>
        /// Same parameter list as the hero attack event, so an attack can be relayed outward
        /// unchanged through Hero_OnAttackEvent and OnHeroAttack.
        /// </summary>
        public delegate void PlayerManagerAttackDelegate(HeroManager h, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.NORMAL_ATTACK_TYPE at, CommonData.SKILL_TYPE skill);

        public delegate void PlayerManagerUpdateDelegate(HeroManager h);

        /// <summary>
        /// Group-level state read through HeroState; SetRun, SetIdle, SetStand and SetArrive change
        /// it, while the Set*Motion methods only change animations and leave it as it was.
        /// </summary>
        private CommonData.HERO_STATE State;

        public HeroManager[] Heros;

        public GameObject PetArea;

        private PetBase Pet;

        /// <summary>
        /// Slot positions: entry i is the starting local position of Heros[i], captured in
        /// PlayerManagerInit before any hero is moved, so slot 0 is wherever the knight stood at
        /// start-up.
        /// </summary>
        private Vector3[] Position;

        /// <summary>
        /// True from the moment ChangePosition starts a rotation until all three heroes report that
        /// their move is done; while it is set, further ChangePosition calls do nothing.
        /// </summary>
        private bool isChanging;

        /// <summary>
        /// Move completions counted since the last ChangePosition, which resets it to 0;
        /// ChangeCompleteCheck clears isChanging when it reaches 3.
        /// </summary>
        private int MoveCount;

        private bool stateOver;

        /// <summary>
        /// Scratch list reused by every ApplySkillProc call and cleared at its start, so it only
        /// holds the targets of the call in progress.
        /// </summary>
        private List<HeroManager> ApplySkillHeros;

        public CommonData.HERO_STATE HeroState
        {
            get
            {
                return this.State;
            }
        }

        public Vector3[] Positions
        {
            get
            {
                return this.Position;
            }
        }

        /// <summary>
        /// Outward events; each one is raised from a hero's event of the same kind, with that hero
        /// as the argument.
        /// </summary>
        public event PlayerManager.PlayerManagerUpdateDelegate OnStateUpdateEvent;

        public event PlayerManager.PlayerManagerUpdateDelegate OnFeverStartEvent;

        public event PlayerManager.PlayerManagerUpdateDelegate OnFeverCompleteEvent;

        public event PlayerManager.PlayerManagerUpdateDelegate OnStateOverEvent;

        public event PlayerManager.PlayerManagerAttackDelegate OnAttackEvent;

        /// <summary>
        /// Fixed mapping from hero kind to array slot: KNIGHT 0, ARCHER 1, WIZARD 2; any other
        /// value, NONE included, returns null, which callers such as InitSkillCool and IsFront
        /// check for.
        /// </summary>
        public HeroManager Hero(CommonData.HERO h)
        {
            HeroManager result = null;
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    result = this.Heros[0];
                    break;
                case CommonData.HERO.ARCHER:
                    result = this.Heros[1];
                    break;
                case CommonData.HERO.WIZARD:
                    result = this.Heros[2];
                    break;
            }
            return result;
        }

        /// <summary>
        /// Searches by each hero's own HeroType rather than by the fixed index mapping and stops at
        /// the first match; if no hero matches, no alarm is shown.
        /// </summary>
        public void ShowAlarm(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                HeroManager hm = this.Heros[num];
                if (hm.HeroType == h)
                {
                    hm.WeaponAlarm(code);
                    break;
                }
                num++;
            }
        }

        public void CloseAlarm()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].CloseAlarm();
                num++;
            }
        }

        public void InitFever()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].InitFever();
                num++;
            }
        }

        public void SetFeverView(bool isShow)
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetFeverView(isShow);
                num++;
            }
        }

        /// <summary>
        /// Sets the shared rotation index so that the given hero takes slot 0, then moves everyone;
        /// for a value outside the three heroes the index is left as it was, but the heroes are
        /// still moved to match it.
        /// </summary>
        public void SetFront(CommonData.HERO h)
        {
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    CommonState.Position = 0;
                    break;
                case CommonData.HERO.ARCHER:
                    CommonState.Position = 1;
                    break;
                case CommonData.HERO.WIZARD:
                    CommonState.Position = 2;
                    break;
            }
            this.InitPosition();
        }

        /// <summary>
        /// Cyclic layout for each rotation index, with the flag passed as true only for whichever
        /// hero goes to slot 0. Example: index 1 sends the knight to slot 1, the archer to slot 2
        /// and the wizard to slot 0. KnightMove, ArcherMove and WizardMove repeat the same table.
        /// </summary>
        private void InitPosition()
        {
            switch (CommonState.Position)
            {
                case 0:
                    this.Heros[0].ToMove(0, true);
                    this.Heros[1].ToMove(1, false);
                    this.Heros[2].ToMove(2, false);
                    break;
                case 1:
                    this.Heros[0].ToMove(1, false);
                    this.Heros[1].ToMove(2, false);
                    this.Heros[2].ToMove(0, true);
                    break;
                case 2:
                    this.Heros[0].ToMove(2, false);
                    this.Heros[1].ToMove(0, true);
                    this.Heros[2].ToMove(1, false);
                    break;
            }
        }

        /// <summary>
        /// Base-class initialisation hook: each hero is initialised and given the base class's
        /// prefabs before the manager-level setup runs.
        /// </summary>
        protected override void InitProc()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                HeroManager heroManager = this.Heros[num];
                heroManager.Init();
                heroManager.SetPrefabs(this.prefabs);
                num++;
            }
            // Created here and nowhere else, so the ApplySkill methods need InitProc to have run
            // first.
            this.ApplySkillHeros = new List<HeroManager>();
            this.PlayerManagerInit();
        }

        private void PlayerManagerInit()
        {
            // StartPosition is kept by the base class; it is taken from this object's world
            // position at initialisation time.
            this.StartPosition = base.transform.position;
            // Read before InitPosition moves anyone, so the slots come from the scene layout of
            // the three hero objects.
            this.Position = new Vector3[]
			{
				this.Heros[0].gameObject.transform.localPosition,
				this.Heros[1].gameObject.transform.localPosition,
				this.Heros[2].gameObject.transform.localPosition
			};
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                HeroManager heroManager = this.Heros[num];
                // Every hero's move-complete and fever events go to the Knight_ handlers. All of
                // them only count or forward, so any hero's completion counts toward MoveCount.
                heroManager.OnMoveCompleteEvent += new HeroManager.HeroManagerDelegate(this.Knight_OnMoveCompleteEvent);
                heroManager.OnAttackEvent += new PlayerBase.PlayerBaseAttackEvent(this.Hero_OnAttackEvent);
                heroManager.OnStateUpdateEvent += new HeroManager.HeroManagerUpdateDelegate(this.Hero_OnStateUpdateEvent);
                heroManager.OnStateOverEvent += new HeroManager.HeroManagerUpdateDelegate(this.Hero_OnStateOverEvent);
                heroManager.OnFeverStartEvent += new HeroManager.HeroManagerUpdateDelegate(this.Knight_OnFeverStartEvent);
                heroManager.OnFeverCompleteEvent += new HeroManager.HeroManagerUpdateDelegate(this.Knight_OnFeverCompleteEvent);
                // Each hero receives this same slot array, which it uses for its jump positions.
                heroManager.SetJumpPosition(this.Position);
                num++;
            }
            // Puts heroes in the slots matching the current CommonState.Position, which may
            // already be non-zero from earlier play.
            this.InitPosition();
        }

        /// <summary>
        /// Relays a hero's state-over notice to outside listeners; with no subscriber it is
        /// ignored.
        /// </summary>
        private void Hero_OnStateOverEvent(HeroManager h)
        {
            if (this.OnStateOverEvent != null)
            {
                this.OnStateOverEvent(h);
            }
        }

        /// <summary>
        /// Chooses uniformly among the heroes whose StateOver is set, but only when at least two of
        /// them are set; with one or none it returns null. Random.Range with int arguments excludes
        /// the upper bound, so Range(0, 3) yields 0, 1 or 2.
        /// </summary>
        private HeroManager GetStanHero()
        {
            HeroManager result = null;
            HeroManager heroManager = this.Heros[0];
            HeroManager heroManager2 = this.Heros[1];
            HeroManager heroManager3 = this.Heros[2];
            // The pair checks below are reached only when not all three are set, so each pair
            // branch covers exactly two heroes in that state.
            if (heroManager.StateOver && heroManager2.StateOver && heroManager3.StateOver)
            {
                int num = UnityEngine.Random.Range(0, 3);
                switch (num)
                {
                    case 0:
                        result = heroManager;
                        break;
                    case 1:
                        result = heroManager2;
                        break;
                    case 2:
                        result = heroManager3;
                        break;
                }
            }
            else
            {
                if (heroManager.StateOver && heroManager2.StateOver)
                {
                    int num = UnityEngine.Random.Range(0, 2);
                    switch (num)
                    {
                        case 0:
                            result = heroManager;
                            break;
                        case 1:
                            result = heroManager2;
                            break;
                    }
                }
                else
                {
                    if (heroManager.StateOver && heroManager3.StateOver)
                    {
                        int num = UnityEngine.Random.Range(0, 2);
                        switch (num)
                        {
                            case 0:
                                result = heroManager;
                                break;
                            case 1:
                                result = heroManager3;
                                break;
                        }
                    }
                    else
                    {
                        if (heroManager2.StateOver && heroManager3.StateOver)
                        {
                            int num = UnityEngine.Random.Range(0, 2);
                            switch (num)
                            {
                                case 0:
                                    result = heroManager2;
                                    break;
                                case 1:
                                    result = heroManager3;
                                    break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Resets the enchant count of every hero to 0.
        /// </summary>
        public void InitEnchantCount()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetAllEnchantCount(0);
                num++;
            }
        }

        private void Wizard_OnFeverCompleteEvent(HeroManager h)
        {
            if (this.OnFeverCompleteEvent != null)
            {
                this.OnFeverCompleteEvent(h);
            }
        }

        private void Wizard_OnFeverStartEvent(HeroManager h)
        {
            if (this.OnFeverStartEvent != null)
            {
                this.OnFeverStartEvent(h);
            }
        }

        private void Archer_OnFeverCompleteEvent(HeroManager h)
        {
            if (this.OnFeverCompleteEvent != null)
            {
                this.OnFeverCompleteEvent(h);
            }
        }

        private void Archer_OnFeverStartEvent(HeroManager h)
        {
            if (this.OnFeverStartEvent != null)
            {
                this.OnFeverStartEvent(h);
            }
        }

        private void Knight_OnFeverCompleteEvent(HeroManager h)
        {
            if (this.OnFeverCompleteEvent != null)
            {
                this.OnFeverCompleteEvent(h);
            }
        }

        private void Knight_OnFeverStartEvent(HeroManager h)
        {
            if (this.OnFeverStartEvent != null)
            {
                this.OnFeverStartEvent(h);
            }
        }

        /// <summary>
        /// Rotates idx by the shared rotation index, wrapping past 2. Example: index 2 and idx 2
        /// give 4, minus 3 is 1, so Heros[1] is returned. If the rotation index is outside 0 to 2,
        /// the result is null.
        /// </summary>
        public HeroManager GetHeroByPosition(int idx)
        {
            HeroManager result = null;
            switch (CommonState.Position)
            {
                case 0:
                    result = this.Heros[idx];
                    break;
                // Any sum above 2 wraps straight to 0, which covers idx 0 to 2 (idx 2 maps to
                // Heros[0]).
                case 1:
                    {
                        int num = idx + 1;
                        if (num > 2)
                        {
                            num = 0;
                        }
                        result = this.Heros[num];
                        break;
                    }
                case 2:
                    {
                        int num = idx + 2;
                        if (num > 2)
                        {
                            num -= 3;
                        }
                        result = this.Heros[num];
                        break;
                    }
            }
            return result;
        }

        private void Hero_OnStateUpdateEvent(HeroManager h)
        {
            if (this.OnStateUpdateEvent != null)
            {
                this.OnStateUpdateEvent(h);
            }
        }

        /// <summary>
        /// Hero attacks pass through OnHeroAttack, which raises the outward attack event only when
        /// someone is subscribed.
        /// </summary>
        private void Hero_OnAttackEvent(HeroManager h, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.NORMAL_ATTACK_TYPE at, CommonData.SKILL_TYPE skill)
        {
            this.OnHeroAttack(h, pdmg, mdmg, dt, hat, at, skill);
        }

        private void OnHeroAttack(HeroManager h, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.HERO_ATTACK_TYPE hat, CommonData.NORMAL_ATTACK_TYPE at, CommonData.SKILL_TYPE skill)
        {
            if (this.OnAttackEvent != null)
            {
                this.OnAttackEvent(h, pdmg, mdmg, dt, hat, at, skill);
            }
        }

        private void Wizard_OnMoveCompleteEvent()
        {
            this.MoveCount++;
            this.ChangeCompleteCheck();
        }

        private void Archer_OnMoveCompleteEvent()
        {
            this.MoveCount++;
            this.ChangeCompleteCheck();
        }

        /// <summary>
        /// Handler wired for every hero in PlayerManagerInit, so each hero finishing its
        /// ChangePosition move adds one.
        /// </summary>
        private void Knight_OnMoveCompleteEvent()
        {
            this.MoveCount++;
            this.ChangeCompleteCheck();
        }

        /// <summary>
        /// Needs exactly three completions after the reset in ChangePosition, one per hero, before
        /// a new rotation is allowed.
        /// </summary>
        private void ChangeCompleteCheck()
        {
            if (this.MoveCount == 3)
            {
                this.isChanging = false;
            }
        }

        public void InitState()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].InitState();
                num++;
            }
        }

        /// <summary>
        /// Sets the group state before animating; SetRunMotion alone animates without changing
        /// HeroState.
        /// </summary>
        public void SetRun()
        {
            this.State = CommonData.HERO_STATE.RUN;
            this.SetRunMotion();
        }

        /// <summary>
        /// The pet, when present, follows the heroes' motion; with no pet called, only the heroes
        /// change.
        /// </summary>
        public void SetRunMotion()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetRun();
                num++;
            }
            if (this.Pet != null)
            {
                this.Pet.SetRun();
            }
        }

        public void SetIdle()
        {
            this.State = CommonData.HERO_STATE.IDLE;
            this.SetIdleMotion();
        }

        public void SetStand()
        {
            this.State = CommonData.HERO_STATE.BATTLE;
            this.SetStandMotion();
        }

        public void SetStandMotion()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetStand();
                num++;
            }
            if (this.Pet != null)
            {
                this.Pet.SetIdle();
            }
        }

        public void SetIdleMotion()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetIdleStand();
                num++;
            }
            if (this.Pet != null)
            {
                this.Pet.SetIdle();
            }
        }

        /// <summary>
        /// Sets BATTLE like SetStand, but runs each hero's arrival routine instead of the stand
        /// motion; the pet goes to idle in both cases.
        /// </summary>
        public void SetArrive()
        {
            this.State = CommonData.HERO_STATE.BATTLE;
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].ArriveBattleField();
                num++;
            }
            if (this.Pet != null)
            {
                this.Pet.SetIdle();
            }
        }

        /// <summary>
        /// Resets between stages: hides the fever display, resets fever on every hero and clears
        /// debuffs on all heroes.
        /// </summary>
        public void SetStateInit()
        {
            this.SetFeverView(false);
            this.InitFever();
            this.ClearDebuff(CommonData.HERO.NONE);
        }

        /// <summary>
        /// Any value other than the three heroes, not just NONE, falls to the default branch and
        /// clears every hero's debuffs.
        /// </summary>
        public void ClearDebuff(CommonData.HERO h = CommonData.HERO.NONE)
        {
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    this.Heros[0].ClearDebuff();
                    break;
                case CommonData.HERO.ARCHER:
                    this.Heros[1].ClearDebuff();
                    break;
                case CommonData.HERO.WIZARD:
                    this.Heros[2].ClearDebuff();
                    break;
                default:
                    {
                        int num = 0;
                        int num2 = this.Heros.Length;
                        while (num < num2)
                        {
                            this.Heros[num].ClearDebuff();
                            num++;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// NONE resets all heroes; another value outside the three heroes gets null from Hero and
        /// resets no one, unlike ClearDebuff, which clears all heroes in that case.
        /// </summary>
        public void InitSkillCool(CommonData.HERO h = CommonData.HERO.NONE)
        {
            if (h != CommonData.HERO.NONE)
            {
                HeroManager heroManager = this.Hero(h);
                if (heroManager != null)
                {
                    heroManager.InitSkillCool();
                }
            }
            else
            {
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    this.Heros[num].InitSkillCool();
                    num++;
                }
            }
        }

        public void ReleaseMagicState(CommonData.HERO h = CommonData.HERO.NONE)
        {
            if (h != CommonData.HERO.NONE)
            {
                HeroManager heroManager = this.Hero(h);
                if (heroManager != null)
                {
                    heroManager.ReleaseMagicState();
                }
            }
            else
            {
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    this.Heros[num].ReleaseMagicState();
                    num++;
                }
            }
        }

        /// <summary>
        /// Returns true only when a rotation actually started; it is refused while a previous
        /// rotation is still moving or while any hero reports IsChangePosition as false.
        /// </summary>
        public bool ChangePosition()
        {
            bool result = false;
            if ((this.Heros[0].IsChangePosition && this.Heros[1].IsChangePosition && this.Heros[2].IsChangePosition) && !this.isChanging)
            {
                this.isChanging = true;
                // Reset before the heroes start moving so that their three completion events are
                // counted from zero.
                this.MoveCount = 0;
                // Forward rotation goes 0, 1, 2, 0; reverse goes 0, 2, 1, 0. Example: reverse from
                // 0 decrements to -1, which wraps to 2.
                if (!CommonState.ReverseChange)
                {
                    CommonState.Position++;
                    if (CommonState.Position >= 3)
                    {
                        CommonState.Position = 0;
                    }
                }
                else
                {
                    CommonState.Position--;
                    if (CommonState.Position < 0)
                    {
                        CommonState.Position = 2;
                    }
                }
                // Each call reads the updated CommonState.Position and uses the same slot table as
                // InitPosition.
                this.KnightMove();
                this.ArcherMove();
                this.WizardMove();
                result = true;
                // Counted once for each accepted rotation, not for refused ones.
                AchievementsData.Instance.AddPosChange();
            }
            return result;
        }

        private void KnightMove()
        {
            HeroManager heroManager = this.Heros[0];
            switch (CommonState.Position)
            {
                case 0:
                    heroManager.ToMove(0, true);
                    break;
                case 1:
                    heroManager.ToMove(1, false);
                    break;
                case 2:
                    heroManager.ToMove(2, false);
                    break;
            }
        }

        private void ArcherMove()
        {
            HeroManager heroManager = this.Heros[1];
            switch (CommonState.Position)
            {
                case 0:
                    heroManager.ToMove(1, false);
                    break;
                case 1:
                    heroManager.ToMove(2, false);
                    break;
                case 2:
                    heroManager.ToMove(0, true);
                    break;
            }
        }

        private void WizardMove()
        {
            HeroManager heroManager = this.Heros[2];
            switch (CommonState.Position)
            {
                case 0:
                    heroManager.ToMove(2, false);
                    break;
                case 1:
                    heroManager.ToMove(0, true);
                    break;
                case 2:
                    heroManager.ToMove(1, false);
                    break;
            }
        }

        /// <summary>
        /// A null target makes ApplySkillProc consider every hero.
        /// </summary>
        public void ApplySkillAll(SkillBase skill, bool isMoveCheck = true)
        {
            this.ApplySkillProc(skill, isMoveCheck, null);
        }

        /// <summary>
        /// Targets the first hero reporting IsFront; if none does, the skill is not applied.
        /// </summary>
        public void ApplySkillFront(SkillBase skill, bool isMoveCheck = true)
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                HeroManager heroManager = this.Heros[num];
                if (heroManager.IsFront)
                {
                    this.ApplySkillProc(skill, isMoveCheck, heroManager);
                    break;
                }
                num++;
            }
        }

        /// <summary>
        /// Applies only while the global game state is BATTLE; in other states, or for an unknown
        /// hero, the call does nothing.
        /// </summary>
        public void ApplySkillOne(CommonData.HERO hero, SkillBase skill, bool isMoveCheck = true)
        {
            if (CommonState.GameState == CommonData.GAME_STATE.BATTLE)
            {
                HeroManager heroManager = this.Hero(hero);
                if (heroManager != null)
                {
                    this.ApplySkillProc(skill, isMoveCheck, heroManager);
                }
            }
        }

        /// <summary>
        /// Builds the target list, counts escapes for the three area skills, then applies the skill
        /// to each target unless the pet ability shields it. Only the all-heroes path counts
        /// escapes.
        /// </summary>
        private void ApplySkillProc(SkillBase skill, bool isMoveCheck, HeroManager h = null)
        {
            // The list is shared between calls, so it is emptied first to drop the previous call's
            // targets.
            this.ApplySkillHeros.Clear();
            if (h != null)
            {
                if (this.ApplySkillCheck(h, isMoveCheck))
                {
                    this.ApplySkillHeros.Add(h);
                }
            }
            else
            {
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    HeroManager heroManager = this.Heros[num];
                    if (this.ApplySkillCheck(heroManager, isMoveCheck))
                    {
                        this.ApplySkillHeros.Add(heroManager);
                    }
                    num++;
                }
                // With move checking on, a hero left out of the list was skipped because it was
                // moving, and for these three skill types that counts as an escape for that hero's
                // type.
                if (isMoveCheck)
                {
                    switch (skill.SkillType)
                    {
                        case CommonData.SKILL_TYPE.EARTHQUAKE:
                        case CommonData.SKILL_TYPE.SNAKE_POISON:
                        case CommonData.SKILL_TYPE.BEE_STINGER:
                            {
                                int num3 = 0;
                                int heroCount = this.Heros.Length;
                                while (num3 < heroCount)
                                {
                                    if (!this.ApplySkillHeros.Contains(this.Heros[num3]))
                                    {
                                        AchievementsData.Instance.AddEscapeCount(this.Heros[num3].HeroType);
                                    }
                                    num3++;
                                }
                                break;
                            }
                    }
                }
            }
            // Stays NONE unless a shield target is chosen; the loop below then applies the skill
            // to every target whose HeroType differs from it.
            CommonData.HERO hero = CommonData.HERO.NONE;
            switch (skill.SkillType)
            {
                case CommonData.SKILL_TYPE.EARTHQUAKE:
                case CommonData.SKILL_TYPE.SNAKE_POISON:
                case CommonData.SKILL_TYPE.BEE_STINGER:
                    {
                        if (this.ApplySkillHeros.Count > 0)
                        {
                            // The pet ability value is only tested for being positive; when it is,
                            // exactly one target, chosen uniformly from the list, is shielded.
                            float num3 = HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.STAN_RELEASE);
                            if (num3 > 0f)
                            {
                                int index = UnityEngine.Random.Range(0, this.ApplySkillHeros.Count);
                                HeroManager heroManager2 = this.ApplySkillHeros[index];
                                hero = heroManager2.HeroType;
                            }
                        }
                        break;
                    }
            }
            int num4 = 0;
            int num5 = this.ApplySkillHeros.Count;
            while (num4 < num5)
            {
                HeroManager heroManager3 = this.ApplySkillHeros[num4];
                // The chosen hero gets the pet's reaction and a shield display instead of the
                // skill; every other target receives the skill.
                if (heroManager3.HeroType != hero)
                {
                    heroManager3.ApplySkill(skill);
                }
                else
                {
                    if (this.Pet != null)
                    {
                        this.Pet.SkillAct();
                    }
                    heroManager3.ShowShield();
                }
                num4++;
            }
        }

        /// <summary>
        /// Excludes a hero only when move checking is requested and that hero is moving; with
        /// isMoveCheck false every hero qualifies.
        /// </summary>
        private bool ApplySkillCheck(HeroManager h, bool isMoveCheck)
        {
            bool result = true;
            if (isMoveCheck && h.IsMove)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Hits one hero chosen uniformly from indices 0 to 2 with no movement check, and reports
        /// whether that hero was in front.
        /// </summary>
        public bool ApplySkillRandom(SkillBase skill)
        {
            bool result = false;
            int num = UnityEngine.Random.Range(0, 3);
            if (num >= 0 && num <= this.Heros.Length)
            {
                HeroManager heroManager = this.Heros[num];
                heroManager.ApplySkill(skill);
                result = heroManager.IsFront;
            }
            return result;
        }

        public void TimeOver()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetTimeOver();
                num++;
            }
        }

        /// <summary>
        /// The ignored hero is hidden whatever isShow says. Example: SetFocus(true, ARCHER) shows
        /// focus on the knight and wizard and hides it on the archer.
        /// </summary>
        public void SetFocus(bool isShow, CommonData.HERO ignoreHero = CommonData.HERO.NONE)
        {
            bool isShowKnight = isShow;
            bool isShowArcher = isShow;
            bool isShowWizard = isShow;
            switch (ignoreHero)
            {
                case CommonData.HERO.KNIGHT:
                    isShowKnight = false;
                    break;
                case CommonData.HERO.ARCHER:
                    isShowArcher = false;
                    break;
                case CommonData.HERO.WIZARD:
                    isShowWizard = false;
                    break;
            }
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                // Index 0 takes the knight flag, 1 the archer flag, and any higher index the
                // wizard flag.
                this.Heros[num].ShowFocus(num == 0 ? isShowKnight : (num == 1 ? isShowArcher : isShowWizard));
                num++;
            }
        }

        public void Say(CommonData.SKILL_TYPE st)
        {
        }

        /// <summary>
        /// Clears state-over on every hero, then calls StanPlay(false) on the sound manager.
        /// </summary>
        public void ClearStateOver()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].ClearStateOver();
                num++;
            }
            SoundManager.Instance.StanPlay(false);
        }

        public void MummyBatRelease()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].MummyBatRelease();
                num++;
            }
        }

        /// <summary>
        /// Moves the group and the camera to fixed coordinates with the same x; the camera keeps z
        /// at -10 so it stays in front of the scene.
        /// </summary>
        public void SetSkillPosition(Camera cam)
        {
            base.transform.position = new Vector3(-5.88f, -3f, 0f);
            cam.transform.position = new Vector3(-5.88f, 0f, -10f);
        }

        /// <summary>
        /// Restores only the group's x; the camera moved by SetSkillPosition is left where it is.
        /// </summary>
        public void SetDefaultPosition()
        {
            base.transform.position = new Vector3(-3.23f, -3f, 0f);
        }

        public void SetAllWait()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetWait();
                num++;
            }
        }

        public void SetAllIdle()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetIdleStand();
                num++;
            }
        }

        public void ReleaseWait()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetState(CommonData.HERO_STATE.BATTLE);
                num++;
            }
        }

        /// <summary>
        /// Every hero gets the barrier object, but only the last hero in the array is also switched
        /// into its skill state.
        /// </summary>
        public void SetBarrier(GameObject bb)
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetBarrier(bb);
                if (num == num2 - 1)
                {
                    this.Heros[num].SetStateSkill();
                }
                num++;
            }
        }

        public void ReleaseBarrier()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].ReleaseBarrier();
                num++;
            }
        }

        /// <summary>
        /// With isAll the front hero and the others are pushed with opposite flags and the pet gets
        /// its first pushback step; otherwise only the front hero is pushed and the pet gets its
        /// second step.
        /// </summary>
        public void PushBack(bool isAll)
        {
            if (isAll)
            {
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    this.PushBackAll(this.Heros[num]);
                    num++;
                }
                if (this.Pet != null)
                {
                    this.Pet.PushbackSetp1();
                }
            }
            else
            {
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    this.PushBackFront(this.Heros[num]);
                    num++;
                }
                if (this.Pet != null)
                {
                    this.Pet.PushbackSetp2();
                }
            }
        }

        /// <summary>
        /// The front hero gets PushBack(false) and every other hero gets PushBack(true).
        /// </summary>
        private void PushBackAll(HeroManager h)
        {
            if (h.IsFront)
            {
                h.PushBack(false);
            }
            else
            {
                h.PushBack(true);
            }
        }

        /// <summary>
        /// PushBack calls this once per hero, and each call readies all heroes, so PushBackReady
        /// runs once per hero per outer iteration; only the hero passed in, if it is in front, is
        /// pushed.
        /// </summary>
        private void PushBackFront(HeroManager h)
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].PushBackReady();
                num++;
            }
            if (h.IsFront)
            {
                h.PushBack(true);
            }
        }

        /// <summary>
        /// Starts the run animation first, then moves each hero to its battle position and sends
        /// the pet forward.
        /// </summary>
        public void BattlePosition()
        {
            this.SetRunMotion();
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].BattlePosition();
                num++;
            }
            if (this.Pet != null)
            {
                this.Pet.Forward();
            }
        }

        public void SetInitPos()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetBattlePos();
                num++;
            }
            if (this.Pet != null)
            {
                this.Pet.PosInit();
            }
        }

        /// <summary>
        /// Looks heroes up by their own PositionIndex instead of by rotation arithmetic; returns
        /// null when no hero has that index.
        /// </summary>
        public HeroManager GetHeroByPos(int idx)
        {
            HeroManager result = null;
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                if (this.Heros[num].PositionIndex == idx)
                {
                    result = this.Heros[num];
                    break;
                }
                num++;
            }
            return result;
        }

        /// <summary>
        /// First hero in array order that reports IsFront; NONE if none does.
        /// </summary>
        public CommonData.HERO FrontHero
        {
            get
            {
                CommonData.HERO result = CommonData.HERO.NONE;
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    if (this.Heros[num].IsFront)
                    {
                        result = this.Heros[num].HeroType;
                        break;
                    }
                    num++;
                }
                return result;
            }
        }

        /// <summary>
        /// Same search as FrontHero, returning the manager itself or null.
        /// </summary>
        public HeroManager FrontHeroManager
        {
            get
            {
                HeroManager result = null;
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    if (this.Heros[num].IsFront)
                    {
                        result = this.Heros[num];
                        break;
                    }
                    num++;
                }
                return result;
            }
        }

        /// <summary>
        /// False both for a hero not in front and for a value Hero cannot map.
        /// </summary>
        public bool IsFront(CommonData.HERO h)
        {
            bool result = false;
            HeroManager heroManager = this.Hero(h);
            if (heroManager != null)
            {
                result = heroManager.IsFront;
            }
            return result;
        }

        /// <summary>
        /// Only ARCHER starts an animation here; KNIGHT, WIZARD and other values leave everything
        /// unchanged.
        /// </summary>
        public void AttackMonster(CommonData.HERO h, bool targetAll, bool isCritical)
        {
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    break;
                case CommonData.HERO.ARCHER:
                    this.Heros[1].SetSpineAttackAni(targetAll, isCritical, true);
                    break;
                case CommonData.HERO.WIZARD:
                    break;
            }
        }

        /// <summary>
        /// Resets the cool time of every skill in the hero's Skills list; an unknown hero or a null
        /// list leaves everything unchanged.
        /// </summary>
        public void InitCoolTime(CommonData.HERO hero)
        {
            List<SkillBase> list = null;
            HeroManager heroManager = this.Hero(hero);
            if (heroManager != null)
            {
                list = heroManager.Skills;
            }
            if (list != null)
            {
                int num = 0;
                int count = list.Count;
                while (num < count)
                {
                    SkillBase skillBase = list[num];
                    skillBase.InitCoolTime();
                    num++;
                }
            }
        }

        /// <summary>
        /// These three helpers return 0 when the hero value cannot be mapped; otherwise the hero
        /// computes the value from p.
        /// </summary>
        public int PowerByStr(CommonData.HERO h, float p)
        {
            int result = 0;
            HeroManager heroManager = this.Hero(h);
            if (heroManager != null)
            {
                result = heroManager.PowerByStr(p);
            }
            return result;
        }

        public int PowerByDex(CommonData.HERO h, float p)
        {
            int result = 0;
            HeroManager heroManager = this.Hero(h);
            if (heroManager != null)
            {
                result = heroManager.PowerByDex(p);
            }
            return result;
        }

        public int PowerByInt(CommonData.HERO h, float p)
        {
            int result = 0;
            HeroManager heroManager = this.Hero(h);
            if (heroManager != null)
            {
                result = heroManager.PowerByInt(p);
            }
            return result;
        }

        /// <summary>
        /// Zero vector when no hero is in front, which callers cannot tell apart from a real
        /// position at the origin.
        /// </summary>
        public Vector3 FrontPos
        {
            get
            {
                Vector3 result = Vector3.zero;
                HeroManager frontHeroManager = this.FrontHeroManager;
                if (frontHeroManager != null)
                {
                    result = frontHeroManager.Position;
                }
                return result;
            }
        }

        /// <summary>
        /// Adds both pure power values of every hero into a long. Example: heroes with 100 and 50,
        /// 80 and 20, and 0 and 150 give 400.
        /// </summary>
        public long HeroAllPower
        {
            get
            {
                long num = 0L;
                int num2 = 0;
                int num3 = this.Heros.Length;
                while (num2 < num3)
                {
                    num += this.Heros[num2].PureAllPPower;
                    num += this.Heros[num2].PureAllMPower;
                    num2++;
                }
                return num;
            }
        }

        public void InitAttackWaitTime()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].InitAttackWaitTime();
                num++;
            }
        }

        public void SetMonsterManager(MonsterManager m)
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].SetMonsterManager(m);
                num++;
            }
        }

        public void InitDebuff(CommonData.HERO hero = CommonData.HERO.NONE)
        {
            if (hero != CommonData.HERO.NONE)
            {
                HeroManager heroManager = this.Hero(hero);
                if (heroManager != null)
                {
                    heroManager.InitDebuff();
                }
            }
            else
            {
                int num = 0;
                int num2 = this.Heros.Length;
                while (num < num2)
                {
                    this.Heros[num].InitDebuff();
                    num++;
                }
            }
        }

        public bool ActiveSkill(CommonData.HERO h, CommonData.SKILL_TYPE s)
        {
            bool result = false;
            HeroManager heroManager = this.Hero(h);
            if (heroManager != null)
            {
                heroManager.ActiveSkill(s);
            }
            return result;
        }

        /// <summary>
        /// Affects only the first skill in the hero's list, and only while that hero is in front.
        /// </summary>
        public void SetFrontHeroSkillCool(CommonData.HERO h, float t)
        {
            HeroManager heroManager = this.Hero(h);
            if (heroManager != null && heroManager.IsFront)
            {
                heroManager.Skills[0].SetCoolTime(t);
            }
        }

        /// <summary>
        /// Unity calls this once per frame; the heroes advance through GameUpdate from here.
        /// </summary>
        private void Update()
        {
            int num = 0;
            int num2 = this.Heros.Length;
            while (num < num2)
            {
                this.Heros[num].GameUpdate();
                num++;
            }
        }

        /// <summary>
        /// Replaces any existing pet. With CallingPet NONE, Pet stays null, and the pet steps
        /// elsewhere are skipped.
        /// </summary>
        public void CallPet()
        {
            if (this.Pet != null)
            {
                // Destroying the object and clearing the field keeps later Pet null checks
                // consistent with what is in the scene.
                UnityEngine.Object.Destroy(this.Pet.gameObject);
                this.Pet = null;
            }
            CommonData.PET_CODE callingPet = HeroData.Instance.CallingPet;
            if (callingPet != CommonData.PET_CODE.NONE)
            {
                GameObject gameObject = HeroResourceManager.Instance.PetObject(HeroData.Instance.CallingPet);
                this.Pet = gameObject.GetComponent<PetBase>();
                // Passing false keeps the pet's local transform values, so it takes its place
                // inside PetArea rather than keeping its world position.
                this.Pet.gameObject.transform.SetParent(this.PetArea.transform, false);
            }
        }
    }
}
