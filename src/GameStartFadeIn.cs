/*
 * Fades a full-screen image from opaque to transparent over FADE_TIME seconds. When the fade ends,
 * it sets the game to the Home state and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GameStartFadeIn : MonoBehaviour
{
    const float FADE_TIME = 0.5f;

    Image _image;
    float _fadeDeltaTime;

    private void Start()
    {
        _image = GetComponent<Image>();
        _image.enabled = true;
    }

    private void Update()
    {
        // This uses scaled time, so the fade stalls while Time.timeScale is 0.
        _fadeDeltaTime += Time.deltaTime;
        if (_fadeDeltaTime >= FADE_TIME)
        {
            // The state is changed and the object destroyed before any alpha update, so Home is
            // set only once.
            PB_GameController.instance.SetState(GameState.Home);
            Destroy(gameObject);
            return;
        }

        var color = _image.color;
        // Alpha falls linearly; for example, 0.25 s into the 0.5 s fade it is 1 - 0.5 = 0.5.
        color.a = 1 - (_fadeDeltaTime / FADE_TIME);
        _image.color = color;
    }
}
