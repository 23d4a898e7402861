/*
 * Shows a two-line notification or a spoken countdown, animating two text meshes with zooms and
 * fades. Init makes both texts active, transparent and scaled to 2, then Update steps a state
 * machine. Message 1 shrinks to scale 1 while fading in, waits fadeWaitTTL, then grows back to 2
 * while fading out; message 2 goes through the same three phases, and the run ends in DONE.
 * TYPE_NOTIFY_01 brings message 2 in during message 1's fade-out. TYPE_NOTIFY_02 first repeats
 * message 1 with three entries of countdownMessages and plays a voice clip on each. Low graphics
 * quality replaces each animation with an instant change.
 */
using UnityEngine;

[System.Serializable]
public class Simple2TextHandler : MonoBehaviour
{
  [System.NonSerialized]
  public static int MSG01_FADE_IN = 0;

  [System.NonSerialized]
  public static int NONE = -1;
  [System.NonSerialized]
  public static int MSG01_FADE_WAIT = 1;
  [System.NonSerialized]
  public static int MSG01_FADE_OUT = 2;
  [System.NonSerialized]
  public static int MSG02_FADE_IN = 3;
  [System.NonSerialized]
  public static int MSG02_FADE_WAIT = 4;
  [System.NonSerialized]
  public static int MSG02_FADE_OUT = 5;
  [System.NonSerialized]
  public static int DONE = 6;
  [System.NonSerialized]
  public static int TYPE_NOTIFY_01 = 0;
  [System.NonSerialized]
  public static int TYPE_NOTIFY_02 = 1;

  // Private properties
  [HideInInspector]
  public int state = Simple2TextHandler.NONE;
  /// <summary>
  /// Notification type chosen by Init; it stays NONE until then, and any value other than the two
  /// TYPE codes ends the run after message 1.
  /// </summary>
  private int type = Simple2TextHandler.NONE;
  /// <summary>
  /// Shared by both wait phases and reset to 0 when each wait ends.
  /// </summary>
  private float fadeWaitTimer;
  private float fadeWaitTTL;
  /// <summary>
  /// Uniform zoom scale of the text being animated; Init and the end of each wait set it to 2.
  /// </summary>
  private float acceleration;
  /// <summary>
  /// Countdown index for TYPE_NOTIFY_02 that picks the next countdownMessages entry and the voice
  /// clip; it runs from 2 down to -1.
  /// </summary>
  private int countdownCounter = 2;

  // Inspector properties
  public string[] countdownMessages = new string[ 3 ];
  public TextMesh textMsg01;
  public TextMesh textMsg02;
  public Transform textMsg01Transform;
  public Transform textMsg02Transform;
  private MeshRenderer textMsg01Renderer;
  private MeshRenderer textMsg02Renderer;

  public virtual void  Awake()
  {
    // The cast throws if the renderer is not a MeshRenderer.
    textMsg01Renderer = (MeshRenderer) textMsg01Transform.GetComponent<Renderer>();
    textMsg02Renderer = (MeshRenderer) textMsg02Transform.GetComponent<Renderer>();
  }

  /// <summary>
  /// Resets every timer and the countdown, so calling Init again restarts the sequence from message
  /// 1.
  /// </summary>
  public virtual void  Init(int notifyType)
  {
    enabled = true;
    state = Simple2TextHandler.MSG01_FADE_IN;
    type = notifyType;
    fadeWaitTimer = 0f;
    fadeWaitTTL = 1.0f;
    acceleration = 2.0f;
    countdownCounter = 2;
    textMsg01Renderer.gameObject.SetActive(true);
    textMsg01Renderer.enabled = true;
    float colorA = 0;
    Color textColor = textMsg01Renderer.material.color;
    textColor.a = colorA;
    textMsg01Renderer.material.color = textColor;
    textMsg01Transform.localScale = new Vector3( 2, 2, 2 );
    textMsg02Renderer.gameObject.SetActive(true);
    textMsg02Renderer.enabled = true;
    colorA = 0;
    Color tempColor02 = textMsg02Renderer.material.color;
    tempColor02.a = colorA;
    textMsg02Renderer.material.color = tempColor02;
    textMsg02Transform.localScale = new Vector3( 2, 2, 2 );
  }
  /// <summary>
  /// The wait time is set after Init because Init resets it to 1 second.
  /// </summary>
  public virtual void  Init(int notifyType, float waitTTL, string msgText01, string msgText02)
  {
    textMsg01.text = msgText01;
    textMsg02.text = msgText02;
    Init( notifyType );
    fadeWaitTTL = waitTTL;
  }
  public virtual void  Init(int notifyType, float waitTTL, string msgText01, string msgText02, Color msgColor01, Color msgColor02)
  {
    textMsg01.text = msgText01;
    textMsg02.text = msgText02;
    Init( notifyType );
    fadeWaitTTL = waitTTL;
    // These colours replace the zero alpha that Init just set, so their alpha is where each
    // message starts its fade-in.
    textMsg01Renderer.material.color = msgColor01;
    textMsg02Renderer.material.color = msgColor02;
  }

  /* Game states */

  public virtual void  Update()
  {
    // Pause always freezes this animation; there is no override flag.
    if ( LoopHandler.gameInPause ) return ;
    float deltaTime = Time.deltaTime;
    // Frame time is capped at 0.0625 s so one long frame cannot skip a whole phase.
    if ( deltaTime > 0.0625f ) deltaTime = 0.0625f;
    if ( state == MSG01_FADE_IN )
    {
      if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
      {
        // The scale falls from 2 at 10 per second and reaches 1 after 0.1 s, while alpha rises
        // only to about 0.2; the wait phase finishes the fade.
        acceleration -= deltaTime * 10;
        float colorA = textMsg01Renderer.material.color.a + deltaTime * 2.0f;
        Color textColor = textMsg01Renderer.material.color;
        textColor.a = colorA;
        textMsg01Renderer.material.color = textColor;
        textMsg01Transform.localScale = new Vector3( acceleration, acceleration, acceleration );
        if ( !( textMsg01Transform.localScale.x > 1.0f ) )
        {
          state = MSG01_FADE_WAIT;
          textMsg01Transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          // Countdown voices: counter 1 plays VOICE_01_THREE, 0 plays VOICE_02_TWO and -1 plays
          // VOICE_03_ONE; the first pass, with counter 2, is silent.
          if ( type == Simple2TextHandler.TYPE_NOTIFY_02 )
          {
            if ( countdownCounter == 1 ) AudioManager.PlaySoundFX( AudioManager.VOICE_01_THREE );
            else
            if ( countdownCounter == 0 ) AudioManager.PlaySoundFX( AudioManager.VOICE_02_TWO );
            else
            if ( countdownCounter == -1 ) AudioManager.PlaySoundFX( AudioManager.VOICE_03_ONE );
          }
        }
      }
      else
      {
        state = MSG01_FADE_WAIT;
        textMsg01Transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        float colorA = 1.0f;
        Color textColor = textMsg01Renderer.material.color;
        textColor.a = colorA;
        textMsg01Renderer.material.color = textColor;
        if ( type == Simple2TextHandler.TYPE_NOTIFY_02 )
        {
          if ( countdownCounter == 1 ) AudioManager.PlaySoundFX( AudioManager.VOICE_01_THREE );
          else
          if ( countdownCounter == 0 ) AudioManager.PlaySoundFX( AudioManager.VOICE_02_TWO );
          else
          if ( countdownCounter == -1 ) AudioManager.PlaySoundFX( AudioManager.VOICE_03_ONE );
        }
      }
    }
    else
    if ( state == MSG01_FADE_WAIT )
    {
      fadeWaitTimer += deltaTime;
      // The wait time counts from the moment the zoom ends and runs in parallel with the rest of
      // the fade-in below.
      if ( !( fadeWaitTimer < fadeWaitTTL ) )
      {
        state = MSG01_FADE_OUT;
        fadeWaitTimer = 0;
        acceleration = 2.0f;
      }
      if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
      {
        // From about 0.2 alpha at 1.5 per second, the text is opaque after roughly 0.53 s; a value
        // past 1 is pulled back to exactly 1.
        if ( !( textMsg01Renderer.material.color.a >= 1.0f ) )
        {
          float colorA = textMsg01Renderer.material.color.a + deltaTime * 1.5f;
          Color textColor;
          textColor = textMsg01Renderer.material.color;
          textColor.a = colorA;
          textMsg01Renderer.material.color = textColor;
        }
        else
        {
          if ( textMsg01Renderer.material.color.a != 1.0f )
          {
            float colorA = 1.0f;
            Color tempColor01 = textMsg01Renderer.material.color;
            tempColor01.a = colorA;
            textMsg01Renderer.material.color = tempColor01;
          }
        }
      }
    }
    else
    if ( state == MSG01_FADE_OUT )
    {
      if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
      {
        // Alpha drops 3 per second while the scale grows 5 per second, so the fade-out ends after
        // 0.2 s, when the scale reaches 2.
        float colorA = textMsg01Renderer.material.color.a - deltaTime * 3f;
        Color textColor;
        textColor = textMsg01Renderer.material.color;
        textColor.a = colorA;
        textMsg01Renderer.material.color = textColor;
        textMsg01Transform.localScale = textMsg01Transform.localScale + new Vector3( deltaTime * 5.0f, deltaTime * 5.0f, deltaTime * 5.0f );
        if ( !( textMsg01Transform.localScale.x < 2.0f ) )
        {
          // Countdown trace: after the first message 1, counter 2 shows countdownMessages[2] and
          // becomes 1, then [1] and 0, then [0] and -1; at -1 the run moves on to message 2. Each
          // new pass starts from the acceleration of 2 set when the wait ended.
          if ( type == Simple2TextHandler.TYPE_NOTIFY_01 ) state = MSG02_FADE_IN;
          else
          if ( type == Simple2TextHandler.TYPE_NOTIFY_02 && countdownCounter >= 0 )
          {
            state = MSG01_FADE_IN;
            textMsg01.text = countdownMessages[ countdownCounter ];
            countdownCounter--;
          }
          else
          if ( type == Simple2TextHandler.TYPE_NOTIFY_02 && countdownCounter < 0 ) state = MSG02_FADE_IN;
          else
          state = DONE;
          // Message 1 is put back to transparent and scale 2, ready for its next pass.
          colorA = 0;
          Color tempColor = textMsg01Renderer.material.color;
          tempColor.a = colorA;
          textMsg01Renderer.material.color = tempColor;
          textMsg01Transform.localScale = new Vector3( 2.0f, 2.0f, 2.0f );
        }
      }
      else
      {
        // Low quality makes the same choice of next state in a single frame.
        if ( type == Simple2TextHandler.TYPE_NOTIFY_01 ) state = MSG02_FADE_IN;
        else
        if ( type == Simple2TextHandler.TYPE_NOTIFY_02 && countdownCounter >= 0 )
        {
          state = MSG01_FADE_IN;
          textMsg01.text = countdownMessages[ countdownCounter ];
          countdownCounter--;
        }
        else
        if ( type == Simple2TextHandler.TYPE_NOTIFY_02 && countdownCounter < 0 ) state = MSG02_FADE_IN;
        else
        state = DONE;
        float colorA = 0;
        Color tempColor = textMsg01Renderer.material.color;
        tempColor.a = colorA;
        textMsg01Renderer.material.color = tempColor;
        textMsg01Transform.localScale = new Vector3( 2.0f, 2.0f, 2.0f );
      }
      // Only TYPE_NOTIFY_01 starts message 2 here, overlapping message 1's fade-out and using the
      // shared acceleration.
      if ( type == Simple2TextHandler.TYPE_NOTIFY_01 )
      if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
      {
        // Example: acceleration starts at 2 and falls 4 per second, so after the 0.2 s fade-out of
        // message 1 it is 1.2, with alpha near 0.2; MSG02_FADE_IN continues from there and reaches
        // scale 1 about 0.02 s later.
        acceleration -= deltaTime * 4;
        float colorA = textMsg02Renderer.material.color.a + deltaTime;
        Color tempColor02 = textMsg02Renderer.material.color;
        tempColor02.a = colorA;
        textMsg02Renderer.material.color = tempColor02;
        textMsg02Transform.localScale = new Vector3( acceleration, acceleration, acceleration );
        if ( !( textMsg02Transform.localScale.x > 1.0f ) )
        {
          colorA = 1.0f;
          Color tempColor = textMsg02Renderer.material.color;
          tempColor.a = colorA;
          textMsg02Renderer.material.color = tempColor;
          textMsg02Transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        }
      }
      else
      {
        float colorA = 1.0f;
        Color tempColor = textMsg02Renderer.material.color;
        tempColor.a = colorA;
        textMsg02Renderer.material.color = tempColor;
        textMsg02Transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
      }
    }
    else
    if ( state == MSG02_FADE_IN )
    {
      // For TYPE_NOTIFY_02, message 2 starts from the scale 2 and alpha 0 that Init left on it.
      if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
      {
        acceleration -= deltaTime * 10;
        float colorA = textMsg02Renderer.material.color.a + deltaTime * 2.0f;
        Color tempColor02 = textMsg02Renderer.material.color;
        tempColor02.a = colorA;
        textMsg02Renderer.material.color = tempColor02;
        textMsg02Transform.localScale = new Vector3( acceleration, acceleration, acceleration );
        if ( !( textMsg02Transform.localScale.x > 1.0f ) )
        {
          state = MSG02_FADE_WAIT;
          textMsg02Transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          // Counter -1 means the countdown has finished, so VOICE_04_GO plays as message 2 lands.
          if ( type == Simple2TextHandler.TYPE_NOTIFY_02 && countdownCounter == -1 )
          AudioManager.PlaySoundFX( AudioManager.VOICE_04_GO );
        }
      }
      else
      {
        state = MSG02_FADE_WAIT;
        textMsg02Transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        float colorA = 1.0f;
        Color tempColor02 = textMsg02Renderer.material.color;
        tempColor02.a = colorA;
        textMsg02Renderer.material.color = tempColor02;
        if ( type == Simple2TextHandler.TYPE_NOTIFY_02 && countdownCounter == -1 )
        AudioManager.PlaySoundFX( AudioManager.VOICE_04_GO );
      }
    }
    else
    if ( state == MSG02_FADE_WAIT )
    {
      // This wait reuses fadeWaitTimer, which the message 1 wait reset to 0.
      fadeWaitTimer += deltaTime;
      if ( !( fadeWaitTimer < fadeWaitTTL ) )
      {
        state = MSG02_FADE_OUT;
        fadeWaitTimer = 0;
        acceleration = 2.0f;
      }
      if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
      {
        if ( !( textMsg02Renderer.material.color.a >= 1.0f ) )
        {
          float colorA = textMsg02Renderer.material.color.a + deltaTime * 1.5f;
          Color tempColor02 = textMsg02Renderer.material.color;
          tempColor02.a = colorA;
          textMsg02Renderer.material.color = tempColor02;
        }
        else
        {
          if ( textMsg02Renderer.material.color.a != 1.0f )
          {
            float colorA = 1.0f;
            Color tempColor01 = textMsg02Renderer.material.color;
            tempColor01.a = colorA;
            textMsg02Renderer.material.color = tempColor01;
          }
        }
      }
    }
    else
    if ( state == MSG02_FADE_OUT )
    {
      if ( LoopHandler.gameGfxQuality > LoopHandler.LOW_QUALITY )
      {
        float colorA = textMsg02Renderer.material.color.a - deltaTime * 3f;
        Color tempColor02 = textMsg02Renderer.material.color;
        tempColor02.a = colorA;
        textMsg02Renderer.material.color = tempColor02;
        textMsg02Transform.localScale = textMsg02Transform.localScale + new Vector3( deltaTime * 5.0f, deltaTime * 5.0f, deltaTime * 5.0f );
        if ( !( textMsg02Transform.localScale.x < 2.0f ) )
        {
          // DONE has no branch in Update, so the component stays enabled and idle until Clear,
          // OnDisable or a new Init.
          state = DONE;
          colorA = 0;
          Color tempColor = textMsg02Renderer.material.color;
          tempColor.a = colorA;
          textMsg02Renderer.material.color = tempColor;
          textMsg02Transform.localScale = new Vector3( 2.0f, 2.0f, 2.0f );
        }
      }
      else
      {
        state = DONE;
        float colorA = 0;
        Color tempColor = textMsg02Renderer.material.color;
        tempColor.a = colorA;
        textMsg02Renderer.material.color = tempColor;
        textMsg02Transform.localScale = new Vector3( 2.0f, 2.0f, 2.0f );
      }
    }
  }

  /// <summary>
  /// Deactivates both text objects; Init reactivates them.
  /// </summary>
  public virtual void  Clear()
  {
    enabled = false;
    state = Simple2TextHandler.NONE;
    textMsg01Renderer.gameObject.SetActive(false);
    textMsg01Renderer.enabled = false;
    textMsg02Renderer.gameObject.SetActive(false);
    textMsg02Renderer.enabled = false;
  }

  public virtual void  OnDisable()
  {
    // Disabling the component from elsewhere hides both texts and resets the state.
    Clear();
  }
}
