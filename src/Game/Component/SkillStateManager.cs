using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Game.Component
{
    /// <summary>
    /// Holds only references for the skill icon and cooldown display.
    /// </summary>
    public class SkillStateManager : MonoBehaviour
    {
        public UnityEngine.UI.Image SkillIcon;

        // 스킬 쿨타임
        public UnityEngine.UI.Image SkillTimeCover;

        // 스킬 쿨타임이 돌아가고 있을때 표시 텍스트
        public Text SkillTimeText;

    }
}
