/*
 * Popup that shows the game's share text. When OK is pressed, it opens a LINE message link holding
 * that text percent-encoded, then closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LINEbox : MonoBehaviour
{
    public Text label;
	public Color tint = new Color(0.7f, 0.8f, 0.7f);

    void OnEnable()
    {
        label.text = ShareGame.ShareString();
    }

    public void CancelClicked()
    {
		gameObject.SetActive(false);
        PlayingModel.windowPopped = false;
    }

    public void OKClicked()
    {
        string lineUrl = "http://line.me/R/msg/text/" + System.Uri.EscapeDataString(ShareGame.ShareString());
        Application.OpenURL(lineUrl);
        CancelClicked();
    }
}
