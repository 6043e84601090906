using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollBarDisableRotOfModel : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	
	
	// Use this for initialization
	void Awake () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnPointerDown (PointerEventData eventData)
	{
	GlobalVariables.clickedOnGUI = true;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
	GlobalVariables.clickedOnGUI = false;
	}
}
