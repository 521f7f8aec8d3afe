/*
 * Swaps a button's sprite between a pressed and a default image and plays a press clip on the
 * AudioSource of the scene object named "Camera", which Start looks up. ButtonPressDN shows the
 * pressed sprite with the sound, and ButtonPressUP restores the default.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLogic : MonoBehaviour {

    public SpriteRenderer sr;

    public Sprite defaultSprite;
    public Sprite pressedSprite;
    private AudioSource audioSource;

    public AudioClip pressSound;

    GameObject gameManager;

    int id;
    bool canClick;

    public void ButtonPressDN()
    {
        sr.sprite = pressedSprite;
        audioSource.PlayOneShot(pressSound);
    }

    public void ButtonPressUP()
    {
        sr.sprite = defaultSprite;
    }

    void Start () {
        GameObject cameraObject = GameObject.Find("Camera");

        if (cameraObject)
        {
            audioSource = cameraObject.GetComponent<AudioSource>();
        }
    }
	
	void Update () {
	
	}
}
