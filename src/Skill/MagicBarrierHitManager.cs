/*
 * Shows or hides a trigger collider. When something enters it, the collider raises OnHitEvent for
 * its listeners and then deactivates itself until Open is called again.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Skill {
    public class MagicBarrierHitManager : MonoBehaviour {

        public MagicBarrierHitManager() {
        }

        public void Open() {
            gameObject.SetActive(true);
        }

        public void Close() {
            gameObject.SetActive(false);
        }

        public delegate void MagicBarrierHitDelegate();
        public event MagicBarrierHitDelegate OnHitEvent;

        private void OnTriggerEnter(Collider other) {
            if (OnHitEvent != null) {
                OnHitEvent();
            }
            Close();
        }
    }
}
