using System;
using Boo.Lang.Runtime;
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
        blockType = -1;
        blockDir = -1;
        distTimer = 2f;
    }

    public virtual void Init()
    {
        blockTransform = (Transform)GetComponent(typeof(Transform));
        if ((UnityEngine.Object)(Renderer)GetComponent(typeof(Renderer)) != (UnityEngine.Object)null) { blockRenderer = (MeshRenderer)(Renderer)GetComponent(typeof(Renderer)); }
        objectsRendererList = blockTransform.GetComponentsInChildren(typeof(Renderer), true);
    }

    public virtual void Update()
    {
        if (LoopHandler.gameInPause) return;
        float deltaTime = Time.deltaTime;
        if (deltaTime > 0.0625f) { deltaTime = 0.0625f; }
        distTimer += deltaTime;
        if (distTimer >= 0.1f && playerTransform != (UnityEngine.Object)null)
        {
            distTimer = 0;
            Renderer renderer = null;
            float distanceToPlayer = Vector3.Distance(playerTransform.position, blockTransform.position);
            float visibleDist = 0;
            if (LoopHandler.gameGfxQuality == LoopHandler.LOW_QUALITY) { visibleDist = 200f; }
            else if (LoopHandler.gameGfxQuality == LoopHandler.MID_QUALITY) { visibleDist = 250f; }
            else if (LoopHandler.gameGfxQuality == LoopHandler.HIGH_QUALITY) { visibleDist = 275f; }
            else if (LoopHandler.gameGfxQuality == LoopHandler.BEST_QUALITY) { visibleDist = 300f; }

            if (distanceToPlayer < visibleDist)
            {
                foreach (object element in objectsRendererList)
                {
                    object item = element;
                    if (!(item is Renderer))item = RuntimeServices.Coerce(item, typeof(Renderer));
                    renderer = (Renderer)item;

                    if (!renderer.enabled && !renderer.CompareTag(StageHandler.ENV_BASIC)) if (!renderer.CompareTag(StageHandler.PARTICLE_FX)) renderer.enabled = true; else if (distanceToPlayer < 60f) renderer.enabled = true; else renderer.enabled = false;
                }
            }
            else
            {
                foreach (object element2 in objectsRendererList)
                {
                    object item2 = element2;
                    if (!(item2 is Renderer))item2 = RuntimeServices.Coerce(item2, typeof(Renderer));
                    renderer = (Renderer)item2;
                    if (renderer.enabled && !renderer.CompareTag(StageHandler.ENV_BASIC)) { renderer.enabled = false; }
                }
            }

            if (distanceToPlayer < visibleDist - 100f)
            {
                if (selectedWaterTransform != (UnityEngine.Object)null && !selectedWaterTransform.gameObject.activeSelf) selectedWaterTransform.gameObject.SetActive(true);
                if (LoopHandler.gameGfxQuality != LoopHandler.LOW_QUALITY) if (waterNoFxTransform != (UnityEngine.Object)null && waterNoFxTransform.gameObject.activeSelf) waterNoFxTransform.gameObject.SetActive(false);
            }
            else
            {
                if (selectedWaterTransform != (UnityEngine.Object)null && selectedWaterTransform.gameObject.activeSelf) selectedWaterTransform.gameObject.SetActive(false);
                if (LoopHandler.gameGfxQuality != LoopHandler.LOW_QUALITY) if (waterNoFxTransform != (UnityEngine.Object)null && !waterNoFxTransform.gameObject.activeSelf) waterNoFxTransform.gameObject.SetActive(true);
            }
        }
    }

    public virtual void EnableWaterFx()
    {
        if (LoopHandler.gameGfxQuality == LoopHandler.BEST_QUALITY)
        {
            if (waterWithFxMaxTransform != (UnityEngine.Object)null) waterWithFxMaxTransform.gameObject.SetActive(true);
            if (waterWithFxMidTransform != (UnityEngine.Object)null) waterWithFxMidTransform.gameObject.SetActive(false);
            if (waterWithFxMinTransform != (UnityEngine.Object)null) waterWithFxMinTransform.gameObject.SetActive(false);
            if (waterNoFxTransform != (UnityEngine.Object)null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterWithFxMaxTransform;
        }
        else if (LoopHandler.gameGfxQuality == LoopHandler.HIGH_QUALITY)
        {
            if (waterWithFxMaxTransform != (UnityEngine.Object)null) waterWithFxMaxTransform.gameObject.SetActive(false);
            if (waterWithFxMidTransform != (UnityEngine.Object)null) waterWithFxMidTransform.gameObject.SetActive(true);
            if (waterWithFxMinTransform != (UnityEngine.Object)null) waterWithFxMinTransform.gameObject.SetActive(false);
            if (waterNoFxTransform != (UnityEngine.Object)null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterWithFxMidTransform;
        }
        else if (LoopHandler.gameGfxQuality == LoopHandler.MID_QUALITY)
        {
            if (waterWithFxMaxTransform != (UnityEngine.Object)null) waterWithFxMaxTransform.gameObject.SetActive(false);
            if (waterWithFxMidTransform != (UnityEngine.Object)null) waterWithFxMidTransform.gameObject.SetActive(false);
            if (waterWithFxMinTransform != (UnityEngine.Object)null) waterWithFxMinTransform.gameObject.SetActive(true);
            if (waterNoFxTransform != (UnityEngine.Object)null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterWithFxMinTransform;
        }
        else if (LoopHandler.gameGfxQuality == LoopHandler.LOW_QUALITY)
        {
            if (waterWithFxMaxTransform != (UnityEngine.Object)null) waterWithFxMaxTransform.gameObject.SetActive(false);
            if (waterWithFxMidTransform != (UnityEngine.Object)null) waterWithFxMidTransform.gameObject.SetActive(false);
            if (waterWithFxMinTransform != (UnityEngine.Object)null) waterWithFxMinTransform.gameObject.SetActive(false);
            if (waterNoFxTransform != (UnityEngine.Object)null) waterNoFxTransform.gameObject.SetActive(true);
            selectedWaterTransform = waterNoFxTransform;
        }
    }

    public virtual void EnableBlockDetails(bool b)
    {
        int num = 0;
        Component[] array = objectsRendererList;
        for (int length = array.Length; num < length; ++num)
            if (!((Renderer)array[num]).CompareTag(StageHandler.ENV_BASIC))
                ((Renderer)array[num]).enabled = b;
    }

    public virtual void EnableLightSources(bool b)
    {
        Component[] componentsInChildren = blockTransform.GetComponentsInChildren(typeof(Light), true);
        int num = 0;
        Component[] array = componentsInChildren;
        for (int length = array.Length; num < length; ++num)
            ((Light)array[num]).enabled = b;
    }

    public virtual void EnableLightsFx(bool b)
    {
        int num = 0;
        Component[] array = objectsRendererList;
        for (int length = array.Length; num < length; ++num)
            if (((Renderer)array[num]).CompareTag(StageHandler.LIGHT_FX))
                ((Renderer)array[num]).gameObject.SetActive(b);
    }

    public virtual void SetLightmapIndex(int index)
    {
        int num = 0;
        Component[] array = objectsRendererList;
        for (int length = array.Length; num < length; ++num)
            ((Renderer)array[num]).lightmapIndex = index;
    }

    public virtual void SetLightmapIndexByName(string name, int index)
    {
        Component[] componentsInChildren = blockTransform.GetComponentsInChildren(typeof(Transform), true);

        Component[] componentsInChildren2;
        int num2;
        Component[] array;
        int num3;
        int num = 0;
        Component[] array2 = componentsInChildren;
        for (int length = array2.Length; num < length; ++num)
            if (((Transform)array2[num]).gameObject.name == name)
            {
                componentsInChildren2 = ((Transform)array2[num]).GetComponentsInChildren(typeof(Renderer), true);
                num2 = 0;
                array = componentsInChildren2;
                for (num3 = array.Length; num2 < num3; ++num2)
                    ((Renderer)array[num2]).lightmapIndex = index;
            }
    }
}
