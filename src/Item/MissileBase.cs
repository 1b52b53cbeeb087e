/*
 * Drives one projectile from a shooter to a target PlayerBase and applies damage when it lands.
 * Shot stores the shooter, target and damage, computes start and end points, and lets a subclass
 * adjust them through InitCurveShot or InitStraightShot. Update then moves the missile each frame,
 * along a straight line or a circular arc, until MissileArrive runs. Arrival calls the
 * MissileArriveExtend hook before damaging the target, and subclasses later call End to hide the
 * object. The target's death callback switches the end point to a dummy object, so a missile
 * already in flight still has somewhere to land.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Player;

namespace SelvaTec.Item
{
    public class MissileBase : MonoBehaviour
    {
        /// <summary>
        /// Selects the per-frame motion: STRAIGHT runs StraightUpdate and CURVE runs CurveUpdate.
        /// </summary>
        public enum MISSILE_TYPE
        {
            STRAIGHT,
            CURVE
        }

        private MISSILE_TYPE missileType;
        protected MISSILE_TYPE MissileType
        {
            get { return this.missileType; }
        }

        /// <summary>
        /// Set true when Shot launches and false in End and Clear; the IsPlay property reports this
        /// flag, not isPlay.
        /// </summary>
        private bool isLive;
        public bool IsPlay
        {
            get { return isLive; }
        }

        /// <summary>
        /// Gates MissileUpdate in Update; cleared by End and Clear.
        /// </summary>
        private bool isPlay;
        /// <summary>
        /// Set on arrival and reset by each Shot; once it is true, MissileUpdate stops moving the
        /// missile.
        /// </summary>
        private bool isArrive;
        public bool IsArrive
        {
            get { return isArrive; }
        }

        protected PlayerBase Shoter;
        protected PlayerBase Target;

        protected Vector3 startPoint;
        protected Vector3 dieEndPoint;

        protected float targetAng;
        protected float startTime;

        private long pdamage = 0;
        private long mdamage = 0;

        private CommonData.DAMAGE_TYPE damageType = CommonData.DAMAGE_TYPE.MISS;
        private CommonData.SKILL_TYPE skill;

        /// <summary>
        /// Random offsets fixed at launch, so EndPoint stays steady on a still target instead of
        /// shifting each frame.
        /// </summary>
        private float addXPos;
        private float addYPos;

        protected float shotSize;

        /// <summary>
        /// Snapshot of Target.IsDead, refreshed by TargetDie; it chooses between the target and the
        /// dummy end point, and it blocks damage.
        /// </summary>
        private bool targetDead;

        /// <summary>
        /// Landing point that EndPoint uses after the target has died.
        /// </summary>
        protected GameObject DummyTarget;

        private Vector3 lastPos;

        public void SetDummy(GameObject obj)
        {
            this.DummyTarget = obj;
        }

        public void Shot(MISSILE_TYPE mt, PlayerBase s)
        {
            this.Shot(mt, s, null, 0, 0, CommonData.DAMAGE_TYPE.MISS, CommonData.SKILL_TYPE.ARROW, 0f);
        }

        /// <summary>
        /// Does nothing unless t is non-null. Order matters: startPoint is set before the Init
        /// hooks so a subclass can overwrite it. transform.position and startTime are set
        /// afterwards, so motion starts from the final start point at the current time.
        /// </summary>
        public void Shot(MISSILE_TYPE mt, PlayerBase s, PlayerBase t, long pdmg, long mdmg, CommonData.DAMAGE_TYPE dt, CommonData.SKILL_TYPE skill, float size = 1.0f)
        {
            if (t != null)
            {
                CommonUtil.SetActive(gameObject, true);
                isLive = true;

                missileType = mt;

                Shoter = s;
                Target = t;
                this.skill = skill;
                this.shotSize = size;

                targetDead = Target.IsDead;
                addXPos = UnityEngine.Random.Range(-0.6f, -0.1f);
                addYPos = UnityEngine.Random.Range(-0.05f, 0.05f);

                // Registers for the target's death so TargetDie can redirect the end point
                // mid-flight.
                Target.SetMisileDie(Target_OnDieEvent);

                pdamage = pdmg;
                mdamage = mdmg;
                damageType = dt;

                var xy = Shoter.transform.position;
                // Z sits 0.1 in front of the target's local z, so the missile draws over it.
                startPoint = new Vector3(xy.x, xy.y, (Target.transform.localPosition.z - 0.1f));
                switch (missileType)
                {
                    case MISSILE_TYPE.CURVE:
                        dieEndPoint = new Vector3(Target.transform.position.x + 0.1f, Target.transform.position.y, Target.transform.position.z);
                        SetCurveShot();
                        break;
                    case MISSILE_TYPE.STRAIGHT:
                        dieEndPoint = EndPoint;
                        SetStraightShot();
                        break;
                }

                transform.position = startPoint;
                startTime = Time.time;
                isArrive = false;
                isPlay = true;
            }
        }

        /// <summary>
        /// Computed on every read, so the aim follows a moving target. Alive example:
        /// AttackFixPosition (2, 1, 0) with offsets -0.3 and 0.02 gives (1.7, 1.02, -0.1). A dead
        /// target with no dummy gives (-9999, 0, 0), far off to the left.
        /// </summary>
        protected Vector3 EndPoint
        {
            get
            {
                var v = Vector3.zero;
                if (targetDead)
                {
                    if (DummyTarget != null)
                    {
                        v = DummyTarget.transform.position;
                    }
                    else
                    {
                        v = new Vector3(-9999, 0, 0);
                    }
                }
                else
                {
                    var basePos = Target.AttackFixPosition;
                    var x = basePos.x + addXPos;
                    var y = basePos.y + addYPos;
                    var z = basePos.z;
                    v = new Vector3(x, y, z - 0.1f);
                }
                return v;
            }
        }

        private void Target_OnDieEvent(PlayerBase m, CommonData.SKILL_TYPE skill)
        {
            TargetDie();
        }

        protected virtual void TargetDie()
        {
            targetDead = Target.IsDead;
        }

        public void Remove()
        {
        }

        /// <summary>
        /// UpdateProc runs every frame even after isPlay is cleared, so subclass hooks keep running
        /// while the object is active.
        /// </summary>
        private void Update()
        {
            if (isPlay)
            {
                MissileUpdate();
            }

            UpdateProc();
        }

        protected virtual void MissileUpdate()
        {
            if (!isArrive)
            {
                switch (missileType)
                {
                    case MISSILE_TYPE.STRAIGHT:
                        StraightUpdate();
                        break;
                    case MISSILE_TYPE.CURVE:
                        CurveUpdate();
                        break;
                }
            }
        }

        protected virtual void UpdateProc()
        {
        }

        private void StraightUpdate()
        {
            // Moves at most 8 units per second; snapping to EndPoint within 0.01 ends the flight
            // exactly on target.
            var p = Vector3.MoveTowards(transform.position, EndPoint, 0.08f * 100.0f * Time.deltaTime);
            transform.position = p;
            var d = Vector3.Distance(p, EndPoint);
            if (d <= 0.01f)
            {
                transform.position = EndPoint;
                MissileArrive();
            }
        }

        /// <summary>
        /// Turns the z rotation toward targetAng, then places the missile on an arc around a centre
        /// 6 units below the midpoint between start and end.
        /// </summary>
        private void CurveUpdate()
        {
            float speed = 5.0f * Time.deltaTime;
            var vs = transform.eulerAngles;
            var start = vs.z;
            var angle = Mathf.LerpAngle(start, targetAng, speed);
            vs = new Vector3(0.0f, 0.0f, angle);
            transform.eulerAngles = vs;

            Vector3 center = (startPoint + EndPoint) * 0.5f;
            center -= new Vector3(0, 6f, 0);
            Vector3 startRelCenter = startPoint - center;
            Vector3 endRelCenter = EndPoint - center;
            // The full arc takes 0.2 seconds; Vector3.Slerp clamps the fraction at 1, so after
            // that the missile holds the end point and the distance check passes.
            float fracComplete = (Time.time - startTime) / 0.2f;
            transform.position = Vector3.Slerp(startRelCenter, endRelCenter, fracComplete);
            transform.position += center;

            var current = transform.position;
            var d = Vector3.Distance(current, EndPoint);
            if (d < 0.01f)
            {
                MissileArrive();
            }
        }

        private void SetCurveShot()
        {
            InitCurveShot();
        }

        protected virtual void InitCurveShot()
        {
        }

        private void SetStraightShot()
        {
            InitStraightShot();
        }

        protected virtual void InitStraightShot()
        {
        }

        /// <summary>
        /// Flags arrival first, then lets the subclass react. Damage applies only if the target was
        /// alive and the missile still lies within 0.01 of EndPoint after the hook.
        /// </summary>
        private void MissileArrive()
        {
            isArrive = true;

            MissileArriveExtend();

            if (!targetDead)
            {
                if (Target != null && Vector3.Distance(transform.position, EndPoint) < 0.01f)
                {
                    Target.Damaged(Shoter, CommonData.ATTACK_RANGE.BOTH, pdamage, mdamage, damageType, skill);
                }
            }
        }

        /// <summary>
        /// Pushes local z back to 10 before deactivating, and clears both flags so Update stops
        /// moving the missile.
        /// </summary>
        protected void End()
        {
            isPlay = false;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 10.0f);
            CommonUtil.SetActive(gameObject, false);
            isLive = false;
        }

        /// <summary>
        /// After arrival, slides dieEndPoint left at CommonData.SCROLL_SPEED units per second;
        /// before arrival it leaves the point unchanged.
        /// </summary>
        public void MoveScroll()
        {
            if (isArrive)
            {
                var t = dieEndPoint.x;
                t -= CommonData.SCROLL_SPEED * Time.deltaTime;

                dieEndPoint = new Vector3(t, dieEndPoint.y, dieEndPoint.z);
            }
        }

        public void Show()
        {
            CommonUtil.SetActive(this.gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(this.gameObject, false);
        }

        /// <summary>
        /// Hides the object without moving it and without touching isArrive.
        /// </summary>
        public void Clear()
        {
            this.isPlay = false;
            this.isLive = false;
            this.Hide();
        }

        protected virtual void MissileArriveExtend()
        {
        }
    }
}
