/*
 * Drives a round clickable button that may spin through its Rigidbody2D: buttonType 0 stays still,
 * 1 spins at +velocity and 2 at -velocity degrees per second. A click invokes the click delegate,
 * stops the spin, marks the button selected and clears the three break flags. setClickAble
 * re-enables the CircleCollider2D and restarts the spin. Buttons with isHashMaskBtn take the tint
 * while pressed and go back to white when the pointer leaves.
 */
using UnityEngine;
using System.Collections;

public class ButtonScript : MonoBehaviour
{
	public GameObject mask;
	public MouseClick click;
	/// <summary>
	/// command 
	/// 0: normal, 1: clock wise, 2: counter clock wise
	/// </summary>
	public bool isSelected = false;
	public int buttonType = 0;
	public bool isHashMaskBtn = false;
	//attack break properties
	public bool enableLineBreak = true;
	public bool enableStopBreak = true;
	public bool enableTargetBreak = true;
	//rotating properties
	public bool possitiveDirection = true;
	public float velocity = 30f;
	public Color tint = new Color(0.7f, 0.8f, 0.7f);
	
	void Start ()
	{
		if (buttonType != 0 && !isSelected) {
			switch (buttonType) {
			case 0:
				break;
			case 1:
				GetComponent<Rigidbody2D>().angularVelocity = velocity;
				break;
			case 2:
				GetComponent<Rigidbody2D>().angularVelocity = -velocity;
				break;
			default:
				Debug.Log("do not setup button type property...");
				break;
			}
		}
	}
	
	public void setClickAble (bool clickAble)
	{
		if (clickAble) {
			GetComponent<CircleCollider2D> ().enabled = true;
			switch (buttonType) {
			case 0:
				break;
			case 1:
				GetComponent<Rigidbody2D>().angularVelocity = velocity;
				break;
			case 2:
				GetComponent<Rigidbody2D>().angularVelocity = -velocity;
				break;
			default:
				Debug.Log("do not setup button type property...");
				break;
			}
		} else {
			GetComponent<CircleCollider2D> ().enabled = false;
		}
	}
	
	void OnMouseUpAsButton ()
	{
		
		// While a popup window is open, only type-2 buttons ignore the click; other types still
		// react.
		if (PlayingModel.windowPopped && buttonType == 2) {
			return;
		}
		gameObject.GetComponent<Renderer> ().material.color = new Color (1f, 1f, 1f);
		if (click != null) {
			click ();
		}
		isSelected = true;
		if (buttonType != 0) {
			GetComponent<Rigidbody2D>().angularVelocity = 0;		
		}
		enableLineBreak = false;
		enableStopBreak = false;
		enableTargetBreak = false;		
	}
	
	void OnMouseDown ()
	{
		if (isHashMaskBtn) {
			gameObject.GetComponent<Renderer> ().material.color = tint;
		}
	}
	
	void OnMouseExit ()
	{
		if (isHashMaskBtn) {
			gameObject.GetComponent<Renderer> ().material.color = new Color (1f, 1f, 1f);
		}
	}
	
	public void rotationEffect (float duration)
	{
		Hashtable hash = new Hashtable ();
		hash.Add ("time", duration);
		// A target z of -1440 degrees is four full turns (1440 / 360), reached over duration
		// seconds.
		hash.Add ("rotation", new Vector3 (0, 0, -1440f));
		iTween.RotateTo (gameObject, (hash));
	}
	
	/// <summary>
	/// This is a coroutine, so it runs only when started with StartCoroutine. It shows mask for
	/// duration seconds, then fires click and hides mask again.
	/// </summary>
	IEnumerator showMask (float duration)
	{
		mask.SetActive (true);
		yield return new WaitForSeconds (duration);
		click ();			
		mask.SetActive (false);
	}
}
