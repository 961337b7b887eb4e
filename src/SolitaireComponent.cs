/*
 * Loads a solitaire game definition and builds a sprite object for every stack placeholder and
 * every card. It maps the game's grid coordinates into camera world space and moves those sprites
 * each FixedUpdate. Start picks the camera, cardset and game file, then calls LoadGame and
 * Recalculate, which leads to CreateSprites and then UpdateSprites. UpdateSprites writes a target
 * x/y into each Card, and _animateSprites steps the renderers toward those targets or makes them
 * follow a dragged or selected card. The static gameState carries a game from SaveGameState to the
 * next RestoreGameState, and the static _orthoScale scales every world-space offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using SolitaireEngine;

public class SolitaireComponent : MonoBehaviour
{
	/// <summary>
	/// Prefers a Camera on the parent object and falls back to Camera.main when there is no parent
	/// or the parent has no Camera.
	/// </summary>
	private Camera _getCamera()
	{
		Transform parent = this.gameObject.transform.parent;
		if (parent)
		{
			Camera camera = parent.gameObject.GetComponent<Camera>();
			if (camera)
			{
				return camera;
			}
		}
		return Camera.main;
	}

	/// <summary>
	/// Order matters here: the sprites and the game must both exist before Recalculate calls
	/// CreateSprites, which reads this.sprites and this.game.
	/// </summary>
	private void Start()
	{
		UIData._Instance.ShowAd();
		statsComponent = this.gameObject.GetComponent<StatsComponent>();
		if (statsComponent == null)
		{
			statsComponent = this.gameObject.AddComponent<StatsComponent>();
		}
		// Turns off 2D physics collisions between objects that are both on layer 1.
		Physics2D.IgnoreLayerCollision(1, 1, true);
		Camera camera = this._getCamera();
		camera.transform.position = new Vector3(0f, 0f, -10f);
		// With an orthographic size of 5 the scale is 1. With a size of 10 it is 2, which doubles
		// card offsets, snap distances, shadow offset and hint arrow size.
		_orthoScale = camera.orthographicSize / 5f;
		if (!this.previewOnly)
		{
			this.gameObject.AddComponent<DragDropCardsComponent>();
		}
		// The stored index is zero-based but the resource folder name is one-based: an index of 0
		// gives "cardset1". The stored index is used only when no cardset was set on the
		// component.
		int cardsetIndex = PlayerPrefs.GetInt("cardset", 0);
		if (this.cardset == string.Empty)
		{
			this.cardset = "cardset" + (cardsetIndex + 1);
		}
		this.sprites = Resources.LoadAll<Sprite>("cardsets/" + this.cardset);
		this.spriteIndices = new Cardset();
		this.spriteIndices.LoadIndices(this.cardset);
		string file = this.gameFile;
		// Fallback chain for the game file: the component's gameFile, then the "defaultGame"
		// preference, then "klondike".
		if (file == null || file == string.Empty)
		{
			file = PlayerPrefs.GetString("defaultGame", this.gameFile);
		}
		if (file == null || file == string.Empty)
		{
			file = "klondike";
		}
		this.LoadGame(file);
		if (!this.previewOnly)
		{
			// In preview mode these two flags keep their component values instead of the saved
			// preferences.
			this.messyCards = (PlayerPrefs.GetInt("messycards", 0) != 0);
			this.fancyDragging = (PlayerPrefs.GetInt("fancydrag", 0) != 0);
			ScenesComponent scenesComponent = this._findScenesComponent();
			if (scenesComponent)
			{
				scenesComponent.SetCurrentScene("Scenes/GameScene");
			}
		}
		this.Recalculate();

		BackgroundComponent backgroundComponent = this._getCamera().GetComponent<BackgroundComponent>();
		// The background colour is read only the first time, while currentBackgroundColor is still
		// -1. It is applied only if the background has no colour yet (alpha 0).
		if (backgroundComponent != null && this.currentBackgroundColor == -1)
		{
			this.currentBackgroundColor = PlayerPrefs.GetInt("background", 0);
			if (backgroundComponent.color.a == 0f)
			{
				backgroundComponent.color = ColorScheme.Colors[this.currentBackgroundColor];
			}
		}
	}

	/// <summary>
	/// A saved game in the static gameState takes priority, and the text asset is then not read at
	/// all. If the asset is missing, game keeps whatever it held before.
	/// </summary>
	public void LoadGame (string file)
	{
		gameFile = file;
		if (RestoreGameState()) {
			return;
		}
		// Resources paths carry no extension, so "klondike.txt" and "klondike" load the same
		// asset.
		TextAsset textAsset = Resources.Load<TextAsset> ("games/" + file.Replace (".txt", string.Empty));
		if (textAsset == null) {
			return;
		}
		GameInfo gameInfo = new GameInfo ();
		Interpreter.ExtractGameInfo (gameInfo, textAsset.text);
		this.game = SolGame.InstantiateGame (file, gameInfo.type);
		this.game.LoadText (textAsset.text);
		this.game.NewGame (0);
	}

	/// <summary>
	/// Builds a card-sized object with a CardComponent and a SpriteRenderer, plus two disabled
	/// child renderers: the back design and the shadow. GetComponentsInChildren returns the
	/// object's own renderer first and then the children in order, so later code relies on index 1
	/// being the design and index 2 being the shadow. spriteIndices maps a logical card or symbol
	/// index to a position in the loaded sprite array.
	/// </summary>
	private GameObject _createCardGameObject(Card card, string name, int spriteIndex)
	{
		GameObject cardObject = new GameObject(name);
		CardComponent cardComponent = cardObject.AddComponent<CardComponent>();
		cardComponent.Init(this.game, new SolStack(), new Card(), 0);
		SpriteRenderer spriteRenderer = cardObject.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = this.sprites[this.spriteIndices[spriteIndex]];
		cardComponent.transform.parent = this.gameObject.transform;
		GameObject design = new GameObject(name + "_design");
		SpriteRenderer designRenderer = design.AddComponent<SpriteRenderer>();
		designRenderer.sprite = this.sprites[this.spriteIndices[(int)Cardset.SpriteIndex.carddesign]];
		designRenderer.transform.parent = spriteRenderer.transform;
		designRenderer.enabled = false;
		GameObject shadow = new GameObject(name + "_shadow");
		SpriteRenderer shadowRenderer = shadow.AddComponent<SpriteRenderer>();
		shadowRenderer.sprite = this.sprites[this.spriteIndices[(int)Cardset.SpriteIndex.shadow]];
		shadowRenderer.transform.parent = spriteRenderer.transform;
		shadowRenderer.enabled = false;
		shadowRenderer.color = new Color(0f, 0f, 0f, 0.5f);
		return cardObject;
	}

	/// <summary>
	/// Rebuilds all sprite objects from the current game and derives the card scale. It must run
	/// again whenever the game, the screen size or the stacks change, because card.gameObject and
	/// stack.gameObject are replaced here.
	/// </summary>
	public void CreateSprites()
	{
		Utility.Log("CreateSprites");
		if (this.currentCardColor == -1)
		{
			this.currentCardColor = PlayerPrefs.GetInt("cardcolor", 0);
		}
		// Example: an orthographic size of 5 on a 1920x1080 screen gives a view of 10 by about
		// 17.78 world units.
		this.verticalSize = this._getCamera().orthographicSize * 2f;
		this.horizontalSize = this.verticalSize * this.screenWidth / this.screenHeight;
		Utility.Log("(" + this.horizontalSize + "," + this.verticalSize + ")");
		// The card scale fits game.width + 0.5 cards across and game.height + 0.25 cards down, and
		// keeps the smaller of the two. Example: width 7 with a 1-unit sprite gives 17.78 / 7.5 ≈
		// 2.37.
		float scaleX = this.horizontalSize / (this.game.width + 0.5f) / this.sprites[0].bounds.size.x;
		float scaleY = this.verticalSize / (this.game.height + 0.25f) / this.sprites[0].bounds.size.y;
		this.cardScale = ((scaleX < scaleY) ? scaleX : scaleY);
		for (int i = 0; i < this.transform.childCount; i++)
		{
			Transform child = this.transform.GetChild(i);
			// Destroying every child also removes the previous hint arrows, which is why hintLine
			// is cleared just below.
			UnityEngine.Object.Destroy(child.gameObject);
		}
		this.hintLine = null;
		foreach (SolStack solStack in this.game.stacks)
		{
			GameObject placeholder = this._createCardGameObject(new Card(), "placeholder", (int)Cardset.SpriteIndex.placeholder);
			solStack.gameObject = placeholder;
			SpriteRenderer placeholderRenderer = placeholder.GetComponent<SpriteRenderer>();
			placeholderRenderer.color = new Color(0.2f, 0.2f, 0.2f, 0.7f);
			if (solStack.noPlaceholder)
			{
				placeholderRenderer.enabled = false;
			}
			foreach (Card card in solStack.cards)
			{
				int index = card.GetIndex();
				card.gameObject = this._createCardGameObject(card, "card_" + index, index);
			}
		}
		this.isAnimating = false;
		// One seed per current child. _getJitter indexes this array by card index or stack id, so
		// those values must stay below its length.
		this.cardSeeds = new float[this.transform.childCount];
		Rand rand = new Rand();
		// The generator is reset to seed 1 on every rebuild, so each rebuild draws its seeds from
		// the same starting state.
		rand.Reinitialise(1);
		for (int k = 0; k < this.transform.childCount; k++)
		{
			this.cardSeeds[k] = (float)rand.NextDouble();
		}
		this.UpdateSprites(true);
	}

	/// <summary>
	/// Read-only access to the static scale computed in Start; it is 1 until some Start has run.
	/// </summary>
	public static float orthoScale
	{
		get
		{
			return _orthoScale;
		}
	}

	/// <summary>
	/// Centres each column in its cell. Example: width 7 and horizontalSize 14 map x=0 to -6 and
	/// x=6 to 6.
	/// </summary>
	private float _layoutXtoScreen(float x)
	{
		return (x + 0.5f) * (this.horizontalSize / this.game.width) - this.horizontalSize * 0.5f;
	}

	/// <summary>
	/// Row 0 is at the top and y grows downward. On a portrait screen two extra rows are reserved
	/// and rows shift down by a quarter; preview mode adds two more. Example with height 4 and
	/// verticalSize 10: landscape y=0 gives (2 - 0.5) × 2.5 = 3.75, and portrait gives rows 6 and y
	/// 0.25, so (3 - 0.75) × 10/6 = 3.75.
	/// </summary>
	private float _layoutYtoScreen(float y)
	{
		float rows = this.game.height;
		if (this.screenHeight > this.screenWidth)
		{
			rows += 2f;
			y += 0.25f;
			if (this.previewOnly)
			{
				rows += 2f;
				y += 0.25f;
			}
		}
		return (rows * 0.5f - (y + 0.5f)) * (this.verticalSize / rows);
	}

	private Vector2 _layoutToScreen(Vector2 v)
	{
		return new Vector2(this._layoutXtoScreen(v.x), this._layoutYtoScreen(v.y));
	}

	/// <summary>
	/// Returns a tilt between -3 and +3 degrees taken from the card's seed. A negative index falls
	/// back to seed 0.
	/// </summary>
	private float _getJitter(int idx)
	{
		if (idx < 0) {
			idx = 0;
		}
		float maxAngle = 6f;
		return maxAngle * this.cardSeeds[idx] - maxAngle * 0.5f;
	}

	/// <summary>
	/// Computes each card's target position, scale, sort order, face or back sprite and visibility.
	/// Positions go into card.x/card.y. The transforms are moved directly only when forcePositions
	/// is set; otherwise _animateSprites moves them toward the targets later.
	/// </summary>
	public void UpdateSprites(bool forcePositions = false)
	{
		if (forcePositions) {
			this.isAnimating = false;
		}
		foreach (SolStack solStack in game.stacks) {
			float scale = 1;
			float stackX = this._layoutXtoScreen(solStack.x);
			float stackY = this._layoutYtoScreen(solStack.y);
			// The world y of the centre of the last layout row, using the landscape mapping.
			// Columns that would extend below it get compressed.
			float bottomRowY = (game.height * 0.5f - (game.height - 1 + 0.5f)) * (verticalSize / game.height);
			// In preview mode the layout is scaled down and re-centred on the preview image's
			// world rectangle, and the image itself is hidden.
			if (this.previewOnly && previewArea) { // position in preview is relative to image area
				Image image = this.previewArea.GetComponentInChildren<Image> ();
				image.enabled = false;
				Vector3[] v = { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
				image.rectTransform.GetWorldCorners (v); // bottom-left, top-left, top-right, bottom-right
				float w = v [2].x - v [0].x;
				float h = v [2].y - v [0].y;
				float previewScaleWidth = w / screenWidth;
				float previewScaleHeight = h / screenHeight;
				previewScale = previewScaleWidth;
				// If the width ratio is the smaller one it is used as it is; otherwise half the
				// height ratio is used. Example: ratios 0.3 and 0.4 give 0.2.
				if (previewScale < previewScaleHeight) {
					previewScale = previewScaleHeight;
					previewScale *= 0.5f;
				}
				scale = previewScale;
				stackX *= scale;
				stackY *= scale;
				stackX += (v [0].x + w / 2) / screenWidth * horizontalSize - horizontalSize / 2;
				stackY += (v [0].y + h / 2) / screenHeight * verticalSize - verticalSize / 2;
			}
			GameObject placeholder = (GameObject)solStack.gameObject;
			// A stack without a placeholder ends the whole pass, so later stacks are not updated.
			if (!placeholder) {
				return;
			}
			CardComponent placeholderCard = placeholder.GetComponent<CardComponent> ();
			SpriteRenderer placeholderRenderer = placeholder.GetComponent<SpriteRenderer> ();
			placeholderRenderer.transform.position = new Vector3 (stackX, stackY, 0f);
			placeholderRenderer.transform.localScale = new Vector3 (cardScale * scale, cardScale * scale, cardScale * scale);
			// Each grid cell gets a band of 104 sorting slots, two per card (face plus design) for
			// 52 cards, starting above 100. Example: x=2, y=1, width 7 gives 100 + 9 × 104 = 1036.
			placeholderRenderer.sortingOrder = cardsSortingOrder + (int)((solStack.x + solStack.y * game.width) * 104);
			if (solStack.hidden) {
				placeholderRenderer.enabled = false;
			}
			if (this.messyCards) {
				placeholderRenderer.transform.rotation = Quaternion.AngleAxis (this._getJitter (solStack.id), Vector3.forward);
			}
			placeholderCard.Init (this.game, solStack, new Card (), 0);
			placeholderCard.card.x = stackX;
			placeholderCard.card.y = stackY;
			int laidOut = 0;
			float offset = 0f;
			float spread = 1f;
			bool isTalon = solStack.GetType () == typeof(Talon);
			int sortingOrder = placeholderRenderer.sortingOrder + 1;
			// offset is the running distance down the pile in card units, and spread is a
			// compression factor that starts at 1.
			for (int i = 0; i < solStack.Count; i++) {
				Card card = solStack [i];
				float offsetX = 0f;
				bool visible = true;
				float offsetY = -offset * 0.45f * spread;
				int showCards = solStack.showCards;
				// -1 and 0 both mean "show all", which is capped at 26 fanned cards.
				if (showCards == -1 || showCards == 0) // "ALL"
				{
					showCards = 26; // max cards shown
				}
				if (showCards != -1 && laidOut < solStack.Count) {
					// Cards below the shown tail sit on the stack origin, and only the three just
					// under the tail stay visible. Example: with 10 cards and showCards 3,
					// positions 0–7 are stacked and only 5–7 are visible; cards 8 and 9 fan out.
					if (laidOut <= (solStack.Count - showCards)) {
						offsetY = 0;
						offset = 0;
						visible = laidOut > (solStack.Count - showCards - 3);
					}
				}
				if (solStack.orientation == StackOrientation.Horizontal) {
					offsetX = offset * 0.35f;
					offsetY = 0f;
				}
				// If a card would fall below the bottom row, the spread shrinks by 0.01 and the
				// counters are reset so the rest of the column is re-laid tighter. This repeats
				// until the column fits or spread reaches 0.5.
				if (stackY + offsetY < bottomRowY && spread > 0.5f) {
					spread -= 0.01f;
					i = 0;
					offset = 0;
					laidOut = 0;
				}
				// A talon shows only its first couple of cards; anything past an accumulated
				// offset of 1 is hidden.
				if (isTalon && offset > 1) {
					visible = false;
				}
				// Face-down cards overlap more than face-up ones. At scale 1 and spread 1, the
				// next card moves down 0.65 × 0.45 ≈ 0.29 after a closed card and 0.45 after an
				// open card.
				if (!card.open) {
					offset += 0.65f * _orthoScale;
				} else {
					offset += 1f * _orthoScale;
				}
				GameObject cardObject = (GameObject)card.gameObject;
				if (!cardObject) {
					// A card without an object ends the pass for this stack only.
					break;
				}
				CardComponent cardComponent = cardObject.GetComponent<CardComponent> ();
				SpriteRenderer cardRenderer = cardComponent.GetComponent<SpriteRenderer> ();
				card.x = stackX + offsetX;
				card.y = stackY + offsetY;
				if (forcePositions) {
					cardRenderer.transform.position = new Vector3 (card.x, card.y, 0f);
				}
				cardRenderer.transform.localScale = new Vector3 (cardScale * scale, cardScale * scale, cardScale * scale);
				cardRenderer.sortingOrder = sortingOrder;
				// Step by two so the design renderer can take the odd slot just above its card.
				sortingOrder += 2;
				int spriteIndex = this.spriteIndices[card.open ? card.GetIndex() : (int)Cardset.SpriteIndex.cardback];
				cardRenderer.sprite = this.sprites[spriteIndex];
				cardRenderer.enabled = visible;
				if (this.messyCards) {
					cardRenderer.transform.rotation = Quaternion.AngleAxis (this._getJitter (card.GetIndex ()), Vector3.forward);
				} else {
					cardRenderer.transform.rotation = Quaternion.identity;
				}
				SpriteRenderer designRenderer = cardComponent.GetComponentsInChildren<SpriteRenderer> () [1];
				designRenderer.sortingOrder = cardRenderer.sortingOrder + 1;
				// The back design is drawn only on visible face-down cards. It uses cardBackColor
				// when that colour has any alpha, and otherwise the saved colour-scheme entry.
				designRenderer.enabled = (visible && !card.open);
				if (this.cardBackColor.a != 0f) {
					designRenderer.color = this.cardBackColor;
				} else {
					designRenderer.color = ColorScheme.Colors [this.currentCardColor];
				}
				SpriteRenderer shadowRenderer = cardComponent.GetComponentsInChildren<SpriteRenderer> () [2];
				shadowRenderer.enabled = false;
				// Stores the stack and position so the CardComponent knows where in the pile it
				// sits.
				cardComponent.Init (this.game, solStack, card, i);
				laidOut++;
			}
		}
	}

	/// <summary>
	/// Caches the screen size so FixedUpdate can detect a resize and rebuild.
	/// </summary>
	public void Recalculate()
	{
		this.screenWidth = Screen.width;
		this.screenHeight = Screen.height;
		this.CreateSprites();
	}

	/// <summary>
	/// One-shot: the stored game is taken and the static slot is cleared, so a second call returns
	/// false until SaveGameState runs again.
	/// </summary>
	public bool RestoreGameState()
	{
		if (gameState == null) {
			return false;
		}
		game = gameState;
		gameState = null;
		return true;
	}

	/// <summary>
	/// The hint arrows are removed before the game is stored.
	/// </summary>
	public void SaveGameState()
	{
		UIData._Instance.ShowAd();
		_removeHint();
		gameState = game;
	}

	/// <summary>
	/// Per-step order: rebuild on resize, keys, one auto-play attempt, animation, win check,
	/// first-move stats, then the labels. Auto-play and the win check wait until no card is
	/// animating.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.screenWidth != Screen.width || this.screenHeight != Screen.height)
		{
			this.Recalculate();
		}
		this._getKeyInput();
		if (this.autoPlayFrames > 0 && !this.isAnimating)
		{
			this.autoPlayFrames--;
			if (this.game.CanAutoPlay() && this.game.AutoPlay())
			{
				SoundEffectsComponent.PlayEffect(SoundEffect.MoveCard);
			}
		}
		this._animateSprites();
		if (game.IsWon() && !this.isAnimating) {
			// OnWin fires on every step while the game is won and still, but the win is counted
			// once per game thanks to the flag.
			if (!this.didIncrementGameWon) {
				this.didIncrementGameWon = true;
				this.statsComponent.IncrementGamesWon(this.gameFile);
			}
			this.OnWin();
		}
		// A game counts as played once its history holds at least one entry, and only once per
		// game.
		if (!this.isAnimating && !this.didIncrementGamePlayed && this.game.history.Count > 0) {
			this.didIncrementGamePlayed = true;
			this.statsComponent.IncrementGamesPlayed (this.gameFile);
		}
		this._updateGameStats();
	}

	private void _updateGameStats()
	{
		if (this.movesText != null) {
			this.movesText.text = string.Empty + this.game.Moves;
		}
		if (this.timeText != null) {
			this.game.UpdateTime(Time.time);
			this.timeText.text = string.Empty + (int)game.Time + "s";
		}
	}

	/// <summary>
	/// Allows four auto-play attempts, each consumed on a FixedUpdate step when no card is
	/// animating.
	/// </summary>
	public void TriggerAutoPlay()
	{
		this.autoPlayFrames = 4;
	}

	/// <summary>
	/// Three paths. If nothing is dragged and the game asks for a refresh, the targets are
	/// recomputed and animation starts. If nothing is dragged or selected, cards step toward their
	/// targets. Otherwise the dragged or selected pile follows the pointer card.
	/// </summary>
	private void _animateSprites()
	{
		if (game == null)
			return;
		Vector3 shadowOffset = new Vector3 (0.05f * _orthoScale, -0.05f * _orthoScale, 0f);
		if (DragDropCardsComponent.DraggedInstance == null && this.game.RequiresGraphicsUpdate ())
		{
			this.isAnimating = true;
			this.UpdateSprites (false);
			return;
		}
		if (!(DragDropCardsComponent.DraggedInstance != null) && !(CardComponent.SelectedInstance != null)) 
		{
			// Queued moves only switch animation on here; the stepping happens on later calls.
			if (!this.isAnimating && !previewOnly && this.game.HasQueuedMoves ()) {
				this.isAnimating = true;
				return;
			}
			Physics2DRaycaster raycaster = this._getCamera ().GetComponent<Physics2DRaycaster> ();
			if (raycaster != null) {
				// Pointer raycasts are disabled while cards are moving, so a card can't be grabbed
				// mid-flight.
				raycaster.enabled = !isAnimating;
			}
			if (!isAnimating) {
				return;
			}
			_removeHint ();
			float speed = 0.4f;
			bool wasAnimating = isAnimating;
			isAnimating = false;
			List<SpriteRenderer> animated = new List<SpriteRenderer> ();
			foreach (SolStack solStack in this.game.stacks) {
				SpriteRenderer placeholderRenderer = ((GameObject)solStack.gameObject).GetComponent<SpriteRenderer> ();
				int sortingOrder = placeholderRenderer.sortingOrder + 1;
				for (int i = 0; i < solStack.Count; i++) {
					Card card = solStack [i];
					if (card.gameObject == null) {
						break;
					} else {
						Transform cardTransform = ((GameObject)card.gameObject).transform;
						CardComponent cc = cardTransform.gameObject.GetComponent<CardComponent> ();
						if (cc != null) {
							if (cc.card.suit == Suit.None) {
								continue;
							}
							SpriteRenderer designRenderer = cc.GetComponentsInChildren<SpriteRenderer> () [1];
							SpriteRenderer shadowRenderer = cc.GetComponentsInChildren<SpriteRenderer> () [2];
							shadowRenderer.enabled = false;
							SpriteRenderer cardRenderer = cc.GetComponent<SpriteRenderer> ();
							if (!cardRenderer) {
								continue;
							}
							if (!cardRenderer.enabled) {
								continue;
							}
							// With fancy dragging, cards that trailed a drag wait delayAnimation
							// steps before returning, which staggers them.
							if (cc.card.delayAnimation > 0 && this.fancyDragging) {
								cc.card.delayAnimation--;
							} else {
								if (this.messyCards) {
									cardRenderer.transform.rotation = Quaternion.AngleAxis (this._getJitter (cc.card.GetIndex ()), Vector3.forward);
								}
								Vector3 target = new Vector3 (cc.card.x, cc.card.y, cc.cardIndex / cardsSortingOrder);
								Vector3 position = cardRenderer.transform.position;
								cardRenderer.sortingOrder = sortingOrder;
								sortingOrder += 2;
								designRenderer.sortingOrder = cardRenderer.sortingOrder + 1;
								if (target != cardRenderer.transform.position) {
									// Moving cards are lifted by 7000 sorting slots so they draw
									// above resting piles.
									cardRenderer.sortingOrder = cardRenderer.sortingOrder + animateSortingOrder;
									designRenderer.sortingOrder = cardRenderer.sortingOrder + 1;
									Vector3 delta = target - position;
									animated.Add (cardRenderer);
									animated.Add (designRenderer);
									speed = 0.4f;
									// Long moves cover 15% of the remaining distance per step;
									// short ones move at most 0.2. Example: a distance of 4 gives
									// a step of 0.6, and 0.6 gives 0.2. Cards within 0.2 × scale
									// snap to the target.
									if (delta.magnitude > 1f) {
										speed = delta.magnitude * 0.3f;
									} else if (speed > delta.magnitude) {
										speed = delta.magnitude;
									}
									speed *= 0.5f;
									Vector3 step = delta.normalized * speed;
									if (delta.magnitude < (0.2f * _orthoScale)) {
										position = target;
									} else {
										isAnimating = true;
										Vector3 previous = position;
										position.x += step.x;
										position.y += step.y;
										position.z = target.z;
										if (this.fancyDragging) {
											// The tilt is measured from a point 2 × scale below
											// the old position, so cards lean mostly upright
											// toward their direction of travel, easing 15% per
											// step.
											previous.y -= (2f * _orthoScale);
											Vector3 diff = position - previous;
											if (diff != Vector3.zero) {
												float angle = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg;
												cardTransform.localRotation = Quaternion.Lerp (cardTransform.localRotation, Quaternion.AngleAxis (angle - 90f, Vector3.forward), 0.15f);
											}
										}
									}
									cardRenderer.transform.position = position;
									shadowRenderer.sortingOrder = shadowSortingOrder;
									shadowRenderer.transform.position = cardRenderer.transform.position + shadowOffset;
									shadowRenderer.enabled = false;
								}
							}
						}
					}
				}
			}
			// Once every card has arrived, a forced layout pass snaps everything exactly and
			// restores the resting rotations and sort orders.
			if (wasAnimating && !isAnimating) {
				this.UpdateSprites (true);
			}
		} else {
			this._removeHint ();
			this.isAnimating = true;
			bool isSelected = CardComponent.SelectedInstance != null;
			CardComponent cardComponent;
			if (DragDropCardsComponent.DraggedInstance != null) {
				cardComponent = DragDropCardsComponent.DraggedInstance.GetComponent<CardComponent> ();
			} else {
				cardComponent = CardComponent.SelectedInstance.GetComponent<CardComponent> ();
				// A selected card eases 25% per step toward a spot lifted up and to the left of
				// its resting place.
				float lift = 0.2f * _orthoScale;
				SpriteRenderer selectedRenderer = CardComponent.SelectedInstance.GetComponent<SpriteRenderer>();
				selectedRenderer.transform.position = Vector3.Lerp (selectedRenderer.transform.position, new Vector3 (cardComponent.card.x - lift, cardComponent.card.y + lift, 0f), 0.25f);
			}
			float dragged = 0f;
			Vector3 firstPosition = Vector3.zero;
			Card previousCard = null;
			SolStack stack = cardComponent.stack;
			// Dragged cards sort 6000 above their pile's placeholder, below the animation band.
			int sortingOrder = ((GameObject)stack.gameObject).GetComponent<SpriteRenderer> ().sortingOrder;
			sortingOrder += dragSortingOrder; // layer order above cards
			for (int j = 0; j < stack.Count; j++) {
				if (j >= cardComponent.cardIndex) {
					Card card = stack [j];
					Vector3 followPosition = Vector3.zero;
					if (previousCard != null) {
						CardComponent previousCardComponent = ((GameObject)previousCard.gameObject).GetComponent<CardComponent> ();
						followPosition = previousCardComponent.PreviousPosition ();
					}
					GameObject cardObject = (GameObject)card.gameObject;
					SpriteRenderer cardRenderer = cardObject.GetComponent<SpriteRenderer> ();
					cardRenderer.sortingOrder = sortingOrder;
					sortingOrder += 2;
					dragged += 1f;
					Vector3 position = cardRenderer.transform.position;
					if (this.fancyDragging) {
						// Records trail delays and position history; cards later in the pile wait
						// two more steps each after release.
						card.delayAnimation = (j - cardComponent.cardIndex) * 2;
						cardObject.GetComponent<CardComponent> ().AddPosition (position);
					}
					if (followPosition != Vector3.zero) {
						position.x = followPosition.x;
						// Each following card sits 0.645 × scale below where the card above it
						// recently was, which makes the pile trail behind the pointer.
						position.y = followPosition.y + -0.645f * _orthoScale;
						if (this.fancyDragging) {
							cardRenderer.transform.position = Vector3.Lerp (cardRenderer.transform.position, position, 0.5f);
						} else {
							cardRenderer.transform.position = position;
						}
						if (this.fancyDragging && !isSelected) {
							Vector3 target = Vector3.Lerp (firstPosition, position, 0.25f);
							Vector3 direction = firstPosition - target;
							if (direction != Vector3.zero) {
								float angle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
								cardObject.transform.localRotation = Quaternion.Lerp (cardObject.transform.localRotation, Quaternion.AngleAxis (angle - 90f, Vector3.forward), 0.15f);
								if (j == cardComponent.cardIndex + 1) {
									GameObject previousObject = (GameObject)previousCard.gameObject;
									previousObject.transform.localRotation = Quaternion.Lerp (previousObject.transform.localRotation, cardObject.transform.rotation, 0.15f);
								}
							}
						}
					}
					if (j == cardComponent.cardIndex) {
						firstPosition = cardObject.transform.position;
					}
					SpriteRenderer shadowRenderer = cardObject.GetComponentsInChildren<SpriteRenderer>()[2];
					shadowRenderer.sortingOrder = shadowSortingOrder;
					shadowRenderer.transform.position = cardRenderer.transform.position + shadowOffset;
					shadowRenderer.enabled = this.shadows;
					previousCard = card;
					// Piles that may move only one card stop after the grabbed card.
					if (cardComponent.stack.moveRule.singleCardOnly)
						break;
				}
			}
		}
	}

	/// <summary>
	/// Resets the per-game stats flags and auto-play, fades in unless in preview mode, then deals
	/// with the given seed and rebuilds all sprites.
	/// </summary>
	public void NewGame(int seed = 0)
	{
		UIData._Instance.ShowAd();
		this.didIncrementGamePlayed = false;
		this.didIncrementGameWon = false;
		this.autoPlayFrames = 0;
		FadeInComponent fadeInComponent = this._getCamera().GetComponent<FadeInComponent>();
		if (fadeInComponent && !this.previewOnly)
		{
			fadeInComponent.SetCanvas(null);
			fadeInComponent.FadeIn();
		}
		this.game.NewGame(seed);
		this.CreateSprites();
		this.UpdateSprites(true);
	}

	/// <summary>
	/// Refused while cards move, while moves are queued or after a win. Auto-play is cancelled even
	/// when the undo is refused.
	/// </summary>
	public void Undo()
	{
		UIData._Instance.ShowAd();
		this.autoPlayFrames = 0;
		if (this.isAnimating)
		{
			return;
		}
		if (this.game.HasQueuedMoves())
		{
			return;
		}
		if (this.game.IsWon())
		{
			return;
		}
		if (this.game.Undo())
		{
			this.CreateSprites();
		}
	}

	public void Redo()
	{
		UIData._Instance.ShowAd();
		if (this.isAnimating)
		{
			return;
		}
		if (this.game.HasQueuedMoves())
		{
			return;
		}
		if (this.game.IsWon())
		{
			return;
		}
		if (this.game.Redo())
		{
			this.CreateSprites();
		}
	}

	private void _removeHint()
	{
		if (this.hintLine != null)
		{
			UnityEngine.Object.Destroy(this.hintLine);
			this.hintLine = null;
		}
	}

	/// <summary>
	/// Each call shows the next solver move, cycling through the list through hintIndex.
	/// </summary>
	public void Hint()
	{
		UIData._Instance.ShowAd();
		if (this.game.IsWon())
		{
			return;
		}
		if (DragDropCardsComponent.DraggedInstance != null || CardComponent.SelectedInstance != null)
		{
			return;
		}
		List<Move> moves = this.game.solver.FindMoves();
		if (moves.Count == 0)
		{
			return;
		}
		this._removeHint();
		GameObject line = new GameObject("line");
		line.transform.SetParent(this.gameObject.transform);
		Sprite sprite = Resources.Load<Sprite>("sprites/hintArrow");
		Move move = moves[this.hintIndex++ % moves.Count];
		Card fromCard = move.fromStack.CardAt(move.cardIndex);
		// If the target card has no object, the arrow points at the target stack's placeholder.
		Card toCard = move.toStack.TopCard();
		Vector3 from = ((GameObject)fromCard.gameObject).transform.position;
		GameObject toObject = (GameObject)toCard.gameObject;
		if (toObject == null)
		{
			toObject = (GameObject)move.toStack.gameObject;
		}
		Vector3 to = toObject.transform.position;
		Vector2 direction = to - from;
		// The arrow count grows with distance: 0.75 per scaled unit, a single arrow is raised to
		// 2, and the count is capped at 4. Example: distance 3 gives 2 arrows and distance 10
		// gives 4.
		int arrows = (int)(0.75f * (Vector2.Distance(to, from) / _orthoScale));
		if (arrows == 1)
		{
			arrows = 2;
		}
		if (arrows > 4)
		{
			arrows = 4;
		}
		for (int i = 0; i < arrows; i++)
		{
			GameObject arrow = new GameObject("line" + i);
			SpriteRenderer spriteRenderer = arrow.AddComponent<SpriteRenderer>();
			spriteRenderer.transform.SetParent(line.transform);
			spriteRenderer.sprite = sprite;
			spriteRenderer.sortingOrder = hintSortingOrder;
			spriteRenderer.transform.localScale = Vector3.one * _orthoScale;
			// Arrows are spread evenly from the source to 98% of the way to the target.
			spriteRenderer.transform.position = Vector3.Lerp(from, to, (i / (arrows - 1f)) * 0.98f);
			spriteRenderer.color = Color.yellow;
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			arrow.transform.localRotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
		}
		this.hintLine = line;
	}

	/// <summary>
	/// The layout is refreshed without snapping, so the dealt cards animate into place.
	/// </summary>
	public bool ReshuffleAndDeal()
	{
		if (!this.game.ReshuffleAndDeal())
		{
			return false;
		}
		SoundEffectsComponent.PlayEffect(SoundEffect.Deal);
		this.UpdateSprites(false);
		return true;
	}

	/// <summary>
	/// Tries an ordinary build first, then a multi-card move through free cells for FreeCell games.
	/// The layout is refreshed in every case, so a rejected drop animates back to its pile.
	/// </summary>
	public bool MoveAndBuild(SolStack from, int cardIndex, SolStack to)
	{
		Stack stack = from.CardsAt(cardIndex);
		if (this.game.CanBuild(to, stack, from))
		{
			this.game.MoveAndBuild(from, cardIndex, to);
			this.UpdateSprites(false);
			return true;
		}
		if (this.game is SolGame_freecell && this.game.CanBuildWithFreecells(to, stack, from))
		{
			this.game.MoveAndBuildWithFreecells(from, cardIndex, to);
			this.UpdateSprites(false);
			return true;
		}
		this.UpdateSprites(false);
		return false;
	}

	public void Restart()
	{
		UIData._Instance.ShowAd();
		this.didIncrementGamePlayed = false;
		this.didIncrementGameWon = false;
		this.game.Restart();
		this.CreateSprites();
	}

	/// <summary>
	/// Edge-triggered: once any key is down, nothing else is read until all keys are released. A
	/// undoes, B redoes and C reshuffles.
	/// </summary>
	private void _getKeyInput()
	{
		if (this.hasKeyDown)
		{
			if (!Input.anyKey)
			{
				this.hasKeyDown = false;
			}
			return;
		}
		this.hasKeyDown = Input.anyKey;
		if (Input.GetKeyDown(KeyCode.A) && this.game.Undo())
		{
			this.CreateSprites();
		}
		if (Input.GetKeyDown(KeyCode.B) && this.game.Redo())
		{
			this.CreateSprites();
		}
		if (Input.GetKeyDown(KeyCode.C))
		{
			this.game.ReshuffleAndDeal();
		}
	}

	/// <summary>
	/// Looks for the component on the object named "Canvas", then on this object, adding one here
	/// if neither has it.
	/// </summary>
	private ScenesComponent _findScenesComponent()
	{
		GameObject canvas = GameObject.Find("Canvas");
		if (canvas)
		{
			ScenesComponent scenesComponent = canvas.GetComponent<ScenesComponent>();
			if (scenesComponent)
			{
				return scenesComponent;
			}
		}
		ScenesComponent ownScenesComponent = this.gameObject.GetComponent<ScenesComponent>();
		if (!ownScenesComponent)
		{
			return this.gameObject.AddComponent<ScenesComponent>();
		}
		return ownScenesComponent;
	}

	public virtual void OnWin()
	{
		UIData._Instance.ShowAd();
		ScenesComponent scenesComponent = this._findScenesComponent();
		if (scenesComponent)
		{
			scenesComponent.ShowWinScene();
		}
		Utility.Log("you won!");
	}

	public void OnDrawGizmos()
	{
	}

	/// <summary>
	/// Shared by every instance; set from the camera in Start.
	/// </summary>
	private static float _orthoScale = 1f;

	public string cardset = string.Empty;

	/// <summary>
	/// Zero alpha means "use the saved colour-scheme entry" for the card backs.
	/// </summary>
	public Color cardBackColor = new Color(1f, 1f, 1f, 0f);

	private bool didIncrementGamePlayed;

	private bool didIncrementGameWon;

	/// <summary>
	/// Remaining auto-play attempts; see TriggerAutoPlay.
	/// </summary>
	private int autoPlayFrames = 0;

	public bool fancyDragging = true;

	public bool messyCards = true;

	public bool shadows = true;

	public string gameFile;

	/// <summary>
	/// -1 means the preference has not been read yet.
	/// </summary>
	private int currentBackgroundColor = -1;

	private int currentCardColor = -1;

	/// <summary>
	/// Placeholder sizes until Recalculate reads the real screen.
	/// </summary>
	private float screenWidth = 100f;

	private float screenHeight = 100f;

	private float cardScale = 0.5f;

	public bool previewOnly = false;

	private float previewScale = 0.6f;

	public Image previewArea;

	public SolStack selectedStack;

	public Card selectedCard;

	public SolGame game;
	/// <summary>
	/// Static, so it survives this component and is picked up by the next LoadGame.
	/// </summary>
	private static SolGame gameState;

	public Text movesText;

	public Text timeText;

	private StatsComponent statsComponent;

	private Sprite[] sprites;

	private Cardset spriteIndices;

	private GameObject hintLine;

	/// <summary>
	/// Grows on every hint; it is taken modulo the move count when used.
	/// </summary>
	private int hintIndex;

	private float verticalSize;

	private float horizontalSize;

	private bool isAnimating;

	private bool hasKeyDown;

	private float[] cardSeeds;

	/// <summary>
	/// Sorting bands: piles start at 100, then shadows at 5000, dragged cards at 6000, animating
	/// cards at 7000 and hints at 8000. cardsSortingOrder also divides the card index for the
	/// animation depth.
	/// </summary>
	private const int cardsSortingOrder = 100;

	private const int shadowSortingOrder = 5000;

	private const int dragSortingOrder = 6000;

	private const int animateSortingOrder = 7000;

	private const int hintSortingOrder = 8000;
}
