/*
 * Declares a store component whose Show method has an empty body, so calling it changes nothing.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Lang;
using SelvaTec.Component.UI;

namespace SelvaTec.Componenet
{
    /// <summary>
    /// 상점
    /// </summary>
    public class StoreManager : MonoBehaviour
    {

        public void Show()
        {
            
        }
    }
}
