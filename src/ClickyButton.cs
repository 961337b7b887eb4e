/*
 * Plays the click sound effect on each click of the Button on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClickyButton : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Button button = GetComponent<Button>();

		button.onClick.AddListener(delegate {
			SoundEffectsComponent.PlayEffect(SoundEffect.Click);
		});
	}

	static UnityAction an;
}
