/*
 * Holds the three heroes and the pet roster as a single lazily created object that is saved to
 * local storage as JSON and rebuilt from local storage, a cloud save or a server log. After any
 * load, InitSetting must run: it makes sure each hero exists with its three locked default skills,
 * runs each hero's SetAbility, and recomputes the summoned pet's bonuses. Most public methods take
 * a hero type, resolve it through GetHero to the warrior, archer or wizard field, and forward to
 * that Hero, returning a neutral default (0, -1, null, LOCK, BEFORE or NONE) when no hero matches.
 * Weapon crafting and enchanting move through state changes that also set each hero's single
 * working-weapon slot, and costume unlocks, enchant completion and pet collection report
 * achievement progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Pet;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Service;

namespace SelvaTec.Save
{
    public class HeroData
    {
        /// <summary>
        /// Shared instance returned by Instance; Load, Reload and CloudLoad replace it, so callers
        /// that hold an old reference keep reading stale data after a reload.
        /// </summary>
        private static HeroData _instance;
        /// <summary>
        /// Public fields are what JsonUtility writes in Save and Data; the three heroes are created
        /// by InitSetting when the loaded JSON does not contain them.
        /// </summary>
        public Hero warrior;
        public Hero archer;
        public Hero wizard;
        /// <summary>
        /// Owned pets, newest first because UpdatePet inserts at index 0; stays null until the
        /// first UpdatePet call unless a loaded save supplies it.
        /// </summary>
        public List<PetState> pets;
        /// <summary>
        /// The summoned pet; the private pet_* bonus fields below are derived from it by
        /// InitPetAbility and PetAbilityApply and are not written by JsonUtility because they are
        /// private, so they must be rebuilt after every load or pet change.
        /// </summary>
        public CommonData.PET_CODE CallingPet;

        //Pet Ability
        private float pet_damage;	//데미지증가
        private float pet_fever_charge;//피버충전
        private float pet_gold; // 골드 증가
        private float pet_silent_immunity; //침묵무력화
        private float pet_power_down_immunity; //저주 무력화
        private float pet_token; //명예증가
        private float pet_fow_damage;	//전사의 숲 데미지증가
        private float pet_ed_damage;	//끝없는 사막 데미지증가
        private float pet_fof_damage;	//환상의 숲 데미지증가
        private float pet_gt_damage;	//무덤지 데미지증가
        private float pet_hfh_damage;  //불지옥 언덕 데미지증가
        private float pet_fly_damage;  //날아다니는 몬스터 데미지증가
        private float pet_headshot;   //헤드샷 (화살)
        private float pet_aim;//사냥강화 (화살)
        private float pet_strike; //강타 (검)
        private float pet_meteor; // 화상(매테오) (매테오)
        private float pet_multi_shot; //멀티샷 (화살)
        private bool pet_stan_release; //기절해제 (전체)

        /// <summary>
        /// When false, Save writes nothing, so Init, DataSync and CloudLoad stop persisting until
        /// SetAutoSave(true) is called; Data and LevelData still return JSON.
        /// </summary>
        private bool autoSave = true;

        /// <summary>
        /// Private so instances come only from Instance, Load or JsonUtility.FromJson.
        /// </summary>
        private HeroData()
        {
        }

        public float PET_DAMAGE
        {
            get { return pet_damage; }
        }

        public float PET_FEVER_CHARGE
        {
            get { return pet_fever_charge; }
        }

        public float PET_SLIENT_IMMUNITY
        {
            get { return pet_silent_immunity; }
        }

        public float PET_POWER_DOWN_IMMUNITY
        {
            get { return pet_power_down_immunity; }
        }

        public float PET_GOLD
        {
            get { return pet_gold; }
        }

        public float PET_TOKEN
        {
            get { return pet_token; }
        }

        public float PET_FOREST_OF_WARRIOR_DAMAGE
        {
            get { return pet_fow_damage; }
        }

        public float PET_ENDLESS_DESERT_DAMANGE
        {
            get { return pet_ed_damage; }
        }

        public float PET_FANTASY_OF_FOREST_DAMAGE
        {
            get { return pet_fof_damage; }
        }

        public float PET_GRAVE_TOMB_DAMAGE
        {
            get { return pet_gt_damage; }
        }

        public float PET_HELLFIRE_HILL_DAMAGE
        {
            get { return pet_hfh_damage; }
        }

        public float PET_FLY_DAMAGE
        {
            get { return pet_fly_damage; }
        }

        public float PET_HEADSHOT
        {
            get { return pet_headshot; }
        }

        public float PET_AIM
        {
            get { return pet_aim; }
        }

        public float PET_STRIKE
        {
            get { return pet_strike; }
        }

        public float PET_METEOR
        {
            get { return pet_meteor; }
        }

        public float PET_MULTI_SHOT
        {
            get { return pet_multi_shot; }
        }

        public bool PET_STAN_RELEASE
        {
            get { return pet_stan_release; }
        }

        /// <summary>
        /// Creates an empty object on first access without reading storage; because Load acts only
        /// while the shared instance is null, touching Instance before Load makes that later Load
        /// do nothing, and heroes stay null until InitSetting runs.
        /// </summary>
        public static HeroData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HeroData();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Ensures the warrior exists, stamps its hero type and registers skills 0001 to 0003 in
        /// LOCK state before InitData; it runs after every load, so heroes read from JSON pass
        /// through it as well as new ones.
        /// </summary>
        private void initWarrior()
        {
            if (warrior == null)
            {
                warrior = new Hero();
            }

            warrior.heroType = CommonData.HERO.KNIGHT;
            warrior.AddSkill(CommonData.SKILL_CODE.SKILL_0001, CommonData.SKILL_STATE.LOCK);
            warrior.AddSkill(CommonData.SKILL_CODE.SKILL_0002, CommonData.SKILL_STATE.LOCK);
            warrior.AddSkill(CommonData.SKILL_CODE.SKILL_0003, CommonData.SKILL_STATE.LOCK);
            warrior.InitData();
        }

        /// <summary>
        /// Same setup as initWarrior for the archer, with skills 0004 to 0006.
        /// </summary>
        private void initArcher()
        {
            if (archer == null)
            {
                archer = new Hero();
            }

            archer.heroType = CommonData.HERO.ARCHER;
            archer.AddSkill(CommonData.SKILL_CODE.SKILL_0004, CommonData.SKILL_STATE.LOCK);
            archer.AddSkill(CommonData.SKILL_CODE.SKILL_0005, CommonData.SKILL_STATE.LOCK);
            archer.AddSkill(CommonData.SKILL_CODE.SKILL_0006, CommonData.SKILL_STATE.LOCK);
            archer.InitData();
        }

        /// <summary>
        /// Same setup as initWarrior for the wizard, with skills 0007 to 0009.
        /// </summary>
        private void initWizard()
        {
            if (wizard == null)
            {
                wizard = new Hero();
            }

            wizard.heroType = CommonData.HERO.WIZARD;
            wizard.AddSkill(CommonData.SKILL_CODE.SKILL_0007, CommonData.SKILL_STATE.LOCK);
            wizard.AddSkill(CommonData.SKILL_CODE.SKILL_0008, CommonData.SKILL_STATE.LOCK);
            wizard.AddSkill(CommonData.SKILL_CODE.SKILL_0009, CommonData.SKILL_STATE.LOCK);
            wizard.InitData();
        }

        // 게임 클리어 혹은 최초 시작 시
        public void Init()
        {
            Debug.Log("초기화호출");
            warrior.Init();
            archer.Init();
            wizard.Init();
            CallingPet = CommonData.PET_CODE.NONE;
            InitPetAbility();
            // The list is cleared rather than replaced, so any code that holds the same list sees
            // it emptied.
            if (pets != null)
                pets.Clear();

            Save();
        }

        /// <summary>
        /// Copies server-side progress onto the local heroes: level and grade per hero, then
        /// skills, weapons and costumes forwarded to the matching Hero update method, and finally
        /// one Save. Entries whose hero is not KNIGHT, ARCHER or WIZARD are skipped, a null section
        /// is skipped, and when one hero appears twice in the hero list the later entry's level and
        /// grade win.
        /// </summary>
        public void DataSync(GameLog log)
        {
            var heros = log.heros;
            if (heros != null)
            {
                for (int i = 0, cnt = heros.Count; i < cnt; i++)
                {
                    var hero = heros[i];
                    switch (hero.hero)
                    {
                        case CommonData.HERO.KNIGHT:
                            warrior.level = hero.level;
                            warrior.grade = hero.grade;
                            break;
                        case CommonData.HERO.ARCHER:
                            archer.level = hero.level;
                            archer.grade = hero.grade;
                            break;
                        case CommonData.HERO.WIZARD:
                            wizard.level = hero.level;
                            wizard.grade = hero.grade;
                            break;
                    }
                }
            }

            // Each skill, weapon and costume entry is routed by its own hero field, so one log can
            // update several heroes in any order.
            var skills = log.skills;
            if (skills != null)
            {
                for (int i = 0, cnt = skills.Count; i < cnt; i++)
                {
                    var skill = skills[i];
                    switch (skill.hero)
                    {
                        case CommonData.HERO.KNIGHT:
                            warrior.UpdateSkill(skill);
                            break;
                        case CommonData.HERO.ARCHER:
                            archer.UpdateSkill(skill);
                            break;
                        case CommonData.HERO.WIZARD:
                            wizard.UpdateSkill(skill);
                            break;
                    }
                }
            }

            var weapons = log.weapons;
            if (weapons != null)
            {
                for (int i = 0, cnt = weapons.Count; i < cnt; i++)
                {
                    var weapon = weapons[i];
                    switch (weapon.hero)
                    {
                        case CommonData.HERO.KNIGHT:
                            warrior.UpdateWeapon(weapon);
                            break;
                        case CommonData.HERO.ARCHER:
                            archer.UpdateWeapon(weapon);
                            break;
                        case CommonData.HERO.WIZARD:
                            wizard.UpdateWeapon(weapon);
                            break;
                    }
                }
            }

            var costumes = log.costumes;
            if (costumes != null)
            {
                for (int i = 0, cnt = costumes.Count; i < cnt; i++)
                {
                    var costume = costumes[i];
                    switch (costume.hero)
                    {
                        case CommonData.HERO.KNIGHT:
                            warrior.UpdateCostume(costume);
                            break;
                        case CommonData.HERO.ARCHER:
                            archer.UpdateCostume(costume);
                            break;
                        case CommonData.HERO.WIZARD:
                            wizard.UpdateCostume(costume);
                            break;
                    }
                }
            }

            // Saved once at the end so a sync produces a single write; with autoSave off nothing
            // is stored.
            Save();
        }

        public void SetAutoSave(bool auto)
        {
            autoSave = auto;
        }

        /// <summary>
        /// Serializes the whole object with JsonUtility, so only public fields (heroes, pets,
        /// CallingPet) reach storage; private pet bonus fields and autoSave are left out.
        /// </summary>
        public void Save()
        {
            if (autoSave)
            {
                var json = JsonUtility.ToJson(this);
                SaveKeys.SaveData(SaveKeys.KEY.HERO_DATA, json);
            }
        }

        /// <summary>
        /// The same JSON that Save would write, returned without touching storage and regardless of
        /// autoSave.
        /// </summary>
        public string Data
        {
            get { return JsonUtility.ToJson(this); }
        }

        /// <summary>
        /// Builds a smaller JSON with only level and grade per hero through HeroInfo; each SetHero
        /// call fills the slot named by that hero's own heroType, not by which field it came from.
        /// </summary>
        public string LevelData
        {
            get
            {
                var hero = new HeroInfo();
                hero.SetHero(warrior);
                hero.SetHero(archer);
                hero.SetHero(wizard);
                return JsonUtility.ToJson(hero);
            }
        }

        /// <summary>
        /// Replaces the shared instance with the cloud copy only when the string is non-null and
        /// non-empty; otherwise the current instance is kept untouched.
        /// </summary>
        public static void CloudLoad(string json)
        {
            if (json != null && !String.Empty.Equals(json))
            {
                _instance = JsonUtility.FromJson<HeroData>(json);
                _instance.InitCloudLoad();
            }
        }

        /// <summary>
        /// After a cloud replace, InitSetting rebuilds heroes and pet bonuses, and Save then writes
        /// the cloud data to local storage so the next Load reads it.
        /// </summary>
        private void InitCloudLoad()
        {
            Debug.Log("클라우드 로딩");
            CheckNewWeapon();
            InitSetting();
            Save();
        }

        /// <summary>
        /// Reads the stored JSON only when no instance exists yet; an empty stored string yields a
        /// fresh object, and both paths then run InitSetting so heroes and pet bonuses are ready.
        /// </summary>
        public static void Load()
        {
            if (_instance == null)
            {
                var json = SaveKeys.LoadData(SaveKeys.KEY.HERO_DATA);
                if (!String.Empty.Equals(json))
                {
                    _instance = JsonUtility.FromJson<HeroData>(json);
                }
                else
                {
                    _instance = new HeroData();
                }

                if (_instance != null)
                {
                    _instance.CheckNewWeapon();
                    _instance.InitSetting();
                }
            }
        }

        /// <summary>
        /// Clears the shared instance first so Load's null check passes and storage is read again.
        /// </summary>
        public static void Reload()
        {
            _instance = null;
            Load();
        }

        /// <summary>
        /// Order matters: each hero is created and initialised before its SetAbility call, and the
        /// pet bonuses are zeroed before PetAbilityApply adds to them, because SetPetAbility
        /// accumulates with += and would otherwise stack on earlier values.
        /// </summary>
        public void InitSetting()
        {
            initWarrior();
            warrior.SetAbility();
            initArcher();
            archer.SetAbility();
            initWizard();
            wizard.SetAbility();
            
            InitPetAbility();
            PetAbilityApply();
            
        }

        public void CheckNewWeapon()
        {
        }

        /// <summary>
        /// Maps a hero type to its field; any other value, including NONE, returns null, which
        /// every caller below treats as "no hero".
        /// </summary>
        public Hero GetHero(CommonData.HERO ht)
        {
            Hero h = null;
            switch (ht)
            {
                case CommonData.HERO.KNIGHT:
                    h = warrior;
                    break;
                case CommonData.HERO.ARCHER:
                    h = archer;
                    break;
                case CommonData.HERO.WIZARD:
                    h = wizard;
                    break;
            }

            return h;
        }

        /// <summary>
        /// Classifies a costume by numeric code range: 1001 to 3000 is the knight, 3001 to 5000 the
        /// archer, 5001 to 7000 the wizard. For example code 3500 gives ARCHER, while 1000 or 7001
        /// gives NONE.
        /// </summary>
        public CommonData.HERO GetHeroType(CommonData.ARMOR_CODE code)
        {
            CommonData.HERO heroType = CommonData.HERO.NONE;
            int code2 = ((int)code);
            if (code2 >= 1001 && code2 < 3001)
            {
                heroType = CommonData.HERO.KNIGHT;
            }
            else if (code2 >= 3001 && code2 < 5001)
            {
                heroType = CommonData.HERO.ARCHER;
            }
            else if (code2 >= 5001 && code2 < 7001)
            {
                heroType = CommonData.HERO.WIZARD;
            }
            return heroType;
        }

        /// <summary>
        /// Highest level among existing heroes; null heroes are skipped and the result is 0 when
        /// none exist or all are level 0.
        /// </summary>
        public int MaxLevel()
        {
            int level = 0;
            if (warrior != null)
            {
                if (level < warrior.level)
                {
                    level = warrior.level;
                }
            }

            if (archer != null)
            {
                if (level < archer.level)
                {
                    level = archer.level;
                }
            }

            if (wizard != null)
            {
                if (level < wizard.level)
                {
                    level = wizard.level;
                }
            }

            return level;
        }

        /// <summary>
        /// Uses strict less-than, so ties go to the earlier hero in knight, archer, wizard order:
        /// levels 10, 12, 12 return ARCHER, and all heroes at level 0 return NONE.
        /// </summary>
        public CommonData.HERO MaxLevelHero()
        {
            CommonData.HERO maxLevelHero = CommonData.HERO.NONE;
            int maxLevel = 0;
            if (maxLevel < warrior.level)
            {
                maxLevel = warrior.level;
                maxLevelHero = CommonData.HERO.KNIGHT;
            }

            if (maxLevel < archer.level)
            {
                maxLevel = archer.level;
                maxLevelHero = CommonData.HERO.ARCHER;
            }

            if (maxLevel < wizard.level)
            {
                maxLevel = wizard.level;
                maxLevelHero = CommonData.HERO.WIZARD;
            }

            return maxLevelHero;
        }

        public int Level(CommonData.HERO ht)
        {
            int lv = 0;
            Hero h = GetHero(ht);
            if (h != null)
            {
                lv = h.level;
            }

            return lv;
        }

        public int Grade(CommonData.HERO ht)
        {
            int grade = 0;
            Hero h = GetHero(ht);
            if (h != null)
            {
                grade = h.grade;
            }

            return grade;
        }

        /// <summary>
        /// Adds lv levels and derives grade as floor(level / 50); the grade is only ever raised
        /// here. Example: level 48 plus 3 gives 51, floor(51 / 50) = 1, so a grade of 0 becomes 1
        /// and the method returns true. A call that does not cross a multiple of 50 returns false,
        /// as does an unknown hero.
        /// </summary>
        public bool LevelUP(CommonData.HERO ht, int lv = 1)
        {
            bool isGradeUp = false;
            Hero h = GetHero(ht);
            if (h != null)
            {
                h.level = h.level + lv;
                int hg = h.grade;
                int hl = h.level;
                int g = (int)Mathf.Floor(((float)hl) / CommonData.GRADE_UP_TERM);
                if (hg < g)
                {
                    h.grade = g;
                    isGradeUp = true;
                }
            }

            return isGradeUp;
        }

        /// <summary>
        /// Sets the grade directly with no link to level, unlike LevelUP.
        /// </summary>
        public void GradeUP(CommonData.HERO ht, int g)
        {
            Hero h = GetHero(ht);
            if (h != null)
            {
                h.grade = g;
            }
        }

        /// <summary>
        /// A missing hero or skill reads as LOCK.
        /// </summary>
        public CommonData.SKILL_STATE SkillState(CommonData.HERO ht, CommonData.SKILL_CODE sc)
        {
            CommonData.SKILL_STATE ss = CommonData.SKILL_STATE.LOCK;
            var hero = GetHero(ht);
            if (hero != null)
            {
                var skill = hero.GetSkill(sc);
                if (skill != null)
                {
                    ss = skill.skillState;
                }
            }

            return ss;
        }

        public int SkillLevel(CommonData.HERO ht, CommonData.SKILL_CODE sc)
        {
            int lv = 0;
            var hero = GetHero(ht);
            if (hero != null)
            {
                var skill = hero.GetSkill(sc);
                if (skill != null)
                {
                    lv = skill.skillLevel;
                }
            }

            return lv;
        }

        /// <summary>
        /// Raises the skill level by one, and the first raise from 0 to 1 also moves a LOCK skill
        /// to READY; skills already in any other state keep it.
        /// </summary>
        public void SkillLevelUP(CommonData.HERO ht, CommonData.SKILL_CODE sc)
        {
            Hero h = GetHero(ht);
            if (h != null)
            {
                Skill s = h.GetSkill(sc);
                if (s != null)
                {
                    s.skillLevel += 1;
                    if (s.skillLevel > 0 && s.skillState == CommonData.SKILL_STATE.LOCK)
                    {
                        s.skillState = CommonData.SKILL_STATE.READY;
                    }
                }
            }
        }

        /// <summary>
        /// A weapon the hero does not have reads as BEFORE.
        /// </summary>
        public CommonData.ITEM_STATE WeaponState(CommonData.HERO ht, CommonData.WEAPON_CODE wc)
        {
            CommonData.ITEM_STATE state = CommonData.ITEM_STATE.BEFORE;

            Weapon w = GetWeapon(ht, wc);
            if (w != null)
            {
                state = w.itemState;
            }

            return state;
        }

        /// <summary>
        /// True while either crafting (itemState) or enchanting (enchantState) is in MAKING or
        /// COMPLETE; false for a missing weapon.
        /// </summary>
        public bool WeaponMaking(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            bool making = false;
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                if (w.itemState == CommonData.ITEM_STATE.MAKING ||
                    w.itemState == CommonData.ITEM_STATE.COMPLETE ||
                    w.enchantState == CommonData.WEAPON_ENCHANT_STATE.MAKING ||
                    w.enchantState == CommonData.WEAPON_ENCHANT_STATE.COMPLETE)
                {
                    making = true;
                }
            }
            return making;
        }

        /// <summary>
        /// The stored weaponLevel is zero-based, so the displayed level is one higher; a missing
        /// weapon reads as 0, which no existing weapon can return.
        /// </summary>
        public int WeaponLevel(CommonData.HERO ht, CommonData.WEAPON_CODE wc)
        {
            int lv = 0;
            Weapon w = GetWeapon(ht, wc);
            if (w != null)
            {
                lv = w.weaponLevel + 1;
            }

            return lv;
        }

        /// <summary>
        /// After raising the stored level, checks the one-based level against 30: with weaponLevel
        /// 28 and upLevel 1 the stored value becomes 29, the displayed level 30, and enchanting
        /// becomes READY unless the weapon already has enchant level 5. The state is set again on
        /// every call at or above 30.
        /// </summary>
        public void WeaponLevelUP(CommonData.HERO ht, CommonData.WEAPON_CODE wc, int upLevel = 1)
        {
            Weapon w = GetWeapon(ht, wc);
            if (w != null)
            {
                w.weaponLevel += upLevel;
                int lv = w.weaponLevel + 1;
                if (lv >= CommonData.WEAPON_LEVEL_LIMIT && w.enchantLevel < 5)
                {
                    w.enchantState = CommonData.WEAPON_ENCHANT_STATE.READY;
                }
            }
        }

        public int WeaponEnchantLevel(CommonData.HERO ht, CommonData.WEAPON_CODE wc)
        {
            int lv = 0;

            Weapon w = GetWeapon(ht, wc);
            if (w != null)
            {
                lv = w.enchantLevel;
            }

            return lv;
        }

        /// <summary>
        /// Marks the enchant COMPLETE and, when the weapon already has enchant level 1 or more at
        /// this call, rolls one new weapon ability; the level itself rises only in
        /// WeaponEnchantComplete, so an enchant started from level 0 adds no ability here.
        /// </summary>
        public void WeaponEnchantLevelUP(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                w.enchantState = CommonData.WEAPON_ENCHANT_STATE.COMPLETE;
                if (w.enchantLevel >= 1)
                {
                    w.AddAbility(CommonState.GetAbility(CommonData.ITEM_TYPE.WEAPON));
                }
            }
        }

        /// <summary>
        /// Finishes an enchant: enchant level plus one, weapon level and re-enchant count back to
        /// 0, state back to NONE, and one enchant recorded for achievements. Reaching exactly level
        /// 5 reports ACHI15, which matches WeaponLevelUP no longer offering enchants at level 5.
        /// </summary>
        public void WeaponEnchantComplete(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                w.enchantLevel += 1;
                w.weaponLevel = 0;
                w.reEnchantCount = 0;
                w.enchantState = CommonData.WEAPON_ENCHANT_STATE.NONE;
                AchievementsData.Instance.AddEnchantCount();
                if (w.enchantLevel == 5)
                {
                    GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI15);
                }
            }
        }

        /// <summary>
        /// Damage is (base + perLevel × totalLevel) × (enchantDamage × enchantLevel + 1), where
        /// each enchant level counts as 30 weapon levels because enchanting resets weaponLevel to
        /// 0. Example: base 100, perLevel 10, enchantDamage 0.5, enchant level 2, weapon level 5
        /// gives totalLevel 65, (100 + 650) × 2 = 1500. Missing weapon or weapon data gives 0 or
        /// only the level terms at zero.
        /// </summary>
        public long WeaponPower(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            long power = 0;
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                int enchantLevel = w.enchantLevel;
                int weaponLevel = w.weaponLevel;
                long basePower = 0;
                int addPower = 0;
                float enchantPower = 0;
                WeaponData we = EquipmentData.Instance.GetWeapon(h, code);
                if (we != null)
                {
                    basePower = we.baseDamage;
                    addPower = we.levelDamage;
                    enchantPower = we.enchantDamage;
                }
                int totalLevel = weaponLevel + (enchantLevel * CommonData.WEAPON_LEVEL_LIMIT);
                power = (long)((basePower + addPower * totalLevel) * (enchantPower * enchantLevel + 1));
            }
            return power;
        }

        /// <summary>
        /// Same formula as WeaponPower but for a given enchant level and zero-based weapon level,
        /// so the next enchant step can be previewed; the result is cast to int rather than long.
        /// </summary>
        public int WeaponPowerByEnchantLevel(CommonData.HERO h, CommonData.WEAPON_CODE code, int enchantLevel, int level)
        {
            int power = 0;
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                long basePower = 0;
                int addPower = 0;
                float enchantPower = 0;
                WeaponData we = EquipmentData.Instance.GetWeapon(h, code);
                if (we != null)
                {
                    basePower = we.baseDamage;
                    addPower = we.levelDamage;
                    enchantPower = we.enchantDamage;
                }
                int weaponLevel = level + (enchantLevel * CommonData.WEAPON_LEVEL_LIMIT);
                power = (int)((basePower + addPower * weaponLevel) * (enchantPower * enchantLevel + 1));
            }
            return power;
        }

        /// <summary>
        /// Stores the enchant state and keeps the hero's working slot in step: MAKING claims the
        /// slot for this weapon, COMPLETE releases it, and other states leave it as it is.
        /// </summary>
        public void SetWeaponEnchantState(CommonData.HERO h, CommonData.WEAPON_CODE code, CommonData.WEAPON_ENCHANT_STATE state)
        {
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                w.enchantState = state;
                switch (state)
                {
                    case CommonData.WEAPON_ENCHANT_STATE.MAKING:
                        SetWorkingWeapon(h, code, true);
                        break;
                    case CommonData.WEAPON_ENCHANT_STATE.COMPLETE:
                        SetWorkingWeapon(h, code, false);
                        break;
                }
            }
        }

        public CommonData.WEAPON_ENCHANT_STATE WeaponEnchantState(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            CommonData.WEAPON_ENCHANT_STATE state = CommonData.WEAPON_ENCHANT_STATE.NONE;
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                state = w.enchantState;
            }

            return state;
        }

        /// <summary>
        /// Falls back to the current SystemTimer time when the weapon is missing, so callers see a
        /// time of now rather than a null.
        /// </summary>
        public DateTime GetWeaponCompleteTime(CommonData.HERO ht, CommonData.WEAPON_CODE wc)
        {
            DateTime time = SystemTimer.Instance.DateTime;
            Weapon w = GetWeapon(ht, wc);
            if (w != null)
            {
                time = w.GetCompleteTime();
            }
            return time;
        }

        /// <summary>
        /// Forwards the duration in seconds to the weapon, which keeps the timer state.
        /// </summary>
        public void SetWeaponCompleteTime(CommonData.HERO ht, CommonData.WEAPON_CODE wc, float totalSeconds)
        {
            Weapon w = GetWeapon(ht, wc);
            if (w != null)
            {
                w.SetCompleteTime(totalSeconds);
            }
        }

        public void RemoveWeaponCompleteTime(CommonData.HERO h, CommonData.WEAPON_CODE code, float removeTime)
        {
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                w.RemoveCompleteTimer(removeTime);
            }
        }

        /// <summary>
        /// Crafting counterpart of SetWeaponEnchantState: MAKING claims the hero's working slot,
        /// COMPLETE releases it.
        /// </summary>
        public void SetWeaponState(CommonData.HERO ht, CommonData.WEAPON_CODE wc, CommonData.ITEM_STATE itemState)
        {
            Weapon w = GetWeapon(ht, wc);
            if (w != null)
            {
                w.itemState = itemState;
                switch (itemState)
                {
                    case CommonData.ITEM_STATE.MAKING:
                        SetWorkingWeapon(ht, wc, true);
                        break;
                    case CommonData.ITEM_STATE.COMPLETE:
                        SetWorkingWeapon(ht, wc, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Each hero has one working slot shared by crafting and enchanting, so starting another
        /// weapon replaces the code stored there.
        /// </summary>
        void SetWorkingWeapon(CommonData.HERO h, CommonData.WEAPON_CODE code, bool isWorking)
        {
            Hero hv = GetHero(h);
            if (isWorking)
            {
                hv.working = code;
            }
            else
            {
                hv.working = CommonData.WEAPON_CODE.NONE;
            }
        }

        /// <summary>
        /// Central lookup used by every weapon accessor; null when the hero type is unknown or the
        /// hero has no such weapon.
        /// </summary>
        public Weapon GetWeapon(CommonData.HERO ht, CommonData.WEAPON_CODE wc)
        {
            Weapon w = null;
            var hero = GetHero(ht);
            if (hero != null)
            {
                w = hero.GetWeapon(wc);
            }

            return w;
        }

        public Weapon GetAttachedWeapon(CommonData.HERO ht)
        {
            Weapon weapon = null;
            var hero = GetHero(ht);
            if (hero != null)
            {
                weapon = hero.AttachedWeapon();
            }
            return weapon;
        }

        /// <summary>
        /// Forwards to the weapon's re-enchant counter, which WeaponEnchantComplete later resets to
        /// 0.
        /// </summary>
        public void AddEnchantCount(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                w.AddReEnchantCount();
            }
        }

        public void AddWeaponAbility(CommonData.HERO h, CommonData.WEAPON_CODE code, CommonData.EquipmentAbilityState wa)
        {
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                w.AddAbility(wa);
            }
        }

        /// <summary>
        /// A missing hero or armor reads as BEFORE, the same default as WeaponState.
        /// </summary>
        public CommonData.ITEM_STATE ArmorState(CommonData.HERO ht, CommonData.ARMOR_CODE ac)
        {
            CommonData.ITEM_STATE state = CommonData.ITEM_STATE.BEFORE;
            var hero = GetHero(ht);
            if (hero != null)
            {
                var a = hero.GetArmor(ac);
                if (a != null)
                {
                    state = a.itemState;
                }
            }
            return state;
        }

        public int ArmorLevel(CommonData.HERO ht, CommonData.ARMOR_CODE ac)
        {
            int lv = 0;
            var hero = GetHero(ht);
            if (hero != null)
            {
                var a = hero.GetArmor(ac);
                if (a != null)
                {
                    lv = a.amorLevel;
                }
            }
            return lv;
        }

        public void ArmorLevelUP(CommonData.HERO ht, CommonData.ARMOR_CODE ac)
        {
            var hero = GetHero(ht);
            if (hero != null)
            {
                var a = hero.GetArmor(ac);
                if (a != null)
                {
                    a.amorLevel += 1;
                }
            }
        }

        /// <summary>
        /// Sets the state directly; unlike UnlockCostume it rolls no abilities and logs nothing.
        /// </summary>
        public void SetArmorState(CommonData.HERO ht, CommonData.ARMOR_CODE ac, CommonData.ITEM_STATE state)
        {
            var hero = GetHero(ht);
            if (hero != null)
            {
                var a = hero.GetArmor(ac);
                if (a != null)
                {
                    a.itemState = state;
                }
            }
        }

        /// <summary>
        /// Moves the old armor to READY before the new one to ATTACHED, so passing the same code
        /// twice leaves it ATTACHED; each changed armor is logged through GameLog unless sendLog is
        /// false, and codes the hero lacks are skipped.
        /// </summary>
        public void SetArmorChange(CommonData.HERO ht, CommonData.ARMOR_CODE oArmor, CommonData.ARMOR_CODE nArmor, bool sendLog = true)
        {
            Hero h = GetHero(ht);
            if (h != null)
            {
                Armor na = h.GetArmor(nArmor);
                Armor oa = h.GetArmor(oArmor);
                if (oa != null)
                {
                    oa.itemState = CommonData.ITEM_STATE.READY;
                    if (sendLog)
                    {
                        GameLog.Instance.SetCostume(ht, oArmor);
                    }
                }
                if (na != null)
                {
                    na.itemState = CommonData.ITEM_STATE.ATTACHED;
                    if (sendLog)
                    {
                        GameLog.Instance.SetCostume(ht, nArmor);
                    }
                }
            }
        }

        public CommonData.ARMOR_CODE GetAttachedHead(CommonData.HERO ht)
        {
            CommonData.ARMOR_CODE code = CommonData.ARMOR_CODE.NONE;
            var hero = GetHero(ht);
            if (hero != null)
            {
                code = hero.AttachedHead();
            }
            return code;
        }

        /// <summary>
        /// The index lookups return -1 when the hero type is unknown; otherwise the value comes
        /// from the Hero method of the same name.
        /// </summary>
        public int GetHeadIndex(CommonData.HERO ht, CommonData.ARMOR_CODE code)
        {
            int k = -1;
            var hero = GetHero(ht);
            if (hero != null)
            {
                k = hero.GetHeadIndex(ht, code);
            }
            return k;
        }

        public CommonData.ARMOR_CODE GetAttachedBody(CommonData.HERO ht)
        {
            CommonData.ARMOR_CODE code = CommonData.ARMOR_CODE.NONE;
            var hero = GetHero(ht);
            if (hero != null)
            {
                code = hero.AttachedBody();
            }
            return code;
        }

        public int GetBodyIndex(CommonData.HERO ht, CommonData.ARMOR_CODE code)
        {
            int k = -1;
            var hero = GetHero(ht);
            if (hero != null)
            {
                k = hero.GetBodyIndex(ht, code);
            }
            return k;
        }

        public int GetHeadInvenIndex(CommonData.HERO ht, CommonData.ARMOR_CODE code)
        {
            int k = -1;
            var hero = GetHero(ht);
            if (hero != null)
            {
                k = hero.GetHeadInvenIndex(ht, code);
            }
            return k;
        }

        public int GetBodyInvenIndex(CommonData.HERO ht, CommonData.ARMOR_CODE code)
        {
            int k = -1;
            var hero = GetHero(ht);
            if (hero != null)
            {
                k = hero.GetBodyInvenIndex(ht, code);
            }
            return k;
        }

        /// <summary>
        /// A missing weapon yields a newly constructed default EquipmentAbilityState instead of
        /// null.
        /// </summary>
        public CommonData.EquipmentAbilityState GetWeaponAbility(CommonData.HERO h, CommonData.WEAPON_CODE code, CommonData.EQUIPMENT_ABILITY ab)
        {
            CommonData.EquipmentAbilityState wa = new CommonData.EquipmentAbilityState();
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                wa = w.GetAbility(ab);
            }
            return wa;
        }

        public CommonData.EquipmentAbilityState GetLatestWeaponAbility(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            CommonData.EquipmentAbilityState wa = new CommonData.EquipmentAbilityState();
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                wa = w.GetLastAbility();
            }
            return wa;
        }

        /// <summary>
        /// Returns null when the weapon is missing and an empty list when it has no abilities;
        /// otherwise a new list of entries built from each ability and value, so changes to the
        /// list itself do not reach the weapon.
        /// </summary>
        public List<CommonData.EquipmentAbilityState> GetWeaponAbilitys(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            List<CommonData.EquipmentAbilityState> was = null;
            Weapon w = GetWeapon(h, code);
            if (w != null)
            {
                was = new List<CommonData.EquipmentAbilityState>();
                var ca = w.abilitys;
                if (ca != null)
                {
                    for (int k = 0, cnt = ca.Count; k < cnt; k++)
                    {
                        was.Add(new CommonData.EquipmentAbilityState(ca[k].ability, ca[k].value));
                    }
                }
            }
            return was;
        }

        /// <summary>
        /// Runs the hero's SetAbility, the same step InitSetting runs after each hero is created.
        /// </summary>
        public void SetWeaponAbility(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            Hero hv = GetHero(h);
            hv.SetAbility();
        }

        public CommonData.WEAPON_CODE WorkingWeapon(CommonData.HERO h)
        {
            CommonData.WEAPON_CODE code = CommonData.WEAPON_CODE.NONE;
            Hero hero = GetHero(h);
            if (hero != null)
            {
                code = hero.working;
            }
            return code;
        }

        public Armor GetArmor(CommonData.HERO h, CommonData.ARMOR_CODE code)
        {
            Armor a = null;
            Hero hero = GetHero(h);
            if (hero != null)
            {
                a = hero.GetArmor(code);
            }
            return a;
        }

        /// <summary>
        /// Derives the hero from the code range, adds the costume in BEFORE state and then unlocks
        /// it, so the BEFORE-to-READY step in UnlockCostume rolls its abilities; codes outside
        /// every range are ignored.
        /// </summary>
        public void PurchasedUnlockCostume(CommonData.ARMOR_CODE code)
        {
            var type = GetHeroType(code);
            if (type != CommonData.HERO.NONE)
            {
                Hero h = GetHero(type);
                h.AddArmor(code, CommonData.ITEM_STATE.BEFORE, true);
                UnlockCostume(type, code);
            }
        }

        public void UnlockCostume(CommonData.ARMOR_CODE code)
        {
            UnlockCostume(GetHeroType(code), code);
        }

        /// <summary>
        /// Only a costume still in BEFORE moves to READY and gains optionCount rolled costume
        /// abilities, so repeat unlocks add nothing; every call still logs the costume and checks
        /// the stage costume count. Achievements: 5 to 19 costumes report ACHI4, exactly 20 reports
        /// ACHI5, and 21 or more reach no call in these branches.
        /// </summary>
        public void UnlockCostume(CommonData.HERO h, CommonData.ARMOR_CODE code)
        {
            Hero hero = GetHero(h);
            if (hero != null)
            {
                Armor a = hero.GetArmor(code);
                if (a != null)
                {
                    ArmorData ad = ArmorDataManager.Instance.GetArmor(h, code);
                    if (a.itemState == CommonData.ITEM_STATE.BEFORE)
                    {
                        a.itemState = CommonData.ITEM_STATE.READY;
                        for (int i = 0, cnt = ad.optionCount; i < cnt; i++)
                        {
                            a.AddAbility(CommonState.GetAbility(CommonData.ITEM_TYPE.COSTUME));
                        }
                    }

                    GameLog.Instance.SetCostume(h, code);

                    int bc = hero.GetStageCostumeCount();
                    if (bc >= 21)
                    {

                    }
                    else if (bc >= 20)
                    {
                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI5);
                    }
                    else if (bc >= 5)
                    {
                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI4);
                    }
                }
            }
        }
        /// <summary>
        /// Sum of the three heroes' GetEnchantAllCount values.
        /// </summary>
        public int GetWeaponAllEnchantCount { 
            get {
                int allenchant = 0;
                allenchant += warrior.GetEnchantAllCount;
                allenchant += archer.GetEnchantAllCount;
                allenchant += wizard.GetEnchantAllCount;
                return allenchant;
            }
        }

        public int GetCostumeCount(CommonData.HERO h, CommonData.ITEM_TYPE it)
        {
            int count = 0;
            var hero = GetHero(h);
            if (hero != null)
            {
                count = hero.GetCostumeCount(it);
            }
            return count;
        }

        /// <summary>
        /// Only ARMOR_HEAD and ARMOR_BODY are handled; any other item type returns null.
        /// </summary>
        public List<CommonData.ARMOR_CODE> GetCostumeCodeList(CommonData.HERO h, CommonData.ITEM_TYPE itype)
        {
            List<CommonData.ARMOR_CODE> codeList = null;
            switch (itype)
            {
                case CommonData.ITEM_TYPE.ARMOR_HEAD:
                    codeList = GetHeadCodeList(h);
                    break;
                case CommonData.ITEM_TYPE.ARMOR_BODY:
                    codeList = GetBodyCodeList(h);
                    break;
            }
            return codeList;
        }

        public List<CommonData.ARMOR_CODE> GetHeadCodeList(CommonData.HERO h)
        {
            List<CommonData.ARMOR_CODE> codeList = null;
            var hero = GetHero(h);
            if (hero != null)
            {
                codeList = hero.GetHeadCodeList;
            }
            return codeList;
        }

        public List<CommonData.ARMOR_CODE> GetBodyCodeList(CommonData.HERO h)
        {
            List<CommonData.ARMOR_CODE> codeList = null;
            var hero = GetHero(h);
            if (hero != null)
            {
                codeList = hero.GetBodyCodeList;
            }
            return codeList;
        }

        /// <summary>
        /// Uses the same code ranges as GetHeroType to choose the hero and returns -1 when the code
        /// falls outside them.
        /// </summary>
        public int ContainCosutme(CommonData.ARMOR_CODE code)
        {
            int k = -1;

            Hero h = null;
            int code2 = (int)code;
            if (code2 >= 1001 && code2 < 3001)
            {
                h = warrior;
            }
            else if (code2 >= 3001 && code2 < 5001)
            {
                h = archer;
            }
            else if (code2 >= 5001 && code2 < 7001)
            {
                h = wizard;
            }

            if (h != null)
            {
                k = h.ContainCostume(code);
            }
            return k;
        }

        /// <summary>
        /// A code outside the ranges resolves to NONE, and the overload below then finds no hero
        /// and adds nothing.
        /// </summary>
        public void AddCostume(CommonData.ARMOR_CODE code)
        {
            CommonData.HERO h = CommonData.HERO.NONE;
            int code2 = (int)code;
            if (code2 >= 1001 && code2 < 3001)
            {
                h = CommonData.HERO.KNIGHT;
            }
            else if (code2 >= 3001 && code2 < 5001)
            {
                h = CommonData.HERO.ARCHER;
            }
            else if (code2 >= 5001 && code2 < 7001)
            {
                h = CommonData.HERO.WIZARD;
            }

            AddCostume(h, code);
        }

        /// <summary>
        /// Adds the costume straight into READY, so it skips UnlockCostume and the ability roll
        /// that comes with it.
        /// </summary>
        public void AddCostume(CommonData.HERO h, CommonData.ARMOR_CODE code)
        {
            Hero hero = GetHero(h);
            if (hero != null)
            {
                hero.AddArmor(code, CommonData.ITEM_STATE.READY, false);
            }
        }

        /// <summary>
        /// Finds the pet by code; a new pet is inserted at the front with the given state, an
        /// existing one only has its state updated, so codes are never duplicated. The achievement
        /// check runs on every call: 1 to 9 pets report ACHI6, exactly 10 report ACHI8, and 11 or
        /// more reach no call in these branches.
        /// </summary>
        public void UpdatePet(CommonData.PET_CODE pet, CommonData.PET_STATE state = CommonData.PET_STATE.LOCK)
        {
            if (pets == null)
            {
                pets = new List<PetState>();
            }

            PetState ps = null;
            for (int i = 0, cnt = pets.Count; i < cnt; i++)
            {
                PetState p = pets[i];
                if (p.petCode == pet)
                {
                    ps = p;
                    break;
                }
            }

            if (ps == null)
            {
                ps = new PetState();
                ps.SetPet(pet, state);
                pets.Insert(0, ps);
            }
            else
            {
                ps.UpdateState(state);
            }

            int psCount = pets.Count;
            if (psCount >= 11)
            {

            }
            else if (psCount >= 10)
            {
                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI8);
            }
            else if (psCount >= 1)
            {
                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI6);
            }
        }

        /// <summary>
        /// Linear search by code; false when the list was never created.
        /// </summary>
        public bool PetContain(CommonData.PET_CODE code)
        {
            bool contain = false;
            if (pets != null)
            {
                for (int i = 0, cnt = pets.Count; i < cnt; i++)
                {
                    PetState p = pets[i];
                    if (p.petCode == code)
                    {
                        contain = true;
                        break;
                    }
                }
            }
            return contain;
        }

        public int PetCount
        {
            get
            {
                int cnt = 0;
                if (pets != null)
                {
                    cnt = pets.Count;
                }

                return cnt;
            }
        }

        /// <summary>
        /// Zeroes all pet bonuses before applying the new pet's list, because SetPetAbility adds to
        /// the current values; passing NONE leaves every bonus at zero. Nothing is saved here.
        /// </summary>
        public void SetCallPet(CommonData.PET_CODE pc)
        {
            CallingPet = pc;
            InitPetAbility();
            PetAbilityApply();

        }

        void InitPetAbility()
        {
            pet_damage = 0f;
            pet_fever_charge = 0f;
            pet_gold = 0f;
            pet_silent_immunity = 0f;
            pet_power_down_immunity = 0f;
            pet_token = 0f;
            pet_fow_damage = 0f;
            pet_ed_damage = 0f;
            pet_fof_damage = 0f;
            pet_gt_damage = 0f;
            pet_hfh_damage = 0f;
            pet_fly_damage = 0f;
            pet_headshot = 0f;
            pet_aim = 0f;
            pet_strike = 0f;
            pet_meteor = 0f;
            pet_multi_shot = 0f;
            pet_stan_release = false;
        }

        /// <summary>
        /// Looks up the summoned pet's data and feeds each listed ability into SetPetAbility; no
        /// data for the code leaves the bonuses at zero.
        /// </summary>
        void PetAbilityApply()
        {
            if (CallingPet != CommonData.PET_CODE.NONE)
            {
                PetData pd = PetDataManager.Instance.GetPetData(CallingPet);
                if (pd != null)
                {
                    List<PetAbility> pList = pd.ability;
                    for (int i = 0, cnt = pList.Count; i < cnt; i++)
                    {
                        PetAbility pa = pList[i];
                        SetPetAbility(pa.abilityCode, pa.abilityPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Numeric abilities add up, so a pet listing the same code twice gets both values summed;
        /// STAN_RELEASE only switches the flag on and ignores v, and codes not listed here are
        /// dropped.
        /// </summary>
        void SetPetAbility(CommonData.EQUIPMENT_ABILITY ea, float v)
        {
            switch (ea)
            {
                case CommonData.EQUIPMENT_ABILITY.DAMAGE:
                    pet_damage += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FEVER_CHARGE:
                    pet_fever_charge += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.SILENT_IMMUNITY:
                    pet_silent_immunity += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.POWER_DOWN_IMMUNITY:
                    pet_power_down_immunity += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.GOLD:
                    pet_gold += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.TOKEN_DROP:
                    pet_token += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FOREST_OF_WARRIOR_DAMAGE:
                    pet_fow_damage += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.ENDLESS_DESERT_DAMAGE:
                    pet_ed_damage += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FANTASY_FOREST_DAMAGE:
                    pet_fof_damage += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.GRAVE_TOMB_DAMAGE:
                    pet_gt_damage += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.HELLFIRE_HILL_DAMAGE:
                    pet_hfh_damage += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FLY_MONSTER_DAMAGE:
                    pet_fly_damage += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.HEADSHOT_UP:
                    pet_headshot += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.AIMING_TIME:
                    pet_aim += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.STRIKE_DAMAGE:
                    pet_strike += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.METEOR_DAMAGE:
                    pet_meteor += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.MULTISHOT_UP:
                    pet_multi_shot += v;
                    break;
                case CommonData.EQUIPMENT_ABILITY.STAN_RELEASE:
                    pet_stan_release = true;
                    break;
            }
        }

        /// <summary>
        /// Picks the stage-specific damage bonus for the five named stages; every other stage type
        /// returns 0.
        /// </summary>
        public float PetAbility(CommonData.STAGE_TYPE st)
        {
            float val = 0;

            switch (st)
            {
                case CommonData.STAGE_TYPE.FOREST_OF_WARRIOR:
                    val = PetAbility(CommonData.EQUIPMENT_ABILITY.FOREST_OF_WARRIOR_DAMAGE);
                    break;
                case CommonData.STAGE_TYPE.ENDLESS_DESERT:
                    val = PetAbility(CommonData.EQUIPMENT_ABILITY.ENDLESS_DESERT_DAMAGE);
                    break;
                case CommonData.STAGE_TYPE.FANTASY_FOREST:
                    val = PetAbility(CommonData.EQUIPMENT_ABILITY.FANTASY_FOREST_DAMAGE);
                    break;
                case CommonData.STAGE_TYPE.GRAVE_TOMB:
                    val = PetAbility(CommonData.EQUIPMENT_ABILITY.GRAVE_TOMB_DAMAGE);
                    break;
                case CommonData.STAGE_TYPE.HELLFIRE_HILL:
                    val = PetAbility(CommonData.EQUIPMENT_ABILITY.HELLFIRE_HILL_DAMAGE);
                    break;
            }
            return val;
        }

        /// <summary>
        /// Reads a bonus by ability code; STAN_RELEASE is reported as 1 or 0, and unlisted codes
        /// return 0.
        /// </summary>
        public float PetAbility(CommonData.EQUIPMENT_ABILITY ea)
        {
            float v = 0f;
            switch (ea)
            {
                case CommonData.EQUIPMENT_ABILITY.DAMAGE:
                    v = pet_damage;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FEVER_CHARGE:
                    v = pet_fever_charge;
                    break;
                case CommonData.EQUIPMENT_ABILITY.SILENT_IMMUNITY:
                    v = pet_silent_immunity;
                    break;
                case CommonData.EQUIPMENT_ABILITY.POWER_DOWN_IMMUNITY:
                    v = PET_POWER_DOWN_IMMUNITY;
                    break;
                case CommonData.EQUIPMENT_ABILITY.GOLD:
                    v = pet_gold;
                    break;
                case CommonData.EQUIPMENT_ABILITY.TOKEN_DROP:
                    v = pet_token;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FOREST_OF_WARRIOR_DAMAGE:
                    v = pet_fow_damage;
                    break;
                case CommonData.EQUIPMENT_ABILITY.ENDLESS_DESERT_DAMAGE:
                    v = pet_ed_damage;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FANTASY_FOREST_DAMAGE:
                    v = pet_fof_damage;
                    break;
                case CommonData.EQUIPMENT_ABILITY.GRAVE_TOMB_DAMAGE:
                    v = pet_gt_damage;
                    break;
                case CommonData.EQUIPMENT_ABILITY.HELLFIRE_HILL_DAMAGE:
                    v = pet_hfh_damage;
                    break;
                case CommonData.EQUIPMENT_ABILITY.FLY_MONSTER_DAMAGE:
                    v = pet_fly_damage;
                    break;
                case CommonData.EQUIPMENT_ABILITY.HEADSHOT_UP:
                    v = pet_headshot;
                    break;
                case CommonData.EQUIPMENT_ABILITY.AIMING_TIME:
                    v = pet_aim;
                    break;
                case CommonData.EQUIPMENT_ABILITY.STRIKE_DAMAGE:
                    v = pet_strike;
                    break;
                case CommonData.EQUIPMENT_ABILITY.METEOR_DAMAGE:
                    v = pet_meteor;
                    break;
                case CommonData.EQUIPMENT_ABILITY.MULTISHOT_UP:
                    v = pet_multi_shot;
                    break;
                case CommonData.EQUIPMENT_ABILITY.STAN_RELEASE:
                    v = pet_stan_release ? 1 : 0;
                    break;
            }
            return v;
        }


        /// <summary>
        /// Sums a per-hero ability across the heroes that exist, skipping null ones; the two
        /// properties below follow the same pattern for enchant stone and weapon coin drops.
        /// </summary>
        public float AbilityAddGold
        {
            get
            {
                float v = 0f;
                if (warrior != null)
                {
                    v += warrior.ability_gold;
                }
                if (archer != null)
                {
                    v += archer.ability_gold;
                }
                if (wizard != null)
                {
                    v += wizard.ability_gold;
                }

                return v;
            }
        }

        public float AbilityEnchantStoneDrop
        {
            get
            {
                float v = 0f;
                if (warrior != null)
                {
                    v += warrior.ability_enchant_stone_drop;
                }
                if (archer != null)
                {
                    v += archer.ability_enchant_stone_drop;
                }
                if (wizard != null)
                {
                    v += wizard.ability_enchant_stone_drop;
                }

                return v;
            }
        }

        public float AbilityWeaponDrop
        {
            get
            {
                float v = 0f;
                if (warrior != null)
                {
                    v += warrior.ability_weapon_coin_drop;
                }
                if (archer != null)
                {
                    v += archer.ability_weapon_coin_drop;
                }
                if (wizard != null)
                {
                    v += wizard.ability_weapon_coin_drop;
                }

                return v;
            }
        }

        /// <summary>
        /// Level-and-grade snapshot serialized by LevelData; fields stay null for any hero type
        /// SetHero never received.
        /// </summary>
        [Serializable]
        public class HeroInfo
        {
            public HeroLevel warrior;
            public HeroLevel archer;
            public HeroLevel wizard;

            public HeroInfo()
            {
            }

            /// <summary>
            /// Fills the slot chosen by the hero's own type, creating it on first use; a hero whose
            /// type is none of the three changes nothing.
            /// </summary>
            public void SetHero(Hero h)
            {
                switch (h.heroType)
                {
                    case CommonData.HERO.KNIGHT:
                        if (warrior == null)
                        {
                            warrior = new HeroLevel();
                        }
                        warrior.level = h.level;
                        warrior.grade = h.grade;
                        break;
                    case CommonData.HERO.ARCHER:
                        if (archer == null)
                        {
                            archer = new HeroLevel();
                        }
                        archer.level = h.level;
                        archer.grade = h.grade;
                        break;
                    case CommonData.HERO.WIZARD:
                        if (wizard == null)
                        {
                            wizard = new HeroLevel();
                        }
                        wizard.level = h.level;
                        wizard.grade = h.grade;
                        break;
                }

            }
        }

        /// <summary>
        /// Level and grade pair for one hero inside HeroInfo.
        /// </summary>
        [Serializable]
        public class HeroLevel
        {
            public int level;
            public int grade;

            public HeroLevel()
            {

            }
        }
    }
}
