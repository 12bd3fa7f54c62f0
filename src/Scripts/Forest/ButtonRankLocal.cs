/*
 * Switches between the local and Facebook ranking panels on click, or starts a Facebook login when
 * that panel is already showing. The collider is disabled for the six-second shake and fade, so
 * repeat clicks are ignored meanwhile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonRankLocal : MonoBehaviour
{	
	public GameObject RankLocal;
	public GameObject RankFb;
	public Text txtNotify;
	public bool IsLocal;
	
	IEnumerator OnMouseDown ()
	{		
		GetComponent<BoxCollider2D> ().enabled = false;
		if (IsLocal) {
			RankLocal.SetActive (true);
			RankFb.SetActive (false);
			txtNotify.text = string.Empty;
		} else {
			if (RankFb.activeInHierarchy) {
				FacebookRanking fr = RankFb.GetComponent<FacebookRanking>();
				fr.loopFlag = false;
				fr.LoginFb();
			} else {
				RankLocal.SetActive (false);
				RankFb.SetActive (true);
			}
		}			
		iTween.ShakeScale (gameObject, Vector3.up, 2);
		iTween.FadeFrom (gameObject, 0, 6);
		yield return new WaitForSeconds (6);
		GetComponent<BoxCollider2D> ().enabled = true; 
	}
}
