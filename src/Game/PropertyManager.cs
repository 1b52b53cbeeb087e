/*
 * Plays the pickup effect for one dropped resource. Make places the object near the drop point (or
 * in a fixed area for event drops), shows a sprite or the key Spine view, and starts a random pop
 * animation whose index also fixes an offset. When OnPopComplete is called, a coroutine waits one
 * second, raises OnStartMoveEvent, sets an arrival point from the resource's base point minus that
 * offset, and turns on movement. GameUpdateProc then eases the object toward that point, and
 * within 0.1 units AddAct parks it, clears isPlay and raises OnAddPropertyEvent.
 */
using System.Collections;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Engine;

namespace SelvaTec.Game {
    // 재화 획득 효과 클래스
    public class PropertyManager : SelvaTecBehaviour {

        public Animator Anim;
        public GameObject Property;
        public SpriteRenderer PropertyView;
        public Spine.Unity.SkeletonAnimation KeySpine;
        public GameObject ShadowView;
        public Sprite[] MaterialSprite;
        
        // 아이템 종류
        CommonData.PROPERTY_CODE propertyCode;
        /// <summary>
        /// True from Make until AddAct, and Make ignores calls while it is set. The field is public
        /// and writable alongside the read-only IsPlay property.
        /// </summary>
        public bool isPlay;
        // 아이템 갯수
        long count;
        bool isMove;
        Vector3 ArrivePoint;
        /// <summary>
        /// Offsets chosen by PlayPop from the pop index and subtracted from the base arrival point
        /// in MoveDelay.
        /// </summary>
        float targetX, targetY;
        /// <summary>
        /// Created once and reused by every run of the coroutine.
        /// </summary>
        WaitForSeconds waitTime = new WaitForSeconds(1f);
        WaitForSeconds waitTime2 = new WaitForSeconds(0.05f);
        CommonData.COIN_DROP_TYPE coinDropType;

        /// <summary>
        /// MoveDelay picks one of these per resource code. All of them sit on y -4.2.
        /// </summary>
        Vector3 GoldArrivePoint = new Vector3(-0.56f, -4.2f, 0f);
        Vector3 DiaArrivePoint = new Vector3(1.38f, -4.2f, 0f);
        Vector3 WeaponArrivePoint = new Vector3(2.96f, -4.2f, 0f);
        Vector3 EnchantArrivePoint = new Vector3(4.65f, -4.2f, 0f);
        Vector3 TokenArrivePoint = new Vector3(2.37f, -4.2f, 0f);
        Vector3 BossCoinArrivePoint = new Vector3(3.82f, -4.2f, 0f);

        /// <summary>
        /// p is the drop position, pc the resource code, c the amount reported through Count, and
        /// cdt selects where the effect appears and which pop animations it may use.
        /// </summary>
        public void Make(Vector3 p, CommonData.PROPERTY_CODE pc, long c, CommonData.COIN_DROP_TYPE cdt) {
            if (!isPlay) {
                CommonUtil.SetActive(gameObject, true);
                // Random.Range with floats includes both ends, so each axis gets a jitter from
                // -0.5 to 0.5.
                float xRnd = Random.Range(-0.5f, 0.5f);
                float yRnd = Random.Range(-0.5f, 0.5f);
                switch (cdt) {
                    case CommonData.COIN_DROP_TYPE.NORMAL:
                    default:
                        transform.position = new Vector3(p.x + xRnd, p.y + yRnd, p.z);
                        break;
                    case CommonData.COIN_DROP_TYPE.EVENT:
                        // Event drops ignore p.x and p.y and appear around the fixed point (3.37,
                        // 9.08), keeping only p.z.
                        transform.position = new Vector3(3.37f+xRnd, 9.08f+ yRnd, p.z);
                        break;
                }
                isMove = false;
                CommonUtil.SetActive(ShadowView, true);
                isPlay = true;
                propertyCode = pc;
                count = c;
                coinDropType = cdt;
                SetMaterialImage();

                // Pop is reset to 0 and Default is played before PlayPop picks a new index, so the
                // animator starts from its base state.
                Anim.SetInteger("Pop", 0);
                Anim.Play("Default");
                PlayPop();
            }
        }
        
        void PlayPop() {
            switch (coinDropType) {
                case CommonData.COIN_DROP_TYPE.NORMAL:
                default:
                    // The integer overload excludes the upper bound, so index is 1 to 8. targetY
                    // is cleared first because only index 8 raises it, to 1.2.
                    int index = Random.Range(1, 9);
                    Anim.SetInteger("Pop", index);
                    targetY = 0;
                    switch (index) {
                        case 1:
                            targetX = 1.77f;
                            break;
                        case 2:
                            targetX = 1.64f;
                            break;
                        case 3:
                            targetX = -1.52f;
                            break;
                        case 4:
                            targetX = -1.97f;
                            break;
                        case 5:
                            targetX = -1.83f;
                            break;
                        case 6:
                            targetX = 0.35f;
                            break;
                        case 7:
                            targetX = -0.4f;
                            break;
                        case 8:
                            targetX = 0.4f;
                            targetY = 1.2f;
                            break;
                        default:
                            break;
                    }
                    break;
                case CommonData.COIN_DROP_TYPE.EVENT:
                    // Index is 9 to 13, and each case sets both offsets. For index 11 with gold,
                    // the arrival point is (-0.56 - -4.2, -4.2 - -9.2) = (3.64, 5.0).
                    int index2 = Random.Range(9, 14);
                    Anim.SetInteger("Pop", index2);
                    switch (index2) {
                        case 9:
                            targetX = -3.34f;
                            targetY = -7.59f;
                            break;
                        case 10:
                            targetX = 2.66f;
                            targetY = -6.15f;
                            break;
                        case 11:
                            targetX = -4.2f;
                            targetY = -9.2f;
                            break;
                        case 12:
                            targetX = 4.59f;
                            targetY = -8.98f;
                            break;
                        case 13:
                            targetX = -2.82f;
                            targetY = -9.94f;
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        void SetMaterialImage() {
            Sprite img = null;
            bool keyFlag = false;

            // 스테이지 메달은 스테이지에 따라 획득가능
            if (propertyCode == CommonData.PROPERTY_CODE.STAGE_TOKEN) {
                // The stage token is replaced by the code for the current stage type, so
                // PropertyCode and MoveDelay see the resolved code, not STAGE_TOKEN.
                propertyCode = CommonData.StageToPropertyCode(CommonState.StageType);
            }

            // Scale is reset on every call because the gold case shrinks it to 0.7 and the same
            // object is shown again on later calls to Make.
            Property.transform.localScale = new Vector3(1, 1, 1);
            switch (propertyCode) {
                case CommonData.PROPERTY_CODE.GOLD:
                    // A sound plays only for gold, weapon and enchant stone. Codes without a case
                    // here leave img null, so the sprite from the previous run stays shown.
                    img = MaterialSprite[0];
                    SoundManager.Instance.Play(SoundManager.SOUND.COIN1);
                    Property.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    break;
                case CommonData.PROPERTY_CODE.WEAPON:
                    img = MaterialSprite[1];
                    SoundManager.Instance.Play(SoundManager.SOUND.ITEM);
                    break;
                case CommonData.PROPERTY_CODE.ENCHANT_STONE:
                    img = MaterialSprite[2];
                    SoundManager.Instance.Play(SoundManager.SOUND.ITEM);
                    break;
                case CommonData.PROPERTY_CODE.KEY:
                    keyFlag = true;
                    break;
                case CommonData.PROPERTY_CODE.DIAMOND:
                    img = MaterialSprite[4];
                    break;
                case CommonData.PROPERTY_CODE.LEAF_OF_LIFE:
                    img = MaterialSprite[5];
                    break;
                case CommonData.PROPERTY_CODE.SAND_OF_GOLD:
                    img = MaterialSprite[6];
                    break;
                case CommonData.PROPERTY_CODE.TEARS_OF_FOREST:
                    img = MaterialSprite[7];
                    break;
                case CommonData.PROPERTY_CODE.BONE_OF_DEATH:
                    img = MaterialSprite[8];
                    break;
                case CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE:
                    img = MaterialSprite[9];
                    break;
            }

            // The key is drawn with a Spine animation instead of the sprite renderer, so exactly
            // one of the two views is active.
            if (keyFlag) {
                // 열쇠
                CommonUtil.SetActive(PropertyView.gameObject, false);
                CommonUtil.SetActive(KeySpine.gameObject, true);
            } else {
                // 일반 재화
                CommonUtil.SetActive(PropertyView.gameObject, true);
                CommonUtil.SetActive(KeySpine.gameObject, false);
                if(img != null)
                    PropertyView.sprite = img;
            }
        }

        public CommonData.PROPERTY_CODE PropertyCode {
            get { return propertyCode; }
        }

        public bool IsPlay {
            get { return this.isPlay; }
        }

        public long Count {
            get { return this.count; }
        }

        public void OnPopComplete() {
            // Starts the coroutine by its string name.
            StartCoroutine("MoveDelay");
        }

        IEnumerator MoveDelay() {
            // The object stays at its pop position for one second before flying off.
            yield return waitTime;   

            // Listeners are told the move is starting before the arrival point is computed.
            if (OnStartMoveEvent != null)
                OnStartMoveEvent(this);

            // Codes not listed below keep the origin as their base point.
            Vector3 BaseArrivePoint = Vector3.zero;
            switch (propertyCode) {
                case CommonData.PROPERTY_CODE.GOLD:
                    BaseArrivePoint = GoldArrivePoint;
                    break;
                case CommonData.PROPERTY_CODE.DIAMOND:
                    BaseArrivePoint = DiaArrivePoint;
                    break;
                case CommonData.PROPERTY_CODE.WEAPON:
                    BaseArrivePoint = WeaponArrivePoint;
                    break;
                case CommonData.PROPERTY_CODE.ENCHANT_STONE:
                    BaseArrivePoint = EnchantArrivePoint;
                    break;
                case CommonData.PROPERTY_CODE.KEY:
                case CommonData.PROPERTY_CODE.LEAF_OF_LIFE:
                case CommonData.PROPERTY_CODE.SAND_OF_GOLD:
                case CommonData.PROPERTY_CODE.TEARS_OF_FOREST:
                case CommonData.PROPERTY_CODE.BONE_OF_DEATH:
                case CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE:
                    BaseArrivePoint = BossCoinArrivePoint;
                    break;
            }
            // Example: gold with pop index 1 gives (-0.56 - 1.77, -4.2 - 0) = (-2.33, -4.2).
            float x = BaseArrivePoint.x - targetX;
            float y = BaseArrivePoint.y - targetY;
            // The current z is kept, so only x and y change during the flight.
            ArrivePoint = new Vector3(x, y, this.gameObject.transform.position.z);
            CommonUtil.SetActive(ShadowView, false);
            isMove = true;
        }

        protected override void GameUpdateProc() {
            if (isMove) {
                // Each frame moves a fraction 10·deltaTime of the remaining distance, about one
                // sixth at 60 fps, which slows the object as it nears the point. Lerp clamps the
                // factor at 1, so a frame of 0.1 s or longer jumps straight to the target.
                Vector3 NewPosition = Vector3.Lerp(this.gameObject.transform.position, ArrivePoint, 10f * Time.deltaTime);
                this.gameObject.transform.position = NewPosition;
                // Easing never quite reaches the point, so arrival is taken as being within 0.1
                // units.
                if (Vector3.Distance(NewPosition, ArrivePoint) < 0.1f) {
                    AddAct();
                }
            }
        }

        // 재화 모으기 작업 끝났을 때 나오는 이벤트
        public void AddAct() {
            // Movement stops first so GameUpdateProc cannot call AddAct again. The object is then
            // moved to (0, 0, 10).
            isMove = false;
            Anim.SetInteger("Pop", 0);
            transform.position = new Vector3(0, 0, 10f);
            // isPlay is cleared before the event fires, so a handler can already call Make on this
            // object.
            isPlay = false;
            
            if (OnAddPropertyEvent != null) {
                // 메인화면에 재화 모으기
                OnAddPropertyEvent(this);
            }
        }

        /// <summary>
        /// Both events pass this object, so handlers can read PropertyCode and Count from it.
        /// </summary>
        public event PropertyManagerDelegate OnStartMoveEvent;
        public event PropertyManagerDelegate OnAddPropertyEvent;

        //델리게이트 정의
        public delegate void PropertyManagerDelegate(PropertyManager pm);
    }
}
