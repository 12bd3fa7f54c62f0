/*
 * Tints the object while a pointer is held on it and restores white on release or when the pointer
 * leaves, using the EventSystem pointer interfaces. Each handler sets the colour of a Renderer's
 * material and of a UI Image, whichever is present, so the script works on both sprites and UI
 * elements.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTinter : MonoBehaviour, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
	public Color tint = new Color(0.7f, 0.8f, 0.7f);
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	/// <summary>
	/// Resetting on exit as well as on pointer up clears the tint when a press is dragged off the
	/// object.
	/// </summary>
	public void OnPointerExit(PointerEventData pev)
	{
		if (this.gameObject.GetComponent<Renderer>() != null) {
			this.gameObject.GetComponent<Renderer> ().material.color = new Color (1f, 1f, 1f);
		}
		if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null){
			this.gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color (1f, 1f, 1f);
		}
	}
	
	public void OnPointerDown(PointerEventData pev)
	{
		if (this.gameObject.GetComponent<Renderer>() != null) {
			this.gameObject.GetComponent<Renderer> ().material.color = tint;
		}
		if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null){
			this.gameObject.GetComponent<UnityEngine.UI.Image>().color = tint;
		}
	}
	
	public void OnPointerUp(PointerEventData pev)
	{
		if (this.gameObject.GetComponent<Renderer>() != null) {
			this.gameObject.GetComponent<Renderer> ().material.color = new Color (1f, 1f, 1f);
		}
		if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null){
			this.gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color (1f, 1f, 1f);
		}
	}
	
}
