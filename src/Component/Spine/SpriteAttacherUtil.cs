/*
 * Stores a head sprite and a Spine slot name constant; Start is empty, so nothing is attached at
 * run time.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.Spine;
using SelvaTec.Save;
using Spine;
using Spine.Unity;

namespace SelvaTec.Component.Spine {
    public class SpriteAttacherUtil : MonoBehaviour {
        [Header("머리")]
        public Sprite HeadSprite;

        private const string HeadSlot = "(1)Sword";

        void Start() {
            
        }

    }
}
