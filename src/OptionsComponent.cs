/*
 * Drives an options screen with a live preview. Start fills the background, card colour and card
 * design dropdowns and restores each dropdown and toggle from PlayerPrefs. The dropdown listeners
 * are attached only after the dropdown values are restored, so Start applies those saved settings
 * itself. Each Change method restyles preview images found by name, and ChangeCardset reapplies
 * the colour remembered by ChangeColor. Save writes the widgets back under the keys Start reads.
 * Update shows the preview only in landscape.
 */
using UnityEngine;
using System.Collections.Generic;

using SolitaireEngine;

using UnityEngine.UI;
using System.Linq;
public class OptionsComponent : MonoBehaviour {
	float screenWidth;
	float screenHeight;
	GameObject preview;
	int currentColor;

	// Use this for initialization
	void Start () {
		{
			Dropdown dropdown = GameObject.Find("Dropdown_Background").GetComponent<Dropdown>();
			dropdown.value = 999;
			dropdown.ClearOptions();

			Dropdown colorOptions = GameObject.Find("Dropdown_CardColor").GetComponent<Dropdown>();
			colorOptions.value = 999;
			colorOptions.ClearOptions();

			// Each OptionData instance goes into both lists, so the two dropdowns share entries
			// and one index picks the same ColorScheme.Colors entry in ChangeBackground and
			// ChangeColor.
			foreach(string s in ColorScheme.ColorNames){
				Dropdown.OptionData d = new Dropdown.OptionData();
				d.text = s;
				dropdown.options.Add(d);
				colorOptions.options.Add(d);
			}
			dropdown.value = PlayerPrefs.GetInt("background",0);
			dropdown.RefreshShownValue();

			colorOptions.value = PlayerPrefs.GetInt("cardcolor",0);
			colorOptions.RefreshShownValue();

			dropdown.onValueChanged.AddListener(delegate(int value){ChangeBackground(value);});
			colorOptions.onValueChanged.AddListener(delegate(int value){ChangeColor(value);});
		}

		{
			string[] titles = Cardset.Titles;

			Dropdown dropdown = GameObject.Find("Dropdown_CardDesign").GetComponent<Dropdown>();
			dropdown.value = 999;
			dropdown.ClearOptions();
			// Option index i-1 holds title i-1, so dropdown index 0 is the first cardset;
			// ChangeCardset adds one to reach its resource name.
			for(int i = 1; i <= Cardset.Count; i++){
				string s = titles[i-1];
				Dropdown.OptionData d = new Dropdown.OptionData();
				d.text = s;
				dropdown.options.Add(d);
			}
			dropdown.value = PlayerPrefs.GetInt("cardset",0);
			dropdown.RefreshShownValue();

			dropdown.onValueChanged.AddListener(delegate(int value){ChangeCardset(value);});
		}

		{
			int isFancyDrag = PlayerPrefs.GetInt("fancydrag",0);
			Toggle toggle = GameObject.Find("Toggle_FancyDrag").GetComponent<Toggle>();

			// The second Image under the toggle follows the value. This listener exists before
			// isOn is restored below, so restoring a value that differs from the current one runs
			// it.
			toggle.onValueChanged.AddListener(delegate(bool value){
				toggle.GetComponentsInChildren<Image>()[1].enabled = value;
			});
			toggle.GetComponentsInChildren<Image>()[1].enabled = isFancyDrag != 0;
			toggle.isOn = isFancyDrag != 0;
		}

		{
			int isMessyCards = PlayerPrefs.GetInt("messycards",0);
			Toggle toggle = GameObject.Find("Toggle_MessyCards").GetComponent<Toggle>();

			toggle.onValueChanged.AddListener(delegate(bool value){
				toggle.GetComponentsInChildren<Image>()[1].enabled = value;
				ChangeMessyTable(value);
			});
			toggle.GetComponentsInChildren<Image>()[1].enabled = isMessyCards != 0;
			toggle.isOn = isMessyCards != 0;
		}

		{
			// Sounds default to on (1) when no preference is stored, unlike the other toggles.
			int isSoundEnabled = PlayerPrefs.GetInt("sounds",1);
			Toggle toggle = GameObject.Find("Toggle_Sounds").GetComponent<Toggle>();

			toggle.onValueChanged.AddListener(delegate(bool value){
				toggle.GetComponentsInChildren<Image>()[1].enabled = value;
			});
			toggle.GetComponentsInChildren<Image>()[1].enabled = isSoundEnabled != 0;
			toggle.isOn = isSoundEnabled != 0;
		}

		// without this, none of the prefs are applied until the dropdown-listeners above have been triggered
		ChangeBackground(GameObject.Find("Dropdown_Background").GetComponent<Dropdown>().value);
		// ChangeColor runs before ChangeCardset so currentColor already holds the saved colour
		// when ChangeCardset reapplies it.
		ChangeColor(GameObject.Find("Dropdown_CardColor").GetComponent<Dropdown>().value);
		ChangeCardset(GameObject.Find("Dropdown_CardDesign").GetComponent<Dropdown>().value);
		ChangeMessyTable(GameObject.Find("Toggle_MessyCards").GetComponent<Toggle>().isOn);

		preview = GameObject.Find("Preview");
		Recalculate();
	}

	/// <summary>
	/// Caches the screen size so Update can detect a change. The preview is shown only when width
	/// exceeds height, so a square screen hides it.
	/// </summary>
	void Recalculate()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;

		if(screenWidth > screenHeight){
			preview.SetActive(true);
		}else{
			preview.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		if(screenWidth != Screen.width || screenHeight != Screen.height){
			Recalculate();
		}
	}

	/// <summary>
	/// Tilts the preview for the messy-table look about the z axis: the card by -3 degrees, the
	/// design and back by 5 degrees. When off, all three go back to 0.
	/// </summary>
	void ChangeMessyTable(bool value)
	{
		// Every Change handler calls ShowAd, including the four calls Start makes when applying
		// saved prefs.
		UIData._Instance.ShowAd();

		float cardAngle = -3;
		float designAngle = 5;

		if(!value){
			cardAngle = 0;
			designAngle = 0;
		}

		{
			GameObject card = GameObject.Find("Image_Card");
			card.transform.rotation = Quaternion.AngleAxis(cardAngle,Vector3.forward);

			card = GameObject.Find("Image_CardDesign");
			card.transform.rotation = Quaternion.AngleAxis(designAngle,Vector3.forward);

			card = GameObject.Find("Image_CardBack");
			card.transform.rotation = Quaternion.AngleAxis(designAngle,Vector3.forward);
		}
	}

	void ChangeBackground(int value)
	{
		UIData._Instance.ShowAd();

		Image image = GameObject.Find("Image_Background").GetComponent<Image>();
		image.color = ColorScheme.Colors[value];
	}

	void ChangeColor(int value)
	{
		UIData._Instance.ShowAd();

		Image image = GameObject.Find("Image_CardDesign").GetComponent<Image>();
		image.color = ColorScheme.Colors[value];
		// Remembered so ChangeCardset can tint the replaced design sprite with the same colour.
		currentColor = value;
	}

	void ChangeCardset(int value)
	{
		UIData._Instance.ShowAd();

		Cardset cardset = new Cardset();

		if(value > Cardset.Count){
			value = 0;
		}

		// Turns the zero-based dropdown index into the one-based resource name. For example, index
		// 2 loads indices "cardset3" and sprites from "cardsets/cardset3".
		value++;
		List<int> indices = cardset.LoadIndices("cardset" + value);
		Sprite[] sprites = Resources.LoadAll<Sprite>("cardsets/cardset" + value);

		Image[] images = new Image[3];
		images[0] = GameObject.Find("Image_CardBack").GetComponent<Image>();
		// indices maps a sprite role to its position in the loaded sprite array; the face image
		// takes the index reported by the Card built from "HK".
		images[0].sprite = sprites[indices[(int)Cardset.SpriteIndex.cardback]]; // back
		images[1] = GameObject.Find("Image_CardDesign").GetComponent<Image>();
		images[1].sprite = sprites[indices[(int)Cardset.SpriteIndex.carddesign]]; // design
		images[2] = GameObject.Find("Image_Card").GetComponent<Image>();
		images[2].sprite = sprites[indices[new Card("HK").GetIndex()]]; // face

		ChangeColor(currentColor);
	}

	/// <summary>
	/// Toggles are stored as 1 or 0 and dropdowns as their option index, matching what Start reads.
	/// </summary>
	public void Save () {
		UIData._Instance.ShowAd();
		Dropdown dropdown = GameObject.Find("Dropdown_Background").GetComponent<Dropdown>();
		PlayerPrefs.SetInt("background",dropdown.value);

		Dropdown colorOptions = GameObject.Find("Dropdown_CardColor").GetComponent<Dropdown>();
		PlayerPrefs.SetInt("cardcolor",colorOptions.value);

		Dropdown cardsetOption = GameObject.Find("Dropdown_CardDesign").GetComponent<Dropdown>();
		PlayerPrefs.SetInt("cardset",cardsetOption.value);

		Toggle toggle = GameObject.Find("Toggle_FancyDrag").GetComponent<Toggle>();
		PlayerPrefs.SetInt("fancydrag",toggle.isOn?1:0);

		Toggle messycards = GameObject.Find("Toggle_MessyCards").GetComponent<Toggle>();
		PlayerPrefs.SetInt("messycards",messycards.isOn?1:0);

		Toggle soundtoggle = GameObject.Find("Toggle_Sounds").GetComponent<Toggle>();
		PlayerPrefs.SetInt("sounds",soundtoggle.isOn?1:0);
	}
}
