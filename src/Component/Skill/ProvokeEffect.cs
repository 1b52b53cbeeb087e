/*
 * Skill effect type relying entirely on SkillComponent's pooled Spine playback.
 */
using UnityEngine;
namespace SelvaTec.Component.Skill {
    public class ProvokeEffect : SkillComponent {
    }
}
