/*
 * Starts a coroutine that each frame adds deltaTime / FadeTime to Alpha, clamped at 1, then loads
 * the level by index; from 0 with FadeTime 2 that takes about two seconds.
 */
using UnityEngine;
using System.Collections;

public class AutoFadeAlternative : MonoBehaviour
{
    public float FadeTime = 1f;
    public float Alpha;

    //Fades the screen out, then loads the level
    public void Generate_DefaultSpeed(int Level)
    {
        StartCoroutine(FadeAndLoad(Level));
    }

    IEnumerator FadeAndLoad(int Level)
    {
        while (Alpha < 1)
        {
            Alpha = Mathf.Clamp01(Alpha + Time.deltaTime / FadeTime);
            yield return null;
        }
        Application.LoadLevel(Level);
    }
}
