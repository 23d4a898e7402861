/*
 * Plays a one-shot pop-in animation for a text mesh and its shadow, then hides it. Init puts the
 * component into the fade-in state and restores the pose that Awake cached. Update then waits
 * waitTTL seconds, shrinks and fades the text in, and floats it upward for clearTTL seconds.
 * Finally Clear disables the component and deactivates its object. Init runs from Start or
 * OnBecameVisible when the matching flag is set, or from other code, and every alpha change copies
 * the text's alpha onto the shadow.
 */
using UnityEngine;

[System.Serializable]
public class ScoreOnScreenHandler : MonoBehaviour
{
  [System.NonSerialized]
  public static int START_FADE_IN = 0;

  /// <summary>
  /// When true, the animation keeps running while LoopHandler.gameInPause is set.
  /// </summary>
  public bool ignorePause = false;

  public bool useStart = false;
  public bool useOnBecameVisible = false;
  [System.NonSerialized]
  public static int NONE   = -1;
  [System.NonSerialized]
  public static int FLOAT_UP = 1;
  [System.NonSerialized]
  public static int DONE  = 2;

  // Private properties
  [HideInInspector]
  public int state = ScoreOnScreenHandler.NONE;

  // Editor members
  public float waitTTL = 1.0f;
  public float clearTTL = 1.0f;
  /// <summary>
  /// Current uniform scale during the shrink; Init sets it to 5 and Update lowers it by 10 per
  /// second.
  /// </summary>
  private float acceleration;
  private float waitTimer;
  private float clearTimer;
  private Vector3 defaultPosition = Vector3.zero;
  private Vector3 defaultScale = Vector3.zero;
  public Transform textTransform;
  private MeshRenderer textRenderer;
  public MeshRenderer textShadowRenderer;

  /// <summary>
  /// Caches the rest position and scale so each Init can put the text back after an earlier
  /// float-up.
  /// </summary>
  public virtual void  Awake()
  {
    textRenderer = textTransform.GetComponent<MeshRenderer>();
    defaultPosition = textTransform.localPosition;
    defaultScale = textTransform.localScale;
  }

  public virtual void  Start()
  {
    if ( useStart ) Init( START_FADE_IN );
  }

  public virtual void  Init( int fadeState )
  {
    enabled = true;
    state = fadeState;
    // Init can run before Unity has called Awake, for example on an object that has never been
    // active, so the cache is filled on demand.
    if ( textRenderer == null )
    {
      Awake();
    }
    // Only the fade-in start hides the text; other states keep the current alpha.
    if ( fadeState == START_FADE_IN )
    {
      acceleration = 5.0f;
      textTransform.localScale = new Vector3( 2, 2, 2 );
      Color textColor = textRenderer.material.color;
      textColor.a = 0;
      Color outlineColor;
      textRenderer.material.color = textColor;
      float colAlpha = textRenderer.material.color.a;
      outlineColor = textShadowRenderer.material.color;
      outlineColor.a = colAlpha;
      textShadowRenderer.material.color = outlineColor;
    }
    waitTimer = 0;
    clearTimer = 0;
    textTransform.localPosition = defaultPosition;
    // The rest scale is restored for every state, so the text keeps its default scale while
    // waiting and jumps to about 5 on the first shrink frame.
    textTransform.localScale = defaultScale;
  }

  public virtual void  Update()
  {
    if ( LoopHandler.gameInPause && !ignorePause ) return ;
    float deltaTime = Time.deltaTime;
    // Frame time is capped at 0.0625 s so one long frame cannot skip most of an animation step.
    if ( deltaTime > 0.0625f ) deltaTime = 0.0625f;
    if ( state == START_FADE_IN )
    {
      waitTimer += deltaTime;
      // Until waitTTL has passed, the text stays invisible and still.
      if ( !( waitTimer < waitTTL ) )
      {
        if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
        {
          // Example at 60 fps: the scale falls from 5 by about 0.17 per frame and reaches 1 after
          // 0.4 s, while alpha rises 4 per second and passes 1 after 0.25 s.
          acceleration -= deltaTime * 10;
          Color textColor;
          float colorA = textRenderer.material.color.a + deltaTime * 4;
          textColor = textRenderer.material.color;
          textColor.a = colorA;
          textRenderer.material.color = textColor;
          float colAlpha = textRenderer.material.color.a;
          Color outlineColor = textShadowRenderer.material.color;
          outlineColor.a = colAlpha;
          textShadowRenderer.material.color = outlineColor;
          textTransform.localScale = new Vector3( acceleration, acceleration, acceleration );
          // Snapping to exactly 1 removes the undershoot of the last step.
          if ( !( textTransform.localScale.x > 1.0f ) )
          {
            state = FLOAT_UP;
            textTransform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          }
        }
        else
        {
          // Low quality skips the shrink and shows the text at full opacity in one frame.
          state = FLOAT_UP;
          textTransform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          float colorA = 1.0f;
          Color textColor = textRenderer.material.color;
          textColor.a = colorA;
          textRenderer.material.color = textColor;
          float colAlpha = textRenderer.material.color.a;
          Color outlineColor = textShadowRenderer.material.color;
          outlineColor.a = colAlpha;
          textShadowRenderer.material.color = outlineColor;
        }
      }
    }
    else
    if ( state == FLOAT_UP )
    {
      clearTimer += deltaTime;
      // The text rises 0.04 local units per second, so a clearTTL of 1 lifts it by 0.04.
      if ( !( clearTimer < clearTTL ) )
      {
        state = DONE;
      }
      else
      {
        float localPosY = textTransform.localPosition.y + deltaTime * 0.04f;
        Vector3 localPos = textTransform.localPosition;
        localPos.y = localPosY;
        textTransform.localPosition = localPos;
      }
    }
    else
    if ( state == DONE )
    {
      // DONE is set in one frame and acted on in the next, so Clear runs one frame after the
      // float-up ends.
      state = DONE;
      Clear();
    }
  }

  public virtual void  Clear()
  {
    // The object is deactivated, so it stays hidden until something reactivates it and calls Init
    // again.
    enabled = false;
    state = ScoreOnScreenHandler.NONE;
    gameObject.SetActive(false);
  }

  public virtual void  OnBecameVisible()
  {
    // With the flag set, the animation restarts each time a renderer on this object becomes
    // visible to a camera.
    if ( useOnBecameVisible ) Init( START_FADE_IN );
  }
}
