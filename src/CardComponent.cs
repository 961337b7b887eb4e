/*
 * Links one card's game object to its engine stack, card and index, and turns presses and drags
 * into engine moves through the parent SolitaireComponent. A press selects the card, or moves an
 * already selected card onto this card's stack, or auto-plays after a repeated tap. A drag drops
 * the card onto the nearest card of another stack. The static SelectedInstance holds the selection
 * across all cards, and Init must run before AddPosition because it creates the position list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardComponent : MonoBehaviour
{
	public SolitaireEngine.SolGame game;
	public SolitaireEngine.SolStack stack;
	public SolitaireEngine.Card card;

	private float lastTapTime = 0f;

	public int cardIndex;

	private List<Vector3> previousPositions;
	/// <summary>
	/// AddPosition keeps this many positions and PreviousPosition returns the oldest, so with 2 a
	/// follower lags one recorded position behind.
	/// </summary>
	private static int delayFollow = 2;
	public static GameObject SelectedInstance;
	private SolitaireComponent sol;

	public void Init(SolitaireEngine.SolGame g, SolitaireEngine.SolStack s, SolitaireEngine.Card c, int index)
	{
		this.name = c.GetNotation();
		this.game = g;
		this.stack = s;
		this.card = c;
		this.cardIndex = index;

		previousPositions = new List<Vector3>();
	}

	public void AddPosition(Vector3 pos)
	{
		previousPositions.Add(pos);
		while (previousPositions.Count > delayFollow)
		{
			previousPositions.RemoveAt(0);
		}
	}

	/// <summary>
	/// Returns the object's current position until delayFollow positions have been recorded.
	/// </summary>
	public Vector3 PreviousPosition()
	{
		if (previousPositions.Count >= delayFollow)
		{
			return previousPositions[0];
		}
		else
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr.transform.position;
		}
	}

	// Use this for initialization
	void Start ()
	{
		this.gameObject.AddComponent<BoxCollider2D>();
		this.gameObject.layer = 1;
		sol = GetComponentInParent<SolitaireComponent>();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void OnPointerDown()
	{
		if (game.IsWon() || game.HasQueuedMoves())
		{
			return;
		}
		// Force select card if there is another card selected
		if (SelectedInstance != null || game.CanMove(stack, cardIndex))
		{
			OnSelectCard();
		}
		else
		{
			OnTapCard();
		}
	}

	public bool OnBeginDrag()
	{
		SelectedInstance = null;
		if (game.IsWon() || game.HasQueuedMoves())
		{
			return false;
		}
		return game.CanMove(stack, cardIndex);
	}

	public void OnEndDrag()
	{
		SelectedInstance = null;
		SolitaireEngine.SolStack toStack=null;
		if (game.HasQueuedMoves())
		{
			return;
		}

		// The minimum starts at zero, but the toStack null check lets the first card in range be
		// taken regardless.
		float minDistance = 0;
		Vector3 pos1 = this.gameObject.transform.position;
		// Scans sibling objects and skips empty-stack placeholders and this card's own stack; the
		// closest card within one orthoScale unit wins.
		for (int i=0; i<this.transform.parent.childCount; i++) {
			Transform child = this.transform.parent.GetChild(i);
			GameObject childObject = child.gameObject;
			CardComponent cc = childObject.GetComponent<CardComponent>();
			if (cc == null)
			{
				continue;
			}
			if (cc.cardIndex == -1)
			{
				// an empty stack
				continue;
			}
			if (this.stack.Equals(cc.stack))
			{
				continue;
			}
			if (cc.card.Equals (this.card))
			{
				continue;
			}
			Vector3 pos2 = childObject.transform.position;
			float distance = Vector3.Distance(pos1, pos2);
			if (distance < 1.0f * SolitaireComponent.orthoScale)
			{
				if (distance < minDistance || toStack == null)
				{
					minDistance = distance;
					toStack = cc.stack;
				}
			}
		}

		if (toStack == null)
		{
			return;
		}

		// Move to this item.
		sol.MoveAndBuild(this.stack, this.cardIndex, toStack);
	}

	void OnTapCard()
	{
		if (game.IsWon() || game.HasQueuedMoves())
		{
			return;
		}
		// Only a tap on the talon deals; taps on other cards that cannot move are ignored.
		if (!this.stack.GetType().Equals (typeof(SolitaireEngine.Talon))) {
			return;
		}

		sol.ReshuffleAndDeal();
	}

	void OnSelectCard()
	{
		// The tap time is stored before the early returns, so even ignored taps restart the
		// double-tap window.
		float t = Time.time;
		float lt = lastTapTime;
		lastTapTime = t;

		if (game.IsWon() || game.HasQueuedMoves())
		{
			return;
		}
		SoundEffectsComponent.PlayEffect(SoundEffect.MoveCard);
		if (this.gameObject.Equals(CardComponent.SelectedInstance))
		{
			// A second tap on the selected card within 4 seconds auto-plays it through
			// OnClickCard; a slower second tap only clears the selection.
			float gap = t - lt;
			if (gap > 4.0)
			{
				// unselect
				CardComponent.SelectedInstance = null;
				return;
			}
			// Select automatic valid drop
			SolitaireEngine.SolStack from = CardComponent.SelectedInstance.GetComponent<CardComponent>().stack;
			game.OnClickCard(from);
			sol.UpdateSprites(false);
			sol.TriggerAutoPlay();
			CardComponent.SelectedInstance = null;
			return;
		}
		else if (CardComponent.SelectedInstance != null && this.gameObject != null)
		{
			CardComponent selected = CardComponent.SelectedInstance.GetComponent<CardComponent>();
			if (game.CanMove(selected.stack, selected.cardIndex))
			{
				CardComponent target = gameObject.GetComponent<CardComponent>();
				sol.MoveAndBuild(selected.stack, selected.cardIndex, target.stack);
			}
			CardComponent.SelectedInstance = null;
			return;
		}

		if (game.CanMove(stack, cardIndex))
		{
			CardComponent.SelectedInstance = this.gameObject;
			game.OnSelectCard();
		}
		else
		{
			CardComponent.SelectedInstance = null;
		}
		SolitaireEngine.Utility.Log("stack: " + stack.id);
	}
}
