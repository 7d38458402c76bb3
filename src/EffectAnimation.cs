/*
 * Removes a one-shot effect once the current Animator state on layer 0 has played through once,
 * that is, when normalizedTime reaches 1.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class EffectAnimation : MonoBehaviour {
  private Animator _animator;

  private void Start() {
    _animator = GetComponent<Animator>();
  }

  private void Update() {
    if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
      Destroy(gameObject);
  }
}
