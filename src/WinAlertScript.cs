/*
 * Keeps an alert panel parked off screen until ShowAlert moves it onto the 1024x768 centre.
 * ShowAlert hides the pause button, fills in title and description, and plays a 0.3 s DOTween
 * punch-scale pop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinAlertScript : MonoBehaviour {

    public Text title;
    public Text description;
    public GameObject pauseButton;

    private RectTransform rectTransform;

	// Use this for initialization
	void Start () {
        rectTransform = GetComponent<RectTransform>();
        // Off-screen parking position; the alert stays hidden until ShowAlert moves it.
        rectTransform.anchoredPosition = new Vector2(5000, 5000);
    }

    public void ShowAlert(string title, string description) {
        pauseButton.SetActive(false);

        rectTransform.anchoredPosition = new Vector2(512, 384);
        // Punch of 0.15 in scale over 0.3 s, with vibrato 10 and elasticity 1.
        transform.DOPunchScale(Vector2.one * 0.15f, 0.3f, 10,1);

        this.title.text = title;
        this.description.text = description; 
    }
	
}
