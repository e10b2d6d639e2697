/*
 * Picks a random car picture for a garage button and puts a new-car exclamation blip on it while
 * cars remain to unlock. Start loads one of five numbered textures from Resources and turns it
 * into a sprite. It also copies the button's color block, sets the pressed color to white and
 * applies it to this button and its parent button. Start and OnEnable share the same test for
 * building the blip, and the blip reference is kept in SpawnerBlip, so whichever runs first builds
 * it. HideBlips only deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageButtons : MonoBehaviour {
	public Sprite[] cars;
	public Image carImage;
	[HideInInspector]
	public GameObject SpawnerBlip;
	Texture2D NewCarSprite;

	// Use this for initialization
	void Start () {
		// Random.Range with ints excludes the upper bound, so this loads a resource named "1" to
		// "5".
		carImage.sprite = GetSpriteFromResources(Random.Range(1,6).ToString());
		Button myButton = GetComponent<Button> ();
		// ColorBlock is a struct, so the edited copy must be assigned back to each button for the
		// change to take effect.
		ColorBlock cb = myButton.colors;
		cb.pressedColor = Color.white;
		myButton.colors = cb;
		
		Button myParent = transform.parent.GetComponent<Button> ();
		myParent.colors = cb;
		// OnEnable runs before Start, so the blip may already exist here; the null check keeps the
		// two from building it twice, and the car limit is the one OnEnable keeps.
		if (GameConstants.ShowNewxCarBlip && CarAndLevelUnlockManager.instance.GetLatestUnlockedCar2()<31 && SpawnerBlip == null) {
			SpawnerBlip = new GameObject ("SpawnerBlip");
			SpawnerBlip.AddComponent<RectTransform> ();
			SpawnerBlip.transform.parent = transform;
			// The position and scale are set through the RectTransform added just above, since a
			// plain GameObject has only a Transform.
			SpawnerBlip.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-192, 36);
			SpawnerBlip.GetComponent<RectTransform> ().localScale = new Vector2 (0.4125f, 0.4125f);
			SpawnerBlip.AddComponent<RawImage> ();
			// Fills NewCarSprite, which the next line reads, so this call must come first.
			GetSpriteFromResources ();
			SpawnerBlip.GetComponent<RawImage> ().texture = NewCarSprite;
		}

		else if (!GameConstants.ShowNewxCarBlip) {
			HideBlips();
		}
	}

	/// <summary>
	/// Deactivates rather than destroys, so SpawnerBlip stays non-null and later OnEnable calls do
	/// not rebuild it.
	/// </summary>
	public void HideBlips(){
		if(SpawnerBlip != null){
			SpawnerBlip.SetActive(false);
		}
	}

	public void OnEnable(){
		if(GameConstants.ShowNewxCarBlip && CarAndLevelUnlockManager.instance.GetLatestUnlockedCar2()<31 && SpawnerBlip == null){
			SpawnerBlip = new GameObject("SpawnerBlip");
			SpawnerBlip.AddComponent<RectTransform>();
			SpawnerBlip.transform.parent = transform;
			SpawnerBlip.GetComponent<RectTransform>().anchoredPosition = new Vector2(-192,36);
			SpawnerBlip.GetComponent<RectTransform>().localScale = new Vector2(0.4125f,0.4125f);
			SpawnerBlip.AddComponent<RawImage>();
			GetSpriteFromResources();
			SpawnerBlip.GetComponent<RawImage>().texture = NewCarSprite;
		}
		
		else if(!GameConstants.ShowNewxCarBlip){
			HideBlips();
		}
	}

	void GetSpriteFromResources(){
		NewCarSprite = Resources.Load("exclamationMark") as Texture2D;
	}

	Sprite GetSpriteFromResources(string name){
		Texture2D tex = Resources.Load(name) as Texture2D;
		// Builds a sprite from the whole texture, pivoted at its center, at 100 pixels per unit; a
		// missing resource leaves tex null and throws here.
		return Sprite.Create(tex , new Rect(0, 0, tex.width, tex.height) , new Vector2(0.5f , 0.5f) , 100.0f);
	}

	// Update is called once per frame
	void Update(){	
	}
}
