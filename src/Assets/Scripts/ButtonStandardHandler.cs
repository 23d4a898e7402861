/*
 * Plays a press animation and sound on a sprite button. Init sets state to PRESSED and plays the
 * sound. Update runs the chosen effect until it finishes and moves to WAITING, and on the next
 * frame it calls Clear(false), which disables the component. Clear(true) also drops the selection
 * and restores both color and scale.
 */
using UnityEngine;

[System.Serializable]
public class ButtonStandardHandler : MonoBehaviour 
{
	public static int RELEASED = 0;
	public static int WAITING = -1; //To avoid a button from being pressed too soon
	public static int PRESSED = 1;
	public static int SELECTED = 2; //The button stays in this state until released
	
	[HideInInspector]
	public int state = RELEASED;
	
	public static int FX_NONE = -1;
	public static int COLOR_CHANGE = 0;
	public static int SCALE_DOWN = 1;
	
	private int graphicFxType = COLOR_CHANGE;
	
	public bool isSelected = false;
	[HideInInspector]
	public bool selectionOn = false;
	
	public Color pressedColor = Color.cyan;
	public Color baseColor = Color.white;
	private float changeColorTimer = 0;
	
	//Scale
	private Vector3 baseScale = Vector3.zero;
	
	//Transforms
	private SpriteRenderer buttonRenderer;
	private Transform buttonTransform;
	
	public void Awake()
	{
		buttonRenderer = GetComponent<SpriteRenderer>();
		buttonTransform = GetComponent<Transform>();
		
		if(buttonRenderer != null)
			baseColor = buttonRenderer.color;
		
		baseScale = buttonTransform.localScale;
	}
	
	public void Init(int sfxType)
	{
		// Runs Awake first when Init is called before Unity has, so the cached components and the
		// base color exist.
		if(buttonTransform == null)
			Awake();
		
		enabled = true;
		state = PRESSED;
		graphicFxType = COLOR_CHANGE;
		
		changeColorTimer = 0;
		
		if(buttonRenderer != null)
			buttonRenderer.color = baseColor;
		
		// sfxType 0 and 1 each pick a sound; any other value plays none.
		if(sfxType == 0)
			AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
		else
		if(sfxType == 1)
			AudioManager.PlaySoundFX(AudioManager.UI_TOUCH_TO_START);
	}
	
	public void Init(int gfxType, int sfxType)
	{
		if(buttonTransform == null)
			Awake();
		
		enabled = true;
		state = PRESSED;
		graphicFxType = gfxType;
		
		changeColorTimer = 0;
		
		if(buttonRenderer != null)
			buttonRenderer.color = baseColor;

		AudioManager.PlaySoundFX(sfxType);
	}
	
	public void Update()
	{
		float deltaTime = Time.deltaTime;
		if(deltaTime > 0.0625f)
			deltaTime = 0.0625f;
		
		if(state == PRESSED)
		{
			if(graphicFxType == COLOR_CHANGE)
			{
				// Lerp clamps its factor to 1, so the color reaches pressedColor exactly after
				// 0.25 s, which the equality check below relies on.
				changeColorTimer += deltaTime*4;
				
				if(buttonRenderer != null)
					buttonRenderer.color = Color.Lerp(baseColor, pressedColor, changeColorTimer);
				
				if(buttonRenderer != null && buttonRenderer.color == pressedColor)
					state = WAITING;
			}
			else
			if(graphicFxType == SCALE_DOWN)
			{
				Vector3 currentScale = buttonTransform.localScale;
				// Shrinks x and y by 4·deltaTime of the current size. At the 0.0625 cap, a scale
				// of 1 goes to 0.75, then 0.5625, which passes 0.7 and is snapped to it.
				buttonTransform.localScale -= new Vector3(currentScale.x*deltaTime*4, currentScale.y*deltaTime*4, 0);
				
				if(buttonTransform.localScale.x <= baseScale.x*0.7 && buttonTransform.localScale.y <= baseScale.y*0.7)
				{
					state = WAITING;
					buttonTransform.localScale = baseScale*0.7f;
				}
			}
			else
				state = WAITING;
		}
		else
		if(state == WAITING)
			Clear(false);
	}
	
	public void Clear(bool full)
	{
		if(!full)
		{
			enabled = false;
			state = RELEASED;
				
			if(selectionOn && !isSelected)
				isSelected = true;
			
			changeColorTimer = 0;
				
			// The else below pairs with this if, so the base scale is restored only when the color
			// is not reset here and the effect is SCALE_DOWN. A selected button keeps its pressed
			// color.
			if(selectionOn == false && graphicFxType == COLOR_CHANGE && buttonRenderer != null)
					buttonRenderer.color = baseColor;
		else
		if(graphicFxType == SCALE_DOWN)
					buttonTransform.localScale = baseScale;
		
		}
		else
		{
			enabled = false;
			state = RELEASED;
			isSelected = false;
			
			changeColorTimer = 0;
			
			if(buttonRenderer != null)
				buttonRenderer.color = baseColor;
		
			buttonTransform.localScale = baseScale;
		}
	}
	
	
}
