/*
 * Holds one hero skill's code, state and level; UpdateSkill overwrites state and level from a
 * SkillLog.
 */
using System;
using UnityEngine;

using SelvaTec.Common;
using SelvaTec.Api.Data;

namespace SelvaTec.Save
{
    [Serializable]
    public class Skill
    {
        public CommonData.SKILL_CODE skillCode;
        public CommonData.SKILL_STATE skillState;
        public int skillLevel;

        public void UpdateSkill(SkillLog sl)
        {
            skillState = sl.state;
            skillLevel = sl.level;
        }
    }
}
