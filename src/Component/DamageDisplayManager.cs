/*
 * Shows one floating damage popup per call. Display picks a miss, invincible or numeric layout
 * from the damage value and chooses digit, point and unit sprites by damage type. SetNumber and
 * SetDamageNumber lay those sprites out, and Display then starts the Animator with a random ACT
 * value. The isAct flag keeps the popup busy until OnPlayComplete resets the Animator parameters,
 * clears the flag and moves the object to z 10. Sub-views are shown or hidden by moving them
 * between local z 0 and z 10, not by toggling them, and values above 1000 are abbreviated with a
 * unit sprite and two decimal digits.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Component {
    public class DamageDisplayManager : MonoBehaviour
    {
        public Animator Anim;
        public UnityEngine.UI.Image[] NumberImage;
        public GameObject MissBase;
        public GameObject NumBase;
        public GameObject InvinBase;
        public SpriteRenderer[] NumSpriter;
        public SpriteRenderer PointView;
        public SpriteRenderer UnitView;

        /// <summary>
        /// Set by Display and cleared only by OnPlayComplete. While it is true, further Display
        /// calls are ignored, so IsAct tells a caller whether this popup is free.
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
        public Sprite[] PointSprite;
        public Sprite[] NormalUnitSprite;
        public Sprite[] CriticalUnitSprite;
        public UnityEngine.UI.Text InvinText;
        public UnityEngine.UI.Text MissText;

        private float[] NumberX = new float[4] {0f, -19.8f, -40.2f, -59.3f };
        private float[] NumX = new float[9] { 0f, -0.21f, -0.425f, -0.648f, -0.855f, -1.085f, -1.296f, -1.516f,  -1.717f };

        /// <summary>
        /// p is the world position. A dmg of -1 means a miss and -2 an invincible hit; both are
        /// forced to the MISS type so no digits are drawn. Nothing happens while a previous popup
        /// is still animating.
        /// </summary>
        public void Display(Vector3 p, long dmg, CommonData.DAMAGE_TYPE dt)
        {
            if (isAct == false)
            {
                CommonUtil.SetActive(this.gameObject, true);
                isAct = true;
                
                // Exclusive upper bound for the random ACT value: 5 gives ACT 1 to 4, while SKILL
                // and MISS lower it to 4, giving 1 to 3.
                int atkState = 5;
                // Written to the Animator's Critical parameter: 1 for normal or miss, 2 for
                // critical, 3 for skill.
                int animCriIndex = 1;
                Sprite[] numberspriteList = null;
                Sprite pointsprite = null;
                Sprite[] unitlist = null;
                
                // 데미지 타입에 따라 숫자 이미지가 다르다.
                bool isShowNumber = true;
                if (dmg == -1)
                {
                    dt = CommonData.DAMAGE_TYPE.MISS;
                    SetActive(NumBase, false);
                    SetActive(InvinBase, false);
                    SetActive(MissBase, true);
                    MissText.text = Lang.Language.Instance.UI_219;
                }
                else if ( dmg == -2)
                {
                    dt = CommonData.DAMAGE_TYPE.MISS;
                    SetActive(NumBase, false);
                    SetActive(InvinBase, true);
                    SetActive(MissBase, false);
                    InvinText.text = Lang.Language.Instance.UI_218;
                }
                else
                {
                    SetActive(NumBase, true);
                    SetActive(InvinBase, false);
                    SetActive(MissBase, false);
                }

                // SKILL reuses the critical sprite set and differs from CRITICAL only in the
                // Animator values.
                switch (dt)
                {
                    case CommonData.DAMAGE_TYPE.NORMAL:
                        numberspriteList = NormalHitSprite; pointsprite = PointSprite[0]; unitlist = NormalUnitSprite;
                        animCriIndex = 1;
                        break;
                    case CommonData.DAMAGE_TYPE.CRITICAL:
                        numberspriteList = CriticalHitSprite; pointsprite = PointSprite[1]; unitlist = CriticalUnitSprite;
                        animCriIndex = 2;
                        break;
                    case CommonData.DAMAGE_TYPE.SKILL:
                        numberspriteList = CriticalHitSprite; pointsprite = PointSprite[1]; unitlist = CriticalUnitSprite;
                        atkState = 4;
                        animCriIndex = 3;
                        break;
                    case CommonData.DAMAGE_TYPE.MISS:
                        isShowNumber = false;
                        atkState = 4;
                        animCriIndex = 1;
                        break;
                }

                if (isShowNumber)
                {
                    SetNumber(dmg, numberspriteList, pointsprite, unitlist);
                }
                
                // Offset by -0.01 in z so the popup sits just ahead of the point it marks.
                this.transform.position = new Vector3(p.x, p.y, p.z - 0.01f);
                // Restarting at Default before setting the parameters lets a reused popup replay
                // its animation from the beginning.
                Anim.Play("Default");
                int changeATKState = Random.Range(1, atkState);
                Anim.SetInteger("ACT", changeATKState);
                Anim.SetInteger("Critical", animCriIndex);

            }
        }

        /// <summary>
        /// Above 1,000,000 the value is divided by a million and gets units[1]; above 1000 it is
        /// divided by a thousand and gets units[0]. Otherwise the plain integer is shown with no
        /// point or unit, so exactly 1000 shows as 1000. Example: 1,234,567 becomes 1.234567, with
        /// integer part 1 and decimal 23, drawn as 1.23 with the million unit.
        /// </summary>
        private void SetNumber(long dmg , Sprite[] list, Sprite point, Sprite[] units)
        {
            bool isLess = false;
            double val = 0;
            if(dmg > 1000000)
            {
                val = dmg / 1000000d;
                UnitView.sprite = units[1];
            }
            else if(dmg > 1000)
            {
                val = dmg / 1000d;
                UnitView.sprite = units[0];
            }
            else
            {
                val = dmg;
                isLess = true;
            }

            int[] integers = null;
            int[] decimalpoint = null;
            double decimalValue = 0d;
            if (isLess == false)
            {
                int interger = (int)val;
                decimalValue = val - interger;
                // Truncates rather than rounds, so 0.239 gives 23. A small remainder such as 0.05
                // gives 5, and the branch below pads a one-digit result with a leading zero.
                int dec = (int)(decimalValue * 100d);
                integers = Util.DigitArr(interger);
                decimalpoint = Util.DigitArr(dec);
            }
            else
            {
                int interger = (int)val;
                integers = Util.DigitArr(interger);
            }
            int numberLen = NumSpriter.Length;
            float startPoint = 0;
            int numIndex = 0;
            float width = 0f;
            // Each integer digit is 0.72 wide, the same step SetDamageNumber advances.
            for (int i = 0 , len = integers.Length; i < len; ++i)
            {
                width += 0.72f;
            }

            if (isLess == false)
            {
                // Room for two decimal digits (2 × 0.72) plus 0.2 for the point.
                width += 1.44f;
                width += 0.2f;
            }
            
            // Starting at minus half the width centres the row on x 0. For example, three integer
            // digits plus decimals give a width of 3.8 and a start of -1.9.
            startPoint = -(width / 2);

            for (int i = 0, len = integers.Length; i < len; i++)
            {
                SetDamageNumber(list, ref numIndex, integers[i], ref startPoint);
            }

            if(isLess == false)
            {
                var pointObj = PointView;
                CommonUtil.SetActive(pointObj.gameObject, true);
                pointObj.sprite = point;
                // The point sits 0.25 back over the last digit's slot and lower, at y -0.27. After
                // the -0.25 and +0.45 shifts, the decimals resume 0.2 past where the integer
                // digits ended.
                startPoint -= 0.25f;
                pointObj.gameObject.transform.localPosition = new Vector3(startPoint, -0.27f, 0);
                startPoint += 0.45f;
                if (decimalpoint != null && decimalpoint.Length > 0)
                {
                    if (decimalpoint.Length >= 2)
                    {
                        // Every digit returned is drawn; dec is below 100, so this is normally two
                        // digits.
                        for (int i = 0, len = decimalpoint.Length; i < len; i++)
                        {
                            SetDamageNumber(list, ref numIndex, decimalpoint[i], ref startPoint);
                        }
                    }
                    else
                    {
                        // A single decimal digit is shown with a leading zero, so 5 hundredths
                        // reads .05.
                        if(decimalValue < 0.1)
                        {
                            SetDamageNumber(list, ref numIndex, 0, ref startPoint);
                            SetDamageNumber(list, ref numIndex, decimalpoint[0], ref startPoint);
                        }
                        else
                        {
                            SetDamageNumber(list, ref numIndex, 0, ref startPoint);
                            SetDamageNumber(list, ref numIndex, decimalpoint[0], ref startPoint);
                        }
                    }
                }
                else
                {
                    // With no decimal digits, two zeros still follow the point.
                    for (int i = 0; i < 2; ++i)
                    {
                        SetDamageNumber(list, ref numIndex, 0, ref startPoint);
                    }
                }
            }

            // The unit sprite takes the position right after the last digit drawn.
            UnitView.gameObject.transform.localPosition = new Vector3(startPoint, 0, 0);

            // Hides renderers left over from a longer earlier number. Digits beyond NumSpriter's
            // length were already dropped by SetDamageNumber.
            for (int i = numIndex; i < numberLen; ++i)
            {
                var view = NumSpriter[i];
                CommonUtil.SetActive(view.gameObject, false);
            }
            if (isLess == true)
            {
                CommonUtil.SetActive(PointView.gameObject, false);
                CommonUtil.SetActive(UnitView.gameObject, false);
            }
            else
            {
                CommonUtil.SetActive(UnitView.gameObject, true);
            }

            NumBase.transform.localPosition = new Vector3(0, 0, 0);
           
        }

        /// <summary>
        /// Shows list[number] at pos, then advances the renderer index by one and x by 0.72. Once
        /// every NumSpriter entry is used, further digits are skipped.
        /// </summary>
        private void SetDamageNumber(Sprite[] list, ref int numIdx, int number, ref float pos)
        {
            if (numIdx < NumSpriter.Length)
            {
                var view = NumSpriter[numIdx];
                CommonUtil.SetActive(view.gameObject, true);
                var numberObj = list[number];
                view.sprite = numberObj;
                view.gameObject.transform.localPosition = new Vector3(pos, 0, 0);
                numIdx++;
                pos += 0.72f;
            }
        }

        /// <summary>
        /// Resets Critical to 0 but leaves ACT and isAct untouched, so the popup stays active.
        /// </summary>
        public void OnFirstEffectComplete()
        {
            Anim.SetInteger("Critical", 0);
        }

        /// <summary>
        /// Ends a popup: both Animator parameters return to 0, isAct is cleared so Display can run
        /// again, and the object moves to z 10 without being deactivated.
        /// </summary>
        public void OnPlayComplete()
        {
            Anim.SetInteger("Critical", 0);
            Anim.SetInteger("ACT", 0);
            isAct = false;
            this.transform.position = new Vector3(0f, 0f, 10f);
        }

        /// <summary>
        /// Shows or hides only by position, z 0 in place or z 10 away; the object's active state is
        /// not changed.
        /// </summary>
        private void SetActive(GameObject obj, bool isShow)
        {
            if(isShow)
            {
                obj.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                obj.transform.localPosition = new Vector3(0f, 0f, 10f);
            }
        }


        /// <summary>
        /// Deactivates the whole popup but leaves isAct as it is.
        /// </summary>
        public void Hide()
        {
            CommonUtil.SetActive(this.gameObject, false);
        }
    }
}
