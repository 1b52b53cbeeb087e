/*
 * Spine effect whose Init, run from Start, makes Play use the SkillReady animation.
 */
using UnityEngine;

namespace SelvaTec.Component
{
    public class SkillPlayEffectManager : SpineEffectBase
    {

        protected override void Init()
        {
            AnimName = "SkillReady";
        }
    }
}
