/*
 * Shakes the camera for a set time and then puts it back. Awake stores the static instance and the
 * camera's starting local position. Shake restarts ShakeCoroutine, which moves the camera to a new
 * random offset each frame and finally restores the stored position.
 */
using System.Collections;
using UnityEngine;

public class PB_Camera : MonoBehaviour
{
    private const float SHAKE_RANGE = 0.1f;

    public static PB_Camera instance;

    /// <summary>
    /// Recorded once in Awake. Any later move of the camera is undone by the next shake.
    /// </summary>
    private Vector3 _basePosition;
    private Coroutine _shakeCoroutine;

    void Awake()
    {
        instance = this;
        _basePosition = transform.localPosition;
    }

    /// <summary>
    /// 指定秒数カメラを揺らして元の位置に戻す
    /// </summary>
    public void Shake(float seconds)
    {
        // Stopping a running shake first keeps two coroutines from moving the camera at once. The
        // new one still ends by restoring the base position.
        if (_shakeCoroutine != null)
        {
            StopCoroutine(_shakeCoroutine);
        }
        _shakeCoroutine = StartCoroutine(ShakeCoroutine(seconds));
    }

    IEnumerator ShakeCoroutine(float seconds)
    {
        // Time grows by each frame's delta. A duration of 0 or less runs no frame and resets the
        // position at once.
        for (float time = 0f; time < seconds; time += Time.deltaTime)
        {
            // Each axis is offset by a random value in [-0.1, 0.1], and z is left at the base
            // value.
            transform.localPosition = _basePosition + new Vector3(Random.Range(-SHAKE_RANGE, SHAKE_RANGE), Random.Range(-SHAKE_RANGE, SHAKE_RANGE));
            yield return null;
        }
        transform.localPosition = _basePosition;
        // Clearing the handle tells Shake that nothing is running.
        _shakeCoroutine = null;
    }
}
