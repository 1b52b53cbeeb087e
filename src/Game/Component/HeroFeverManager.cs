/*
 * Drives one hero's fever gauge through three states, which are stored per hero in CommonState:
 * idle for one second, then charging, then a timed fever. Init binds the hero and must run before
 * FeverUpdate, which dispatches on the stored state each time it is called. Charge comes either
 * from the timed back-row tick or from AddCharge. Whichever first brings the value to 1 clamps it,
 * swaps the gauge sprite, enters FEVER and raises OnFeverStartEvent. When the fever time runs out
 * the gauge empties, the state returns to IDLE and OnFeverCompleteEvent fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Save;

namespace SelvaTec.Game.Component
{
    public class HeroFeverManager : MonoBehaviour
    {

        // 게이지 표시 폭 : 이미지 해상도 
        private const float G_WIDTH = 110;
        // 피버 발동 시간
        private float FEVER_LIMIT = 3;

        /// <summary>
        /// Seconds counted in the current state. It is shared by the idle wait, the 0.3 s charge
        /// tick and the fever duration, and it is reset on entering FEVER and IDLE but not on
        /// entering CHARGE.
        /// </summary>
        private float feverCheck;

        public UnityEngine.UI.Image GaugeImage;
        public RectTransform GaugeRect;
        private float feverValue = 0;

        private CommonData.HERO hero;

        public UnityEngine.Sprite[] GaugeSprite;

        // 피버 발동 이벤트
        public event HeroFeverDelegate OnFeverStartEvent;
        public delegate void HeroFeverDelegate(CommonData.HERO h);

        // 완료 이벤트
        public event HeroFeverDelegate OnFeverCompleteEvent;


        public void Init(CommonData.HERO h)
        {
            hero = h;
            // Replaces the field's default of 3 with the per-hero base fever time. The hero's
            // ability bonus is added on top later, in feverTimeUpdate.
            FEVER_LIMIT = CommonData.GetFeverTime(h);
            CommonState.UpdateFeverState(hero, CommonData.FEVER_STATE.IDLE);
            feverCheck = 0;
            feverValue = 0;
            DrawGauge(0);

        }

        /// <summary>
        /// Does the same reset as Init but keeps the bound hero and its fever time.
        /// </summary>
        public void InitGauge()
        {
            CommonState.UpdateFeverState(hero, CommonData.FEVER_STATE.IDLE);
            feverCheck = 0;
            feverValue = 0;
            DrawGauge(0);
        }

        public void FeverUpdate(CommonData.HERO_STATE hstate, bool isFront)
        {
            switch (CommonState.FeverState(hero))
            {
                case CommonData.FEVER_STATE.IDLE:
                    idleUpdate();
                    break;
                case CommonData.FEVER_STATE.CHARGE:
                    // 후열이고 전투 중인 경우에만 처리
                    if (!isFront && hstate == CommonData.HERO_STATE.BATTLE)
                    {
                        chargeUpdate();

                    }
                    break;
                case CommonData.FEVER_STATE.FEVER:
                    feverTimeUpdate();
                    break;
            }
        }

        /// <summary>
        /// Adds outside charge, but only while in CHARGE; in IDLE or FEVER the amount is dropped.
        /// Unlike the timed tick it does not check the row or battle state. The pet FEVER_CHARGE
        /// ability scales it, so p 0.1 with add 0.2 becomes 0.12.
        /// </summary>
        public void AddCharge(float p)
        {
            CommonData.FEVER_STATE fs = CommonState.FeverState(hero);
            if (fs == CommonData.FEVER_STATE.CHARGE)
            {
                float add = HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.FEVER_CHARGE);
                if (add > 0)
                {
                    p += p * add;
                }
                feverValue += p;

                if (feverValue >= 1)
                {
                    GaugeImage.sprite = GaugeSprite[1];
                    feverCheck = 0;
                    // Clamped so the gauge never draws wider than full.
                    feverValue = 1;
                    CommonState.UpdateFeverState(hero, CommonData.FEVER_STATE.FEVER);
                    // 피버 시작 이벤트
                    if (OnFeverStartEvent != null)
                    {
                        OnFeverStartEvent(hero);
                    }
                }
                DrawGauge(feverValue);
            }
        }

        // 대기
        private void idleUpdate()
        {
            feverCheck += Time.deltaTime;
            // feverCheck is not cleared on this change, so CHARGE begins with at least one second
            // counted and the first back-row battle frame already passes the 0.3 s step.
            if (feverCheck >= 1)
            {
                GaugeImage.sprite = GaugeSprite[0];
                CommonState.UpdateFeverState(hero, CommonData.FEVER_STATE.CHARGE);
            }
        }

        // 피버 게이지 차징
        private void chargeUpdate()
        {
            feverCheck += Time.deltaTime;

            // Fixed 0.3 s tick: each tick adds the hero's side charge amount once, whatever the
            // frame rate. Any time past 0.3 s is thrown away by the reset.
            if (feverCheck >= 0.3f)
            {
                feverCheck = 0;
                feverValue += CommonData.GetFeverChargeSide(hero);

                if (feverValue >= 1)
                {
                    GaugeImage.sprite = GaugeSprite[1];
                    feverCheck = 0;
                    feverValue = 1;
                    CommonState.UpdateFeverState(hero, CommonData.FEVER_STATE.FEVER);
                    // 피버 시작 이벤트
                    if (OnFeverStartEvent != null)
                    {
                        OnFeverStartEvent(hero);
                    }
                }
                DrawGauge(feverValue);
            }
        }

        IEnumerator FeverAct()
        {
            yield return new WaitForSeconds(0.1f);

        }

        // 발동 시간 
        private void feverTimeUpdate()
        {
            feverCheck += Time.deltaTime;
            // The bonus fever time lengthens the fever and the drain below divides by the same
            // total time.
            float fever_limit = FEVER_LIMIT + HeroData.Instance.GetHero(hero).ability_fever_time;
            // Once elapsed time reaches base plus bonus (e.g. 3 + 1 = 4 s), everything goes back
            // to zero and IDLE, so the next cycle again waits one second before charging.
            if (feverCheck >= fever_limit)
            {
                feverValue = 0;
                feverCheck = 0;
                DrawGauge(0);
                CommonState.UpdateFeverState(hero, CommonData.FEVER_STATE.IDLE);

                if (OnFeverCompleteEvent != null)
                {
                    OnFeverCompleteEvent(hero);
                }
            }
            else
            {
                // With base 3 s and 1.5 s gone the gauge shows half; with a bonus the fill drains
                // more slowly and reaches 0 as the fever ends.
                float cFever = (feverCheck / fever_limit);
                DrawGauge(1 - cFever);
            }
           
        }


        /// <summary>
        /// Maps p from 0..1 to the bar's right edge: the left offset is fixed at -55 and the right
        /// offset is 110·p - 55. So p 0 gives zero width, and p 0.5 gives offsetMax.x 0 and a width
        /// of 55. Callers clamp p to 1 before drawing.
        /// </summary>
        private void DrawGauge(float p)
        {
            float xPos = G_WIDTH * p;
            float rw = 55;
            GaugeRect.offsetMin = new Vector2(-rw, GaugeRect.offsetMin.y);
            GaugeRect.offsetMax = new Vector2(xPos - rw, GaugeRect.offsetMax.y);
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
