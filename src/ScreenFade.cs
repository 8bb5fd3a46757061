/*
 * Covers the screen with a tinted quad and fades it in or out over fadeTime. FadeIn and FadeOut
 * are coroutines that update the material's alpha each frame and set isFading. OnPostRender draws
 * the full-screen quad after the camera renders while isFading is true. Each call runs its
 * callback when done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenFade: MonoBehaviour {
    [SerializeField]
	private Material fadeMaterial = null;
    public float fadeTime = 1f;
    public Color fadeColor = new Color(0.01f, 0.01f, 0.01f, 1f);

    private bool isFading;
    private YieldInstruction fadeInstruction = new WaitForEndOfFrame();

	public IEnumerator FadeIn(Action onFadeIn) {
        float elapsedTime = 0f;
        fadeMaterial.color = fadeColor;
        Color color = fadeColor;
        isFading = true;
        // The screen holds the solid fade color for one second before it starts to clear.
        yield return new WaitForSeconds(1f);
        while (elapsedTime < fadeTime)
        {
            yield return fadeInstruction;
            elapsedTime += Time.deltaTime;
            // Alpha falls from 1 to 0; with fadeTime 1 and 0.25 s elapsed, alpha is 0.75.
            color.a = 1f - Mathf.Clamp01(elapsedTime / fadeTime);
            fadeMaterial.color = color;
        }
        isFading = false;
        if (onFadeIn != null)
        {
            onFadeIn();
        }
	}

	public IEnumerator FadeOut(Action onFadeOut) {
        float elapsedTime = 0f;
        fadeMaterial.color = fadeColor;
        Color color = fadeColor;
        isFading = true;
        while (elapsedTime < fadeTime)
        {
            yield return fadeInstruction;
            elapsedTime += Time.deltaTime;
            // Alpha rises from 0 to 1, the reverse of FadeIn.
            color.a = Mathf.Clamp01(elapsedTime / fadeTime);
            fadeMaterial.color = color;
        }
        yield return new WaitForSeconds(0.5f);
        if (onFadeOut != null)
        {
            // isFading is cleared only when a callback is given, so without one the overlay stays
            // drawn at full alpha.
            isFading = false;
            onFadeOut();
        }
    }

	private void OnPostRender() {
		if (isFading) {
            fadeMaterial.SetPass(0);
            GL.PushMatrix();
            // LoadOrtho maps the screen to 0 to 1 on both axes, so the four vertices below cover
            // the whole view.
            GL.LoadOrtho();
            GL.Color(fadeMaterial.color);
            GL.Begin(GL.QUADS);
            GL.Vertex3(0, 0, -12f);
            GL.Vertex3(0, 1, -12f);
            GL.Vertex3(1, 1, -12f);
            GL.Vertex3(1, 0, -12f);
            GL.End();
            GL.PopMatrix();
        }
	}
}
