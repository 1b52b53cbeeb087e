/*
 * Arrow that eases toward the target while fading out, and destroys itself once nearly invisible.
 * It replaces MissileUpdate, so the base straight and curve motion never run for this arrow, nor
 * does MissileArrive with its damage call.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Item.Weapon
{
    public class HeadShotArrowManager : MissileBase
    {
        public Sprite[] ArrowSprite;
        public SpriteRenderer Render;
        public AudioSource Sound;

        private float playTime = 5f;
        private Player.PlayerBase monster;

        protected override void MissileUpdate()
        {
            MoveUpdate();
        }

        private void MoveUpdate()
        {
            // Each frame covers 10·deltaTime of the gap, and alpha keeps 1 - 30·deltaTime of its
            // value. At 60 fps alpha halves each frame, going from 1 to 0.0625 by the fourth
            // frame, which destroys the object.
            var t = Vector3.Lerp(transform.position, EndPoint, 10f * Time.deltaTime);
            transform.position = t;

            var c = Render.color.a;
            var d = Mathf.Lerp(c, 0, 30f * Time.deltaTime);
            Render.color = new Color(1.0f, 1.0f, 1.0f, d);
            if (d < 0.1f)
            {
                MissileArriveExtend();
            }
        }

        protected override void MissileArriveExtend()
        {
            Render.color = new Color(1.0f, 1.0f, 1.0f, 0);
            Destroy(gameObject);
        }

        /// <summary>
        /// Left empty, so targetDead keeps its launch value and EndPoint keeps tracking the target
        /// instead of the dummy.
        /// </summary>
        protected override void TargetDie()
        {
        }

        /// <summary>
        /// Both motion types share the same launch setup.
        /// </summary>
        protected override void InitStraightShot()
        {
            InitCurveShot();
        }

        protected override void InitCurveShot()
        {
            Render.sprite = ArrowSprite[0];

            var s = Shoter.transform.position;

            // Z is fixed at -0.1 rather than following the target's depth.
            startPoint = new Vector3(s.x + 1.5f, s.y + 0.5f, -0.1f);
        }
    }
}
