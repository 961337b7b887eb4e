/*
 * Receives Unity pointer and drag events, finds the card under the pointer and forwards them to
 * its CardComponent. It also moves the dragged object with the pointer. OnPointerDown records the
 * pressed object and the grab offset, OnBeginDrag chooses DraggedInstance, OnDrag moves it, and
 * OnEndDrag lets the card resolve the drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragDropCardsComponent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private Vector3 _startPosition;
	private Vector3 _offsetToMouse;
	private float _zDistanceToCamera;

	public static GameObject DraggedInstance;
	private GameObject pointerObject;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		pointerObject = null;
		foreach (GameObject ho in eventData.hovered)
		{
			CardComponent c = ho.GetComponent<CardComponent>();

			if (c != null)
			{
				// An empty-stack placeholder (rank None) outside the talon takes a press only
				// while a card is selected, so a selection can be dropped there.
				if (!(c.stack is SolitaireEngine.Talon) && c.card.rank == SolitaireEngine.Rank.None && CardComponent.SelectedInstance == null)
				{
					continue;
				}
				pointerObject = ho;
				c.OnPointerDown();
				break;
			}
		}
		if (pointerObject == null)
		{
			return;
		}

		_startPosition = pointerObject.transform.position;
		_zDistanceToCamera = Mathf.Abs(_startPosition.z - Camera.main.transform.position.z);

		// Stores the grab offset, so the card keeps its distance from the cursor instead of
		// snapping its center to it.
		_offsetToMouse = _startPosition - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceToCamera));
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		pointerObject = null;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (pointerObject != null)
		{
			CardComponent c = pointerObject.GetComponent<CardComponent>();
			if (c != null)
			{
				if (c.OnBeginDrag())
				{
					DraggedInstance = pointerObject;
				}
				else
				{
					// Find the first one that can be moved
					foreach (SolitaireEngine.Card card in c.stack.cards)
					{
						CardComponent cc = ((GameObject)card.gameObject).GetComponent<CardComponent>();
						if (cc.OnBeginDrag())
						{
							DraggedInstance = (GameObject)card.gameObject;
							break;
						}
					}
				}
			}
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Ignored while more than one touch is down.
		if (Input.touchCount > 1 || DraggedInstance == null)
		{
			return;
		}
		DraggedInstance.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceToCamera)) + _offsetToMouse;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (DraggedInstance == null)
		{
			return;
		}
		CardComponent c = DraggedInstance.GetComponent<CardComponent>();
		if (c != null)
		{
			c.OnEndDrag();
		}
		DraggedInstance = null;
		_offsetToMouse = Vector3.zero;
	}
}
