/*
 * Drives one scene object each frame according to objectType: blinking traffic and flashing
 * lights, a scrolling river texture, sliding door pairs, and a fake wall that fades once the
 * player touches it. Start caches the transform and the renderers that type needs. Update then
 * dispatches on objectType, and does nothing while LoopHandler.gameInPause is set. Door motion is
 * started through static flags shared by all instances and cleared here when the doors reach their
 * end. The fake wall gets its tint from the visibility callbacks and starts fading from the
 * trigger callback.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectHandler : MonoBehaviour
{
    [NonSerialized]
    public static int NONE = -1;

    [NonSerialized]
    public static int BASIC_LIGHT = 1;

    /// <summary>
    /// With no initializer this is 0, so an objectType of 0 selects the traffic-light branch.
    /// </summary>
    [NonSerialized]
    public static int TRAFFIC_LIGHT;

    [NonSerialized]
    public static int FLASHING_LIGHT = 2;

    [NonSerialized]
    public static int PARTICLE_SMOKE = 3;

    [NonSerialized]
    public static int RIVER_FLOW = 4;

    [NonSerialized]
    public static int DOOR_ENTER = 5;

    [NonSerialized]
    public static int DOOR_EXIT = 6;

    [NonSerialized]
    public static int FAKE_WALL = 7;

    public int objectType;

    /// <summary>
    /// These flags are static and shared by every door of that kind. The first instance whose left
    /// door reaches the end clears the flag, which also stops any other instance still moving.
    /// </summary>
    [NonSerialized]
    public static bool needDoorEnterAnim;

    [NonSerialized]
    public static bool needDoorExitAnim;

    /// <summary>
    /// For a flashing light animTTL starts at 0, so the first frame with a visible parent toggles
    /// it at once.
    /// </summary>
    private float animTimer;

    private float animTTL;

    private bool startFading;

    private Transform objectTransform;

    private MeshRenderer objectRenderer;

    private MeshRenderer parentRenderer;

    public Transform doorLeftTransform;

    public Transform doorRightTransform;

    public ObjectHandler() => objectType = NONE;

    public virtual void Start()
    {
        objectTransform = GetComponent<Transform>();
        // Smoke and door objects get no renderer, so objectRenderer stays null for them; their
        // Update branches do not read it.
        if (objectType != PARTICLE_SMOKE && objectType != DOOR_ENTER && objectType != DOOR_EXIT)
            objectRenderer = (MeshRenderer)GetComponent<Renderer>();
        // Blinking is tied to the parent's visibility, so these types need a parent that has a
        // MeshRenderer.
        if (objectType == TRAFFIC_LIGHT || objectType == FLASHING_LIGHT)
            parentRenderer = (MeshRenderer)objectTransform.parent.GetComponent<Renderer>();
        // Disabling the component stops Update from running for basic lights.
        if (objectType == BASIC_LIGHT) enabled = false;
    }

    public virtual void Update()
    {
        if (LoopHandler.gameInPause) return;
        float deltaTime = Time.deltaTime;
        if (deltaTime > 0.0625f) { deltaTime = 0.0625f; }

        if (objectType == TRAFFIC_LIGHT)
        {
            animTimer += deltaTime;
            // The timer keeps growing while the parent is unseen. Subtracting 0.5, rather than
            // zeroing, keeps the remainder. For example, after 3 s unseen the light toggles on six
            // frames in a row once it is visible again.
            if (!(animTimer >= 0.5f) || !parentRenderer.isVisible)
                return;
            animTimer -= 0.5f;
            if (objectRenderer.enabled) objectRenderer.enabled = false;
            else objectRenderer.enabled = true;
        }
        else if (objectType == FLASHING_LIGHT)
        {
            animTimer += deltaTime;
            if (!(animTimer >= animTTL) || !parentRenderer.isVisible)
                return;
            animTimer -= animTTL;
            // By day the light is only switched off, and animTTL is left as it is. At other times
            // it stays off for a random 0 to 0.25 s and on for 0.25 to 2 s. The unbraced if/else
            // below belongs to the non-day branch.
            if (StageHandler.envTime == StageHandler.ENV_DAY && objectRenderer.enabled)
                objectRenderer.enabled = false;
            else if (StageHandler.envTime != StageHandler.ENV_DAY)
            if (objectRenderer.enabled)
            {
                objectRenderer.enabled = false;
                animTTL = UnityEngine.Random.Range(0.0f, 0.25f);
            }
            else
            {
                objectRenderer.enabled = true;
                animTTL = UnityEngine.Random.Range(0.25f, 2f);
            }
        }
        else
        {
            if (objectType == RIVER_FLOW)
            {
                // The U offset scrolls at 0.35 per second and wraps by subtracting 1. For example,
                // 0.99 plus a capped 0.0625 × 0.35 gives 1.011875, which wraps to 0.011875.
                // Renderer.material gives this renderer its own material instance.
                float offsetX = objectRenderer.material.mainTextureOffset.x + deltaTime * 0.35f;
                Vector2 mainTextureOffset = objectRenderer.material.mainTextureOffset;
                mainTextureOffset.x = offsetX;
                objectRenderer.material.mainTextureOffset = mainTextureOffset;
                if (!(objectRenderer.material.mainTextureOffset.x >= 1.0f))
                    return;

                float x = objectRenderer.material.mainTextureOffset.x - 1f;
                Vector2 wrappedOffset = objectRenderer.material.mainTextureOffset;
                wrappedOffset.x = x;
                objectRenderer.material.mainTextureOffset = wrappedOffset;
            }
            else
            {
                if (objectType == DOOR_ENTER)
                {
                    if (!needDoorEnterAnim)
                        return;
                    // The doors slide apart along world x at 1.5 units per second, the left one
                    // toward +x and the right one toward -x. When the left door reaches x ≥ 8
                    // (about 5.3 s from 0), both snap back to world x = 0 and the flag is cleared.
                    float leftX = doorLeftTransform.position.x + deltaTime * 1.5f;
                    Vector3 leftPos = doorLeftTransform.position;
                    leftPos.x = leftX;
                    doorLeftTransform.position = leftPos;
                    float rightX = doorRightTransform.position.x - deltaTime * 1.5f;
                    Vector3 rightPos = doorRightTransform.position;
                    rightPos.x = rightX;
                    doorRightTransform.position = rightPos;
                    if (!(doorLeftTransform.position.x >= 8.0f))
                        return;

                    needDoorEnterAnim = false;
                    float leftStartX = 0.0f;
                    Vector3 leftStartPos = doorLeftTransform.position;
                    leftStartPos.x = leftStartX;
                    doorLeftTransform.position = leftStartPos;
                    float rightStartX = 0.0f;
                    Vector3 rightStartPos = doorRightTransform.position;
                    rightStartPos.x = rightStartX;
                    doorRightTransform.position = rightStartPos;
                }
                else if (objectType == DOOR_EXIT)
                {
                    // This uses the same motion and reset as the entry doors, driven by
                    // needDoorExitAnim.
                    if (!needDoorExitAnim)
                        return;
                    float leftX = doorLeftTransform.position.x + deltaTime * 1.5f;
                    Vector3 leftPos = doorLeftTransform.position;
                    leftPos.x = leftX;
                    doorLeftTransform.position = leftPos;
                    float rightX = doorRightTransform.position.x - deltaTime * 1.5f;
                    Vector3 rightPos = doorRightTransform.position;
                    rightPos.x = rightX;
                    doorRightTransform.position = rightPos;
                    if (!(doorLeftTransform.position.x >= 8.0f))
                        return;

                    needDoorExitAnim = false;
                    float leftStartX = 0.0f;
                    Vector3 leftStartPos = doorLeftTransform.position;
                    leftStartPos.x = leftStartX;
                    doorLeftTransform.position = leftStartPos;
                    float rightStartX = 0.0f;
                    Vector3 rightStartPos = doorRightTransform.position;
                    rightStartPos.x = rightStartX;
                    doorRightTransform.position = rightStartPos;
                }
                else
                {
                    // After the player enters the trigger, alpha drops by 1 per second of capped
                    // frame time. From 0.95 it reaches 0 after about 0.95 s.
                    if (objectType != FAKE_WALL || !startFading)
                        return;
                    float alpha = objectRenderer.material.color.a - deltaTime;
                    Color color = objectRenderer.material.color;

                    color.a = alpha;
                    objectRenderer.material.color = color;
                }
            }
        }
    }

    /// <summary>
    /// The tint is reapplied each time the wall comes into view. new Color(r,g,b) has alpha 1, so
    /// alpha is then set to 0.95. An environment time that matches none of the three leaves the
    /// color unchanged.
    /// </summary>
    public virtual void OnBecameVisible()
    {
        if (objectType != FAKE_WALL)
            return;
        if (StageHandler.envTime == StageHandler.ENV_DAY)
        {
            objectRenderer.material.color = new Color(1f, 1f, 0.75f);
            float alpha = 0.95f;
            Color color = objectRenderer.material.color;
            color.a = alpha;
            objectRenderer.material.color = color;
        }
        else if (StageHandler.envTime == StageHandler.ENV_SUNSET)
        {
            objectRenderer.material.color = new Color(1f, 0.5f, 0.5f);
            float alpha = 0.95f;
            Color color = objectRenderer.material.color;
            color.a = alpha;
            objectRenderer.material.color = color;
        }
        else
        {
            if (StageHandler.envTime != StageHandler.ENV_NIGHT)
                return;
            objectRenderer.material.color = new Color(0.4f, 0.6f, 1f);
            float alpha = 0.95f;
            Color color = objectRenderer.material.color;
            color.a = alpha;
            objectRenderer.material.color = color;
        }
    }

    public virtual void OnBecameInvisible()
    {
        if (objectType != FAKE_WALL)
            return;
        // Going out of view stops the fade and restores alpha to 0.95, so the wall is back at its
        // starting alpha when seen again.
        startFading = false;
        float alpha = 0.95f;
        Color color = objectRenderer.material.color;
        color.a = alpha;
        objectRenderer.material.color = color;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (objectType != FAKE_WALL)
            return;
        int layer = other.gameObject.layer;
        // Only colliders on the PLAYER layer start the fade. Unity calls this only when a trigger
        // collider is involved.
        if (layer != StageHandler.PLAYER)
            return;
        startFading = true;
    }
}
