/*
 * Holds inspector settings for combining meshes: source and result objects, an output name, option
 * flags, a material and exclusions; it has no logic.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Simple Mesh Combine")]
public class SimpleMeshCombine : MonoBehaviour
{
	public SimpleMeshCombine()
	{
		this.meshName = "Combined_Meshes";
	}

	public virtual void  Main()
	{
	}

	public GameObject[] combinedGameOjects;
	
	public GameObject combined;
	
	public string meshName;
	
	public bool _advanced;
	
	public bool _savedPrefab;
	
	public bool _generateLightmapUV;
	
	public Material selectedMaterial;
	
	public String excludedObjs;
}
