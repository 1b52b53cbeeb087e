/*
 * Runs a swarm of bats that the player must tap away. Act sets how many hits clear it and starts a
 * ten-second timer; taps count only after OnBatComeComplete opens the hit window. Each counted hit
 * below the limit raises OnHitBatEvent with a world point. Reaching the limit or the timer calls
 * ClearBat, which plays the Out animation and raises OnTurnoutEvent, and OnBatOutComplete then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

using SelvaTec.Common;

namespace SelvaTec.Player.Monster.Skill
{
    public class MummyBatsManager : MonoBehaviour
    {
        public Animator Anim;
        public delegate void MummyBatsDelegate();
        public event MummyBatsDelegate OnTurnoutEvent;

        public delegate void MummyBatsHitDelegate(Vector3 p);
        public event MummyBatsHitDelegate OnHitBatEvent;
        
        /// <summary>
        /// Hits counted so far; the local variable of the same name in Update hides this field
        /// there.
        /// </summary>
        private int count = 0;
        private int TURNOUT_COUNT;
        private bool isTurnoutStart;
        private Vector3 lastHitPoint;

        public void Act(int outCount)
        {
            TURNOUT_COUNT = outCount;
            isTurnoutStart = false;
            StartCoroutine("ActTimer");
        }

        /// <summary>
        /// Clears the bats after ten seconds, whatever the hit count.
        /// </summary>
        IEnumerator ActTimer()
        {
            yield return new WaitForSeconds(10);
            ClearBat();
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
            {
                DetectPoint(Input.mousePosition);
            }

            if (Input.touchCount > 0)
            {
                int count = Input.touchCount;
                for (int i = 0; i < count; ++i)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        DetectPoint(Input.GetTouch(i).position);
                    }
                }
            }
        }

        void DetectPoint(Vector3 p)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(p);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.CompareTag("MummyBats") && hit.collider.gameObject.Equals(this.gameObject))
                {
                    lastHitPoint = p;
                    HitBat();
                }
            }
        }

        void HitBat()
        {
            if(isTurnoutStart == true)
            {
                PopBats();
                count++;
                // With outCount 3, hits one and two raise OnHitBatEvent, and the third clears the
                // bats without raising it.
                if (count >= TURNOUT_COUNT)
                {
                    ClearBat();
                }
                else
                {
                    // This uses the screen point that produced the hit.
                    Vector3 v = Camera.main.ScreenToWorldPoint(lastHitPoint);
                    if (OnHitBatEvent != null)
                    {
                        OnHitBatEvent(v);
                    }
                }
            }            
        }

        public void ClearBat()
        {
            StopCoroutine("ActTimer");
            this.gameObject.transform.localScale = new Vector3(1, 1, 1);
            // Closing the hit window stops further taps from counting while the Out animation
            // plays.
            isTurnoutStart = false;
            Anim.SetBool("Out", true);
            if (OnTurnoutEvent != null)
            {
                OnTurnoutEvent();
            }
        }

        void PopBats()
        {
            // Restarting by name means rapid hits restart the 0.1-second pop instead of running
            // several at once.
            StopCoroutine("PopBatsProc");
            StartCoroutine("PopBatsProc");
        }

        IEnumerator PopBatsProc()
        {
            this.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            yield return new WaitForSeconds(0.1f);
            this.gameObject.transform.localScale = new Vector3(1, 1, 1);            
        }

        /// <summary>
        /// Opens the hit window; until this runs, HitBat ignores every tap.
        /// </summary>
        public void OnBatComeComplete()
        {
            isTurnoutStart = true;            
        }

        public void OnBatOutComplete()
        {
            GameObject.Destroy(this.gameObject);
        }
    }

}
