/*
 * Slides screenTransform along its local x axis to move a screen on or off. Init picks the
 * direction. A fade-in starts at xPos minus 1 and moves right until x reaches 0, after which the
 * component clears itself. A fade-out starts from x = 0 and moves toward endXPos plus 1, then
 * rests in DONE while staying enabled. The acceleration field holds the current x position, and
 * accelFactor is a constant speed in units per second.
 */
using UnityEngine;

[System.Serializable]
public class ScreenTransition : MonoBehaviour
{
  [System.NonSerialized]
  public static int START_FADE_IN = 0;

  [System.NonSerialized]
  public static int NONE = -1;
  [System.NonSerialized]
  public static int COMPLETE_FADE_IN = 1;
  [System.NonSerialized]
  public static int START_FADE_OUT = 2;
  [System.NonSerialized]
  public static int COMPLETE_FADE_OUT = 3;
  [System.NonSerialized]
  public static int DONE = 4;

  // Private properties
  [HideInInspector]
  public int state = ScreenTransition.NONE;
  private float startXPos;
  private float endXPos;
  /// <summary>
  /// Current x position of the screen, written to localPosition each frame.
  /// </summary>
  private float acceleration;
  private float accelFactor;

  // Editor members
  public Transform screenTransform;
  private Transform camTransform;

  public virtual void  Awake()
  {
    camTransform = Camera.main.GetComponent<Transform>();
  }
  /* Other functions */
  public virtual void  SetStartPos(float xPos)
  {
    startXPos = xPos;
    // Vector3.left.x is -1, so xPos = -4 places the screen at x = -5.
    screenTransform.localPosition = new Vector3( Vector3.left.x + startXPos, screenTransform.localPosition.y, screenTransform.localPosition.z );
  }

  public virtual void  Init(int fadeState, float accFact, float xPos)
  {
    enabled = true;
    state = fadeState;
    if ( state == START_FADE_IN )
    {
      startXPos = xPos;
      screenTransform.localPosition = new Vector3( Vector3.left.x + startXPos, screenTransform.localPosition.y, screenTransform.localPosition.z );
      acceleration = Vector3.left.x + startXPos;
    }
    else
    if ( state == START_FADE_OUT )
    {
      endXPos = xPos;
      // A fade-out always counts from x = 0, the spot where a finished fade-in snaps, not from the
      // current position.
      acceleration = 0;
    }
    else
    acceleration = 0;
    accelFactor = accFact;
  }

  public virtual void  Update()
  {
    float deltaTime = Time.deltaTime;
    if ( deltaTime > 0.0625f ) deltaTime = 0.0625f;
    if ( state == START_FADE_IN )
    {
      // Example: starting at -5 with accelFactor 10, x reaches 0 after 0.5 s and is snapped to
      // exactly 0; a start at or right of 0 finishes on the first frame.
      acceleration += deltaTime * accelFactor;
      screenTransform.localPosition = new Vector3( acceleration, screenTransform.localPosition.y, screenTransform.localPosition.z );
      if ( !( screenTransform.localPosition.x < 0 ) )
      {
        state = COMPLETE_FADE_IN;
        screenTransform.localPosition = new Vector3( 0, screenTransform.localPosition.y, screenTransform.localPosition.z );
        acceleration = 0;
      }
    }
    else
    if ( state == START_FADE_OUT )
    {
      // From left to right
      if ( endXPos >= 0 ) acceleration += deltaTime * accelFactor;
      else
      // From right to left
      if ( endXPos < 0 ) acceleration -= deltaTime * accelFactor;
      screenTransform.localPosition = new Vector3( acceleration, screenTransform.localPosition.y, screenTransform.localPosition.z );
      // From left to right
      if ( endXPos >= 0 )
      {
        // Vector3.right.x is 1, so the target is endXPos + 1; for endXPos = 2 and accelFactor 6,
        // the screen goes from 0 to 3 in 0.5 s.
        if ( !( screenTransform.localPosition.x < Vector3.right.x + endXPos ) )
        {
          state = COMPLETE_FADE_OUT;
          screenTransform.localPosition = new Vector3( Vector3.right.x + endXPos, screenTransform.localPosition.y, screenTransform.localPosition.z );
        }
      }
      else
      // From right to left
      if ( endXPos < 0 )
      {
        // For a negative endXPos the screen moves left to endXPos + 1; if that target is at or
        // right of 0, the first frame already meets it and snaps there.
        if ( !( screenTransform.localPosition.x > Vector3.right.x + endXPos ) )
        {
          state = COMPLETE_FADE_OUT;
          screenTransform.localPosition = new Vector3( Vector3.right.x + endXPos, screenTransform.localPosition.y, screenTransform.localPosition.z );
        }
      }
    }
    else
    if ( state == COMPLETE_FADE_IN || state == COMPLETE_FADE_OUT )
    {
      // A finished fade-in disables itself on the next frame, while a finished fade-out stays in
      // DONE with the screen held at its target.
      if ( state == COMPLETE_FADE_IN ) Clear();
      else
      state = DONE;
    }
  }

  public virtual void  Clear()
  {
    enabled = false;
    state = ScreenTransition.NONE;
  }

  public virtual void  OnDisable()
  {
    // This only resets the state; enabling the component again does nothing until Init is called.
    Clear();
  }
}
