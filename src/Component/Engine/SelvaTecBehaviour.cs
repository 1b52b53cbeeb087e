/*
 * GameUpdate runs the overridable GameUpdateProc, so an owner can drive updates explicitly instead
 * of through Unity's Update.
 */
using UnityEngine;

namespace SelvaTec.Component.Engine
{
    public class SelvaTecBehaviour : MonoBehaviour
    {
        public void GameUpdate()
        {
            GameUpdateProc();
        }

        protected virtual void GameUpdateProc() { }
    }
}
