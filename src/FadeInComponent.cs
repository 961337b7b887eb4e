using UnityEngine;
using UnityEngine.UI;

public class FadeInComponent : MonoBehaviour
{
	private BackgroundComponent bg;

	private float alpha;
	private float fadeSpeed;
	private float fadeInSpeed = 0.06f;
	private float fadeOutSpeed = 0.12f;
	private float screenWidth = 100;
	private float screenHeight = 100;

	private Canvas canvas;

	// Use this for initialization
	void Start ()
	{
		Camera.main.transform.position = new Vector3(0, 0, -10);
		bg = gameObject.AddComponent<BackgroundComponent>();
		bg.sortingOrder = -10000;
		Recalculate();
		FadeIn();
	}

	private void Recalculate()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}

	void Update()
	{
		if (screenWidth != Screen.width || screenHeight != Screen.height)
		{
			Recalculate();
		}

		SpriteRenderer sr = bg.GetSpriteRenderer();

		bg.sortingOrder = 10000;

		if (sr != null)
		{
			sr.color = new Color(0f, 0f, 0f, Mathf.Clamp01(alpha));
			bg.color = sr.color;
		}
		if (canvas != null)
		{
			// Hide the canvas at the end
			canvas.enabled = alpha <= 0.8f;
			// Fade in child components
			CanvasRenderer[] renderers = canvas.GetComponentsInChildren<CanvasRenderer>();
			foreach (CanvasRenderer r in renderers)
			{
				// Do not change this ones - its a child of a CanvasRenderer and we don't want to make those children
				// more transparent than their parents. :)
				CanvasRenderer parentRenderer = r.transform.parent.GetComponent<CanvasRenderer>(); 
				if (parentRenderer)
				{
					continue;
				}
				r.SetAlpha(1f - alpha);
			}
		}
		
		if (alpha <= 0 && fadeSpeed < 0)
		{
			// Turn off this component when fade out has finished
			this.enabled = false;
			if (sr != null)
			{
				bg.enabled = false;
			}
		}
		else if (alpha >= 1 && fadeSpeed > 0)
		{
			// Turn off this component when fade with color has fully faded in.
			this.enabled = false;
		}

		alpha = Mathf.Clamp01(alpha + fadeSpeed);
	}

	public void FadeIn()
	{
		if (bg == null)
		{
			return;
		}
		if (alpha != 0f)
		{
			return;
		}
		SpriteRenderer sr = bg.GetSpriteRenderer();
		this.enabled = true;
		if (sr != null)
		{
			sr.enabled = true;
		}
		alpha = 1f;
		fadeSpeed = -fadeInSpeed;
		Update();
	}
	
	public void FadeOut()
	{
		if (bg == null)
		{
			return;
		}
		if (alpha != 0f)
		{
			return;
		}
		SpriteRenderer sr = bg.GetSpriteRenderer();
		this.enabled = true;
		if (sr != null)
		{
			sr.enabled = true;
		}
		alpha = 0f;
		fadeSpeed = fadeOutSpeed;
		Update();
	}

	public void SetCanvas(Canvas c)
	{
		canvas = c;
	}
}
