/*
 * Sets up one city-driving level button once at start from ScoreManager. A locked level shows only
 * the lock image, with the button disabled and stars hidden. An unlocked level shows its number
 * and three star slots lit to match its saved rating. The button animation runs only for an
 * unlocked level with zero stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStatusCityDriving : MonoBehaviour
{
	protected int stars;
	/// <summary>
	/// Needs at least three entries, since Unlock and Lock index 0 to 2.
	/// </summary>
	public GameObject[] star;
	public GameObject LockImg;

    public Text LevelNo;

	public Sprite StarON;
	public Sprite StarOff;

	// Current Level Number
	public int CurrentLevelNumber;

	// Use this for initialization
	void Start () 
	{
		// Star rating
		stars = ScoreManager.GetStarsFor(CurrentLevelNumber);

		// If Level is unlocked then do not show Lock image.
		if (ScoreManager.IsLevelUnlocked(CurrentLevelNumber))
		{ 
			Unlock();
		} 
		else 
		{
			Lock();
		}
	}

	void Update () 
	{

	}

	void Unlock()
	{
		this.GetComponent<Button>().interactable = true;

		LockImg.gameObject.SetActive (false);
        LevelNo.gameObject.SetActive(true);

        star[0].SetActive(true);
        star[1].SetActive(true);
		star[2].SetActive(true);
		
		// A star count outside 0 to 3 matches no case, so the stars keep their current sprites and
		// the animator keeps its prior state.
		switch(stars)
		{
		case 0: 
			star[0].GetComponent<Image>().sprite =StarOff;
			star[1].GetComponent<Image>().sprite =StarOff; 
			star[2].GetComponent<Image>().sprite =StarOff; 
			this.GetComponent<Animator>().enabled = true;
			break;
			
		case 1: star[0].GetComponent<Image>().sprite =StarON;
            star[1].GetComponent<Image>().sprite = StarOff; 
            star[2].GetComponent<Image>().sprite = StarOff; 
			this.GetComponent<Animator>().enabled = false;
			break;
			
		case 2: star[0].GetComponent<Image>().sprite = StarON;
			star[1].GetComponent<Image>().sprite = StarON; 
            star[2].GetComponent<Image>().sprite = StarOff;
			this.GetComponent<Animator>().enabled = false;
			break;
			
		case 3: star[0].GetComponent<Image>().sprite = StarON;
			star[1].GetComponent<Image>().sprite = StarON; 
            star[2].GetComponent<Image>().sprite = StarON;
			this.GetComponent<Animator>().enabled = false;
			break;
		}
	}

	void Lock()
	{
		LockImg.gameObject.SetActive (true);

        this.GetComponent<Button>().interactable = false;
        this.GetComponent<Animator>().enabled = false;

        LevelNo.gameObject.SetActive(false);

        star[0].SetActive(false);
        star[1].SetActive(false);
		star[2].SetActive(false);
	}
}
