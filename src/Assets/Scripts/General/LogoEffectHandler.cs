/*
 * Fades a logo sprite in, holds it and fades it out, stepping state from START to DONE on timers
 * so that other code can poll state. Init starts the effect and Clear hides it.
 */
using UnityEngine;

[System.Serializable]
public class LogoEffectHandler : MonoBehaviour
{
	[System.NonSerialized]
	public static int NONE = -1;
	[System.NonSerialized]
	public static int START = 0;
	[System.NonSerialized]
	public static int FADE_IN = 1;
	[System.NonSerialized]
	public static int SHOW = 2;
	[System.NonSerialized]
	public static int FADE_OUT = 3;
	[System.NonSerialized]
	public static int DONE = 4;

	// Seconds spent in START, FADE_IN, SHOW and FADE_OUT
	private static float[] STATE_TTL = { 0.5f, 0.75f, 1.0f, 0.75f };

	[HideInInspector]
	public int state = NONE;
	private float timer;

	// Editor members
	public SpriteRenderer logoRenderer;

	public void Init()
	{
		enabled = true;
		state = START;
		timer = 0;
		logoRenderer.enabled = true;
		SetAlpha(0);
	}

	public void Update()
	{
		float deltaTime = Time.deltaTime;
		// Caps each frame's step at 0.0625 s, so a long frame advances the fade by at most that.
		if (deltaTime > 0.0625f) deltaTime = 0.0625f;
		if (state < START || state >= DONE) return;
		timer += deltaTime;
		// The timer restarts at 0 with the excess dropped, so at most one state passes per frame.
		// For example, 0.375 s into FADE_IN gives alpha 0.5.
		if (timer >= STATE_TTL[state])
		{
			timer = 0;
			state++;
		}
		if (state == FADE_IN) SetAlpha(timer / STATE_TTL[FADE_IN]);
		else if (state == SHOW) SetAlpha(1);
		else if (state == FADE_OUT) SetAlpha(1 - timer / STATE_TTL[FADE_OUT]);
		else SetAlpha(0);
	}

	private void SetAlpha(float alpha)
	{
		Color color = logoRenderer.color;
		color.a = Mathf.Clamp01(alpha);
		logoRenderer.color = color;
	}

	public void Clear()
	{
		enabled = false;
		state = NONE;
		logoRenderer.enabled = false;
	}
}
