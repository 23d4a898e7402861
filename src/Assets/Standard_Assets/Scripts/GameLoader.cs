/*
 * Shows a loading text and two spinning images while scene index 1 loads in the background; once
 * that scene arrives, it stops its own updates and destroys the text.
 */
using UnityEngine;

[System.Serializable]
public class GameLoader : MonoBehaviour
{
	private float timer01;
	
	public TextMesh loadingTextMesh;
	
	public Transform img01Transform;
	public Transform img02Transform;
	
	public void Start()
	{
		// Keeps the text alive through the scene change, so OnLevelWasLoaded can still hide and
		// destroy it afterwards.
		DontDestroyOnLoad(loadingTextMesh.gameObject);
		
		loadingTextMesh.gameObject.SetActive(true);
		
		img01Transform.gameObject.SetActive(true);
		img02Transform.gameObject.SetActive(true);
		
		Application.LoadLevelAsync(1);
	}
	
	public void Update()
	{
		timer01 += Time.deltaTime;
		
		if (timer01 >= 0)
		{
			img01Transform.Rotate(0, 0, -Time.deltaTime * 400);
			img02Transform.Rotate(0, 0, -Time.deltaTime * 400);
		}
	}
	
	 public void OnLevelWasLoaded(int level) {
        if (level == 1)
		{
			this.enabled = false;
			
			if (loadingTextMesh != null)
			{
				loadingTextMesh.gameObject.SetActive(false);
				Destroy(loadingTextMesh.gameObject);
			}
		}
    }
}
