/*
 * Holds game balance and skill tables as pairs: a bundled default read once from Resources when
 * the singleton is first built, and an override that a caller can set later from downloaded data.
 * Every public getter returns the override when it is non-null and falls back to the default
 * otherwise. This means a download only replaces the entries it actually carries. Init clears the
 * balance overrides and InitSkill clears the three skill overrides, after which the getters return
 * the bundled values again. SetBalanceData and SetSkillData fill the overrides, and Hero and
 * MaxSpeed resolve per-hero values through the same fallback.
 */
namespace SelvaTec.Common {
    using UnityEngine;
    using SelvaTec.Api.Data.Balance;
    using SelvaTec.Api.Data.Skill;

    public class GameData {
        /// <summary>
        /// Created on first Instance access and never replaced, so every caller shares one set of
        /// defaults and overrides.
        /// </summary>
        private static GameData _instance = null;

        // 기본값
        string d_version;
        /// <summary>
        /// Default per-hero balance from the bundled gamedata asset. It stays null if that asset
        /// cannot be loaded, and in that case Hero and MaxSpeed rely entirely on the override.
        /// </summary>
        private BalanceHero d_warrior;
        private BalanceHero d_archer;
        private BalanceHero d_wizard;

        // 내려 받은값
        string version;
        /// <summary>
        /// Overrides written by SetBalanceData and cleared by Init. A null here means the matching
        /// d_ field is used instead.
        /// </summary>
        private BalanceHero warrior;
        private BalanceHero archer;
        private BalanceHero wizard;

        //기본값
        BalancePhase d_phase;
        //최종값
        BalancePhase phase;

        // 기본값
        BalanceMonster d_monster;
        // 최종값
        BalanceMonster monster;

        // 기본값
        BalanceMonster d_boss;
        // 최종값
        BalanceMonster boss;


        // 기본값
        BalanceMonsterStat d_chicken;
        // 최종값
        BalanceMonsterStat chicken;


        // 1단계
        BalanceMonsterStat d_goblin1;
        /// <summary>
        /// Every stage monster below follows the same pairing. The d_ field is assigned only in the
        /// constructor, the plain field only by SetBalanceData, and Init sets only the plain field
        /// back to null.
        /// </summary>
        BalanceMonsterStat goblin1;

        BalanceMonsterStat d_goblin2;
        BalanceMonsterStat goblin2;

        BalanceMonsterStat d_goblin3;
        BalanceMonsterStat goblin3;

        BalanceMonsterStat d_slime1;
        BalanceMonsterStat slime1;

        BalanceMonsterStat d_slime2;
        BalanceMonsterStat slime2;

        BalanceMonsterStat d_goblinBoss;
        BalanceMonsterStat goblinBoss;

        // 2단계
        BalanceMonsterStat d_baldEagle;
        BalanceMonsterStat baldEagle;

        BalanceMonsterStat d_boxingCactus;
        BalanceMonsterStat boxingCactus;

        BalanceMonsterStat d_desertFox;
        BalanceMonsterStat desertFox;

        BalanceMonsterStat d_sander;
        BalanceMonsterStat sander;

        BalanceMonsterStat d_wizardCactus;
        BalanceMonsterStat wizardCactus;

        BalanceMonsterStat d_desertSnakeBoss;
        BalanceMonsterStat desertSnakeBoss;

        // 3단계
        BalanceMonsterStat d_elfArcher;
        BalanceMonsterStat elfArcher;

        BalanceMonsterStat d_elfWarrior;
        BalanceMonsterStat elfWarrior;

        BalanceMonsterStat d_freakBee;
        BalanceMonsterStat freakBee;

        BalanceMonsterStat d_giantRabbit;
        BalanceMonsterStat giantRabbit;

        BalanceMonsterStat d_tinkerbell;
        BalanceMonsterStat tinkerbell;
        /// <summary>
        /// The stage-3 boss pair sits directly after tinkerbell with no blank line, but it is set,
        /// reset and read the same way as the other bosses.
        /// </summary>
        BalanceMonsterStat d_freakBeeBoss;
        BalanceMonsterStat freakBeeBoss;

        // 4단계
        BalanceMonsterStat d_ghoul;
        BalanceMonsterStat ghoul;

        BalanceMonsterStat d_graveWatcher;
        BalanceMonsterStat graveWatcher;

        BalanceMonsterStat d_mummy;
        BalanceMonsterStat mummy;

        BalanceMonsterStat d_skeletonWizard;
        BalanceMonsterStat skeletonWizard;

        BalanceMonsterStat d_zombie;
        BalanceMonsterStat zombie;

        BalanceMonsterStat d_mummyBoss;
        BalanceMonsterStat mummyBoss;

        // 5단계

        BalanceMonsterStat d_redDragon;
        BalanceMonsterStat redDragon;

        BalanceMonsterStat d_greenDragon;
        BalanceMonsterStat greenDragon;

        BalanceMonsterStat d_grayDragon;
        BalanceMonsterStat grayDragon;

        // 6단계
        BalanceMonsterStat d_fireDemon;
        BalanceMonsterStat fireDemon;

        BalanceMonsterStat d_stoneDemon;
        BalanceMonsterStat stoneDemon;

        BalanceMonsterStat d_tinyFireDemon;
        BalanceMonsterStat tinyFireDemon;

        BalanceMonsterStat d_tinyStoneDemon;
        BalanceMonsterStat tinyStoneDemon;

        /// <summary>
        /// The dragon boss pair is loaded in the constructor after the stage-5 dragons, and it has
        /// its own getter.
        /// </summary>
        BalanceMonsterStat d_dragonBoss;
        BalanceMonsterStat dragonBoss;

        // 전사 스킬데이터
        SkillHero d_warriorSkill;
        /// <summary>
        /// Skill overrides are cleared by InitSkill, not by Init, so resetting the balance data
        /// keeps any downloaded skill values.
        /// </summary>
        SkillHero warriorSkill;
        // 궁수 스킬데이터
        SkillHero d_archerSkill;
        SkillHero archerSkill;
        // 법사 스킬데이터
        SkillHero d_wizardSkill;
        SkillHero wizardSkill;

        /// <summary>
        /// Private, so the only instance comes from Instance. Loads both bundled JSON assets once.
        /// Each block is guarded by a null check, so a missing asset leaves its defaults null
        /// instead of throwing.
        /// </summary>
        private GameData() {

            // Resources.Load returns null when no TextAsset exists at this path under a Resources
            // folder, and the next line checks for that.
            TextAsset ta_balance = Resources.Load<TextAsset>("GameData/gamedata");
            if (ta_balance != null) {
                // Each entry of the parsed BalanceData is copied by reference into a d_ field, and
                // the BalanceData object itself is not kept.
                BalanceData balancedata = JsonUtility.FromJson<BalanceData>(ta_balance.text);
                Util.Log("version : " + balancedata.version);

                // This value is what Version returns until an override version is set.
                d_version = balancedata.version;

                d_warrior = balancedata.warrior;
                d_archer = balancedata.archer;
                d_wizard = balancedata.wizard;

                // Monster and Boss share the BalanceMonster type but come from separate JSON
                // entries, so they can hold different settings.
                d_monster = balancedata.monster;
                d_boss = balancedata.boss;

                d_phase = balancedata.phase;

                // 1단계
                d_chicken = balancedata.chicken;

                d_goblin1 = balancedata.goblin1;
                d_goblin2 = balancedata.goblin2;
                d_goblin3 = balancedata.goblin3;

                d_slime1 = balancedata.slime1;
                d_slime2 = balancedata.slime2;

                d_goblinBoss = balancedata.goblinBoss;

                // 2단계
                d_baldEagle = balancedata.baldEagle;
                d_boxingCactus = balancedata.boxingCactus;
                d_desertFox = balancedata.desertFox;
                d_sander = balancedata.sander;
                d_wizardCactus = balancedata.wizardCactus;

                d_desertSnakeBoss = balancedata.desertSnakeBoss;

                // 3단계
                d_elfArcher = balancedata.elfArcher;
                d_elfWarrior = balancedata.elfWarrior;
                d_freakBee = balancedata.freakBee;
                d_giantRabbit = balancedata.giantRabbit;
                d_tinkerbell = balancedata.tinkerbell;

                d_freakBeeBoss = balancedata.freakBeeBoss;

                // 4단계
                d_ghoul = balancedata.ghoul;
                d_graveWatcher = balancedata.graveWatcher;
                d_mummy = balancedata.mummy;
                d_skeletonWizard = balancedata.skeletonWizard;
                d_zombie = balancedata.zombie;
                d_mummyBoss = balancedata.mummyBoss;

                // 6단계
                d_tinyFireDemon = balancedata.tinyFireDemon;
                d_tinyStoneDemon = balancedata.tinyStoneDemon;
                d_fireDemon = balancedata.fireDemon;
                d_stoneDemon = balancedata.stoneDemon;

                // 5단계
                d_redDragon = balancedata.redDragon;
                d_greenDragon = balancedata.greenDragon;
                d_grayDragon = balancedata.grayDragon;

                d_dragonBoss = balancedata.dragonBoss;
            }

            // Skill defaults load independently of the balance defaults, so either asset can be
            // absent without affecting the other.
            TextAsset ta_skill = Resources.Load<TextAsset>("GameData/skilldata");
            if (ta_skill != null) {
                SkillData tSkillData = JsonUtility.FromJson<SkillData>(ta_skill.text);

                // These become the fallbacks the three Skill getters use whenever no downloaded
                // skill data has been set.
                d_warriorSkill = tSkillData.warrior;
                d_archerSkill = tSkillData.archer;
                d_wizardSkill = tSkillData.wizard;
            }
        }


        /// <summary>
        /// Builds the singleton lazily. The first read triggers both Resources loads and JSON
        /// parses in the constructor, so that access carries the loading cost.
        /// </summary>
        public static GameData Instance {
            get {
                if (_instance == null) {
                    _instance = new GameData();
                }
                return _instance;
            }
        }


        /// <summary>
        /// Example: with bundled version A and no download, this returns A. After SetBalanceData
        /// with version B it returns B, and after Init it is back to A. It returns null only if
        /// neither version is set.
        /// </summary>
        public string Version {
            get {
                string vs = d_version;
                if (this.version != null) {
                    vs = this.version;
                }
                return vs;
            }
        }

        /// <summary>
        /// KNIGHT maps to the warrior fields. Each hero resolves separately, so a download carrying
        /// only archer still serves the bundled warrior and wizard. Any HERO value other than these
        /// three leaves hd null, and null is returned.
        /// </summary>
        public BalanceHero Hero(CommonData.HERO hero) {
            BalanceHero hd = null;
            switch (hero) {
                case CommonData.HERO.KNIGHT:
                    // Resolved on every call rather than cached, so an override set later takes
                    // effect on the next call. A caller that stores the returned object keeps that
                    // reference even after the overrides change.
                    hd = (warrior != null) ? warrior : d_warrior;
                    break;
                case CommonData.HERO.ARCHER:
                    hd = (archer != null) ? archer : d_archer;
                    break;
                case CommonData.HERO.WIZARD:
                    hd = (wizard != null) ? wizard : d_wizard;
                    break;
            }
            return hd;
        }

        // 단계적 속도 연산
        public BalancePhase Phase {
            // Returns the downloaded phase when present, else the bundled one, and null only if
            // neither exists.
            get {
                BalancePhase bd = d_phase;
                if (this.phase != null) {
                    bd = this.phase;
                }
                return bd;
            }
        }

        // 몬스터 기본 설정
        public BalanceMonster Monster {
            // Shared settings for ordinary monsters. They are stored and overridden separately
            // from Boss below, even though both use BalanceMonster.
            get {
                BalanceMonster bd = d_monster;
                if (this.monster != null) {
                    bd = this.monster;
                }
                return bd;
            }
        }

        // 보스 몬스터 기본 설정
        public BalanceMonster Boss {
            get {
                BalanceMonster bd = d_boss;
                if (this.boss != null) {
                    bd = this.boss;
                }
                return bd;
            }
        }

        // 닭 기본 설정
        public BalanceMonsterStat Chicken {
            // Chicken has its own pair outside the stage groups, but it is reset by Init and set
            // by SetBalanceData together with them.
            get {
                BalanceMonsterStat bd = d_chicken;
                if (this.chicken != null) {
                    bd = this.chicken;
                }
                return bd;
            }
        }

        // 1단계
        public BalanceMonsterStat Goblin1 {
            // The per-monster getters from here on share one rule: the override is taken whenever
            // it is non-null, with no merging of fields. A downloaded entry therefore replaces the
            // whole default stat block, not just the fields it sets.
            get {
                BalanceMonsterStat bd = d_goblin1;
                if (this.goblin1 != null) {
                    bd = this.goblin1;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Goblin2 {
            get {
                BalanceMonsterStat bd = d_goblin2;
                if (this.goblin2 != null) {
                    bd = this.goblin2;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Goblin3 {
            get {
                BalanceMonsterStat bd = d_goblin3;
                if (this.goblin3 != null) {
                    bd = this.goblin3;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Slime1 {
            get {
                BalanceMonsterStat bd = d_slime1;
                if (this.slime1 != null) {
                    bd = this.slime1;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Slime2 {
            get {
                BalanceMonsterStat bd = d_slime2;
                if (this.slime2 != null) {
                    bd = this.slime2;
                }
                return bd;
            }
        }

        /// <summary>
        /// Resolves like the regular goblins. No separate boss handling exists at this level; any
        /// difference comes from the values inside the stat block.
        /// </summary>
        public BalanceMonsterStat GoblinBoss {
            get {
                BalanceMonsterStat bd = d_goblinBoss;
                if (this.goblinBoss != null) {
                    bd = this.goblinBoss;
                }
                return bd;
            }
        }

        // 2단계
        public BalanceMonsterStat BaldEagle {
            get {
                BalanceMonsterStat bd = d_baldEagle;
                if (this.baldEagle != null) {
                    bd = this.baldEagle;
                }
                return bd;
            }
        }

        public BalanceMonsterStat BoxingCactus {
            get {
                BalanceMonsterStat bd = d_boxingCactus;
                if (this.boxingCactus != null) {
                    bd = this.boxingCactus;
                }
                return bd;
            }
        }

        public BalanceMonsterStat DesertFox {
            get {
                BalanceMonsterStat bd = d_desertFox;
                if (this.desertFox != null) {
                    bd = this.desertFox;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Sander {
            get {
                BalanceMonsterStat bd = d_sander;
                if (this.sander != null) {
                    bd = this.sander;
                }
                return bd;
            }
        }

        public BalanceMonsterStat WizardCactus {
            get {
                BalanceMonsterStat bd = d_wizardCactus;
                if (this.wizardCactus != null) {
                    bd = this.wizardCactus;
                }
                return bd;
            }
        }

        /// <summary>
        /// Example: if the download lacked desertSnakeBoss, SetBalanceData stored null and this
        /// returns the bundled d_desertSnakeBoss.
        /// </summary>
        public BalanceMonsterStat DesertSnakeBoss {
            get {
                BalanceMonsterStat bd = d_desertSnakeBoss;
                if (this.desertSnakeBoss != null) {
                    bd = this.desertSnakeBoss;
                }
                return bd;
            }
        }

        // 3단계
        public BalanceMonsterStat ElfArcher {
            get {
                BalanceMonsterStat bd = d_elfArcher;
                if (this.elfArcher != null) {
                    bd = this.elfArcher;
                }
                return bd;
            }
        }

        public BalanceMonsterStat ElfWarrior {
            get {
                BalanceMonsterStat bd = d_elfWarrior;
                if (this.elfWarrior != null) {
                    bd = this.elfWarrior;
                }
                return bd;
            }
        }

        public BalanceMonsterStat FreakBee {
            get {
                BalanceMonsterStat bd = d_freakBee;
                if (this.freakBee != null) {
                    bd = this.freakBee;
                }
                return bd;
            }
        }

        public BalanceMonsterStat GiantRabbit {
            get {
                BalanceMonsterStat bd = d_giantRabbit;
                if (this.giantRabbit != null) {
                    bd = this.giantRabbit;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Tinkerbell {
            get {
                BalanceMonsterStat bd = d_tinkerbell;
                if (this.tinkerbell != null) {
                    bd = this.tinkerbell;
                }
                return bd;
            }
        }

        public BalanceMonsterStat FreakBeeBoss {
            get {
                BalanceMonsterStat bd = d_freakBeeBoss;
                if (this.freakBeeBoss != null) {
                    bd = this.freakBeeBoss;
                }
                return bd;
            }
        }

        // 4단계
        public BalanceMonsterStat Ghoul {
            // Reads only the ghoul pair, so changing one monster's override never affects another
            // getter.
            get {
                BalanceMonsterStat bd = d_ghoul;
                if (this.ghoul != null) {
                    bd = this.ghoul;
                }
                return bd;
            }
        }

        public BalanceMonsterStat GraveWatcher {
            get {
                BalanceMonsterStat bd = d_graveWatcher;
                if (this.graveWatcher != null) {
                    bd = this.graveWatcher;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Mummy {
            get {
                BalanceMonsterStat bd = d_mummy;
                if (this.mummy != null) {
                    bd = this.mummy;
                }
                return bd;
            }
        }

        public BalanceMonsterStat SkeletonWizard {
            get {
                BalanceMonsterStat bd = d_skeletonWizard;
                if (this.skeletonWizard != null) {
                    bd = this.skeletonWizard;
                }
                return bd;
            }
        }

        public BalanceMonsterStat Zombie {
            get {
                BalanceMonsterStat bd = d_zombie;
                if (this.zombie != null) {
                    bd = this.zombie;
                }
                return bd;
            }
        }

        public BalanceMonsterStat MummyBoss {
            get {
                BalanceMonsterStat bd = d_mummyBoss;
                if (this.mummyBoss != null) {
                    bd = this.mummyBoss;
                }
                return bd;
            }
        }

        // 6단계
        public BalanceMonsterStat TinyFireDemon {
            // Stage 6 getters come before stage 5 here and in the constructor. The order has no
            // effect, since each getter reads only its own pair.
            get {
                BalanceMonsterStat bd = d_tinyFireDemon;
                if (this.tinyFireDemon != null) {
                    bd = this.tinyFireDemon;
                }
                return bd;
            }
        }

        public BalanceMonsterStat TinyStoneDemon {
            get {
                BalanceMonsterStat bd = d_tinyStoneDemon;
                if (this.tinyStoneDemon != null) {
                    bd = this.tinyStoneDemon;
                }
                return bd;
            }
        }

        public BalanceMonsterStat FireDemon {
            get {
                BalanceMonsterStat bd = d_fireDemon;
                if (this.fireDemon != null) {
                    bd = this.fireDemon;
                }
                return bd;
            }
        }

        public BalanceMonsterStat StoneDemon {
            get {
                BalanceMonsterStat bd = d_stoneDemon;
                if (this.stoneDemon != null) {
                    bd = this.stoneDemon;
                }
                return bd;
            }
        }

        // 5단계
        public BalanceMonsterStat RedDragon {
            get {
                BalanceMonsterStat bd = d_redDragon;
                if (this.redDragon != null) {
                    bd = this.redDragon;
                }
                return bd;
            }
        }

        public BalanceMonsterStat GreenDragon {
            get {
                BalanceMonsterStat bd = d_greenDragon;
                if (this.greenDragon != null) {
                    bd = this.greenDragon;
                }
                return bd;
            }
        }

        public BalanceMonsterStat GrayDragon {
            get {
                BalanceMonsterStat bd = d_grayDragon;
                if (this.grayDragon != null) {
                    bd = this.grayDragon;
                }
                return bd;
            }
        }

        // 보스
        public BalanceMonsterStat DragonBoss {
            // Fed from the dragonBoss entry of the same balance data as the other monsters.
            get {
                BalanceMonsterStat bd = d_dragonBoss;
                if (this.dragonBoss != null) {
                    bd = this.dragonBoss;
                }
                return bd;
            }
        }

        // 전사 스킬데이터
        public SkillHero WarriorSkill {
            // Returns the override set by SetSkillData, or the bundled skill data. This value
            // survives Init, which touches only balance data.
            get {
                SkillHero bd = d_warriorSkill;
                if (this.warriorSkill != null) {
                    bd = this.warriorSkill;
                }
                return bd;
            }
        }

        // 궁수 스킬데이터
        public SkillHero ArcherSkill {
            get {
                SkillHero bd = d_archerSkill;
                if (this.archerSkill != null) {
                    bd = this.archerSkill;
                }
                return bd;
            }
        }

        // 법사 스킬데이터
        public SkillHero WizardSkill {
            get {
                SkillHero bd = d_wizardSkill;
                if (this.wizardSkill != null) {
                    bd = this.wizardSkill;
                }
                return bd;
            }
        }


        /// <summary>
        /// Clears every balance override, including version, so all balance getters and Version
        /// fall back to the bundled defaults. The defaults themselves are untouched and the skill
        /// overrides remain; call InitSkill to clear those.
        /// </summary>
        public void Init() {
            version = null;
            warrior = null;
            archer = null;
            wizard = null;
            phase = null;
            monster = null;
            boss = null;

            chicken = null;
            goblin1 = null;
            goblin2 = null;
            goblin3 = null;
            goblinBoss = null;
            slime1 = null;
            slime2 = null;

            baldEagle = null;
            boxingCactus = null;
            desertFox = null;
            sander = null;
            wizardCactus = null;
            desertSnakeBoss = null;

            elfArcher = null;
            elfWarrior = null;
            freakBee = null;
            giantRabbit = null;
            tinkerbell = null;
            freakBeeBoss = null;

            ghoul = null;
            graveWatcher = null;
            mummy = null;
            skeletonWizard = null;
            zombie = null;
            mummyBoss = null;

            tinyFireDemon = null;
            tinyStoneDemon = null;
            fireDemon = null;
            stoneDemon = null;

            redDragon = null;
            greenDragon = null;
            grayDragon = null;

            dragonBoss = null;
        }


        /// <summary>
        /// Replaces every balance override at once, even with null. An entry that is null in bd
        /// removes any earlier override for it, so that getter returns the default again. bd
        /// must be non-null, because its fields are read before any check.
        /// </summary>
        public void SetBalanceData(BalanceData bd) {
            version = bd.version;

            warrior = bd.warrior;
            archer = bd.archer;
            wizard = bd.wizard;
            if (warrior != null) Debug.Log("전사 골드 : " + warrior.level_gold);
            if (wizard != null) Debug.Log("마법사 골드 : " + wizard.level_gold);

            // Phase, Monster and Boss overrides are replaced in the same pass, so after this call
            // they all come from bd or from the defaults, never from an earlier download.
            phase = bd.phase;

            monster = bd.monster;
            boss = bd.boss;

            chicken = bd.chicken;

            goblin1 = bd.goblin1;
            goblin2 = bd.goblin2;
            goblin3 = bd.goblin3;
            goblinBoss = bd.goblinBoss;
            slime1 = bd.slime1;
            slime2 = bd.slime2;

            baldEagle = bd.baldEagle;
            boxingCactus = bd.boxingCactus;
            desertFox = bd.desertFox;
            sander = bd.sander;
            wizardCactus = bd.wizardCactus;
            desertSnakeBoss = bd.desertSnakeBoss;

            elfArcher = bd.elfArcher;
            elfWarrior = bd.elfWarrior;
            freakBee = bd.freakBee;
            giantRabbit = bd.giantRabbit;
            tinkerbell = bd.tinkerbell;
            freakBeeBoss = bd.freakBeeBoss;

            ghoul = bd.ghoul;
            graveWatcher = bd.graveWatcher;
            mummy = bd.mummy;
            skeletonWizard = bd.skeletonWizard;
            zombie = bd.zombie;
            mummyBoss = bd.mummyBoss;

            tinyFireDemon = bd.tinyFireDemon;
            tinyStoneDemon = bd.tinyStoneDemon;
            fireDemon = bd.fireDemon;
            stoneDemon = bd.stoneDemon;

            redDragon = bd.redDragon;
            greenDragon = bd.greenDragon;
            grayDragon = bd.grayDragon;
            
            dragonBoss = bd.dragonBoss;
        }

        // 스킬 데이터 초기화
        public void InitSkill() {
            warriorSkill = null;
            archerSkill = null;
            wizardSkill = null;
        }

        // 스킬 데이터 설정
        public void SetSkillData(SkillData data) {
            // A null data is ignored and leaves earlier overrides in place. A non-null data copies
            // all three entries, so a null hero entry inside it removes that hero's override.
            if (data != null) {
                warriorSkill = data.warrior;
                archerSkill = data.archer;
                wizardSkill = data.wizard;
            }
        }


        /// <summary>
        /// Returns the hero's front_max_speed from the resolved balance. When Hero yields null (no
        /// default and no override, or a HERO value outside the three handled), it returns 5.
        /// Example: ARCHER with no download but a bundled archer uses the bundled front_max_speed.
        /// </summary>
        public float MaxSpeed(CommonData.HERO h) {
            float speed = 5f;
            BalanceHero bh = this.Hero(h);
            if (bh != null) {
                speed = bh.front_max_speed;
            }
            return speed;
        }
    }
}
