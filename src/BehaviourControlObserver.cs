/*
 * Base component that registers itself with the shared ControlSubject from Awake until OnDestroy.
 * Its input callbacks are empty until a subclass overrides them, and an override of Awake or
 * OnDestroy must call base to keep that registration.
 */
using UnityEngine;

public class BehaviourControlObserver : MonoBehaviourObserver, IControlObserver {
  public virtual void Awake() {
    Subject<ControlSubject>.Instance.AddObserver(this);
  }

  public virtual void OnDestroy() {
    Subject<ControlSubject>.Instance.RemoveObserver(this);
  }

  #region IControlObserver member

  public virtual void LeftButton() {
  }

  public virtual void RightButton() {
  }

  public virtual void ScreenTap() {
  }

  #endregion
}
