/*
 * A list button that styles itself, plays a click sound and widens to fit its text. After SetText
 * or a change in text length, Update resizes the width on each of the next eight frames.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;
public class SimpleButton : MonoBehaviour {
	
	/// <summary>
	/// Glyph advances cached per char code and shared by all buttons. Each entry only grows,
	/// keeping the largest advance seen at any font size.
	/// </summary>
	static int[] charAdvance = new int[char.MaxValue + 1]; 

	const int _updateCount = 8;

	public bool autoResizeWidth = true;
	Button btn;
	Text txt;

	int textLen = -1;
	int frameUpdate;

	void Start () {
		Button b = GetButton();

		ColorBlock cb = b.colors;
		cb.normalColor = Color.black;
		cb.highlightedColor = ColorScheme.Orange;
		cb.pressedColor = cb.normalColor;
		b.colors = cb;

		// Button and text start transparent; Update's first pass sets both to white.
		b.image.color = new Color(0,0,0,0);

		Text t = GetText();
		t.color = new Color(0,0,0,0);

		b.onClick.AddListener(delegate {
			SoundEffectsComponent.PlayEffect(SoundEffect.Click);
		});
	}

	Color setAlpha(Color c, float a)
	{
		c.a = a;
		return c;
	}

	int calculateWidthOfText(string text)
	{ 
		int width = 0; 
		Font myFont = txt.font;  
		CharacterInfo characterInfo = new CharacterInfo();

		char[] arr = text.ToCharArray();

		foreach (char c in arr)
		{
			myFont.GetCharacterInfo(c, out characterInfo, txt.fontSize);

			if(charAdvance[c] < characterInfo.advance){
				myFont.GetCharacterInfo(c, out characterInfo, txt.fontSize);
				charAdvance[c] = characterInfo.advance;
			}

			width += charAdvance[c];
		}

		return width;
	}

	public Button GetButton(){
		return GetComponent<Button>();
	}

	public void SetText(string t){
		GetText().text = t;
		frameUpdate = _updateCount;
	}

	public Text GetText(){
		return GetComponentInChildren<Text>();
	}

	// Update is called once per frame
	void Update () {
		if(txt == null){
			txt = GetText();
			txt.color = Color.white;
		}

		if(btn == null){
			btn = GetButton();
			btn.image.color = Color.white;
		}

		if(textLen != txt.text.Length){
			textLen = txt.text.Length;
			frameUpdate = _updateCount;
		}

		if(frameUpdate > 0 && autoResizeWidth){
			RectTransform rt = (RectTransform) btn.transform;
			int w = calculateWidthOfText(txt.text);
			// The width is the summed advances plus 40, so advances 10 and 8 give 58.
			rt.sizeDelta = new Vector2(w + 40,rt.sizeDelta.y);
			btn.transform.localScale = Vector3.one;
			frameUpdate --;
		}
	}	
}
