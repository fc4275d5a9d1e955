using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: for the given seconds its local position moves by a small random offset each
/// frame, then it goes back where it was.
/// </summary>
public class CameraShake : Singleton<CameraShake>
{
    [SerializeField]
    private float magnitude = 0.1f;

    private Vector3 restPosition;
    private float shakeTime;

    public void Shake(float seconds)
    {
        // A shake during a shake keeps the first rest position.
        if (shakeTime <= 0)
        {
            restPosition = transform.localPosition;
        }

        shakeTime = seconds;
    }

    private void Update()
    {
        if (shakeTime <= 0)
            return;

        shakeTime -= Time.deltaTime;

        if (shakeTime > 0)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * magnitude;
        }
        else
        {
            transform.localPosition = restPosition;
        }
    }
}
