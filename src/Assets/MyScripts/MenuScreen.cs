/*
 * Button handler that loads the play scene whose name is in Constants.
 */
using UnityEngine;

public class MenuScreen : MonoBehaviour {

	public void loadScene()
	{
		Application.LoadLevel (Constants.playSceneName);
	}
}
