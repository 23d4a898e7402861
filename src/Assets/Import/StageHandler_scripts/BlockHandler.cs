/*
 * Shows or hides one block's detail renderers and water meshes by how far the block is from the
 * player and by the graphics quality setting. The distance check runs only every 0.1 s. Init must
 * run before Update and the toggle methods, because objectsRendererList is filled only there.
 * EnableWaterFx picks the water variant for the current quality and stores it in
 * selectedWaterTransform, and Update later shows or hides that variant by distance. The other
 * methods switch detail renderers, lights, light-effect objects and lightmap indices for the whole
 * block at once.
 */
using System;
using UnityEngine;

[Serializable]
public class BlockHandler : MonoBehaviour
{
    public int blockType;

    [HideInInspector]
    public int blockDir;

    [HideInInspector]
    public bool recycle;

    [HideInInspector]
    public float distTimer;

    private Component[] objectsRendererList;

    public Transform blockTransform;

    public MeshRenderer blockRenderer;

    public Transform waterWithFxMaxTransform;

    public Transform waterWithFxMidTransform;

    public Transform waterWithFxMinTransform;

    public Transform waterNoFxTransform;

    private Transform selectedWaterTransform;

    [HideInInspector]
    public Transform playerTransform;

    public BlockHandler()
    {
        // The value -1 marks the type and direction as unset. distTimer starts at 2, above the 0.1
        // s threshold, so the first unpaused Update that has a playerTransform runs the distance
        // check at once.
        blockType = -1;
        blockDir = -1;
        distTimer = 2f;
    }

    public virtual void Init()
    {
        blockTransform = GetComponent<Transform>();
        // blockRenderer is left null when the object has no Renderer. The explicit cast expects
        // that renderer to be a MeshRenderer.
        if (GetComponent<Renderer>() != null) { blockRenderer = (MeshRenderer)GetComponent<Renderer>(); }
        // The true argument also collects renderers on inactive children, so they can be switched
        // later. GetComponentsInChildren includes this object's own renderer as well.
        objectsRendererList = blockTransform.GetComponentsInChildren(typeof(Renderer), true);
    }

    public virtual void Update()
    {
        if (LoopHandler.gameInPause) return;
        float deltaTime = Time.deltaTime;
        // The frame time is capped at 1/16 s, so one long frame advances the timer by no more than
        // that.
        if (deltaTime > 0.0625f) { deltaTime = 0.0625f; }
        distTimer += deltaTime;
        // Setting the timer to 0 rather than subtracting drops any overflow, so checks run at most
        // once per 0.1 s.
        if (distTimer >= 0.1f && playerTransform != null)
        {
            distTimer = 0;
            Renderer renderer = null;
            float distanceToPlayer = Vector3.Distance(playerTransform.position, blockTransform.position);
            float visibleDist = 0;
            // A quality value that matches none of the four levels leaves visibleDist at 0. Then
            // no distance is below it, so every non-ENV_BASIC renderer is hidden and the selected
            // water is hidden.
            if (LoopHandler.gameGfxQuality == LoopHandler.LOW_QUALITY) { visibleDist = 200f; }
            else if (LoopHandler.gameGfxQuality == LoopHandler.MID_QUALITY) { visibleDist = 250f; }
            else if (LoopHandler.gameGfxQuality == LoopHandler.HIGH_QUALITY) { visibleDist = 275f; }
            else if (LoopHandler.gameGfxQuality == LoopHandler.BEST_QUALITY) { visibleDist = 300f; }

            if (distanceToPlayer < visibleDist)
            {
                foreach (object element in objectsRendererList)
                {
                    renderer = (Renderer)element;

                    // This only acts on renderers that are currently off and not tagged ENV_BASIC.
                    // An untagged renderer is turned on. A PARTICLE_FX renderer is turned on only
                    // within 60 units, for example on at 50 and still off at 100 on LOW quality
                    // (limit 200). Once it is on, this branch never turns it off, because it skips
                    // enabled renderers.
                    if (!renderer.enabled && !renderer.CompareTag(StageHandler.ENV_BASIC)) if (!renderer.CompareTag(StageHandler.PARTICLE_FX)) renderer.enabled = true; else if (distanceToPlayer < 60f) renderer.enabled = true; else renderer.enabled = false;
                }
            }
            else
            {
                foreach (object element in objectsRendererList)
                {
                    renderer = (Renderer)element;
                    // Renderers tagged ENV_BASIC are never hidden by distance; only detail
                    // renderers are culled.
                    if (renderer.enabled && !renderer.CompareTag(StageHandler.ENV_BASIC)) { renderer.enabled = false; }
                }
            }

            // Water uses a closer threshold, 100 units inside visibleDist, for example 175 on HIGH
            // quality. Inside it the chosen variant is shown and the plain no-fx water is hidden.
            // Outside it the plain water is shown in place of the variant. On LOW quality the
            // chosen variant is waterNoFx itself, so the no-fx lines are skipped; past 100 units
            // it ends up hidden.
            if (distanceToPlayer < visibleDist - 100f)
            {
                if (selectedWaterTransform != null && !selectedWaterTransform.gameObject.activeSelf) selectedWaterTransform.gameObject.SetActive(true);
                if (LoopHandler.gameGfxQuality != LoopHandler.LOW_QUALITY) if (waterNoFxTransform != null && waterNoFxTransform.gameObject.activeSelf) waterNoFxTransform.gameObject.SetActive(false);
            }
            else
            {
                if (selectedWaterTransform != null && selectedWaterTransform.gameObject.activeSelf) selectedWaterTransform.gameObject.SetActive(false);
                if (LoopHandler.gameGfxQuality != LoopHandler.LOW_QUALITY) if (waterNoFxTransform != null && !waterNoFxTransform.gameObject.activeSelf) waterNoFxTransform.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// For each known quality, exactly one effect variant is activated (none on LOW), and waterNoFx
    /// is always activated. The choice is stored for Update to manage. An unknown quality changes
    /// nothing.
    /// </summary>
    public virtual void EnableWaterFx()
    {
        if (LoopHandler.gameGfxQuality == LoopHandler.BEST_QUALITY)
        {
            if (waterWithFxMaxTransform != null) waterWithFxMaxTransform.gameObject.SetActive(true);
            if (waterWithFxMidTransform != null) waterWithFxMidTransform.gameObject.SetActive(false);
            if (waterWithFxMinTransform != null) waterWithFxMinTransform.gameObject.SetActive(false);
            if (waterNoFxTransform != null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterWithFxMaxTransform;
        }
        else if (LoopHandler.gameGfxQuality == LoopHandler.HIGH_QUALITY)
        {
            if (waterWithFxMaxTransform != null) waterWithFxMaxTransform.gameObject.SetActive(false);
            if (waterWithFxMidTransform != null) waterWithFxMidTransform.gameObject.SetActive(true);
            if (waterWithFxMinTransform != null) waterWithFxMinTransform.gameObject.SetActive(false);
            if (waterNoFxTransform != null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterWithFxMidTransform;
        }
        else if (LoopHandler.gameGfxQuality == LoopHandler.MID_QUALITY)
        {
            if (waterWithFxMaxTransform != null) waterWithFxMaxTransform.gameObject.SetActive(false);
            if (waterWithFxMidTransform != null) waterWithFxMidTransform.gameObject.SetActive(false);
            if (waterWithFxMinTransform != null) waterWithFxMinTransform.gameObject.SetActive(true);
            if (waterNoFxTransform != null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterWithFxMinTransform;
        }
        else if (LoopHandler.gameGfxQuality == LoopHandler.LOW_QUALITY)
        {
            if (waterWithFxMaxTransform != null) waterWithFxMaxTransform.gameObject.SetActive(false);
            if (waterWithFxMidTransform != null) waterWithFxMidTransform.gameObject.SetActive(false);
            if (waterWithFxMinTransform != null) waterWithFxMinTransform.gameObject.SetActive(false);
            if (waterNoFxTransform != null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterNoFxTransform;
        }
    }

    public virtual void EnableBlockDetails(bool b)
    {
        // ENV_BASIC renderers are excluded here, as in Update. The next distance check in Update
        // can change what this call set.
        foreach (Renderer renderer in objectsRendererList)
            if (!renderer.CompareTag(StageHandler.ENV_BASIC))
                renderer.enabled = b;
    }

    public virtual void EnableLightSources(bool b)
    {
        // Lights are looked up again on each call, inactive children included, rather than cached.
        Component[] lights = blockTransform.GetComponentsInChildren(typeof(Light), true);
        foreach (Light light in lights)
            light.enabled = b;
    }

    public virtual void EnableLightsFx(bool b)
    {
        // LIGHT_FX entries are switched by activating their GameObject, not the renderer flag, so
        // the whole object and its children follow.
        foreach (Renderer renderer in objectsRendererList)
            if (renderer.CompareTag(StageHandler.LIGHT_FX))
                renderer.gameObject.SetActive(b);
    }

    public virtual void SetLightmapIndex(int index)
    {
        // This applies to every cached renderer, ENV_BASIC ones included.
        foreach (Renderer renderer in objectsRendererList)
            renderer.lightmapIndex = index;
    }

    public virtual void SetLightmapIndexByName(string name, int index)
    {
        // Each descendant whose name matches exactly, including this object, has all renderers
        // under it set. No match leaves everything unchanged.
        Component[] children = blockTransform.GetComponentsInChildren(typeof(Transform), true);

        foreach (Transform child in children)
            if (child.gameObject.name == name)
            {
                Component[] childRenderers = child.GetComponentsInChildren(typeof(Renderer), true);
                foreach (Renderer renderer in childRenderers)
                    renderer.lightmapIndex = index;
            }
    }
}
