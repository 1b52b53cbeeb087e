/*
 * Arrow missile whose curve launch picks a sprite, a starting tilt and a landing angle from the
 * shooter's height. On arrival it swaps to the landed sprite, stays pinned to the end point for
 * 0.3 seconds, then calls End.
 */
using System.Collections;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Item.Weapon
{
    public class ArrowManager : MissileBase
    {
        /// <summary>
        /// Read at index 0 (normal flight), 1 (after arrival) and 2 (fever flight), so it needs at
        /// least three sprites.
        /// </summary>
        public Sprite[] ArrowSprite;
        public SpriteRenderer Render;

        private bool isFever = false;
        /// <summary>
        /// Cached wait reused by every HideArrow run.
        /// </summary>
        private WaitForSeconds wt = new WaitForSeconds(0.3f);

        protected override void MissileArriveExtend()
        {
            Render.sprite = ArrowSprite[1];
            transform.position = EndPoint;
            AttackComplete();
        }

        private void AttackComplete()
        {
            StartCoroutine("HideArrow");
        }

        private IEnumerator HideArrow()
        {
            yield return wt;
            End();
        }

        /// <summary>
        /// Keeps the landed arrow on EndPoint each frame, so it follows the target until End runs.
        /// </summary>
        protected override void UpdateProc()
        {
            if (IsPlay && IsArrive)
            {
                transform.position = EndPoint;
            }
        }

        protected override void InitCurveShot()
        {
            Render.sprite = isFever ? ArrowSprite[2] : ArrowSprite[0];

            var s = Shoter.transform.position;
            var e = EndPoint;
            SoundManager.Instance.Play(SoundManager.SOUND.BOW);

            // A shooter y strictly between 0 and 2.5 starts the arrow at 20 degrees, a y below 0
            // starts it at 40 degrees, and any other y starts it at 0. The start point is 1.5
            // right of and 0.7 above the shooter in every case.
            if (s.y > 0f && s.y < 2.5f)
            {
                Vector3 rot = new Vector3(0, 0, 20);
                transform.eulerAngles = rot;
                targetAng = UnityEngine.Random.Range(-30f, -50f);

                startPoint = new Vector3(s.x + 1.5f, s.y + 0.7f, EndPoint.z);
            }
            else if (s.y < 0f)
            {
                Vector3 rot = new Vector3(0, 0, 40);
                transform.eulerAngles = rot;
                targetAng = UnityEngine.Random.Range(-35f, -45f);

                startPoint = new Vector3(s.x + 1.5f, s.y + 0.7f, EndPoint.z);
            }
            else
            {
                transform.eulerAngles = Vector3.zero;
                targetAng = UnityEngine.Random.Range(-35f, -45f);
                startPoint = new Vector3(s.x + 1.5f, s.y + 0.7f, EndPoint.z);
            }
        }

        public void SetFever(bool fever)
        {
            this.isFever = fever;
        }
    }
}
