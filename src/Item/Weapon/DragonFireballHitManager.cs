/*
 * Trigger relay for the dragon fireball: each collider that enters this object's trigger is passed
 * to OnHitEvent. The owning manager sets the layer and the skill before flight.
 */
using UnityEngine;

using SelvaTec.Player;
using SelvaTec.Skill;

namespace SelvaTec.Item.Weapon
{
    public class DragonFireballHitManager : MonoBehaviour
    {
        public delegate void DragonFireballHitDelegate(GameObject hitObj);
        public event DragonFireballHitDelegate OnHitEvent;

        private SkillBase skill;

        /// <summary>
        /// The layer decides which colliders can reach OnTriggerEnter.
        /// </summary>
        public void SetLayer(int idx)
        {
            gameObject.layer = idx;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetSkill(SkillBase s)
        {
            this.skill = s;
        }
        public SkillBase Skill { get { return this.skill; } }

        /// <summary>
        /// With no subscribers the hit is dropped.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (OnHitEvent != null)
                OnHitEvent(other.gameObject);
        }
    }
}
