using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ObjectHandler : MonoBehaviour
{
    [NonSerialized]
    public static int NONE = -1;

    [NonSerialized]
    public static int BASIC_LIGHT = 1;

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

    [NonSerialized]
    public static bool needDoorEnterAnim;

    [NonSerialized]
    public static bool needDoorExitAnim;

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
        objectTransform = (Transform)GetComponent(typeof(Transform));
        if (objectType != PARTICLE_SMOKE && objectType != DOOR_ENTER && objectType != DOOR_EXIT)
            objectRenderer = (MeshRenderer)(Renderer)GetComponent(typeof(Renderer));
        if (objectType == TRAFFIC_LIGHT || objectType == FLASHING_LIGHT)
            parentRenderer = (MeshRenderer)(Renderer)objectTransform.parent.GetComponent(typeof(Renderer));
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
                float num2 = objectRenderer.material.mainTextureOffset.x + deltaTime * 0.35f;
                Vector2 mainTextureOffset = objectRenderer.material.mainTextureOffset;
                mainTextureOffset.x = num2;
                objectRenderer.material.mainTextureOffset = mainTextureOffset;
                if (!((double)objectRenderer.material.mainTextureOffset.x >= 1.0))
                    return;

                float x = objectRenderer.material.mainTextureOffset.x - 1f;
                Vector2 vector22 = objectRenderer.material.mainTextureOffset;
                vector22.x = x;
                objectRenderer.material.mainTextureOffset = vector22;
            }
            else
            {
                if (objectType == DOOR_ENTER)
                {
                    if (!needDoorEnterAnim)
                        return;
                    float num5 = doorLeftTransform.position.x + deltaTime * 1.5f;
                    Vector3 position1 = doorLeftTransform.position;
                    position1.x = num5;
                    doorLeftTransform.position = position1;
                    float num6 = doorRightTransform.position.x - deltaTime * 1.5f;
                    Vector3 position2 = doorRightTransform.position;
                    position2.x = num6;
                    doorRightTransform.position = position2;
                    if (!((double)doorLeftTransform.position.x >= 8.0))
                        return;

                    needDoorEnterAnim = false;
                    float num7 = 0.0f;
                    Vector3 position3 = doorLeftTransform.position;
                    position3.x = num7;
                    doorLeftTransform.position = position3;
                    float num8 = 0.0f;
                    Vector3 position4 = doorRightTransform.position;
                    position4.x = num8;
                    doorRightTransform.position = position4;
                }
                else if (objectType == DOOR_EXIT)
                {
                    if (!needDoorExitAnim)
                        return;
                    float num9 = doorLeftTransform.position.x + deltaTime * 1.5f;
                    Vector3 position5 = doorLeftTransform.position;
                    position5.x = num9;
                    doorLeftTransform.position = position5;
                    float num10 = doorRightTransform.position.x - deltaTime * 1.5f;
                    Vector3 position6 = doorRightTransform.position;
                    position6.x = num10;
                    doorRightTransform.position = position6;
                    if (!((double)doorLeftTransform.position.x >= 8.0))
                        return;

                    needDoorExitAnim = false;
                    float num11 = 0.0f;
                    Vector3 position7 = doorLeftTransform.position;
                    position7.x = num11;
                    doorLeftTransform.position = position7;
                    float num12 = 0.0f;
                    Vector3 position8 = doorRightTransform.position;
                    position8.x = num12;
                    doorRightTransform.position = position8;
                }
                else
                {
                    if (objectType != FAKE_WALL || !startFading)
                        return;
                    float num13 = ((Renderer)objectRenderer).material.color.a - deltaTime;
                    Color color = ((Renderer)objectRenderer).material.color;

                    color.a = num13;
                    objectRenderer.material.color = color;
                }
            }
        }
    }

    public virtual void OnBecameVisible()
    {
        if (objectType != FAKE_WALL)
            return;
        if (StageHandler.envTime == StageHandler.ENV_DAY)
        {
            ((Renderer)objectRenderer).material.color = new Color(1f, 1f, 0.75f);
            float num1 = 0.95f;
            Color color1 = ((Renderer)objectRenderer).material.color;
            color1.a = num1;
            ((Renderer)objectRenderer).material.color = color1;
        }
        else if (StageHandler.envTime == StageHandler.ENV_SUNSET)
        {
            ((Renderer)objectRenderer).material.color = new Color(1f, 0.5f, 0.5f);
            float num2 = 0.95f;
            Color color2 = ((Renderer)objectRenderer).material.color;
            color2.a = num2;
            ((Renderer)objectRenderer).material.color = color2;
        }
        else
        {
            if (StageHandler.envTime != StageHandler.ENV_NIGHT)
                return;
            ((Renderer)objectRenderer).material.color = new Color(0.4f, 0.6f, 1f);
            float num3 = 0.95f;
            Color color3 = ((Renderer)objectRenderer).material.color;
            color3.a = num3;
            ((Renderer)objectRenderer).material.color = color3;
        }
    }

    public virtual void OnBecameInvisible()
    {
        if (objectType != FAKE_WALL)
            return;
        startFading = false;
        float num = 0.95f;
        Color color = ((Renderer)objectRenderer).material.color;
        color.a = num;
        ((Renderer)objectRenderer).material.color = color;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (objectType != FAKE_WALL)
            return;
        int layer = ((Component)other).gameObject.layer;
        if (layer != StageHandler.PLAYER)
            return;
        startFading = true;
    }
}
