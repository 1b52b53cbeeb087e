/*
 * Spawns, positions and tracks the enemy group for each battle, and relays its monsters' events
 * outward. Each game mode prebuilds hidden monster instances, grouped by monster type. In normal
 * mode a stage level and phase pick a batch table and a random formation, and CallMonster reuses
 * free instances from the pool to fill the formation's slots. GameUpdateProc then scrolls the
 * group left until it reaches its arrival point, which makes the first monster the front one and
 * announces arrival. Each instance's death, skill, damage and dragon events are forwarded through
 * this class's own events. Deaths remove the monster from the live list, promote a new front
 * monster, or report that the wave is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using static SelvaTec.Common.CommonData;
using SelvaTec.Common.Formation;
using SelvaTec.Game.Data;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Game {

    public class MonsterManager : GroupManagerBase {
        /// <summary>
        /// Movement phase of the whole group; GameUpdateProc only scrolls the group while this is
        /// MOVE, and SetDefaultPosition only acts while it is PLAY.
        /// </summary>
        private MONSTER_GROUP_STATE state;

       
        /// <summary>
        /// Local start point for a phase call, 8.5 units right of ArrivalPosition, so the group
        /// scrolls farther in than for a part call.
        /// </summary>
        private Vector3 PhaseCallPosition = new Vector3(12f, 0f, 0f);
        /// <summary>
        /// Local start point for a part call and for both boss-only modes, 5.5 units right of
        /// ArrivalPosition.
        /// </summary>
        private Vector3 PartCallPosition = new Vector3(9f, 0f, 0f);
        /// <summary>
        /// Local x where MonsterMove stops scrolling; the group is snapped exactly here on arrival
        /// so overshoot from a large frame time is discarded.
        /// </summary>
        private Vector3 ArrivalPosition = new Vector3(3.5f, 0f, 0f);

        /// <summary>
        /// Instances prebuilt per ordinary monster type, and also the most copies of one monster
        /// index MakeMonsterBatch allows in a batch, so a batch never asks the pool for more
        /// instances than exist.
        /// </summary>
        private const int MAX_POOL = 5;

        /// <summary>
        /// Prefabs assigned in the inspector, grouped per area; GetMonsterBase(MONSTER) maps each
        /// enum value to one of them.
        /// </summary>
        [Header("용사의 숲 몬스터")]
        public GameObject Chicken;
        public GameObject RedSlime;
        public GameObject BlueSlime;

        public GameObject Goblin;
        public GameObject GoblinWarrior;
        public GameObject GoblinWizard;
        public GameObject GoblinBoss;
       

        [Header("끝없는 사막")]
        public GameObject CactusBoxer;
        public GameObject CactusWizard;
        public GameObject BaldEagle;
        public GameObject DesertFox;
        public GameObject SandMan;
        public GameObject DesertSnakeBoss;

        [Header("환상의 숲")]
        public GameObject ElfArcher;
        public GameObject ElfWarrior;
        public GameObject FreakBee;
        public GameObject Rabbit;
        public GameObject Tinkerbell;
        public GameObject FreakBeeBoss;


        [Header("음산한 무덤가")]
        public GameObject GraveWatcher;
        public GameObject Zombie;
        public GameObject Ghoul;
        public GameObject Mummy;
        public GameObject SkeletonWizard;
        public GameObject MummyBoss;



        [Header("지옥불 언덕")]
        public GameObject TinyFireDemon;
        public GameObject TinyStoneDemon;
        public GameObject FireDemon;
        public GameObject StoneDemon;
        public GameObject RedDragon;
        public GameObject GreenDragon;
        public GameObject GrayDragon;
        public GameObject DragonBoss;

        /// <summary>
        /// Slot positions per formation, loaded in InitProc; a batch's first entry indexes this
        /// array, and slot 0 of a formation is where the front monster stands.
        /// </summary>
        private Vector3[][] Formations;

        /// <summary>
        /// Monster types the current battle draws from; batch entries are indices into this array,
        /// not MONSTER values.
        /// </summary>
        private MONSTER[] MonsterBases;
        
        /// <summary>
        /// Parallel to MonsterBasePool: the type at index i owns the instance array at the same
        /// index, so both lists must be added to and cleared together.
        /// </summary>
        private List<MONSTER> MonsterPool;
        private List<MonsterBase[]> MonsterBasePool;
        /// <summary>
        /// Formation chosen for the current wave; MakeMonsterBase and SetFront read slot positions
        /// from it, so it must be set before monsters are placed.
        /// </summary>
        private Vector3[] PlayFormation;
        /// <summary>
        /// Live monsters of the current wave, each paired with its formation slot; deaths remove
        /// entries and ClearMonster empties it.
        /// </summary>
        private List<MonsterData> Monsters;
        /// <summary>
        /// When true, index 0 of MonsterBases is the boss, placed first and excluded from random
        /// picks.
        /// </summary>
        private bool isBossBattle;

        /// <summary>
        /// Cached current front monster; cleared when the front dies so FirstFront can choose a
        /// replacement.
        /// </summary>
        private MonsterBase frontMonster;

        /// <summary>
        /// Per-map batch tables parsed from JSON in LoadMonsterBatch; null if the resource is
        /// missing, which leaves stepInfo null.
        /// </summary>
        private StageBatchs stageBatch;
        /// <summary>
        /// Step of the current map chosen by stage level; null means no normal-mode monsters can be
        /// pooled or batched.
        /// </summary>
        private StepInfo stepInfo;
    

        #region 몬스터 객체관리

        /// <summary>
        /// Creates the pool lists in Awake so that InitStage and InitProc, which add to or clear
        /// them, never see null.
        /// </summary>
        private void Awake() {
            MonsterPool = new List<MONSTER>();
            MonsterBasePool = new List<MonsterBase[]>();
        }

        /// <summary>
        /// Builds the instance pool for the current game mode; normal mode must pick its step
        /// before pooling because MakeMonsterPool reads stepInfo.
        /// </summary>
        public void InitStage () {
            switch (CommonState.GameMode) {
                
                case GAME_MODE.NORMAL: //노멀 모드
                    setMonsterBatch();
                    MakeMonsterPool();
                    break;

                case GAME_MODE.TIME_ATTACK: //타임어택
                    makeTimeAttackPool();
                    break;

                case GAME_MODE.BOSS_RUSH: //보스러쉬
                    makeBossMonsterPool();
                    break;
            }
        }


        /// <summary>
        /// Time attack pools only the selected boss, as a single instance.
        /// </summary>
        private void makeTimeAttackPool () {
            MonsterPool.Add(CommonState.TimeAttackBoss);
            switch (CommonState.TimeAttackBoss) {

                case MONSTER.GOBLIN_BOSS:
                    MonsterBasePool.Add(new MonsterBase[] { MonsterClone(GoblinBoss) });
                    break;

                case MONSTER.DESERT_SNAKE_BOSS:
                    MonsterBasePool.Add(new MonsterBase[] { MonsterClone(DesertSnakeBoss) });
                    break;

                case MONSTER.FREAK_BEE_BOSS:
                    MonsterBasePool.Add(new MonsterBase[] { MonsterClone(FreakBeeBoss) });
                    break;

                case MONSTER.MUMMY_BOSS:
                    MonsterBasePool.Add(new MonsterBase[] { MonsterClone(MummyBoss) });
                    break;

                case MONSTER.DRAGON_BOSS:
                    MonsterBasePool.Add(new MonsterBase[] { MonsterClone(DragonBoss) });
                    break;
            }
        }


        /// <summary>
        /// Boss rush pools all five bosses, one instance each, in the same order CallBossRush uses
        /// for its index mapping, so pool order and MonsterBases order match.
        /// </summary>
        private void makeBossMonsterPool () {

            //1
            MonsterPool.Add(MONSTER.GOBLIN_BOSS);
            MonsterBasePool.Add(new MonsterBase[] { MonsterClone(GoblinBoss) });

            //2
            MonsterPool.Add(MONSTER.DESERT_SNAKE_BOSS);
            MonsterBasePool.Add(new MonsterBase[] { MonsterClone(DesertSnakeBoss) });

            //3
            MonsterPool.Add(MONSTER.FREAK_BEE_BOSS);
            MonsterBasePool.Add(new MonsterBase[] { MonsterClone(FreakBeeBoss) });

            //4
            MonsterPool.Add(MONSTER.MUMMY_BOSS);
            MonsterBasePool.Add(new MonsterBase[] { MonsterClone(MummyBoss) });

            //5
            MonsterPool.Add(MONSTER.DRAGON_BOSS);
            MonsterBasePool.Add(new MonsterBase[] { MonsterClone(DragonBoss) });
        }


        /// <summary>
        /// Chooses the step of the current map whose levelBelow first reaches the stage level.
        /// </summary>
        private void setMonsterBatch () {

            int stageLevel = StageData.Instance.StageLevel;
            // StageIndex is one-based, so stage 1 reads batchs[0]; an out-of-range map leaves
            // stepInfo null.
            int stageMap = CommonState.StageIndex - 1;

            stepInfo = null;

            if (stageBatch != null && stageMap >= 0 && stageMap < stageBatch.batchs.Count) {
                MonsterBatches batchs = stageBatch.batchs[stageMap];
                for (int i = 0, max = batchs.step.Count; i < max; i++) {
                    var step = batchs.step[i];
                    // Steps are scanned in list order, so they are expected to ascend by
                    // levelBelow; with steps at 10 and 20, level 15 picks the second.
                    if (stageLevel <= step.levelBelow) {
                        stepInfo = step;
                        break;
                    }
                }

                // A level above every step, such as 25 in that example, falls back to the last
                // step.
                if (stepInfo == null) {
                    stepInfo = batchs.step[batchs.step.Count - 1];
                }
            }
        }


        /// <summary>
        /// Rebuilds the pool from scratch for the chosen step, destroying every instance built
        /// before.
        /// </summary>
        private void MakeMonsterPool () {

            //현재 풀에 있는 모든 몬스터를 제거
            if (MonsterPool.Count != 0) {
                // Destroys the instances first because Clear only drops references and the
                // GameObjects would otherwise stay in the scene.
                for (int i = MonsterBasePool.Count - 1; i >= 0; --i) {
                    MonsterBase[] bases = MonsterBasePool[i];
                    for (int j = bases.Length - 1; j >= 0; --j) {
                        Destroy(bases[j].gameObject);
                    }
                }
            }
            MonsterPool.Clear();
            MonsterBasePool.Clear();

            // Pools every monster and healer type of each field, then of the boss field and its
            // boss; MonsterMake skips types already pooled, so a type listed in several fields is
            // built once.
            if (stepInfo != null) {
                List<Field> fields = stepInfo.field;
                if (fields != null) {
                    for (int i = 0, max = fields.Count; i < max; i++) {
                        var field = fields[i];
                        List<MONSTER> monsters = field.monsters;
                        if (monsters != null) {
                            for (int j = 0, max2 = monsters.Count; j < max2; j++) {
                                var m = monsters[j];
                                MonsterMake(m);
                            }
                        }

                        monsters = field.healer;
                        if (monsters != null) {
                            for (int j = 0, max2 = monsters.Count; j < max2; j++) {
                                var m = monsters[j];
                                MonsterMake(m);
                            }
                        }
                    }
                }

                var boss_field = stepInfo.boss;
                if (boss_field != null) {
                    List<MONSTER> monsters = boss_field.monsters;
                    if (monsters != null) {
                        for (int j = 0, max2 = monsters.Count; j < max2; j++) {
                            var m = monsters[j];
                            MonsterMake(m);
                        }
                    }

                    monsters = boss_field.healer;
                    if (monsters != null) {
                        for (int j = 0, max2 = monsters.Count; j < max2; j++) {
                            var m = monsters[j];
                            MonsterMake(m);
                        }
                    }

                    MonsterMake(boss_field.boss);
                }
            }
        }


        /// <summary>
        /// Adds one type to the pool with its instance array, unless that type is already present.
        /// </summary>
        private void MonsterMake (MONSTER mt) {
            if (MonsterPool.Contains(mt) == false) {
                MonsterPool.Add(mt);

                // Ordinary types get five instances so up to five copies can share a wave; the
                // five bosses get one, since a boss appears at most once.
                int poolMax = MAX_POOL;
                switch (mt) {
                    case MONSTER.GOBLIN_BOSS:
                    case MONSTER.DESERT_SNAKE_BOSS:
                    case MONSTER.FREAK_BEE_BOSS:
                    case MONSTER.MUMMY_BOSS:
                    case MONSTER.DRAGON_BOSS:
                        poolMax = 1;
                        break;
                }

                // An enum value with no prefab mapping yields null here, and MonsterClone would
                // then receive null.
                GameObject go = GetMonsterBase(mt);
                MonsterBase[] mbs = new MonsterBase[poolMax];
                for (int i = 0, max = mbs.Length; i < max; i++) {
                    var mb = MonsterClone(go);
                    mbs[i] = mb;
                }
                MonsterBasePool.Add(mbs);
            }
        }


        /// <summary>
        /// Instantiates a prefab as a hidden child of the manager and returns its MonsterBase,
        /// ready for reuse.
        /// </summary>
        private MonsterBase MonsterClone (GameObject obj) {
            var go = Instantiate(obj);
            // Passing false keeps the prefab's local transform, so the clone is placed relative to
            // the manager and moves with the group.
            go.transform.SetParent(transform, false);

            var mb = go.GetComponent<MonsterBase>();

            // Each clone is wired once here, so its events reach this manager for its whole life,
            // across every wave that reuses it.
            mb.OnDieEvent += Mb_OnDieEvent;
            mb.OnSkillActEvent += Mb_OnSkillActEvent;
            mb.OnMoveCompleteEvent += Mb_OnMoveCompleteEvent;
            mb.OnDamagedDisplayEvent += Mb_OnDamagedDisplayEvent;
            mb.OnHeroReadyEvent += Mb_OnHeroReadyEvent;

            mb.OnDragonFlyStartEvent += Mb_OnDragonFlyStartEvent;
            mb.OnDragonFly1Event += Mb_OnDragonFly1Event;
            mb.OnDragonFly2Event += Mb_OnDragonFly2Event;
            mb.OnDragonFlyCompleteEvent += Mb_OnDragonFlyCompleteEvent;

            mb.OnDragonAttackReadyEvent += Mb_OnDragonAttackReadyEvent;
            mb.OnDragonAttackEvent += Mb_OnDragonAttackEvent;
            mb.OnDragonAttackCompleteEvent += Mb_OnDragonAttackCompleteEvent;

            mb.OnDragonGroundStartEvent += Mb_OnDragonGroundStartEvent;
            mb.OnDragonGroundCompleteEvent += Mb_OnDragonGroundCompleteEvent;

            //prefab 설정
            mb.SetPrefabs(prefabs);

            // Init runs before Hide so each clone is set up and then kept invisible until a wave
            // claims it.
            mb.Init();

            mb.Hide();

            return mb;
        }

        /// <summary>
        /// Returns the first pooled instance of the type whose IsDead is true, meaning it is free
        /// to use; null if the type is not pooled or all its instances are busy.
        /// </summary>
        private MonsterBase GetMonster (MONSTER m) {
            MonsterBase ret = null;
            if (MonsterPool.Contains(m)) {
                int idx = MonsterPool.IndexOf(m);
                if (idx >= 0 && idx < MonsterBasePool.Count) {
                    MonsterBase[] mbs = MonsterBasePool[idx];
                    for (int i = 0, max = mbs.Length; i < max; i++) {
                        var mb = mbs[i];
                        // Instances are not marked as used here, so the caller must make it busy
                        // (MakeMonsterBase calls PlayerInit) before asking for another, or the
                        // same instance comes back.
                        if (mb.IsDead == true) {
                            ret = mb;
                            break;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Maps a type array to free instances element by element; slots can be null when a type
        /// has no free instance, and a null input returns null.
        /// </summary>
        public MonsterBase[] GetMonsterBase (MONSTER[] m) {

            MonsterBase[] ret = null;
            if (m != null) {
                ret = new MonsterBase[m.Length];

                for (int i = 0, max = m.Length; i < max; i++) {
                    ret[i] = GetMonster(m[i]);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the inspector prefab for a type; any value not listed returns null.
        /// </summary>
        public GameObject GetMonsterBase (MONSTER m) {
            GameObject ret = null;

            switch (m) {
                case MONSTER.SLIME_BLUE:
                    ret = BlueSlime;
                    break;

                case MONSTER.SLIME_RED:
                    ret = RedSlime;
                    break;

                case MONSTER.CHICKEN:
                    ret = Chicken;
                    break;

                case MONSTER.GOBLIN:
                    ret = Goblin;
                    break;

                case MONSTER.GOBLIN_WIZARD:
                    ret = GoblinWizard;
                    break;

                case MONSTER.GOBLIN_WARRIOR:
                    ret = GoblinWarrior;
                    break;

                case MONSTER.GOBLIN_BOSS:
                    ret = GoblinBoss;
                    break;

                case MONSTER.CACTUS_BOXING:
                    ret = CactusBoxer;
                    break;

                case MONSTER.CACTUS_WIZARD:
                    ret = CactusWizard;
                    break;

                case MONSTER.BALD_EAGLE:
                    ret = BaldEagle;
                    break;

                case MONSTER.DESERT_FOX:
                    ret = DesertFox;
                    break;

                case MONSTER.SAND_MAN:
                    ret = SandMan;
                    break;

                case MONSTER.DESERT_SNAKE_BOSS:
                    ret = DesertSnakeBoss;
                    break;


                case MONSTER.ELF_ARCHER:
                    ret = ElfArcher;
                    break;

                case MONSTER.ELF_WARRIOR:
                    ret = ElfWarrior;
                    break;

                case MONSTER.FREAK_BEE:
                    ret = FreakBee;
                    break;

                case MONSTER.GIANT_RABBIT:
                    ret = Rabbit;
                    break;

                case MONSTER.TINKER_BELL:
                    ret = Tinkerbell;
                    break;

                case MONSTER.FREAK_BEE_BOSS:
                    ret = FreakBeeBoss;
                    break;



                case MONSTER.GRAVE_WATCHER:
                    ret = GraveWatcher;
                    break;

                case MONSTER.ZOMBIE:
                    ret = Zombie;
                    break;

                case MONSTER.GHOUL:
                    ret = Ghoul;
                    break;

                case MONSTER.MUMMY:
                    ret = Mummy;
                    break;

                case MONSTER.SKELETON_WIZARD:
                    ret = SkeletonWizard;
                    break;

                case MONSTER.MUMMY_BOSS:
                    ret = MummyBoss;
                    break;



                case MONSTER.TINY_FIRE_DEMON:
                    ret = TinyFireDemon;
                    break;

                case MONSTER.TINY_STONE_DEMON:
                    ret = TinyStoneDemon;
                    break;

                case MONSTER.FIRE_DEMON:
                    ret = FireDemon;
                    break;

                case MONSTER.STONE_DEMON:
                    ret = StoneDemon;
                    break;

                case MONSTER.RED_DRAGON:
                    ret = RedDragon;
                    break;

                case MONSTER.GREEN_DRAGON:
                    ret = GreenDragon;
                    break;

                case MONSTER.GRAY_DRAGON:
                    ret = GrayDragon;
                    break;

                case MONSTER.DRAGON_BOSS:
                    ret = DragonBoss;
                    break;

            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Per-game setup: loads the batch tables, remembers the start position, creates the live
        /// list and loads formations.
        /// </summary>
        protected override void InitProc () {
            LoadMonsterBatch();
            StartPosition = gameObject.transform.position;
            Monsters = new List<MonsterData>();
            // Formations must be loaded before any Call method, since each reads Formations by
            // index.
            Formations = FormationData.Load().GetFormationVector();
        }

        /// <summary>
        /// Reads the batch tables from a Resources text asset; a missing asset leaves stageBatch
        /// null rather than throwing.
        /// </summary>
        private void LoadMonsterBatch () {
            var ta = Resources.Load<TextAsset>("GameData/stage_monster_batch");
            if (ta != null) {
                stageBatch = JsonUtility.FromJson<StageBatchs>(ta.text);
            }
        }

        /// <summary>
        /// Scrolls the group only while moving, but updates every live monster each frame in any
        /// state.
        /// </summary>
        protected override void GameUpdateProc () {
            switch (state) {
                case MONSTER_GROUP_STATE.MOVE:
                    MonsterMove();
                    break;
            }

            // Uses a cached count, so the list must not shrink inside UpdateMe calls.
            for (int i = 0, max = Monsters.Count ; i < max ; i++) {
                Monsters[i].UpdateMe();
            }
        }

        /// <summary>
        /// Moves the group left at the shared scroll speed until it reaches ArrivalPosition, then
        /// starts play.
        /// </summary>
        private void MonsterMove () {
            float x = gameObject.transform.localPosition.x;
            float y = gameObject.transform.localPosition.y;
            float z = gameObject.transform.localPosition.z;
            float arrivalX = ArrivalPosition.x;

            // Frame-rate independent: the distance per frame is speed times frame time, so a part
            // call covers 5.5 units and a phase call 8.5 units in total.
            x = x - CommonData.SCROLL_SPEED * Time.deltaTime;

            gameObject.transform.localPosition = new Vector3(x, y, z);

            // Arrival runs in a single frame because state leaves MOVE here, so it never repeats.
            if (x <= arrivalX) {
                gameObject.transform.localPosition = ArrivalPosition;

                // Switches the global state to play before monsters arrive, so Arrive and arrival
                // listeners see the play state.
                CommonState.SetState(PLAY_STATE.PLAY);
                state = MONSTER_GROUP_STATE.PLAY;

                // The first monster, which is the boss in boss battles, takes the front before all
                // monsters run their arrival step.
                if (Monsters.Count > 0) {
                    SetFront(Monsters[0]);

                    for (int i = 0, max = Monsters.Count; i < max; i++) {
                        var m = Monsters[i];
                        m.Arrive();
                    }
                }

                // Listeners learn whether this wave is a boss battle.
                if (OnMonsterArriveEvent != null) {
                    OnMonsterArriveEvent(isBossBattle);
                }
            }

        }

        /// <summary>
        /// Left mouse press selects a monster at the cursor.
        /// </summary>
        private void MouseEvent () {
            if (Input.GetMouseButtonDown(0) == true) {
                DetectMonster(Input.mousePosition);
            }
        }

        /// <summary>
        /// Reacts only when the first touch begins, so one tap selects once rather than every frame
        /// it is held.
        /// </summary>
        private void TouchEvent () {
            if (Input.touchCount > 0) {
                if (Input.GetTouch(0).phase == TouchPhase.Began) {
                    DetectMonster(Input.GetTouch(0).position);
                }
            }
        }

        /// <summary>
        /// Selection is ignored while the inventory is open, so taps on it do not also pick
        /// monsters.
        /// </summary>
        private void DetectMonster (Vector2 p) {

            if (CommonState.UIState != UI_STATE.OPEN_INVENTORY) {

                Ray ray = Camera.main.ScreenPointToRay(p);
                RaycastHit hit;

                // Casts a 3D ray from the main camera; only colliders tagged Monster are accepted,
                // and only the nearest hit is tested.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                    if (hit.collider.CompareTag("Monster")) {
                        FindDetected(hit.collider.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Brings a tapped monster to the front; tapping the current front does nothing.
        /// </summary>
        private void FindDetected (GameObject obj) {
            var mb = obj.GetComponent<MonsterBase>();

            // Assumes the hit object carries a MonsterBase component.
            if (mb.IsFront == false) {
                for (int i = 0, max = Monsters.Count; i < max; i++) {
                    var m = Monsters[i];
                    if (mb.Equals(m.Monster) == true) {
                        SetFront(m);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a normal-mode batch for the current phase: sets MonsterBases from the phase field
        /// and picks one of its formations at random.
        /// </summary>
        private int[] SetMonsterBase () {
            int[] ret = null;

            //table에 맞춰 몬스터 셋팅
            int stagePhase = StageData.Instance.StagePhase;

            if (stepInfo != null) {
                // PhaseField maps the current phase against the configured maximum to a field; a
                // null field leaves the result null.
                int maxPhase = GameData.Instance.Phase.max_phase;
                Field phase = stepInfo.PhaseField(stagePhase, maxPhase);

                if (phase != null) {
                    MonsterBases = phase.MonsterList;

                    List<int> formations = phase.formation;
                    // Random.Range with ints excludes the upper bound, so any listed formation can
                    // be chosen with equal odds.
                    int memberIndex = Random.Range(0, formations.Count);
                    ret = MakeMonsterBatch(formations[memberIndex], phase.maxHealer);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns a batch whose entry 0 is the formation index and whose entries 1 to N are
        /// MonsterBases indices, one per slot, N being the formation's slot count.
        /// </summary>
        private int[] MakeMonsterBatch (int fIdx, int maxWizard) {

            int MonsterCount = Formations[fIdx].Length;
            // One extra entry holds the formation index; the rest start at -1 so empty slots match
            // no monster index in the duplicate count.
            int[] batch = new int[MonsterCount + 1];

            for (int i = 0, max = batch.Length; i < max; i++) {
                batch[i] = -1;
            }

            batch[0] = fIdx;

            int n = 1;

            // In a boss battle the boss, MonsterBases index 0, is fixed in the first slot and
            // filling starts at the second.
            if (isBossBattle == true) {
                batch[1] = 0;
                n = 2;
            }

            // Remaining healer allowance; a healer is index 0 normally and index 1 in a boss
            // battle, since index 0 is then the boss.
            int currentWizard = maxWizard;

            while (n <= MonsterCount) {

                int monsterIndex = GetRandomMonster(isBossBattle);

                // The healer limit applies only when maxWizard is above zero; with a limit of 1
                // and three slots, a first healer pick drops the allowance to 0, and a later
                // healer pick is rejected and retried.
                if (maxWizard > 0) {
                    //몬스터베이스 에서 힐러인 경우
                    int healer = 0;
                    if (isBossBattle == true) {
                        healer = 1;
                    }

                    if (healer == monsterIndex) {
                        
                        if (currentWizard <= 0) {
                            continue;
                        } else {
                            --currentWizard;
                        }
                    } 

                }

                // Counts how often the picked index already appears; reaching MAX_POOL rejects it,
                // since the pool holds only five instances per type.
                bool isExit = false;

                int duplicateMonster = 0;
                for (int i = 0; i < batch.Length; i++) {
                    if (batch[i] == monsterIndex) {
                        duplicateMonster++;
                        if (duplicateMonster >= MAX_POOL) {
                            isExit = true;
                            break;
                        }
                    }
                }

                if (isExit == true) {
                    continue;
                }

                // Only accepted picks advance n, so the loop keeps drawing until every slot is
                // filled; for example three slots may give batch {f, 0, 2, 1}.
                batch[n] = monsterIndex;
                n += 1;
            }

            return batch;
        }

        /// <summary>
        /// Draws a random MonsterBases index; in boss battles index 0 is skipped so the boss is
        /// never duplicated.
        /// </summary>
        private int GetRandomMonster (bool isBoss = false) {
            int start = 0;
            if (isBoss == true) {
                start = 1;
            }

            return Random.Range(start, MonsterBases.Length);
        }

        /// <summary>
        /// Hides every live monster and empties the list; the instances stay pooled for the next
        /// wave.
        /// </summary>
        public void ClearMonster () {
            if (Monsters.Count != 0) {
                for (int i = 0, max = Monsters.Count; i < max; i++) {
                    var m = Monsters[i];
                    m.Monster.Hide();
                }

                Monsters.Clear();
            }
        }

        /// <summary>
        /// Starts a time attack boss wave using formation 0 with the boss in its first slot.
        /// </summary>
        public void CallTimeAttackBoss (MONSTER monster) {
            if (MonsterBases == null) {
                MonsterBases = new MONSTER[] {
                    monster
                };
            }

            // isBossBattle is set before MakeMonsterBase and stays set, so arrival reports a boss
            // battle.
            isBossBattle = true;
            gameObject.transform.localPosition = PartCallPosition;
            PlayFormation = Formations[0];

            // Index 0 refers to MonsterBases, which here holds only the boss unless it was already
            // assigned.
            var mb = MakeMonsterBase(0, 0);

            state = MONSTER_GROUP_STATE.MOVE;

            if (OnMonsterCommingEvent != null) {
                OnMonsterCommingEvent();
            }
        }

        /// <summary>
        /// Starts a boss rush wave for the given boss, using formation 0.
        /// </summary>
        public void CallBossRush (MONSTER monster) {
            if (MonsterBases == null) {
                MonsterBases = new MONSTER[] {
                    MONSTER.GOBLIN_BOSS,
                    MONSTER.DESERT_SNAKE_BOSS,
                    MONSTER.FREAK_BEE_BOSS,
                    MONSTER.MUMMY_BOSS,
                    MONSTER.DRAGON_BOSS
                };
            }

            isBossBattle = true;
            gameObject.transform.localPosition = PartCallPosition;
            PlayFormation = Formations[0];

            //지금 레벨에 해당하는 몬스터 그룹 셋팅
            int monsterIndex = -1;
            // Converts the boss to its position in the five-boss order, matching both MonsterBases
            // and the pool order from makeBossMonsterPool.
            switch (monster) {
                case MONSTER.GOBLIN_BOSS:
                    monsterIndex = 0;
                    break;
                case MONSTER.DESERT_SNAKE_BOSS:
                    monsterIndex = 1;
                    break;
                case MONSTER.FREAK_BEE_BOSS:
                    monsterIndex = 2;
                    break;
                case MONSTER.MUMMY_BOSS:
                    monsterIndex = 3;
                    break;
                case MONSTER.DRAGON_BOSS:
                    monsterIndex = 4;
                    break;
            }

            // The boss takes slot 0, the front slot of formation 0.
            var mb = MakeMonsterBase(monsterIndex, 0);

            state = MONSTER_GROUP_STATE.MOVE;

            if (OnMonsterCommingEvent != null) {
                OnMonsterCommingEvent();
            }
        }

        /// <summary>
        /// Sets up and launches a normal wave; roost mode never calls monsters.
        /// </summary>
        public void CallMonster (BATTLE_TYPE bt = BATTLE_TYPE.PART) {
            if (CommonState.GameMode == GAME_MODE.ROOST)
                return;

            // Puts play on hold until the group arrives and MonsterMove sets play again.
            CommonState.SetState(PLAY_STATE.WAIT);

            // Hides the previous wave so its instances count as free before new ones are
            // requested.
            ClearMonster();
            
            // A part call starts at x 9 and any other battle type at x 12.
            gameObject.transform.localPosition = (bt == BATTLE_TYPE.PART) ? PartCallPosition : PhaseCallPosition;

            // Read before SetMonsterBase, since batch building depends on the boss flag.
            isBossBattle = StageData.Instance.IsBossBattle;
            int[] monsterIndex = SetMonsterBase();
            
            int memberCount = monsterIndex.Length - 1;            
            // The formation must be set before placing monsters, because each placement reads a
            // slot position.
            PlayFormation = Formations[monsterIndex[0]];

            // Batch entry i goes to formation slot i - 1, so the first monster takes slot 0, the
            // front slot.
            for (int i = 1; i < monsterIndex.Length; i++) {
                var mb = MakeMonsterBase(monsterIndex[i], i - 1);
            }
            
            state = MONSTER_GROUP_STATE.MOVE;

            if (OnMonsterCommingEvent != null) {
	            OnMonsterCommingEvent();
            }
        }

        /// <summary>
        /// Resolves a MonsterBases index to a free pooled instance and places it.
        /// </summary>
        private MonsterBase MakeMonsterBase (int monsterIndex, int positionIndex) {
            var go = GetMonster(MonsterBases[monsterIndex]);
            return MakeMonsterBase(go, positionIndex);
        }

        /// <summary>
        /// Pairs the instance with its formation slot, adds it to the live list and runs PlayerInit
        /// to set it up for play.
        /// </summary>
        private MonsterBase MakeMonsterBase (MonsterBase mb, int positionIndex) {

            MonsterData m = new MonsterData(mb, PlayFormation[positionIndex]);
            Monsters.Add(m);

            mb.PlayerInit();

            return mb;
        }

        /// <summary>
        /// Each handler below forwards one instance event to this manager's matching event, only
        /// when it has listeners.
        /// </summary>
        private void Mb_OnDragonAttackCompleteEvent () {
            if (OnDragonAttackCompleteEvent != null) {
                OnDragonAttackCompleteEvent();
            }
        }

        private void Mb_OnDragonGroundCompleteEvent () {
            if (OnDragonGroundCompleteEvent != null) {
                OnDragonGroundCompleteEvent();
            }
        }

        private void Mb_OnDragonGroundStartEvent () {
            if (OnDragonGroundStartEvent != null) {
                OnDragonGroundStartEvent();
            }
        }

        private void Mb_OnDragonAttackEvent (int area) {
            if (OnDragonAttackEvent != null) {
                OnDragonAttackEvent(area);
            }
        }

        private void Mb_OnDragonAttackReadyEvent () {
            if (OnDragonAttackReadyEvent != null) {
                OnDragonAttackReadyEvent();
            }
        }

        private void Mb_OnDragonFlyCompleteEvent () {
            if (OnDragonFlyCompleteEvent != null) {
                OnDragonFlyCompleteEvent();
            }
        }

        private void Mb_OnDragonFly2Event () {
            if (OnDragonFly2Event != null) {
                OnDragonFly2Event();
            }
        }

        private void Mb_OnDragonFly1Event () {
            if (OnDragonFly1Event != null) {
                OnDragonFly1Event();
            }
        }

        private void Mb_OnDragonFlyStartEvent () {
            if (OnDragonFlyStartEvent != null) {
                OnDragonFlyStartEvent();
            }
        }

        private void Mb_OnHeroReadyEvent () {
            if (OnHeroReadyEvent != null) {
                OnHeroReadyEvent();
            }
        }

        /// <summary>
        /// Forwards damage display with the hit target, the amount and the damage type unchanged.
        /// </summary>
        private void Mb_OnDamagedDisplayEvent (PlayerBase p, long dmg, DAMAGE_TYPE dt) {
            if (OnDamagedEvent != null) {
                OnDamagedEvent(p, dmg, dt);
            }
        }

        /// <summary>
        /// A finished monster move resumes play directly, without raising an event.
        /// </summary>
        private void Mb_OnMoveCompleteEvent () {
            CommonState.SetState(PLAY_STATE.PLAY);
        }


        /// <summary>
        /// Forwards which monster acted and with which skill.
        /// </summary>
        private void Mb_OnSkillActEvent (MonsterBase mb, SkillBase ms) {
            if (OnSkillActEvent != null) {
                OnSkillActEvent(mb, ms);
            }
        }

        /// <summary>
        /// Removes a dead monster from the live list, announces the death, then reports a clear or
        /// replaces the front monster.
        /// </summary>
        private void Mb_OnDieEvent (PlayerBase m, SKILL_TYPE skill) {
            for (int i = 0, max = Monsters.Count; i < max; i++) {
                var t = Monsters[i];
                if (t.Monster.Compare(m.gameObject) == true) {
                    // Removing shrinks the list the loop is walking with a cached count, so the
                    // loop must break right after, which it does below.
                    Monsters.Remove(t);

                    if (OnMonsterDieEvent != null) {
                        OnMonsterDieEvent(m, skill);
                    }

                    // The last death raises the clear event instead of promoting a new front.
                    if (Monsters.Count == 0) {
                        if (OnMonsterClearEvent != null) {
                            OnMonsterClearEvent();
                        }
                    } else {
                        // Only a front death needs a new front; it is chosen after a short delay
                        // through MonsterSend.
                        if (m.IsFront == true) {
                            frontMonster = null;
                            MonsterSend();
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// True once every live monster has died or the wave was cleared.
        /// </summary>
        public bool IsClear {
            get { return Monsters.Count == 0; }
        }

        /// <summary>
        /// The coroutine is started by name, so it must keep the name MonsterDelay.
        /// </summary>
        private void MonsterSend () {
            StartCoroutine("MonsterDelay");
        }

        /// <summary>
        /// Waits half a second, then promotes a new front monster.
        /// </summary>
        IEnumerator MonsterDelay () {
            yield return new WaitForSeconds(0.5f);
            FirstFront();
        }

        /// <summary>
        /// Promotes the first non-front live monster only when there is no front monster, so a tap
        /// or provoke during the delay is kept.
        /// </summary>
        public void FirstFront () {
            var mb = FrontMonster;
            if (mb == null) {
                for (int i = 0, max = Monsters.Count; i < max; i++) {
                    var m = Monsters[i];
                    if (m.Monster.IsFront == false) {
                        // isFirst skips sending a current front back, since there is none.
                        SetFront(m, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Cached front monster; null between a front death and FirstFront.
        /// </summary>
        public MonsterBase FrontMonster {
            get { return frontMonster; }
        }

        /// <summary>
        /// Builds a new list of live monsters not at the front, in live-list order.
        /// </summary>
        public List<MonsterBase> OtherMonsters {
            get {
                List<MonsterBase> ret = new List<MonsterBase>();
                for (int i = 0, max = Monsters.Count; i < max; i++) {
                    var m = Monsters[i];
                    if (m.Monster.IsFront == false) {
                        ret.Add(m.Monster);
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Builds a new list of every live monster, in live-list order.
        /// </summary>
        public List<MonsterBase> AllMonsters {
            get {
                List<MonsterBase> ret = new List<MonsterBase>();
                for (int i = 0, max = Monsters.Count; i < max; i++) {
                    var m = Monsters[i];
                    ret.Add(m.Monster);
                }

                return ret;
            }
        }

        /// <summary>
        /// Moves a monster to formation slot 0 and records it as front; unless isFirst, the old
        /// front swaps to the new one's position.
        /// </summary>
        public void SetFront (MonsterData m, bool isFirst = false) {
            //지금 전면에 있는 애를 후면으로 보낸다
            if (isFirst == false) {
                // Only the first front found is sent back, which is taken to be the only one.
                for (int i = 0, max = Monsters.Count; i < max; i++) {
                    var t = Monsters[i];
                    if (t.Monster.IsFront == true) {
                        // The position is read before the new monster moves, so the two monsters
                        // exchange places.
                        Vector3 p = m.Monster.transform.localPosition;
                        t.Monster.SetBack(p);
                        break;
                    }
                }
            }

            // Slot 0 of the formation is the front position for every wave.
            m.Monster.SetFront(PlayFormation[0]);
            frontMonster = m.Monster;
        }

        /// <summary>
        /// Looks up the live entry for an instance; an instance not in the live list is ignored.
        /// </summary>
        public void SetFront (MonsterBase mb, bool isFirst = false) {
            for (int i = 0, max = Monsters.Count; i < max; i++) {
                var m = Monsters[i];
                if (m.Monster == mb) {
                    SetFront(m, isFirst);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the live monster at a list position, or null when the position is past the end.
        /// </summary>
        public MonsterBase GetMonster (int idx) {
            MonsterBase ret = null;
            if (idx < Monsters.Count) {
                ret = Monsters[idx].Monster;
            }

            return ret;
        }

        /// <summary>
        /// Returns the manager's own list rather than a copy, so changes made by callers affect the
        /// wave.
        /// </summary>
        public List<MonsterData> GetAllMonster () {
            return Monsters;
        }

        /// <summary>
        /// Shows or hides focus markers; the front monster is included unless ignoreFront is set
        /// and it is not provoking. Returns true only when showing and at least one marker was
        /// shown.
        /// </summary>
        public bool ShowFocus (bool isShow, bool ignoreFront = false) {
            bool hasFocus = false;
            for (int i = 0, max = Monsters.Count; i < max; i++) {
                var mb = Monsters[i];

                if (mb.Monster.IsFront == true) {

                    // A provoking front monster always shows focus, even when ignoreFront is set.
                    if (mb.Monster.IsProvokeAct == true) {
                        mb.Monster.ShowFocus(isShow);
                        if (isShow == true) {
                            hasFocus = true;
                        }

                    } else if (ignoreFront == false) {
                        mb.Monster.ShowFocus(isShow);
                        if (isShow == true) {
                            hasFocus = true;
                        }
                    }

                } else {
                    // Non-front monsters are always included.
                    mb.Monster.ShowFocus(isShow);
                    if (isShow == true) {
                        hasFocus = true;
                    }
                }
            }
            return hasFocus;
        }

        /// <summary>
        /// Applies the skill to the front monster or monsters, walking the list from the end.
        /// </summary>
        public void SetFrontApplySkill (SkillBase skill) {
            for (int i = Monsters.Count - 1; i >= 0; i--) {
                var mb = Monsters[i];
                if (mb.Monster.IsFront == true) {
                    mb.Monster.ApplySkill(skill);
                }
            }
        }

        /// <summary>
        /// Applies the skill to one live monster chosen at random.
        /// </summary>
        public void SetRandomApplySkill (SkillBase skill) {
            // With no live monsters the range yields 0, which fails the bound check, so nothing is
            // applied.
            int idx = Random.Range(0, Monsters.Count);
            if (idx < Monsters.Count) {
                var m = Monsters[idx];
                if (m != null) {
                    m.Monster.ApplySkill(skill);
                }
            }
        }

        /// <summary>
        /// Applies a targeted skill; a null skill does nothing.
        /// </summary>
        public void SetApplySkill (MonsterBase mb, SkillBase skill) {
            if (skill != null) {

                switch (skill.SkillType) {
                    // Provoke first brings the target to the front, then applies the skill, so the
                    // provoked monster becomes the one in front.
                    case SKILL_TYPE.PROVOKE:
                        SetFront(mb);
                        mb.ApplySkill(skill);
                        break;

                    default:
                        mb.ApplySkill(skill);
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the skill to every live monster.
        /// </summary>
        public void SetAllApplySkill (SkillBase skill) {
            for (int i = 0, max = Monsters.Count; i < max; i++) {
                var mb = Monsters[i];
                mb.Monster.ApplySkill(skill);
            }
        }

        /// <summary>
        /// Moves the group in world space to x 7, with y set so the chosen monster lines up; a
        /// monster at local y 0.5 gives a group y of -0.2.
        /// </summary>
        public void SetSkillTargetPosition (MonsterBase m) {
            // Negates the monster's local y and adds 0.3 to compute the group's vertical offset.
            float py = -m.transform.localPosition.y + 0.3f;
            gameObject.transform.position = new Vector3(7f, py, 0f);
        }

        /// <summary>
        /// Restores the group to ArrivalPosition in world space, but only after it has arrived.
        /// </summary>
        public void SetDefaultPosition () {
            if (state == MONSTER_GROUP_STATE.PLAY) {
                gameObject.transform.position = ArrivalPosition;
            }
        }

        /// <summary>
        /// Number of live monsters, or 0 if InitProc has not yet created the list.
        /// </summary>
        public int MonsterCount {
            get {
                int ret = 0;
                if (Monsters != null) {
                    ret = Monsters.Count;
                }
                return ret;
            }
        }

        /// <summary>
        /// True if any live monster is of the given type, skipping null entries.
        /// </summary>
        public bool MonsterContain (MONSTER m) {
            bool ret = false;
            for (int i = 0, max = Monsters.Count; i < max; i++) {
                var mb = Monsters[i];
                if (mb != null && mb.Monster != null && mb.Monster.Monster == m) {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Lets other code change the movement phase directly, for example to stop or restart
        /// scrolling.
        /// </summary>
        public void SetState (MONSTER_GROUP_STATE s) {
            state = s;
        }

        public MONSTER_GROUP_STATE State {
            get { return state; }
        }

        /// <summary>
        /// Returns every live monster to idle, walking the list from the end.
        /// </summary>
        public void SetIdle () {
            if (Monsters != null) {
                for (int i = Monsters.Count - 1; i >= 0; --i) {
                    var m = Monsters[i];
                    m.Monster.SetIdle();
                }
            }
        }

        /// <summary>
        /// Tells every live monster that a dragon breath has ended.
        /// </summary>
        public void DragonBreathEnd () {
            if (Monsters != null) {

                for (int i = Monsters.Count - 1; i >= 0; --i) {
                    var m = Monsters[i];
                    m.Monster.DragonBreathEnd();
                }
            }
        }

        /// <summary>
        /// Starts the action mode of the first live dragon boss only.
        /// </summary>
        public void MonsterModeAction () {
            if (Monsters != null) {
                for (int i = 0, max = Monsters.Count; i < max; ++i) {
                    var m = Monsters[i];
                    if (m.Monster.Monster == MONSTER.DRAGON_BOSS) {
                        m.Monster.ActionModeStart();
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Wave-level events: cleared, incoming, hero ready, arrival with the boss flag, and
        /// per-monster death, skill use and damage.
        /// </summary>
        public event MonsterManagerDelegate OnMonsterClearEvent;
        public event MonsterManagerDelegate OnMonsterCommingEvent;
        public event MonsterManagerDelegate OnHeroReadyEvent;
        public event MonsterManagerBossDelegate OnMonsterArriveEvent;
        public event MonsterManagerDelegate OnBossBattleEvent;
        public event MonsterDeadDelegate OnMonsterDieEvent;
        public event MonsterSkillDelegate OnSkillActEvent;
        public event MonsterDamagedDelegate OnDamagedEvent;

        /// <summary>
        /// Dragon boss phases forwarded from the instance handlers above; the attack event also
        /// carries an area value.
        /// </summary>
        public event MonsterDragonDelegate OnDragonFlyStartEvent;
        public event MonsterDragonDelegate OnDragonFly1Event;
        public event MonsterDragonDelegate OnDragonFly2Event;
        public event MonsterDragonDelegate OnDragonFlyCompleteEvent;

        public event MonsterDragonDelegate OnDragonGroundStartEvent;
        public event MonsterDragonDelegate OnDragonGroundCompleteEvent;

        public event MonsterDragonDelegate OnDragonAttackReadyEvent;
        public event MonsterDragonDelegate OnDragonAttackCompleteEvent;
        public event MonsterDragonAttackDelegate OnDragonAttackEvent;

        /// <summary>
        /// Signatures for the events above; the death and damage delegates take a PlayerBase,
        /// matching what the instance events pass.
        /// </summary>
        public delegate void MonsterManagerDelegate ();
        public delegate void MonsterManagerBossDelegate (bool isBoss);
        public delegate void MonsterSkillDelegate (MonsterBase mb, SkillBase skill);
        public delegate void MonsterDeadDelegate (PlayerBase mb, SKILL_TYPE skill);
        public delegate void MonsterDamagedDelegate (PlayerBase p, long dmg, DAMAGE_TYPE dt);
        public delegate void MonsterDragonDelegate ();
        public delegate void MonsterDragonAttackDelegate (int area);
    }

}
