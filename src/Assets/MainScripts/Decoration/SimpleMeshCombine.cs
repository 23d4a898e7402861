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
	
	public Boolean _advanced;
	
	public Boolean _savedPrefab;
	
	public Boolean _generateLightmapUV;
	
	public Material selectedMaterial;
	
	public String excludedObjs;
}
