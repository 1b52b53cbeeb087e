/*
 * Serializable data classes hold, for each stage type, a list of steps, and each step holds phased
 * field monster groups plus a boss group. StepInfo picks a Field either by phase or at random.
 * Field flattens its boss, healers and monsters into a single array.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SelvaTec.Common;

namespace SelvaTec.Game
{
    [Serializable]
    public class StageBatchs
    {
        public string version;
        public List<MonsterBatches> batchs;
    }

    [Serializable]
    public class MonsterBatches
    {
        public CommonData.STAGE_TYPE stage;
        public List<StepInfo> step;
    }

    [Serializable]
    public class StepInfo
    {
        public int levelBelow;
        public List<Field> field;
        public Field boss;

        /// <summary>
        /// When p equals maxPhase the boss field is returned and field is not read. Otherwise the
        /// first field with p &lt;= phaseBelow wins, so list order matters. For example, with
        /// phaseBelow values 2 and 5, p=3 gives the second entry. A p above every threshold, such
        /// as 7, falls back to the last entry. The result is null when field is null or empty.
        /// </summary>
        public Field PhaseField(int p, int maxPhase)
        {
            Field sel = null;

            if (p != maxPhase) { 
                if (field != null)
                {
                    for (int i = 0, max = field.Count; i < max; i++)
                    {
                        Field listPhase = field[i];
                        if (p <= listPhase.phaseBelow)
                        {
                            sel = listPhase;
                            break;
                        }
                    }

                    if (sel == null && field.Count > 0)
                    {
                        sel = field[field.Count-1];
                    }
                }
            }
            else
            {
                sel = boss;
            }

            return sel;
        }

        public Field FieldMonster
        {
            get
            {
                Field ret = null;

                int max = field == null ? 0 : field.Count;
                // The integer overload of Random.Range excludes max. With max 0 it returns 0, and
                // the check below then leaves ret null.
                int randIdx = UnityEngine.Random.Range(0, max);

                if (randIdx >=0 && randIdx < max)
                {
                    ret = field[randIdx];
                }

                return ret;
            }
        }

        public Field BossMonster
        {
            get
            {
                return boss;
            }
        }
    }

    [Serializable]
    public class Field
    {
        public int phaseBelow;
        public List<int> formation;
        public int maxHealer;
        public CommonData.MONSTER boss;
        public List<CommonData.MONSTER> monsters;
        public List<CommonData.MONSTER> healer;

        /// <summary>
        /// Builds the array in the order boss, healers, monsters, with the boss only when it is not
        /// NONE. For example, a boss with 2 healers and 3 monsters gives length 6 with the boss at
        /// index 0. Both lists must be non-null.
        /// </summary>
        public CommonData.MONSTER[] MonsterList
        {
            get {
                int idx = 0;
                CommonData.MONSTER[] ret = null;

                if (boss == CommonData.MONSTER.NONE)
                {
                    ret = new CommonData.MONSTER[monsters.Count + healer.Count];
                    if (healer.Count > 0)
                    {
                        for (int i = 0, max = healer.Count; i < max; i++)
                        {
                            ret[idx++] = healer[i];
                        }
                    }
                    if (monsters.Count > 0)
                    {
                        for (int i = 0, max = monsters.Count; i < max; i++)
                        {
                            ret[idx++] = monsters[i];
                        }
                    }
                }
                else
                {
                    // The extra slot is the boss at index 0.
                    ret = new CommonData.MONSTER[1+monsters.Count+healer.Count];
                    ret[idx++] = boss;
                    if (healer.Count > 0)
                    {
                        for (int i = 0, max = healer.Count; i < max; i++)
                        {
                            ret[idx++] = healer[i];
                        }
                    }
                    if (monsters.Count > 0)
                    {
                        for (int i = 0, max = monsters.Count; i < max; i++)
                        {
                            ret[idx++] = monsters[i];
                        }
                    }
                }

                return ret;
            }
        }
    }
}
