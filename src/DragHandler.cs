/*
 * Turns mouse input into drag-and-drop for ingredients. A press on a spawner creates a new
 * draggable, and a press on a grilled piece lifts it off its spot. While a piece is held, it
 * follows a raycast against DraggingLayer every frame. On release, the piece joins a tray recipe,
 * goes to the trash, takes a free grill spot, returns to its old spot, or is destroyed. GrillSpots
 * and DraggableIngredients are parallel lists: slot i holds the piece baking at spot i, or null,
 * and each piece stores its slot in IndexInDraggablesArray. The other handlers are reached through
 * their static Instance fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other components can query the grill through CheckIngredientOnGrill and
	/// GetIngredientOnGrill.
	/// </summary>
	public static DragHandler Instance;
	/// <summary>
	/// The piece held right now: set on press, kept through the drag, and set back to null at the
	/// end of the release branch.
	/// </summary>
	public Draggable_Ingredient CurrentDraggable;
	public System.Collections.Generic.List< Transform >  GrillSpots = new List< Transform >();
	/// <summary>
	/// Slot list that matches GrillSpots by index, padded with one null per spot in Start; a null
	/// entry means that grill spot is free.
	/// </summary>
	public System.Collections.Generic.List< Draggable_Ingredient >  DraggableIngredients = new List< Draggable_Ingredient >();
	/// <summary>
	/// Surface that the held piece is projected onto while it follows the cursor.
	/// </summary>
	public LayerMask DraggingLayer;
	/// <summary>
	/// Layer used by both press and release raycasts to find spawners, pieces, trays, trash and the
	/// grill.
	/// </summary>
	public LayerMask RaycastLayer;
	void  Awake (){
		Instance = this;
	}
	void  Start (){
		Debug.Log( GrillSpots.Count );
		// Pads the slot list so that index i in DraggableIngredients lines up with GrillSpots[i].
		for (int i = 0; i < GrillSpots.Count; i++) {
			DraggableIngredients.Add( null );
		}
	}
	void  Update (){
		// One ray per frame, shared by the press, release and follow raycasts.
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit = new RaycastHit();
		if (Input.GetMouseButtonDown( 0 )){
			//Piece Grabbed
			//If there are no trays to check the recipe, don't do anything (you lost)
			if (CookingHandler.Instance.Trays.Count < 1 || UIHandler.Instance.Menu_CoinShop.activeSelf || UIHandler.Instance.Menu_MainMenu.activeSelf || UIHandler.Instance.Menu_RecipeShop.activeSelf || UIHandler.Instance.Menu_TraysFinished.activeSelf || UIHandler.Instance.Menu_GrillShop.activeSelf) {
				return;
			}
			if (Physics.Raycast( ray, out hit, 5, RaycastLayer )){
				//Spawn Ingredient
				if (hit.transform.CompareTag( "SpawnIngredient" )){
					SpawnIngredient SI = hit.transform.GetComponent<SpawnIngredient>();
					// A spawner whose recipe pack is locked opens the recipe shop instead of
					// creating a piece.
					if (CookingHandler.Instance.CheckRecipePackUnlocked( SI.RecipePack )){
						// The new piece starts at the origin; the follow raycast at the end of
						// this same Update moves it under the cursor if that ray hits
						// DraggingLayer.
						GameObject NewGO = GameObject.Instantiate( CookingHandler.Instance.GetDraggableIngredient( SI.Ingredient ).gameObject, Vector3.zero, Quaternion.identity );
						CurrentDraggable = NewGO.GetComponent<Draggable_Ingredient>();
						CurrentDraggable.BeingDragged = true;
						SI.SetFingerTap( false );
						// A piece that is already ready pans the camera to the Right position when
						// the first tray's recipe needs it; an unready piece shows the grill hint
						// and centres the camera instead.
						if (CurrentDraggable.IngredientReady) {
							if (CookingHandler.Instance.Trays[0].WantedRecipe.NeedIngredient( CurrentDraggable.Ingredient, CookingHandler.Instance.Trays[0] )) {
								CameraHandler.Instance.MoveCamera( CameraHandler.CameraPositions.Right );
							}
						} else {
							CookingHandler.Instance.GrillFingerTap.SetActive( true );
							CameraHandler.Instance.MoveCamera( CameraHandler.CameraPositions.Center );
						}
					} else {
						UIHandler.Instance.ShowMenu( UIHandler.Instance.Menu_RecipeShop );
					}
					AudioHandler.Instance.PlayClick();
				}
				//Existing Ingredient
				if (hit.transform.CompareTag( "Draggable_Ingredient" )){
					// A piece that is still baking ignores the press, so CurrentDraggable stays
					// unchanged.
					if (!hit.transform.GetComponent<Draggable_Ingredient>().Baking) {
						CurrentDraggable = hit.transform.GetComponent<Draggable_Ingredient>();
						CurrentDraggable.BeingDragged = true;
						CurrentDraggable.SetFingerTap( false );
						// Turning the collider off lets the release raycast hit what lies under
						// the piece rather than the piece itself.
						CurrentDraggable.IngredientCollider.enabled = false;
						// Frees the grill slot during the drag; the ReturnToGrill branch puts the
						// piece back into the same index.
						DraggableIngredients[CurrentDraggable.IndexInDraggablesArray] = null;
						if (CurrentDraggable.IngredientReady && !CurrentDraggable.Burned) {
							if (CookingHandler.Instance.Trays[0].WantedRecipe.NeedIngredient( CurrentDraggable.Ingredient, CookingHandler.Instance.Trays[0] )) {
								CameraHandler.Instance.MoveCamera( CameraHandler.CameraPositions.Right );
							}
						}
						AudioHandler.Instance.PlayClick();
					}
					// A burned piece in hand shows the trash can; the release always hides it
					// again.
					if (CurrentDraggable != null && CurrentDraggable.Burned) {
						TrashCan.Instance.ShowTrashCan();
					}
				}
			}
		}
		if (Input.GetMouseButtonUp( 0 )) {
			//Ignore the release if there are no trays left or a menu is open
			if (CookingHandler.Instance.Trays.Count < 1 || UIHandler.Instance.Menu_CoinShop.activeSelf || UIHandler.Instance.Menu_MainMenu.activeSelf || UIHandler.Instance.Menu_RecipeShop.activeSelf || UIHandler.Instance.Menu_TraysFinished.activeSelf || UIHandler.Instance.Menu_GrillShop.activeSelf) {
				return;
			}
			// A release with nothing held still refreshes the tray sprites and hides the trash can
			// below.
			if (CurrentDraggable != null) {
				//Release piece
				bool ReturnToGrill = false;
				 bool DestroyIngredient = false;
				if (Physics.Raycast( ray, out hit, 5, RaycastLayer )){
					//Released on tray
					if (hit.transform.CompareTag( "Tray" )){
						//Cannot add burned or not ready pieces to the tray
						if (CurrentDraggable.IngredientReady && !CurrentDraggable.Burned) {
							//Add new ingredient
							Tray ActiveTray = hit.transform.GetComponent<Tray>();
							// AddIngredient accepts or rejects the piece; a rejected piece that is
							// ready and not burned is marked to return to the grill.
							if (ActiveTray.WantedRecipe.AddIngredient( CurrentDraggable.Ingredient, ActiveTray )) {
								AudioHandler.Instance.PlaySound( AudioHandler.Instance.Audio_CorrectIngredient );
								 // After a correct add, the camera centres on the grill if the
								 // next needed ingredient is already there; otherwise it moves to
								 // that ingredient's own camera position.
								 NeededIngredient FirstNeededIngredient = ActiveTray.WantedRecipe.GetFirstNeededIngredient();
								if (FirstNeededIngredient != null) {
									if (CheckIngredientOnGrill( FirstNeededIngredient.Ingredient )) {
										CameraHandler.Instance.MoveCamera( CameraHandler.CameraPositions.Center );
									} else {
										CameraHandler.Instance.MoveCamera( CookingHandler.Instance.GetDraggableIngredient( FirstNeededIngredient.Ingredient ).CameraPosition, 0.5f );
									}
								}
								ParticleHandler.Instance.SpawnParticles( ParticleHandler.PS.Stars, hit.point );
								// AddedToRecipe stops the wrong-ingredient sound in the fallback
								// check below.
								CurrentDraggable.AddedToRecipe = true;
								DestroyIngredient = true;
							} else {
								ReturnToGrill = true;
							}
						}
					}//Released on the trash
					else if (hit.transform.CompareTag( "Trash" )){
						DestroyIngredient = true;
						AudioHandler.Instance.PlaySound( AudioHandler.Instance.Audio_SmallGrill );
						ParticleHandler.Instance.SpawnParticles( ParticleHandler.PS.ItemInTrash, hit.point );
					} else if (!CurrentDraggable.IngredientReady) {
						//Released on grill
						if (hit.transform.CompareTag( "Grill" )) {
							if (CurrentDraggable.Burned) {
								DestroyIngredient = true;
							} else {
								bool FreeGrillSpot = false;
								// The first free slot wins. For example, with slots [A, null, B]
								// the piece goes to index 1; if every slot is filled, the piece is
								// destroyed.
								for (int i = 0; i < GrillSpots.Count; i++) {
									if (DraggableIngredients[i] == null) {
										FreeGrillSpot = true;
										CurrentDraggable.BakingPosition = GrillSpots[i].position;
										CurrentDraggable.transform.position = GrillSpots[i].position;
										DraggableIngredients[i] = CurrentDraggable;
										CurrentDraggable.IndexInDraggablesArray = i;
										CurrentDraggable.IngredientCollider.enabled = true;
										CurrentDraggable.Baking = true;
										ParticleHandler.Instance.SpawnParticles( ParticleHandler.PS.ItemOnGrill, GrillSpots[i].position );
										break;
									}
								}
								if (!FreeGrillSpot) {
									DestroyIngredient = true;
								}
							}
						} else {
							DestroyIngredient = true;
						}
					}
				}
				//Drag did not end in a correct location (grill, trash, or addToTray)
				if (CurrentDraggable.BakingPosition == Vector3.zero) {
					if (!CurrentDraggable.AddedToRecipe) {
						AudioHandler.Instance.PlaySound( AudioHandler.Instance.Audio_WrongIngredient );
					}
					DestroyIngredient = true;
				} else {
					ReturnToGrill = true;
				}
				// Destruction is checked first: a grilled piece dropped in the trash has both
				// flags set and is destroyed.
				if (DestroyIngredient) {
					NeededIngredient FirstNeededIngredient = CookingHandler.Instance.Trays[0].WantedRecipe.GetFirstNeededIngredient();
					// If the destroyed piece was the next ingredient the recipe needs, the camera
					// moves to that piece's position so the player can fetch another.
					if (FirstNeededIngredient != null && FirstNeededIngredient.Ingredient == CurrentDraggable.Ingredient) {
						CameraHandler.Instance.MoveCamera( CurrentDraggable.CameraPosition );
					}
					Destroy( CurrentDraggable.gameObject );
				} else if (ReturnToGrill) {
					// Snaps the piece back to its spot and takes its old slot index again.
					CurrentDraggable.transform.position = CurrentDraggable.BakingPosition;
					DraggableIngredients[CurrentDraggable.IndexInDraggablesArray] = CurrentDraggable;
					CurrentDraggable.IngredientCollider.enabled = true;
					AudioHandler.Instance.PlaySound( AudioHandler.Instance.Audio_SmallGrill );
					 NeededIngredient FirstNeededIngredient = CookingHandler.Instance.Trays[0].WantedRecipe.GetFirstNeededIngredient();
					if (FirstNeededIngredient != null && FirstNeededIngredient.Ingredient == CurrentDraggable.Ingredient) {
						CameraHandler.Instance.MoveCamera( CameraHandler.CameraPositions.Center );
					}
				}
				for (int i = 0; i < CookingHandler.Instance.Trays.Count; i++) {
					CookingHandler.Instance.Trays[i].FingerTap.SetActive( false );
				}
				CookingHandler.Instance.GrillFingerTap.SetActive( false );
				CurrentDraggable.BeingDragged = false;
				CurrentDraggable = null;
			}
			// Trays[0] exists here because the guard above returns when no trays remain.
			CookingHandler.Instance.Trays[0].CheckSprites();
			TrashCan.Instance.HideTrashCan();
		}
		// If the ray misses DraggingLayer, the held piece stays where it last was.
		if (CurrentDraggable != null && Physics.Raycast( ray, out hit, 5, DraggingLayer )) {
			CurrentDraggable.transform.position = hit.point;
		}
	}
	//Check if the ingredient is on the grill to update the direction of the arrow
	 public bool CheckIngredientOnGrill (CookingHandler.Ingredients Ingredient){
		 bool ReturnBool = false;
		for (int i = 0; i < DraggableIngredients.Count; i++) {
			//Check if the ingredient already exists on the grill, saves iterattions
			if (DraggableIngredients[i] != null && DraggableIngredients[i].Ingredient == Ingredient) {
				ReturnBool = true;
				break;
			}
		}
		return ReturnBool;
	}
	 /// <summary>
	 /// Returns the piece in the lowest-index matching slot, or null when no slot holds the
	 /// ingredient.
	 /// </summary>
	 public Draggable_Ingredient GetIngredientOnGrill (CookingHandler.Ingredients Ingredient){
		for (int i = 0; i < DraggableIngredients.Count; i++) {
			//Check if the ingredient already exists on the grill, saves iterattions
			if (DraggableIngredients[i] != null && DraggableIngredients[i].Ingredient == Ingredient) {
				return DraggableIngredients[i];
			}
		}
		return null;
	}
}
