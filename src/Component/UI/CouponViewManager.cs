/*
 * Component whose show-complete handler does nothing, so the callback can be wired harmlessly.
 */
using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Lang;
using Firebase.Analytics;

namespace SelvaTec.Component.UI {
  public class CouponViewManager : MonoBehaviour {

    public void OnShowComplete() {

    }
  }
}
