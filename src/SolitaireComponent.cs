using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using SolitaireEngine;

public class SolitaireComponent : MonoBehaviour
{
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

	private void Start()
	{
		UIData._Instance.ShowAd();
		statsComponent = this.gameObject.GetComponent<StatsComponent>();
		if (statsComponent == null)
		{
			statsComponent = this.gameObject.AddComponent<StatsComponent>();
		}
		Physics2D.IgnoreLayerCollision(1, 1, true);
		Camera camera = this._getCamera();
		camera.transform.position = new Vector3(0f, 0f, -10f);
		_orthoScale = camera.orthographicSize / 5f;
		if (!this.previewOnly)
		{
			this.gameObject.AddComponent<DragDropCardsComponent>();
		}
		int num = PlayerPrefs.GetInt("cardset", 0);
		if (this.cardset == string.Empty)
		{
			this.cardset = "cardset" + (num + 1);
		}
		this.sprites = Resources.LoadAll<Sprite>("cardsets/" + this.cardset);
		this.spriteIndices = new Cardset();
		this.spriteIndices.LoadIndices(this.cardset);
		string text = this.gameFile;
		if (text == null || text == string.Empty)
		{
			text = PlayerPrefs.GetString("defaultGame", this.gameFile);
		}
		if (text == null || text == string.Empty)
		{
			text = "klondike";
		}
		this.LoadGame(text);
		if (!this.previewOnly)
		{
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
		if (backgroundComponent != null && this.currentBackgroundColor == -1)
		{
			this.currentBackgroundColor = PlayerPrefs.GetInt("background", 0);
			if (backgroundComponent.color.a == 0f)
			{
				backgroundComponent.color = ColorScheme.Colors[this.currentBackgroundColor];
			}
		}
	}

	public void LoadGame (string file)
	{
		gameFile = file;
		if (RestoreGameState()) {
			return;
		}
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

	private GameObject _createCardGameObject(Card card, string name, int spriteIndex)
	{
		GameObject gameObject = new GameObject(name);
		CardComponent cardComponent = gameObject.AddComponent<CardComponent>();
		cardComponent.Init(this.game, new SolStack(), new Card(), 0);
		SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = this.sprites[this.spriteIndices[spriteIndex]];
		cardComponent.transform.parent = this.gameObject.transform;
		GameObject gameObject2 = new GameObject(name + "_design");
		SpriteRenderer spriteRenderer2 = gameObject2.AddComponent<SpriteRenderer>();
		spriteRenderer2.sprite = this.sprites[this.spriteIndices[54]];
		spriteRenderer2.transform.parent = spriteRenderer.transform;
		spriteRenderer2.enabled = false;
		GameObject gameObject3 = new GameObject(name + "_shadow");
		SpriteRenderer spriteRenderer3 = gameObject3.AddComponent<SpriteRenderer>();
		spriteRenderer3.sprite = this.sprites[this.spriteIndices[0]];
		spriteRenderer3.transform.parent = spriteRenderer.transform;
		spriteRenderer3.enabled = false;
		spriteRenderer3.color = new Color(0f, 0f, 0f, 0.5f);
		return gameObject;
	}

	public void CreateSprites()
	{
		Utility.Log("CreateSprites");
		if (this.currentCardColor == -1)
		{
			this.currentCardColor = PlayerPrefs.GetInt("cardcolor", 0);
		}
		this.verticalSize = (float)(this._getCamera().orthographicSize * 2.0);
		this.horizontalSize = this.verticalSize * this.screenWidth / this.screenHeight;
		Utility.Log(string.Concat(new object[]
		{
			"(",
			this.horizontalSize,
			",",
			this.verticalSize,
			")"
		}));
		float num = this.horizontalSize / (this.game.width + 0.5f) / this.sprites[0].bounds.size.x;
		float num2 = this.verticalSize / (this.game.height + 0.25f) / this.sprites[0].bounds.size.y;
		this.cardScale = ((num < num2) ? num : num2);
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			UnityEngine.Object.Destroy(child.gameObject);
		}
		this.hintLine = null;
		foreach (SolStack solStack in this.game.stacks)
		{
			GameObject gameObject = this._createCardGameObject(new Card(), "placeholder", 53);
			solStack.gameObject = gameObject;
			SpriteRenderer component = ((GameObject)solStack.gameObject).GetComponent<SpriteRenderer>();
			component.color = new Color(0.2f, 0.2f, 0.2f, 0.7f);
			if (solStack.noPlaceholder)
			{
				component.enabled = false;
			}
			foreach (Card card in solStack.cards)
			{
				int index = card.GetIndex();
				card.gameObject = this._createCardGameObject(card, "card_" + index, index);
			}
		}
		this.isAnimating = false;
		this.cardSeeds = new float[base.transform.childCount];
		Rand rand = new Rand();
		rand.Reinitialise(1);
		for (int k = 0; k < base.transform.childCount; k++)
		{
			this.cardSeeds[k] = (float)rand.NextDouble();
		}
		this.UpdateSprites(true);
	}

	public static float orthoScale
	{
		get
		{
			return _orthoScale;
		}
	}

	private float _layoutXtoScreen(float x)
	{
		return (x + 0.5f) * (this.horizontalSize / (float)this.game.width) - this.horizontalSize * 0.5f;
	}

	private float _layoutYtoScreen(float y)
	{
		float num = (float)this.game.height;
		if (this.screenHeight > this.screenWidth)
		{
			num += 2f;
			y += 0.25f;
			if (this.previewOnly)
			{
				num += 2f;
				y += 0.25f;
			}
		}
		return (num * 0.5f - (y + 0.5f)) * (this.verticalSize / num);
	}

	private Vector2 _layoutToScreen(Vector2 v)
	{
		return new Vector2(this._layoutXtoScreen(v.x), this._layoutYtoScreen(v.y));
	}

	private float _getJitter(int idx)
	{
		if (idx < 0) {
			idx = 0;
		}
		float num = 6f;
		float num2 = num * this.cardSeeds[idx] - num * 0.5f;
		return num2;
	}

	public void UpdateSprites(bool forcePositions = false)
	{
		if (forcePositions) {
			this.isAnimating = false;
		}
		foreach (SolStack solStack in game.stacks) {
			float num = 1;
			float num2 = this._layoutXtoScreen(solStack.x);
			float num3 = this._layoutYtoScreen(solStack.y);
			float num15 = (game.height * 0.5f - (game.height - 1 + 0.5f)) * (verticalSize / game.height);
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
				if (previewScale < previewScaleHeight) {
					previewScale = previewScaleHeight;
					previewScale *= 0.5f;
				}
				num = previewScale;
				num2 *= num;
				num3 *= num;
				num2 += (v [0].x + w / 2) / screenWidth * horizontalSize - horizontalSize / 2;
				num3 += (v [0].y + h / 2) / screenHeight * verticalSize - verticalSize / 2;
			}
			GameObject gameObject = (GameObject)solStack.gameObject;
			if (!gameObject) {
				return;
			}
			CardComponent component = gameObject.GetComponent<CardComponent> ();
			SpriteRenderer component2 = gameObject.GetComponent<SpriteRenderer> ();
			component2.transform.position = new Vector3 (num2, num3, 0f);
			component2.transform.localScale = new Vector3 (cardScale * num, cardScale * num, cardScale * num);
			component2.sortingOrder = cardsSortingOrder + (int)((solStack.x + solStack.y * game.width) * 104);
			if (solStack.hidden) {
				component2.enabled = false;
			}
			if (this.messyCards) {
				component2.transform.rotation = Quaternion.AngleAxis (this._getJitter (solStack.id), Vector3.forward);
			}
			component.Init (this.game, solStack, new Card (), 0);
			component.card.x = num2;
			component.card.y = num3;
			int num4 = 0;
			float num5 = 0f;
			float num6 = 1f;
			bool flag = solStack.GetType () == typeof(Talon);
			int num7 = component2.sortingOrder + 1;
			for (int i = 0; i < solStack.Count; i++) {
				Card card = solStack [i];
				float num8 = 0f;
				float num9 = 0f;
				bool flag2 = true;
				num9 = -num5 * 0.45f * num6;
				int num10 = solStack.showCards;
				if (num10 == -1 || num10 == 0) // "ALL"
				{
					num10 = 26; // max cards shown
				}
				if (num10 != -1 && num4 < solStack.Count) {
					if (num4 <= (solStack.Count - num10)) {
						num9 = 0;
						num5 = 0;
						flag2 = num4 > (solStack.Count - num10 - 3);
					}
				}
				if (solStack.orientation == StackOrientation.Horizontal) {
					num8 = num5 * 0.35f;
					num9 = 0f;
				}
				if (num3 + num9 < num15 && num6 > 0.5f) {
					num6 -= 0.01f;
					i = 0;
					num5 = 0;
					num4 = 0;
				}
				if (flag && num5 > 1) {
					flag2 = false;
				}
				if (!card.open) {
					num5 += 0.65f * _orthoScale;
				} else {
					num5 += 1f * _orthoScale;
				}
				GameObject gameObject2 = (GameObject)card.gameObject;
				if (!gameObject2) {
					break;
				}
				CardComponent component3 = gameObject2.GetComponent<CardComponent> ();
				SpriteRenderer component4 = component3.GetComponent<SpriteRenderer> ();
				card.x = num2 + num8;
				card.y = num3 + num9;
				if (forcePositions) {
					component4.transform.position = new Vector3 (card.x, card.y, 0f);
				}
				component4.transform.localScale = new Vector3 (cardScale * num, cardScale * num, cardScale * num);
				component4.sortingOrder = num7;
				num7 += 2;
				int num11 = this.spriteIndices[(!card.open) ? 52 : card.GetIndex()];
				component4.sprite = this.sprites[num11];
				component4.enabled = flag2;
				if (this.messyCards) {
					component4.transform.rotation = Quaternion.AngleAxis (this._getJitter (card.GetIndex ()), Vector3.forward);
				} else {
					component4.transform.rotation = Quaternion.identity;
				}
				SpriteRenderer spriteRenderer = component3.GetComponentsInChildren<SpriteRenderer> () [1];
				spriteRenderer.sortingOrder = component4.sortingOrder + 1;
				spriteRenderer.enabled = (flag2 && !card.open);
				if (this.cardBackColor.a != 0f) {
					spriteRenderer.color = this.cardBackColor;
				} else {
					spriteRenderer.color = ColorScheme.Colors [this.currentCardColor];
				}
				SpriteRenderer spriteRenderer2 = component3.GetComponentsInChildren<SpriteRenderer> () [2];
				spriteRenderer2.enabled = false;
				component3.Init (this.game, solStack, card, i);
				num4++;
			}
		}
	}

	public void Recalculate()
	{
		this.screenWidth = (float)Screen.width;
		this.screenHeight = (float)Screen.height;
		this.CreateSprites();
	}

	public bool RestoreGameState()
	{
		if (gameState == null) {
			return false;
		}
		game = gameState;
		gameState = null;
		return true;
	}

	public void SaveGameState()
	{
		UIData._Instance.ShowAd();
		_removeHint();
		gameState = game;
	}

	private void FixedUpdate()
	{
		if (this.screenWidth != (float)Screen.width || this.screenHeight != (float)Screen.height)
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
			if (!this.didIncrementGameWon) {
				this.didIncrementGameWon = true;
				this.statsComponent.IncrementGamesWon(this.gameFile);
			}
			this.OnWin();
		}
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

	public void TriggerAutoPlay()
	{
		this.autoPlayFrames = 4;
	}

	private void _animateSprites()
	{
		if (game == null)
			return;
		Vector3 a = new Vector3 (0.05f * _orthoScale, -0.05f * _orthoScale, 0f);
		if (DragDropCardsComponent.DraggedInstance == null && this.game.RequiresGraphicsUpdate ())
		{
			this.isAnimating = true;
			this.UpdateSprites (false);
			return;
		}
		if (!(DragDropCardsComponent.DraggedInstance != null) && !(CardComponent.SelectedInstance != null)) 
		{
			if (!this.isAnimating && !previewOnly && this.game.HasQueuedMoves ()) {
				this.isAnimating = true;
				return;
			}
			Physics2DRaycaster component = this._getCamera ().GetComponent<Physics2DRaycaster> ();
			if (component != null) {
				component.enabled = !isAnimating;
			}
			if (!isAnimating) {
				return;
			}
			_removeHint ();
			float num = 0.4f;
			bool pisAnimating = isAnimating;
			isAnimating = false;
			List<SpriteRenderer> list = new List<SpriteRenderer> ();
			foreach (SolStack solStack in this.game.stacks) {
				SpriteRenderer component2 = ((GameObject)solStack.gameObject).GetComponent<SpriteRenderer> ();
				int num2 = component2.sortingOrder + 1;
				for (int i = 0; i < solStack.Count; i++) {
					Card card = solStack [i];
					if (card.gameObject == null) {
						break;
					} else {
						Transform transform = ((GameObject)card.gameObject).transform;
						CardComponent cc = transform.gameObject.GetComponent<CardComponent> ();
						if (cc != null) {
							if (cc.card.suit == SolitaireEngine.Suit.None) {
								continue;
							}
							SpriteRenderer spriteRenderer = cc.GetComponentsInChildren<SpriteRenderer> () [1];
							SpriteRenderer spriteRenderer2 = cc.GetComponentsInChildren<SpriteRenderer> () [2];
							spriteRenderer2.enabled = false;
							SpriteRenderer spriteRenderer3 = cc.GetComponent<SpriteRenderer> ();
							if (!spriteRenderer3) {
								continue;
							}
							if (!spriteRenderer3.enabled) {
								continue;
							}
							if (cc.card.delayAnimation > 0 && this.fancyDragging) {
								cc.card.delayAnimation--;
							} else {
								if (this.messyCards) {
									spriteRenderer3.transform.rotation = Quaternion.AngleAxis (this._getJitter (cc.card.GetIndex ()), Vector3.forward);
								}
								Vector3 b = new Vector3 (cc.card.x, cc.card.y, (float)(cc.cardIndex / cardsSortingOrder));
								Vector3 position = spriteRenderer3.transform.position;
								spriteRenderer3.sortingOrder = num2;
								num2 += 2;
								spriteRenderer.sortingOrder = spriteRenderer3.sortingOrder + 1;
								if (b != spriteRenderer3.transform.position) {
									spriteRenderer3.sortingOrder = spriteRenderer3.sortingOrder + animateSortingOrder;
									spriteRenderer.sortingOrder = spriteRenderer3.sortingOrder + 1;
									Vector3 vector = b - position;
									list.Add (spriteRenderer3);
									list.Add (spriteRenderer);
									num = 0.4f;
									if (vector.magnitude > 1f) {
										num = vector.magnitude * 0.3f;
									} else if (num > vector.magnitude) {
										num = vector.magnitude;
									}
									num *= 0.5f;
									Vector3 vector2 = vector.normalized * num;
									float x = vector2.x;
									float y = vector2.y;
									if (vector.magnitude < (0.2f * _orthoScale)) {
										position = b;
									} else {
										isAnimating = true;
										Vector3 vector3 = position;
										position.x += x;
										position.y += y;
										position.z = b.z;
										if (this.fancyDragging) {
											vector3.y -= (2f * _orthoScale);
											Vector3 diff = position - vector3;
											if (diff != Vector3.zero) {
												float angle = Mathf.Atan2 (diff.y, diff.x) * 57.29578f;
												transform.localRotation = Quaternion.Lerp (transform.gameObject.transform.localRotation, Quaternion.AngleAxis (angle - 90f, Vector3.forward), 0.15f);
											}
										}
									}
									spriteRenderer3.transform.position = position;
									spriteRenderer2.sortingOrder = shadowSortingOrder;
									spriteRenderer2.transform.position = spriteRenderer3.transform.position + a;
									spriteRenderer2.enabled = false;
								}
							}
						}
					}
				}
			}
			if (pisAnimating && !isAnimating) {
				this.UpdateSprites (true);
			}
		} else {
			this._removeHint ();
			this.isAnimating = true;
			bool flag = CardComponent.SelectedInstance != null;
			CardComponent cardComponent;
			if (DragDropCardsComponent.DraggedInstance != null) {
				cardComponent = DragDropCardsComponent.DraggedInstance.GetComponent<CardComponent> ();
			} else {
				cardComponent = CardComponent.SelectedInstance.GetComponent<CardComponent> ();
				float num3 = 0.2f * _orthoScale;
				SpriteRenderer component3 = CardComponent.SelectedInstance.GetComponent<SpriteRenderer>();
				Vector3 position2 = component3.transform.position;
				component3.transform.position = Vector3.Lerp (position2, new Vector3 (cardComponent.card.x - num3, cardComponent.card.y + num3, 0f), 0.25f);
			}
			float num4 = 0f;
			Vector3 vector4 = new Vector2 (0f, 0f);
			Card card2 = null;
			SolStack stack = cardComponent.stack;
			int num5 = ((GameObject)stack.gameObject).GetComponent<SpriteRenderer> ().sortingOrder;
			num5 += 6000; // layer order above cards
			for (int j = 0; j < stack.Count; j++) {
				if (j >= cardComponent.cardIndex) {
					Card card3 = stack [j];
					Vector3 zero = Vector3.zero;
					if (card2 != null) {
						CardComponent component4 = ((GameObject)card2.gameObject).GetComponent<CardComponent> ();
						zero = component4.PreviousPosition ();
					}
					GameObject gameObject = (GameObject)card3.gameObject;
					SpriteRenderer component5 = gameObject.GetComponent<SpriteRenderer> ();
					component5.sortingOrder = num5;
					num5 += 2;
					num4 += 1f;
					Vector3 position3 = component5.transform.position;
					if (this.fancyDragging) {
						card3.delayAnimation = (j - cardComponent.cardIndex) * 2;
						gameObject.GetComponent<CardComponent> ().AddPosition (position3);
					}
					if (zero != Vector3.zero) {
						position3.x = zero.x;
						position3.y = zero.y + -0.645f * _orthoScale;
						if (this.fancyDragging) {
							component5.transform.position = Vector3.Lerp (component5.transform.position, position3, 0.5f);
						} else {
							component5.transform.position = position3;
						}
						if (this.fancyDragging && !flag) {
							Vector3 b2 = position3;
							b2 = Vector3.Lerp (vector4, position3, 0.25f);
							Vector3 vector5 = vector4 - b2;
							if (vector5 != Vector3.zero) {
								float z = Mathf.Atan2 (vector5.y, vector5.x) * 57.29578f;
								Quaternion rotation = gameObject.transform.localRotation;
								gameObject.transform.localRotation = Quaternion.Lerp (rotation, Quaternion.AngleAxis (z - 90f, Vector3.forward), 0.15f);
								if (j == cardComponent.cardIndex + 1) {
									GameObject gameObject2 = (GameObject)card2.gameObject;
									Quaternion rotation2 = gameObject2.transform.localRotation;
									gameObject2.transform.localRotation = Quaternion.Lerp (rotation2, gameObject.transform.rotation, 0.15f);
								}
							}
						}
					}
					if (j == cardComponent.cardIndex) {
						vector4 = gameObject.transform.position;
					}
					SpriteRenderer spriteRenderer4 = gameObject.GetComponentsInChildren<SpriteRenderer>()[2];
					spriteRenderer4.sortingOrder = shadowSortingOrder;
					spriteRenderer4.transform.position = component5.transform.position + a;
					spriteRenderer4.enabled = (this.shadows && true);
					card2 = card3;
					if (cardComponent.stack.moveRule.singleCardOnly)
						break;
				}
			}
		}
	}

	public void NewGame(int seed = 0)
	{
		UIData._Instance.ShowAd();
		this.didIncrementGamePlayed = false;
		this.didIncrementGameWon = false;
		this.autoPlayFrames = 0;
		FadeInComponent fadeInComponent = this._getCamera().GetComponent<FadeInComponent>();
		if ((bool)fadeInComponent && !this.previewOnly)
		{
			fadeInComponent.SetCanvas(null);
			fadeInComponent.FadeIn();
		}
		this.game.NewGame(seed);
		this.CreateSprites();
		this.UpdateSprites(true);
	}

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
		List<Move> list = this.game.solver.FindMoves();
		if (list.Count == 0)
		{
			return;
		}
		this._removeHint();
		GameObject gameObject = new GameObject("line");
		gameObject.transform.SetParent(base.gameObject.transform);
		Sprite sprite = Resources.Load<Sprite>("sprites/hintArrow");
		Move move = list[this.hintIndex++ % list.Count];
		Card card = move.fromStack.CardAt(move.cardIndex);
		Card card2 = move.toStack.TopCard();
		GameObject gameObject2 = (GameObject)card.gameObject;
		Vector3 vector = gameObject2.transform.position;
		GameObject gameObject3 = (GameObject)card2.gameObject;
		if (gameObject3 == null)
		{
			gameObject3 = (GameObject)move.toStack.gameObject;
		}
		Vector3 pos = gameObject3.transform.position;
		Vector2 vector2 = pos - vector;
		int num = (int)(0.75f * (UnityEngine.Vector2.Distance(pos, vector) / _orthoScale));
		if (num == 1)
		{
			num = 2;
		}
		if (num > 4)
		{
			num = 4;
		}
		for (int i = 0; i < num; i++)
		{
			GameObject gameObject4 = new GameObject("line" + i);
			SpriteRenderer spriteRenderer = gameObject4.AddComponent<SpriteRenderer>();
			spriteRenderer.transform.SetParent(gameObject.transform);
			spriteRenderer.sprite = sprite;
			spriteRenderer.sortingOrder = hintSortingOrder;
			spriteRenderer.transform.localScale = Vector3.one * _orthoScale;
			spriteRenderer.transform.position = UnityEngine.Vector3.Lerp(vector, pos, ((float)i / (num - 1f)) * 0.98f);
			spriteRenderer.color = Color.yellow;
			float angle = Mathf.Atan2(vector2.y, vector2.x) * 57.29578f;
			gameObject4.transform.localRotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
		}
		this.hintLine = gameObject;
	}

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

	private ScenesComponent _findScenesComponent()
	{
		GameObject gameObject = GameObject.Find("Canvas");
		if (gameObject)
		{
			ScenesComponent component = gameObject.GetComponent<ScenesComponent>();
			if (component)
			{
				return component;
			}
		}
		ScenesComponent component2 = this.gameObject.GetComponent<ScenesComponent>();
		if (!component2)
		{
			return this.gameObject.AddComponent<ScenesComponent>();
		}
		return component2;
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

	private static float _orthoScale = 1f;

	public string cardset = string.Empty;

	public Color cardBackColor = new Color(1f, 1f, 1f, 0f);

	private bool didIncrementGamePlayed;

	private bool didIncrementGameWon;

	private int autoPlayFrames = 0;

	public bool fancyDragging = true;

	public bool messyCards = true;

	public bool shadows = true;

	public string gameFile;

	private int currentBackgroundColor = -1;

	private int currentCardColor = -1;

	private float screenWidth = 100f;

	private float screenHeight = 100f;

	private float cardScale = 0.5f;

	public bool previewOnly = false;

	private float previewScale = 0.6f;

	public Image previewArea;

	public SolStack selectedStack;

	public Card selectedCard;

	public SolGame game;
	private static SolGame gameState;

	public Text movesText;

	public Text timeText;

	private StatsComponent statsComponent;

	private Sprite[] sprites;

	private Cardset spriteIndices;

	private GameObject hintLine;

	private int hintIndex;

	private float verticalSize;

	private float horizontalSize;

	private bool isAnimating;

	private bool hasKeyDown;

	private float[] cardSeeds;

	private const int cardsSortingOrder = 100;

	private const int shadowSortingOrder = 5000;

	private const int dragSortingOrder = 6000;

	private const int animateSortingOrder = 7000;

	private const int hintSortingOrder = 8000;
}
