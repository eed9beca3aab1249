/*
 * Lays out a hand of 3D card objects that are children of this transform. Cards are taken from
 * Initial3DCardHolder, parented here and sorted by their sibling order. Each card then gets a
 * target position and rotation along the bezier curve, and Update eases each child toward its
 * target every frame. Dealing and adding run as coroutines that parent one card at a time, with
 * pauses, and call HandChanged after each card. ReorderCardsInHand first stacks the cards at the
 * curve midpoint, sorts them, waits, then fans them out; because the target arrays are indexed by
 * sibling index, every re-sort must be followed by a recalculation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandHolder : MonoBehaviour
{
	public int handID;
	public bool isPlayerHand = true;
	public GameObject spritesHolder;
	//all parameters
	public float initialAngle = 90.0f;
	public bool showEnemyCards = true;
	public float maxAngle = 90.0f;
	public bool reorderBySuit = true;
	/// <summary>
	/// Local z step between neighbouring cards: card i is offset by -i * 0.05, so the eighth card
	/// (i = 7) sits 0.35 below the first in z.
	/// </summary>
	private float cardDistanceZ = 0.05f;
	public Transform centerPoint;
	
	/// <summary>
	/// Target local positions and Euler rotations, one per child and indexed by sibling index;
	/// rebuilt by CollectCards and the two CalculatePositions methods, and read by Update.
	/// </summary>
	private Vector3[] cardPositions;
	private Vector3[] cardRotations;

	/// <summary>
	/// World position of leftBezierPoint's first child, captured in OnEnable so it can be put back
	/// after the parent is moved.
	/// </summary>
	private Vector3 bezierChildPosition;

	public Transform leftBezierPoint;
	/// <summary>
	/// Sibling index of the card last added by AdCardsToCurrentHandInTime, or -1 outside that
	/// coroutine.
	/// </summary>
	private int indexOfAdded = -1;

	private bool cardEffectsEnabled = false;
	public GameObject activePlayerMark;
	
	/// <summary>
	/// Becomes true once EnableCardsEffect or DisableCardsEffect has run; until then
	/// RefreshCardsEffect turns the highlights on.
	/// </summary>
	private bool cardEfectsSet = false;
	public MatchControllFakeGame matchControllFakeGame;
	public float childScale = 5.0f;
	public CardControllerScript cardController;

	public GameObject sortBySuitIcon;
	public GameObject sortByValueIcon;
	public Assets.Scripts.BezierCurvedParticlesFlow.ParticlesAnimatedBezierFlowController bezier;

	private bool addingCard = false;

	/// <summary>
	/// Static, so shared by every HandHolder: once any hand sets it, Update in all hands animates
	/// toward their stored targets.
	/// </summary>
	public static bool cardsAreInHand = false;

	private void OnEnable(){
		if(isPlayerHand){
			bezierChildPosition = leftBezierPoint.GetChild (0).position;
		}
	}

	/// <summary>
	/// Runs whenever children are added, removed or reparented, including each card dealt or
	/// dragged in.
	/// </summary>
	private void OnTransformChildrenChanged(){
		if (isPlayerHand) {
			
			Debug.Log ("set children coll");
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).GetComponent<BoxCollider> ().enabled = true;
			}

			// Lowers the left control point as the hand grows: with 7 cards y = 7 * -0.03285714 -
			// 0.5057143 = -0.7357143; with 8 it is about -0.7685714.
			float y = ((float)transform.childCount) * (-0.03285714f) - (0.5057143f);
			leftBezierPoint.localPosition = new Vector3 (leftBezierPoint.localPosition.x, y, leftBezierPoint.localPosition.z);

			// Moving leftBezierPoint carries its child along; resetting the child to the saved
			// world position keeps that point fixed while only the parent shifts.
			leftBezierPoint.GetChild (0).position = bezierChildPosition;

		}
		// Highlights are recomputed half a second later; each child change queues its own call.
		Invoke ("RefreshCardsEffect", 0.5f);
		}

	/// <summary>
	/// The highlight of each card is its child's child. If both controllers are assigned, the
	/// cardController check runs second and its result wins. If neither is assigned, player
	/// highlights keep their current state. Enemy cards are always unhighlighted.
	/// </summary>
	public void EnableCardsEffect(){
		cardEfectsSet = true;
		cardEffectsEnabled = true;
		activePlayerMark.SetActive (false);
		for (int i = 0; i < transform.childCount; i++) {

			if (isPlayerHand) {
				if (matchControllFakeGame != null) {
					if (matchControllFakeGame.CheckIfCardPlayable (transform.GetChild (i))) {
						transform.GetChild (i).GetChild (0).GetChild (0).gameObject.SetActive (true);
					} else {
						transform.GetChild (i).GetChild (0).GetChild (0).gameObject.SetActive (false);
					}
				}
				if (cardController != null) {
					if (cardController.CheckIfCardPlayable (transform.GetChild (i))) {
						transform.GetChild (i).GetChild (0).GetChild (0).gameObject.SetActive (true);
					} else {
						transform.GetChild (i).GetChild (0).GetChild (0).gameObject.SetActive (false);
					}
				}
			} else {
				transform.GetChild (i).GetChild (0).GetChild (0).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Marks the state as set and disabled, so later refreshes keep the highlights off and show the
	/// mark.
	/// </summary>
	public void DisableCardsEffect(){
		cardEfectsSet = true;
		cardEffectsEnabled = false;
		activePlayerMark.SetActive (true);
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).GetChild (0).GetChild (0).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Also hides the mark but leaves cardEfectsSet untouched, so if no Enable/Disable call has
	/// happened yet, the next refresh still turns the highlights on.
	/// </summary>
	public void DisableBetweenCardsEffect(){
		Debug.Log ("DisableCardsEffect");
		cardEffectsEnabled = false;
		activePlayerMark.SetActive (false);
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).GetChild (0).GetChild (0).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Before any Enable/Disable call, or while enabled, re-runs EnableCardsEffect so playability
	/// is checked against the current children; when disabled it only restores the mark.
	/// </summary>
	public void RefreshCardsEffect(){
		if(cardEfectsSet){
			activePlayerMark.SetActive(!cardEffectsEnabled);
		}

		if(!cardEfectsSet || cardEffectsEnabled){
			EnableCardsEffect ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Does nothing until some hand has computed targets and set the shared flag.
		if (cardsAreInHand) {
			
			// Bounded by both counts because children can change before the target arrays are
			// rebuilt.
			for (int i = 0; i < transform.childCount && i < cardPositions.Length; i++) {
							//Update z first
							if (Mathf.Abs (transform.GetChild (i).localPosition.z - cardPositions [i].z) > 0.1f) {
									// A card more than 0.1 off its target depth first moves only
									// in z, with x and y held, so it changes depth before sliding
									// sideways. Position eases 20% per frame, rotation 70%.
									Vector3 newPos = new Vector3 (transform.GetChild (i).localPosition.x, transform.GetChild (i).localPosition.y, cardPositions [i].z);
									transform.GetChild (i).localPosition = Vector3.Lerp (transform.GetChild (i).localPosition, newPos, 0.2f);
									transform.GetChild (i).localRotation = Quaternion.Lerp (transform.GetChild (i).localRotation, Quaternion.Euler (cardRotations [i]), 0.7f);
							} else if (Vector3.Distance (transform.GetChild (i).localPosition, cardPositions [i]) > 0.01f) {
									// Once depth is within 0.1, the whole position eases until it
									// is within 0.01 of the target; after that the card is left
									// alone.
									transform.GetChild (i).localPosition = Vector3.Lerp (transform.GetChild (i).localPosition, cardPositions [i], 0.2f);
									transform.GetChild (i).localRotation = Quaternion.Lerp (transform.GetChild (i).localRotation, Quaternion.Euler (cardRotations [i]), 0.7f);
							}
					}
		}
	}

	/// <summary>
	/// If t is not a child, this returns 0, the same as for the first card; if t occurs more than
	/// once, the last index wins.
	/// </summary>
	public int GetCardIndex(Transform t){
		int index = 0;

		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i) == t) {
				index = i;
			}
		}

		return index;

	}
	
	/// <summary>
	/// Stopping the named coroutine first makes a new deal cancel one in progress; cards it already
	/// parented stay.
	/// </summary>
	public void SetCurrentHand(Hand hand){
		StopCoroutine ("SetCurrentHandInTime");
		StartCoroutine ("SetCurrentHandInTime",hand);

		
	}
	
	IEnumerator SetCurrentHandInTime(Hand hand){

		// After a 0.25 s wait, one card is parented every 0.25 s, so 8 cards are all in place
		// after 2.25 s; then ReorderCardsInHand runs as a nested coroutine.
		yield return new WaitForSeconds(0.25f);
		for (int i = 0; i < hand.GetCardCount (); i++) {
			if(isPlayerHand && SoundManager.instance != null){
					SoundManager.instance.PlaySoundWithDelay(SoundType.CARDS_DEAL_CARD,0.1f);
			}

			//check suit and value for instantiating
			int suit = hand.GetCard(i).GetSuit();
			int value = hand.GetCard(i).GetValue();

			// Parenting here also triggers OnTransformChildrenChanged.
			Transform trans = Initial3DCardHolder.instance.Get3DCard(suit,value);
			trans.parent = transform;

			if(isPlayerHand){
					trans.GetComponent<BoxCollider>().enabled = true;
				}else{
					trans.GetComponent<BoxCollider>().enabled = false;
				}
				// Lays out after every card, so the hand visibly grows one card at a time.
				HandChanged();
				yield return new WaitForSeconds(0.25f);

		}

		yield return ReorderCardsInHand ();
	}

	/// <summary>
	/// Sets the mode without updating the icons or notifying cardController, unlike ChangeReorder.
	/// </summary>
	public void SetReorder(bool reor){
		reorderBySuit = reor;
		FixCards ();
	}

	public void ChangeReorder(){
		reorderBySuit = !reorderBySuit;

		sortBySuitIcon.SetActive (reorderBySuit);
		sortByValueIcon.SetActive (!reorderBySuit);

		if (cardController != null) {
			cardController.PlayerChangedHandOrder(reorderBySuit);
		} else {
			Debug.Log("cardController je null");
		}

		FixCards ();

	}
	
	/// <summary>
	/// Sorts ascending by GetConvertedSuit(adutSuit), then by value. Each pass finds the smallest
	/// card from index i onward and moves it to the front. That shifts the unsorted cards down by
	/// one, so the unsorted part is again i to the end. The picks end up largest first, and the
	/// final loop reverses them.
	/// </summary>
	private void ReorderChildrenBySuit(){
		int adutSuit = CardControllerScript.adutSuit;
		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++) {
			// Only the current child is checked; if it has no CardInstanceHolder, sorting stops
			// and the reversal is skipped, leaving a partial order.
			if(transform.GetChild(i).GetComponent<CardInstanceHolder>() == null){
				return ;
			}
			
			Card card1 = transform.GetChild (i).GetComponent<CardInstanceHolder> ().ReturnCard();
			int maxIndex = i;
			int maxValue = card1.GetValue();
			int maxSuit = card1.GetConvertedSuit(adutSuit);
			for (int j = i; j < childCount; j++) {
				Card card2 = transform.GetChild(j).GetComponent<CardInstanceHolder>().ReturnCard();
				// Strict comparisons keep the first-found of equal cards.
				if(maxSuit > card2.GetConvertedSuit(adutSuit) || (maxSuit == card2.GetConvertedSuit(adutSuit) && maxValue > card2.GetValue())){
					maxIndex = j;
					maxValue = card2.GetValue();
					maxSuit = card2.GetConvertedSuit(adutSuit);
				}

			}
			transform.GetChild(maxIndex).SetAsFirstSibling();
		
		}

		// Moving children childCount-1 down to 0 to the end reverses the order: [a,b,c] becomes
		// [a,b,c], then [a,c,b], then [c,b,a].
		for (int i = childCount-1; i>=0; i--) {
			transform.GetChild(i).SetAsLastSibling();
		}
	}
	
	/// <summary>
	/// Same selection sort and reversal as ReorderChildrenBySuit, keyed on value first and
	/// converted suit second.
	/// </summary>
	private void ReorderChildrenByValue(){
		int adutSuit = CardControllerScript.adutSuit;
		int childCount = transform.childCount;
		
		for (int i = 0; i < childCount; i++) {
			if(transform.GetChild(i).GetComponent<CardInstanceHolder>() == null){
				return ;
			}
			
			Card card1 = transform.GetChild(i).GetComponent<CardInstanceHolder>().ReturnCard();
			int maxIndex = i;
			int maxValue = card1.GetValue();
			int maxSuit = card1.GetConvertedSuit(adutSuit);
			for (int j = i; j < childCount; j++) {
				Card card2 = transform.GetChild(j).GetComponent<CardInstanceHolder>().ReturnCard();
				if(maxValue > card2.value || (maxValue == card2.value && maxSuit > card2.GetConvertedSuit(adutSuit))){
					maxIndex = j;
					maxValue = card2.GetValue();
					maxSuit = card2.GetConvertedSuit(adutSuit);
				}
				
			}
			transform.GetChild(maxIndex).SetAsFirstSibling();
			
		}
		
		for (int i = childCount-1; i>=0; i--) {
			transform.GetChild(i).SetAsLastSibling();
		}
	}

	/// <summary>
	/// Unlike SetCurrentHand, this does not stop a reorder already running.
	/// </summary>
	public void FixCards(){
		StartCoroutine ("ReorderCardsInHand");
	}


	IEnumerator ReorderCardsInHand(){
		SetCardsScale ();

		// Waits one frame after rescaling.
		yield return null;

		float tempAngle;
		// maxAngle is zeroed for the gather and restored after the pause.
		tempAngle = maxAngle;
		maxAngle  = 0.0f;
		if (isPlayerHand) {
				// Targets every card at the curve midpoint.
				CollectCards ();
						}else{
							CollectCards();
								}
		cardsAreInHand = true;
		if (reorderBySuit) {
			ReorderChildrenBySuit ();
		} else {
			ReorderChildrenByValue (); 
		}

		if(isPlayerHand && SoundManager.instance != null){
			SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_ORDER_CHANGED,0.25f);
		}
		// The pause lets the cards gather before new targets, built from the freshly sorted
		// sibling order, fan them out again.
		yield return new WaitForSeconds (0.5f);
		maxAngle = tempAngle;

		if (isPlayerHand) {
				CalculatePositions ();
		} else {
				CalculatePositionsEnemy();
		}
	}
	
	/// <summary>
	/// Starts without stopping earlier calls, so two calls run interleaved.
	/// </summary>
	public void AdCardsToCurrentHand(Hand cardsToAdd){
		StartCoroutine ("AdCardsToCurrentHandInTime",cardsToAdd);
		
		
	}
	
	
	IEnumerator AdCardsToCurrentHandInTime(Hand cardsToAdd){
		addingCard = true;
		Debug.Log ("AdCardsToCurrentHandInTime");
		int adutSuit = CardControllerScript.adutSuit;
		
		yield return null;
		
		
		for (int i = 0; i < cardsToAdd.GetCardCount (); i++) {

			if(isPlayerHand && SoundManager.instance != null){
					SoundManager.instance.PlaySoundWithDelay(SoundType.CARDS_DEAL_CARD,0.1f);
				}
				//check suit and value for instantiating
				
				int suit = cardsToAdd.GetCard (i).GetSuit ();
				int value = cardsToAdd.GetCard (i).GetValue ();
				
				// Cards with suit or value -1 are logged and skipped, with no delay.
				if (suit == -1 || value == -1) {
						Debug.Log ("Greska kod dodavanja karata u ruku");
			} else {
				Transform trans = Initial3DCardHolder.instance.Get3DCard (suit, value);
				
				trans.parent = transform;

				if (isPlayerHand) {
					trans.GetComponent<BoxCollider> ().enabled = true;
				} else {
					trans.GetComponent<BoxCollider> ().enabled = false;
				}


			// Sorting right away lets indexOfAdded record the new card's sorted slot.
			if (reorderBySuit) {
				ReorderChildrenBySuit ();
			} else {
					ReorderChildrenByValue ();
			}



			indexOfAdded = GetCardIndex(trans);


			trans.gameObject.SetActive(true);
			HandChanged ();
			// Each added card takes 0.4 s.
			yield return new WaitForSeconds (0.4f);

			}
		}
		
		// Final layout, then 2 s before the adding state is cleared.
		HandChanged ();
		yield return new WaitForSeconds (2f);
		addingCard = false;
		indexOfAdded = -1;
		
	}

	
	/// <summary>
	/// Only reparents; targets stay stale until HandChanged or FixCards.
	/// </summary>
	public void SetCurrentHandForDraging(List<Transform> cards){
		for (int i = 0; i < cards.Count; i++) {
			cards[i].parent = transform;
		}
	}
	
	/// <summary>
	/// Refreshes highlights, rescales, recomputes targets for this hand type and sets the shared
	/// flag so Update moves the cards.
	/// </summary>
	public void HandChanged(){
		
		RefreshCardsEffect();
		SetCardsScale ();
		if (isPlayerHand) {
			CalculatePositions ();
		} else {
			CalculatePositionsEnemy();
		}
		cardsAreInHand = true;
	}

	private void SetCardsScale(){
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).localScale = new Vector3(childScale,childScale,childScale);
		}
	}
	
	/// <summary>
	/// Stacks every card at the curve midpoint, separated only in z, with y rotation 180 for the
	/// player and 0 for the enemy.
	/// </summary>
	private void CollectCards(){
		int handSize = transform.childCount;
		
		cardPositions = new Vector3[handSize];
		cardRotations = new Vector3[handSize];
		
		for (int i = 0; i < handSize; i++) {

				cardPositions[i] = bezier.GetPoint(0.5f);
				cardPositions[i].z -= i * cardDistanceZ;
				if (isPlayerHand) {
					cardRotations [i].y = 180.0f;
				} else {
					cardRotations [i].y = 0.0f;
				}
				cardRotations [i].x = 0.0f;
				cardRotations [i].z = 0.0f;
				
			
		}
	}
		
	/// <summary>
	/// Spreads the cards over a centred slice of the curve. Small hands use a narrower slice; 7 or
	/// more use the whole curve from 0 to 1.
	/// </summary>
	private void CalculatePositions(){

		int handSize = transform.childCount;
		bool evenCards = false;
		if (handSize % 2 == 0) {
			evenCards = true;		
		} 
		cardPositions = new Vector3[handSize];
		cardRotations = new Vector3[handSize];


		float bezierPart = 0.0f;
		float bezierRange = 1.0f;
		// For 5 cards: bezierPart = 2/12 ≈ 0.167, range ≈ 0.667, sectors ≈ 0.167, giving t ≈
		// 0.167, 0.333, 0.5, 0.667 and 0.833.
		if (handSize < 7) {
			bezierPart = (7 - handSize) * (1.0f / 12.0f);
			bezierRange = 1.0f - bezierPart * 2.0f;
		}

		// With one card the range would be 0, so it is replaced by 0.1.
		if (bezierRange == 0) {
			bezierRange = 0.1f;		
		}
		float cardSectors;
		// One card only uses t = bezierPart, which is 0.5.
		if (handSize != 1) {
			cardSectors = bezierRange / (handSize - 1);
		} else {
			cardSectors = 0.1f;	
		}

		Vector3[] bezierPoints = new Vector3[2];
		bezierPoints [0] = bezier.GetPoint (bezierPart);
		float x_diff = 0.0f;
		if (handSize != 1) {
			bezierPoints [1] = bezier.GetPoint (bezierPart + (handSize - 1) * cardSectors);
			// x is spaced evenly between the first and last curve points rather than read from the
			// curve; y and z still come from the curve.
			x_diff = (bezierPoints [1].x - bezierPoints [0].x) / (handSize - 1);
		} else {
			bezierPoints [1] = bezier.GetPoint (bezierPart);
			x_diff = 0.0f;
		}
		for (int i = 0; i < handSize; i++) {

			cardRotations[i].y = 180.0f;
			cardRotations [i].x = 0.0f;
			// Tilt runs from -6 at t = 0 to 6 at t = 1; for 5 cards it is -4, -2, 0, 2, 4.
			cardRotations[i].z =   (12.0f * (bezierPart + i * cardSectors) ) -6.0f;


			cardPositions[i] = bezier.GetPoint (bezierPart + i * cardSectors);
			cardPositions[i].x = x_diff * i + bezierPoints[0].x;

			cardPositions[i].z -= i * cardDistanceZ;

		}


	}


	/// <summary>
	/// Same spacing and tilt as CalculatePositions; only the y rotation is 0 instead of 180.
	/// </summary>
	private void CalculatePositionsEnemy(){
		
		int handSize = transform.childCount;
		bool evenCards = false;
		if (handSize % 2 == 0) {
			evenCards = true;		
		} 
		cardPositions = new Vector3[handSize];
		cardRotations = new Vector3[handSize];

		

			float bezierPart = 0.0f;
			float bezierRange = 1.0f;
			if (handSize < 7) {
					bezierPart = (7 - handSize) * (1.0f / 12.0f);
					bezierRange = 1.0f - bezierPart * 2.0f;
			}

			if (bezierRange == 0) {
					bezierRange = 0.1f;		
			}
			float cardSectors;
			if (handSize != 1) {
					cardSectors = bezierRange / (handSize - 1);
			} else {
					cardSectors = 0.1f;	
			}

			Vector3[] bezierPoints = new Vector3[2];
			bezierPoints [0] = bezier.GetPoint (bezierPart);
			float x_diff = 0.0f;
			if (handSize != 1) {
						bezierPoints [1] = bezier.GetPoint (bezierPart + (handSize - 1) * cardSectors);
						x_diff = (bezierPoints [1].x - bezierPoints [0].x) / (handSize - 1);
				} else {
						bezierPoints [1] = bezier.GetPoint (bezierPart);
						x_diff = 0.0f;
				}
		for (int i = 0; i < handSize; i++) {
			
			cardRotations[i].y = 0.0f;
			cardRotations [i].x = 0.0f;
			cardRotations[i].z = (12.0f * (bezierPart + i * cardSectors)) - 6.0f;
			
			
			cardPositions[i] = bezier.GetPoint (bezierPart + i * cardSectors);
			cardPositions[i].x = x_diff * i + bezierPoints[0].x;

			cardPositions[i].z -= i * cardDistanceZ;

		}
	
		
	}
										
	/// <summary>
	/// Uses the sibling index, which changes whenever the hand is re-sorted.
	/// </summary>
	public void ToggleCardSelection(int cardNum){
		transform.GetChild(cardNum).GetComponent<CardInstanceHolder>().CardClicked();
	}

	public void ToggleCardSelectCard(int cardNum){

		transform.GetChild(cardNum).GetComponent<CardInstanceHolder>().SelectCard();
	}

	public void ToggleCardDeselectCard(int cardNum){
		
		transform.GetChild(cardNum).GetComponent<CardInstanceHolder>().DeselectCard();
	}
	
	/// <summary>
	/// For each dropHand card, in order, collects every child with the same suit and value. Each
	/// match gets a sprite from spritesHolder: the child indexed by suit, then index 0 for Card.ACE
	/// or value - 1 otherwise, so value 5 uses index 4.
	/// </summary>
	public List<Transform> GetListOfEnemyCards(Hand dropHand){

			List<Transform> temp = new List<Transform>();
			for(int i = 0; i< dropHand.GetCardCount(); i++){
				for(int j = 0; j < transform.childCount; j++){
					Card card = transform.GetChild(j).GetComponent<CardInstanceHolder>().ReturnCard();
					if(card.suit == dropHand.GetCard(i).suit && card.value == dropHand.GetCard(i).value){
						Debug.Log("nasao kartu: " + card.suit + " value: " + card.value);
						temp.Add(transform.GetChild(j));
						Sprite sprite= null;
						if(card.value == Card.ACE){
							sprite = spritesHolder.transform.GetChild(card.suit).GetChild(0).GetComponent<SpriteRenderer>().sprite;
						}else{
							sprite = spritesHolder.transform.GetChild(card.suit).GetChild(card.value-1).GetComponent<SpriteRenderer>().sprite;
							}
						transform.GetChild(j).GetComponent<CardInstanceHolder>().SetSprite(sprite);
					}
				}
			}
			return temp;
	}
	
	/// <summary>
	/// Returns the last matching child. With no match it falls back to the first child, which still
	/// receives c1's sprite. The hand needs at least one child.
	/// </summary>
	public Transform GetEnemyCardTransform(Card c1){
			Transform cards = transform.GetChild (0);
			for (int j = 0; j < transform.childCount; j++) {
				Card card = transform.GetChild (j).GetComponent<CardInstanceHolder> ().ReturnCard ();
				if (card.value == c1.value && card.suit == c1.suit) {
					cards = transform.GetChild(j);
				}
			}
			
			int suit = c1.GetSuit();
			int value = c1.GetValue();
			
			Sprite sprite= null;
			if(value == Card.ACE){
				sprite = spritesHolder.transform.GetChild(suit).GetChild(0).GetComponent<SpriteRenderer>().sprite;
			}else{
				sprite = spritesHolder.transform.GetChild(suit).GetChild(value-1).GetComponent<SpriteRenderer>().sprite;
			}
			cards.GetComponent<CardInstanceHolder>().SetSprite(sprite);

			return cards;
	}

	/// <summary>
	/// Cards follow sibling order, so the result reflects the current sort.
	/// </summary>
	public Hand GetCurrentHand(){
		Hand h = new Hand ();

		for (int i = 0; i < transform.childCount; i++) {
			Card c = transform.GetChild(i).GetComponent<CardInstanceHolder>().ReturnCard();
			h.AddCard (c);
		}

		return h;
	}
}
