/*
 * Relays a call to OnDoubleComplete into OnDoubleCompleteEvent so other components can react when
 * the doubling animation ends; without subscribers nothing happens.
 */
using UnityEngine;

using SelvaTec.Common;
using SelvaTec.Lang;


namespace SelvaTec.Component.UI.RestReward {
  public class RestDoubleAniManager : MonoBehaviour {

    public delegate void RestDoubleAniManagerDelegate();
    public event RestDoubleAniManagerDelegate OnDoubleCompleteEvent;

    public void OnDoubleComplete() {
      if(OnDoubleCompleteEvent!=null) {
        OnDoubleCompleteEvent();
      }
    }
  }
}
