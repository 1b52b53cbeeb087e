/*
 * Turns taps and clicks on this object into OnHitEvent, and forwards the skill carried by trigger
 * colliders tagged "DragonMeteo" through OnColliderEvent. Update polls input every frame and hands
 * each new press to DetectPoint. DetectPoint casts a ray from the main camera and raises the event
 * only when the nearest collider hit belongs to this very GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Item.Weapon;
using SelvaTec.Skill;

namespace SelvaTec.Player
{
    public class HitAreaManager : MonoBehaviour
    {
        public GameObject ParentObj;

        public delegate void HitAreaDelegate();
        public event HitAreaDelegate OnHitEvent;

        public delegate void HitAreaSkillDelegate(SkillBase skill);
        public event HitAreaSkillDelegate OnColliderEvent;

        void Update()
        {
            // Mouse is polled only when no touch is active, so one physical tap on a device that
            // reports both calls DetectPoint once.
            if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
            {
                DetectPoint(Input.mousePosition);
            }

            if (Input.touchCount > 0)
            {
                int count = Input.touchCount;
                for (int i = 0; i < count; ++i)
                {
                    // Every touch that began this frame is tested on its own, so two fingers
                    // landing on the object in the same frame raise OnHitEvent twice.
                    if(Input.GetTouch(i).phase == TouchPhase.Began)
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
            // Physics.Raycast reports only the nearest collider, so another collider in front of
            // this one takes the tap instead.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.gameObject.Equals(this.gameObject))
                {
                    if (OnHitEvent != null)
                    {
                        OnHitEvent();
                    }
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("DragonMeteo"))
            {
                DragonFireballHitManager dfm = other.gameObject.GetComponent<DragonFireballHitManager>();
                if (OnColliderEvent != null)
                {
                    OnColliderEvent(dfm.Skill);
                }

            }
        }
        
    }
}
