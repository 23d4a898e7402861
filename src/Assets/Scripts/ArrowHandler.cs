/*
 * Bobs an object along the line to pointingTransform around its local position from Awake; Init
 * starts the motion and Clear stops it. Update moves it toward the target at three times speed,
 * then back at speed, reversing each time it strays more than delta from that start.
 */
using UnityEngine;

[System.Serializable]
public class ArrowHandler : MonoBehaviour 
{
	public float speed;
	public float delta; //Distância máxima da seta à posição original
	
	//Variáveis internas
	private int slideDir;
	
	private Vector3 originalPos = Vector3.zero;
	private Vector3 dirVector = Vector3.zero;
	
	//Transforms
	public Transform pointingTransform;
	private Transform eTransform;
	
	//Métodos
	public void Awake()
	{
		eTransform = GetComponent<Transform>();
		originalPos = eTransform.localPosition;
	}
		
	public void Init()
	{
		enabled = true;
		slideDir = 0;
	}
	
	public void Update()
	{
		float deltaTime = Time.deltaTime;
		// Caps the step at 0.0625 s so a long frame cannot jump far past delta.
		if(deltaTime > 0.0625f)
			deltaTime = 0.0625f;
		
		dirVector = eTransform.position - pointingTransform.position;
		dirVector.Normalize();
		float distance = 0;

		//Move em direção ao alvo
		if(slideDir == 0)
		{
			eTransform.localPosition -= dirVector * deltaTime * speed * 3;
			distance = Vector3.Distance(eTransform.localPosition, originalPos);
			if(distance > delta)
			{
				slideDir = 1;
				// Undoes the step that crossed delta, leaving the arrow inside the range.
				eTransform.localPosition += dirVector * deltaTime * speed * 3;
			}
		}
		else //Volta no sentido oposto
		if(slideDir == 1)
		{
			eTransform.localPosition += dirVector * deltaTime * speed;
			distance = Vector3.Distance(eTransform.localPosition, originalPos);
			if(distance > delta)
			{
				slideDir = 0;
				eTransform.localPosition -= dirVector * deltaTime * speed;
			}
		}
		
	}
	
	public void Clear()
	{
		enabled = false;
		slideDir = 0;
	}
}
