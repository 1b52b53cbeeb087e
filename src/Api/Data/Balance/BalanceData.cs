/*
 * Game balance table as the bundled GameData/gamedata asset and the server's balance rows carry
 * it: a version string, the three heroes, the stage phase settings, the shared monster and boss
 * settings, and one stat block per monster. GameData keeps a bundled copy and an override of
 * each entry.
 */
using System;

namespace SelvaTec.Api.Data.Balance
{
    [Serializable]
    public class BalanceData
    {
        public string version;

        public BalanceHero warrior;
        public BalanceHero archer;
        public BalanceHero wizard;

        public BalancePhase phase;

        public BalanceMonster monster;
        public BalanceMonster boss;

        public BalanceMonsterStat chicken;

        // 1단계
        public BalanceMonsterStat goblin1;
        public BalanceMonsterStat goblin2;
        public BalanceMonsterStat goblin3;
        public BalanceMonsterStat slime1;
        public BalanceMonsterStat slime2;
        public BalanceMonsterStat goblinBoss;

        // 2단계
        public BalanceMonsterStat baldEagle;
        public BalanceMonsterStat boxingCactus;
        public BalanceMonsterStat desertFox;
        public BalanceMonsterStat sander;
        public BalanceMonsterStat wizardCactus;
        public BalanceMonsterStat desertSnakeBoss;

        // 3단계
        public BalanceMonsterStat elfArcher;
        public BalanceMonsterStat elfWarrior;
        public BalanceMonsterStat freakBee;
        public BalanceMonsterStat giantRabbit;
        public BalanceMonsterStat tinkerbell;
        public BalanceMonsterStat freakBeeBoss;

        // 4단계
        public BalanceMonsterStat ghoul;
        public BalanceMonsterStat graveWatcher;
        public BalanceMonsterStat mummy;
        public BalanceMonsterStat skeletonWizard;
        public BalanceMonsterStat zombie;
        public BalanceMonsterStat mummyBoss;

        // 5단계
        public BalanceMonsterStat redDragon;
        public BalanceMonsterStat greenDragon;
        public BalanceMonsterStat grayDragon;
        public BalanceMonsterStat dragonBoss;

        // 6단계
        public BalanceMonsterStat fireDemon;
        public BalanceMonsterStat stoneDemon;
        public BalanceMonsterStat tinyFireDemon;
        public BalanceMonsterStat tinyStoneDemon;
    }

    /// <summary>
    /// Stage phase settings; max_phase is the number of phases in one stage.
    /// </summary>
    [Serializable]
    public class BalancePhase
    {
        public int max_phase;
    }

    /// <summary>
    /// Shared settings of ordinary monsters or of bosses. GameData only stores and returns it.
    /// </summary>
    [Serializable]
    public class BalanceMonster
    {
    }

    /// <summary>
    /// One monster's defences and its energy (health) range.
    /// </summary>
    [Serializable]
    public class BalanceMonsterStat
    {
        public float p_defence;     // 물리 방어
        public float m_defence;     // 마법 방어
        public long min_energy;     // 최소 체력
        public long max_energy;     // 최대 체력
    }
}
