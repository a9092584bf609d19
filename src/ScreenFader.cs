/*
 * Fades the Fader image by changing its alpha once per frame, not per second. A fade-in adds
 * FadeSpeed/2 per frame and a fade-out subtracts FadeSpeed*2. The component disables itself when
 * idle, so Update runs only during a fade, and callers poll the done flags, as MoveToGameScene
 * does with FadingInDone.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour 
{
	public Image Fader;
	public bool FadingIn;
	public bool FadingOut;
	public bool StartFadedIn;
	public bool FadingInDone;
	public bool FadingOutDone;
	public float FadeSpeed = 0.1f;
	public bool StartWithFadeOut = true;
	Color FC;

    void Start()
    {
		// The component starts disabled; StartFadeOut enables it again when StartWithFadeOut is
		// set.
		enabled = false;
		FC = Fader.color;
		FC.a = 0;
		if (StartWithFadeOut) {
			FC.a = 0.99f;
			Fader.color = FC;
			StartFadeOut();
		}
		if (StartFadedIn) {
			FC.a = 0.99f;
			Fader.color = FC;
		}
		Fader.color = FC;
    }
    public void StartFadeIn()
    {
        FadingIn = true;
		FadingOut = false;
		FadingInDone = false;
		FadingOutDone = false;
        Fader.enabled = true;
        enabled = true;
    }
    public void StartFadeOut()
    {
        FadingIn = false;
        FadingOut = true;
        FadingInDone = false;
        FadingOutDone = false;
        Fader.enabled = true;
        enabled = true;
    }
	 
	 /// <summary>
	 /// Clears the fader at once and marks the fade-out as done without animating.
	 /// </summary>
	 public void SetAlphaZero (){
		FC = Fader.color;
		FC.a = 0;
		Fader.color = FC;
		FadingOutDone = true;
        FadingIn = false;
        FadingOut = false;
		Fader.enabled = false;
		enabled = false;
	}

    void Update()
    {
        FC = Fader.color;
        if (FadingIn)
        {
            // With FadeSpeed 0.1, a fade-in from zero takes about 20 frames, and a fade-out from
            // 0.99 takes 5 frames.
            FC.a += FadeSpeed / 2;
        }
        if (FadingOut)
        {
            FC.a -= FadeSpeed * 2;
        }

        Fader.color = FC;
        if (FC.a <= 0 && FadingOut)
        {
            FadingOutDone = true;
            FadingIn = false;
            FadingOut = false;
            Fader.enabled = false;
			enabled = false;
        }
        if (FC.a >= 1 && FadingIn)
        {
            FadingInDone = true;
            FadingIn = false;
            FadingOut = false;
			// At the end of a fade-in, the image stays enabled and opaque, so the screen remains
			// covered.
			enabled = false;
        }

    }
}
