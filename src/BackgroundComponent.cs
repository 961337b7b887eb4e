/*
 * Creates a child sprite from a texture, falling back to the "sprites/box" resource when none is
 * assigned. It stretches the sprite to fill the main orthographic camera's view and scales it
 * again whenever the screen size changes. Every frame it copies the public color onto the
 * renderer. Recalculate does nothing until Start has created sprBg.
 */
using UnityEngine;

public class BackgroundComponent : MonoBehaviour
{
	private SpriteRenderer sprBg;

	public Texture2D texture;
	public Color color = new Color(1f, 1f, 1f, 0f);
	public int sortingOrder = -10000;

	private float screenWidth;
	private float screenHeight;

	private Vector3 spriteSize;

	void Start()
	{
		Camera.main.transform.position = new Vector3(0, 0, -10);
		GameObject box = new GameObject("box");
		sprBg = box.AddComponent<SpriteRenderer>();

		if (texture == null)
		{
			texture = Resources.Load<Texture2D>("sprites/box");
		}
		sprBg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		box.transform.SetParent(gameObject.transform);
		sprBg.sortingOrder = sortingOrder;

		// Measured once, while the sprite is at unit scale; Recalculate divides the view size by
		// it, so a sprite 2 units wide under a view 10 units wide gets a width scale of 5.
		spriteSize = sprBg.bounds.size;
		Recalculate();
	}

	void Update()
	{
		if (screenWidth != Screen.width || screenHeight != Screen.height)
		{
			Recalculate();
		}
		if (sprBg != null)
		{
			sprBg.color = color;
		}
	}

	private void Recalculate()
	{
		if (sprBg == null)
		{
			return;
		}
		screenWidth = Screen.width;
		screenHeight = Screen.height;

		float cameraHeight = Camera.main.orthographicSize * 2;
		// Width follows the aspect ratio: orthographicSize 5 on a 1920x1080 screen gives a height
		// of 10 and a width of about 17.8.
		float cameraWidth = cameraHeight * screenWidth / screenHeight;

		float scaleWidth = cameraWidth / spriteSize.x;
		float scaleHeight = cameraHeight / spriteSize.y;

		sprBg.transform.localScale = new Vector3(scaleWidth, scaleHeight, 1);
		sprBg.sortingOrder = sortingOrder;
	}

	public SpriteRenderer GetSpriteRenderer()
	{
		return sprBg;
	}
}
