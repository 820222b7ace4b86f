/*
 * Forwards pointer presses and releases on this UI object to the balloon, and maps the up arrow
 * key to the same calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public void OnPointerDown(PointerEventData evt)
	{
		Service<Balloon>.Instance.OnPointerDown(evt);
	}
	
	public void OnPointerUp(PointerEventData evt)
	{
		Service<Balloon>.Instance.OnPointerUp(evt);
	}
	
    
	private void Update()
	{
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // No pointer data exists here, so null is passed.
            OnPointerDown(null);
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            OnPointerUp(null);
        }
	}
}
