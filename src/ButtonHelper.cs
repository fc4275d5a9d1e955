/*
 * Plays the SoundManager button sound on each click of this object's Button, adding the listener
 * on enable and removing it on disable so that toggling the object never stacks listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHelper : MonoBehaviour
{
    private Button _button;
    private void OnEnable()
    {
        if (_button == null)
        {
            _button = GetComponent<Button>();
        }

        _button.onClick.AddListener(PlaySound);
    }

    private void OnDisable()
    {
        _button.onClick.RemoveListener(PlaySound);
    }

    private void PlaySound()
    {

        SoundManager.Instance.PlayButton();
    }

}
