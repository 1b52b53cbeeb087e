using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Player;

namespace SelvaTec.Skill {

    /// <summary>
    /// Aim mark of the archer's aimed fire, pooled by SkillActManager. While live it sits on a
    /// monster's skill alarm point; released, it goes back under the pool root, hidden.
    /// </summary>
    public class AimManager : MonoBehaviour {

        private GameObject poolRoot;
        private bool isLive = false;

        public bool IsLive {
            get { return isLive; }
        }

        /// <summary>
        /// Pools the mark under root (no parent when root is null) and hides it.
        /// </summary>
        public void Init(GameObject root) {
            poolRoot = root;
            Release();
        }

        /// <summary>
        /// Shows the mark on the monster; the monster keeps it until its ReleaseAim.
        /// </summary>
        public void Active(MonsterBase m) {
            isLive = true;
            m.SetAim(this);
            CommonUtil.SetActive(gameObject, true);
        }

        public void Release() {
            isLive = false;
            if (poolRoot != null) {
                transform.SetParent(poolRoot.transform, false);
            }
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
