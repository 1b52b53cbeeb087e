/*
 * Shows a damage number that flies along an arc to one of five random offsets and then hides
 * itself. Display sets the digits from the decimal string of dmg, resets BaseView and starts the
 * move. GameUpdateProc, driven through SelvaTecBehaviour.GameUpdate rather than Unity's Update,
 * advances an optional zoom-out and then the arc. DisplayComplete clears the flags and deactivates
 * the object, so each instance takes one popup at a time.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.Engine;

namespace SelvaTec.Component.Damange
{
    public class DmgDisplayManager : SelvaTecBehaviour
    {
        public GameObject BaseView;
        public GameObject MissBase;
        public GameObject NumBase;
        public SpriteRenderer[] NumSpriter;

        /// <summary>
        /// True from Display until the arc reaches its target; Display ignores calls while it is
        /// set.
        /// </summary>
        private bool isAct = false;

       public bool IsAct
        {
            get
            {
                return isAct;
            }
        }

        public Sprite[] NormalHitSprite;
        public Sprite[] CriticalHitSprite;

        /// <summary>
        /// Arc start in BaseView's local space. It is not assigned in this class, so it stays the
        /// zero vector, the same position Display gives BaseView.
        /// </summary>
        private Vector3 startPoint;
        private Vector3 dieEndPoint;
        /// <summary>
        /// Z rotation that BaseView eases toward while moving.
        /// </summary>
        private float targetAng;
        /// <summary>
        /// Time.time when the current arc began; the arc lasts 0.2 seconds from this moment.
        /// </summary>
        private float startTime;
        private Vector3 TargetPos;
        /// <summary>
        /// When set, the scale eases down toward 1 before the arc starts.
        /// </summary>
        private bool isZoomout;
        private bool isMove;

        /// <summary>
        /// Horizontal offset of NumBase indexed by digit count minus one, so longer numbers shift
        /// left to stay centred; ten or more digits use no offset.
        /// </summary>
        private float[] NumX = new float[9] { 0f, -0.21f, -0.425f, -0.648f, -0.855f, -1.085f, -1.296f, -1.516f, -1.717f };

        /// <summary>
        /// Candidate arc end points in BaseView's local space; Display picks one at random for each
        /// popup.
        /// </summary>
        private Vector3[] ToPosition = new Vector3[5]
        {
            new Vector3(1.76f, 0.63f, 0f),
            new Vector3(1.46f, 1.69f, 0f),
            new Vector3(0.92f, 3.1f, 0f),
            new Vector3(-1.54f, 2.04f, 0f),
            new Vector3(-1.84f, 0.42f, 0f)
        };

        /// <summary>
        /// Any negative dmg counts as a miss and shows MissBase only. Calls are ignored while a
        /// popup is still in flight.
        /// </summary>
        public void Display(Vector3 p, long dmg, CommonData.DAMAGE_TYPE dt)
        {
            if (isAct == false)
            {
                CommonUtil.SetActive(this.gameObject, true);
                isAct = true;
                
                Sprite[] numberspriteList = null;

                // 데미지 타입에 따라 숫자 이미지가 다르다.
                bool isShowNumber = true;
                if (dmg < 0)
                {
                    dt = CommonData.DAMAGE_TYPE.MISS;
                    SetActive(NumBase, false);
                    SetActive(MissBase, true);
                }
                else
                {
                    SetActive(NumBase, true);
                    SetActive(MissBase, false);
                }

                switch (dt)
                {
                    case CommonData.DAMAGE_TYPE.NORMAL:
                        numberspriteList = NormalHitSprite; break;
                    case CommonData.DAMAGE_TYPE.CRITICAL:
                        numberspriteList = CriticalHitSprite; break;
                    case CommonData.DAMAGE_TYPE.SKILL:
                        numberspriteList = CriticalHitSprite; break;
                    case CommonData.DAMAGE_TYPE.MISS:
                        isShowNumber = false; break;
                }

                if (isShowNumber)
                {
                    // Digits come from the decimal string, so the full value is drawn with no
                    // abbreviation.
                    string strDamage = dmg.ToString();
                    SetNumber(strDamage, numberspriteList);
                }
                
                this.transform.position = new Vector3(p.x, p.y, p.z - 0.01f);

                BaseView.transform.localPosition = Vector3.zero;
                BaseView.transform.localScale = new Vector3(1f, 1f, 1f);
                // Random.Range with int bounds excludes the maximum, so posIndex runs from 0 to 4.
                int posIndex = Random.Range(0, ToPosition.Length);
                TargetPos = ToPosition[posIndex];
                startTime = Time.time;
                isMove = true;
            }
        }

        /// <summary>
        /// Runs once per GameUpdate call and does nothing unless isAct is set.
        /// </summary>
        protected override void GameUpdateProc()
        {
            if (isAct)
            {
                if (isZoomout)
                {
                    float currentScale = BaseView.transform.localScale.x;
                    // Lerp by 20·deltaTime eases the scale toward 1. Once it falls below 1.5, it
                    // snaps to 1 and the arc starts with a fresh startTime.
                    float scale = Mathf.Lerp(currentScale, 1f, 20f * Time.deltaTime);
                    if (scale < 1.5f)
                    {
                        BaseView.transform.localScale = new Vector3(1f, 1f, 1f);
                        isZoomout = false;
                        startTime = Time.time;
                        isMove = true;
                    }
                    else
                    {
                        BaseView.transform.localScale = new Vector3(scale, scale, scale);
                    }
                }

                if (isMove)
                {
                    float angleStep = 5f * Time.deltaTime;
                    float angle = Mathf.LerpAngle(BaseView.transform.eulerAngles.z, targetAng, angleStep);
                    BaseView.transform.eulerAngles = new Vector3(0f, 0f, angle);

                    // The arc pivots around a point 6 units below the midpoint of start and
                    // target, so Slerp of the two offsets sweeps a curve, not a straight line.
                    // Example: start (0,0,0) and target (0.92,3.1,0) give a centre of
                    // (0.46,-4.45,0).
                    Vector3 center = (startPoint + TargetPos) * 0.5f;
                    center -= new Vector3(0f, 6f, 0f);
                    Vector3 fromOffset = startPoint - center;
                    Vector3 toOffset = TargetPos - center;
                    // progress reaches 1 after 0.2 s; Vector3.Slerp clamps it, so the position
                    // then rests on the target.
                    float progress = (Time.time - startTime) / 0.2f;
                    BaseView.transform.localPosition = Vector3.Slerp(fromOffset, toOffset, progress) + center;

                    // Within 0.01 of the target, the position snaps exactly and the popup ends.
                    if (Vector3.Distance(BaseView.transform.localPosition, TargetPos) < 0.01f)
                    {
                        BaseView.transform.localPosition = TargetPos;
                        DisplayComplete();
                    }
                }
            }
        }

        /// <summary>
        /// Both flags are cleared before hiding, so the next Display starts from a clean state.
        /// </summary>
        private void DisplayComplete()
        {
            isMove = false;
            isAct = false;
            Hide();
        }

        private void SetNumber(string str, Sprite[] list)
        {
            int len = str.Length;
            float startX = 0;
            // Without this guard a string of ten or more digits would index past NumX; empty
            // strings are not expected since dmg is non-negative here.
            if (len <= NumX.Length)
            {
                startX = NumX[len - 1];
            }

            for (int i = 0; i < len; ++i)
            {
                int number = 0;
                // Non-digit characters are skipped, and digits beyond NumSpriter's length are
                // dropped.
                if (int.TryParse(System.Convert.ToString(str[i]), out number) && i < NumSpriter.Length)
                {
                    var view = NumSpriter[i];
                    CommonUtil.SetActive(view.gameObject, true);
                    var number_sprite = list[number];
                    view.sprite = number_sprite;
                }
            }

            // Hides renderers left over from a longer previous number.
            for (var i = len; i < NumSpriter.Length; ++i)
            {
                var view = NumSpriter[i];
                CommonUtil.SetActive(view.gameObject, false);
            }

            // Shifts the digit row left by the NumX entry for this length; five digits, for
            // example, use -0.855.
            NumBase.transform.localPosition = new Vector3(startX, 0f, 0f);
        }



        /// <summary>
        /// Shows or hides by position only, z 0 or z 10, and skips null objects.
        /// </summary>
        private void SetActive(GameObject obj, bool isShow)
        {
            if (obj != null)
            {
                if (isShow)
                {
                    obj.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
                else
                {
                    obj.transform.localPosition = new Vector3(0f, 0f, 10f);
                }
            }
        }

        public void Hide()
        {
            CommonUtil.SetActive(this.gameObject, false);
        }
    }


}
