/*
 * Holds a mask that showMask, run as a coroutine, shows for the given seconds and then hides.
 */
using UnityEngine;
using System.Collections;

public class TwoStateButton : MonoBehaviour
{
		public GameObject mask;

		void OnMouseDown ()
		{
				
		}

		IEnumerator showMask (float duration)
		{
				mask.SetActive (true);
				yield return new WaitForSeconds (duration);
				mask.SetActive (false);
				
		}

}
