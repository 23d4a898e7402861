/*
 * Animates a text mesh through a small state machine: it shrinks from a large scale while fading
 * in, optionally holds, then shrinks to nothing. Init chooses the starting state and prepares
 * scale and alpha, Update advances one step per frame, and Clear ends the run. The type field
 * decides what follows the fade-in, and LoopHandler's quality setting chooses between animating
 * and jumping straight to each end state.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SimpleTextHandler : MonoBehaviour
{
	public virtual void  Awake()
	{
		// Caches the renderer of textTransform, not of this object, cast to MeshRenderer.
		this.textRenderer = (MeshRenderer)this.textTransform.GetComponent<Renderer>();
	}

	/// <summary>
	/// Enables the component and renderer, and calls Awake itself if the renderer is not cached
	/// yet.
	/// </summary>
	public virtual void  Init( int fadeState )
	{
		base.enabled = true;
		this.state = fadeState;
		
		if (this.textRenderer == null)
		{
			this.Awake();
		}
		this.textRenderer.enabled = true;
		if (fadeState == SimpleTextHandler.START_FADE_IN)
		{
			// Fade-in starts at scale 5 and fully transparent; Update lowers acceleration, which
			// doubles as the scale, down to 1.
			this.acceleration = 5f;
			this.textTransform.localScale = new Vector3(5, 5, 5);
			float alpha = 0;
			Color color = textRenderer.material.color;
			color.a = alpha;
			textRenderer.material.color = color;
		}
		else if (fadeState == SimpleTextHandler.START_FADE_OUT)
		{
			this.acceleration = 1f;
			this.textTransform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			this.acceleration = 1f;
		}
		this.timer = 0;
	}

	public virtual void  Update()
	{
		float deltaTime = Time.deltaTime;
		// Caps the step at 0.0625 s so a long frame cannot skip most of an animation.
		if (!(deltaTime <= 0.0625f)) { deltaTime = 0.0625f; }
		if (this.state == SimpleTextHandler.START_FADE_IN)
		{
			if (LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY)
			{
				// At 10 per second the scale falls from 5 to 1 in 0.4 s, while alpha gains only
				// 0.3 meanwhile.
				this.acceleration -= (deltaTime * 10);
				float alpha = textRenderer.material.color.a + deltaTime * 0.75f;
				Color color = textRenderer.material.color;
				color.a = alpha;
				textRenderer.material.color = color;
				this.textTransform.localScale = new Vector3(acceleration, acceleration, acceleration);
				if (!(textTransform.localScale.x > 1f))
				{
					this.state = SimpleTextHandler.COMPLETE_FADE_IN;
					this.textTransform.localScale = new Vector3( 1f, 1f, 1f);
				}
			}
			else
			{
				this.state = SimpleTextHandler.COMPLETE_FADE_IN;
				this.textTransform.localScale = new Vector3(1f, 1f, 1f);
				float alpha = 1;
				Color color = textRenderer.material.color;
				color.a = alpha;
				textRenderer.material.color = color;
			}
		}
		else if (this.state == SimpleTextHandler.START_FADE_OUT)
		{
			if (LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY)
			{
				// Fade-out only shrinks the scale, from 1 to 0 in 0.4 s at 2.5 per second; alpha
				// is left as it is.
				this.acceleration -= (deltaTime * 2.5f);
				this.textTransform.localScale = new Vector3(acceleration, acceleration, acceleration);
				if (!(textTransform.localScale.x > 0))
				{
					this.state = SimpleTextHandler.COMPLETE_FADE_OUT;
					this.textTransform.localScale = new Vector3(0, 0, 0);
				}
			}
			else
			{
				this.state = SimpleTextHandler.COMPLETE_FADE_OUT;
				this.textTransform.localScale = new Vector3(0, 0, 0);
				float alpha = 0;
				Color color = textRenderer.material.color;
				color.a = alpha;
				textRenderer.material.color = color;
			}
		}
		else if (this.state == SimpleTextHandler.COMPLETE_FADE_IN)
		{
			if (LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY)
			{
				// Alpha climbs at 4 per second, then is clamped to exactly 1; low quality skips
				// this.
				if (!(textRenderer.material.color.a >= 1f))
				{
					float alpha = textRenderer.material.color.a + deltaTime*4;
					Color color = textRenderer.material.color;
					color.a = alpha;
					textRenderer.material.color = color;
				}
				else
				{
					if (textRenderer.material.color.a != 1f)
					{
						float alpha = 1;
						Color color = textRenderer.material.color;
						color.a = alpha;
						textRenderer.material.color = color;
					}
				}
			}
			// Once opaque, TYPE_00 stops while visible, TYPE_01 holds for waitTTL seconds, TYPE_02
			// fades out at once; any other type, including the default NONE, stays here.
			if (!(textRenderer.material.color.a < 1f) && this.type == SimpleTextHandler.TYPE_00)
			{
				this.state = SimpleTextHandler.DONE;
			}
			else if (!(textRenderer.material.color.a < 1f) && this.type == SimpleTextHandler.TYPE_01)
			{
				this.timer += deltaTime;
				if (!(this.timer < this.waitTTL))
				{
					this.timer = 0;
					this.state = SimpleTextHandler.START_FADE_OUT;
				}
			}
			else if (!(textRenderer.material.color.a < 1f) && this.type == SimpleTextHandler.TYPE_02)
			{
				this.state = SimpleTextHandler.START_FADE_OUT;
			}
		}
		else if (this.state == SimpleTextHandler.COMPLETE_FADE_OUT)
		{
			// Clear then replaces DONE with NONE and disables the component.
			this.state = SimpleTextHandler.DONE;
			this.Clear();
		}
	}

	/// <summary>
	/// Stops updates and resets the state; the renderer stays visible only for TYPE_00.
	/// </summary>
	public virtual void  Clear()
	{
		base.enabled = false;
		this.state = SimpleTextHandler.NONE;
		if (this.type != SimpleTextHandler.TYPE_00)
		{
			this.textRenderer.enabled = false;
		}
	}

	public virtual void  OnDisable()
	{
		// Disabling the component from elsewhere also ends any animation in progress.
		this.Clear();
	}

	public virtual void  Main()
	{
	}

	[System.NonSerialized]
	public static int START_FADE_IN;

	[System.NonSerialized]
	public static int COMPLETE_FADE_IN = 1;

	[System.NonSerialized]
	public static int START_FADE_OUT = 2;

	[System.NonSerialized]
	public static int COMPLETE_FADE_OUT = 3;

	[System.NonSerialized]
	public static int DONE = 4;

	[System.NonSerialized]
	public static int NONE = -1;

	[HideInInspector]
	public int state = SimpleTextHandler.NONE;

	[System.NonSerialized]
	public static int TYPE_00;

	[System.NonSerialized]
	public static int TYPE_01 = 1;

	[System.NonSerialized]
	public static int TYPE_02 = 2;

	public int type = SimpleTextHandler.NONE;
	
	public float waitTTL;
	
	private float acceleration;
	
	private float timer;

	public Transform textTransform;

	private MeshRenderer textRenderer;
}
