/*
 * At Start, picks one random gradient for the line renderer and sets the fog colour to that
 * gradient's start colour; the gradients array must not be empty.
 */
using UnityEngine;

public class LevelTheme : MonoBehaviour
{

    [SerializeField]
    private LineRenderer lineRenderer;

    [Header("Backgound colors")]
    [SerializeField]
    private Gradient[] gradients;

    private void Start()
    {

        int i = Random.Range(0, gradients.Length);

        lineRenderer.colorGradient = gradients[i];
        RenderSettings.fogColor = gradients[i].Evaluate(0);
    }


}
