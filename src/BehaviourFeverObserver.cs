/*
 * Base component that registers with the shared FeverSubject from Awake until OnDestroy, so fever
 * events reach its four empty callbacks. Subclasses override the callbacks they need, and any
 * override of Awake or OnDestroy must call base.
 */
using UnityEngine;

public class BehaviourFeverObserver : MonoBehaviourObserver, IFeverObserver {
  public virtual void Awake() {
    Subject<FeverSubject>.Instance.AddObserver(this);
  }

  public virtual void OnDestroy() {
    Subject<FeverSubject>.Instance.RemoveObserver(this);
  }

  #region IFeverObserver member

  public virtual void FeverCutIn() {
  }

  public virtual void FeverStart() {
  }

  public virtual void FeverHurryUp() {
  }

  public virtual void FeverEnd() {
  }

  #endregion
}
