using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one level button's lock, stars and highlight from the "Level&lt;n&gt;" PlayerPrefs value.
/// </summary>
public class SelectLevelButtons : MonoBehaviour
{
    public Sprite star, noStar, lockIcon;
    public Image star1, star2, star3;
    public GameObject locksprite;
    public GameObject text;
    [HideInInspector]
    public int myButtonNumber = 1;
    Animator _anim;

    public bool isNight;
    Button thisButton;


    void TaskOnClick()
    {
        Application.LoadLevelAdditive("Loading");
    }
    void Start()
    {

        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
        // The GameObject name must be the level number; a non-numeric name throws here.
        myButtonNumber = System.Convert.ToInt16(this.gameObject.name);
        _anim = GetComponent<Animator>();
        // A stored value of 0 means locked; level 1 is always open.
        if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 0 && myButtonNumber != 1)
        {
            GetComponent<Button>().interactable = false;
            star2.gameObject.SetActive(false);
            star1.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);
            text.SetActive(false);
            locksprite.SetActive(true);
        }
        else
        {
            locksprite.SetActive(false);
        }

        // Stored value minus one is the star count: 4 gives three stars, 2 gives one; 1 means
        // unlocked with no stars yet.
        if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 4)
        {

            star1.sprite = star;
            star2.sprite = star;
            star3.sprite = star;
            text.SetActive(true);
            locksprite.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 3)
        {

            star1.sprite = star;
            star2.sprite = star;
            text.SetActive(true);
            locksprite.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 2)
        {

            star1.sprite = star;
            text.SetActive(true);
            locksprite.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Level" + myButtonNumber, myButtonNumber == 1 ? 1 : 0) == 1)
        {
            // An unlocked level with no stars plays the pulsing animation; level 1 is open unsaved.
            _anim.Play("pingpong");
        }
    }

    /// <summary>
    /// Replays the highlight when the button is shown again, since Start runs only once. The first
    /// time it runs before Start, so the number is read from the name here too.
    /// </summary>
    void OnEnable()
    {
        _anim = GetComponent<Animator>();
        myButtonNumber = System.Convert.ToInt16(this.gameObject.name);
        if (PlayerPrefs.GetInt("Level" + myButtonNumber, myButtonNumber == 1 ? 1 : 0) == 1)
        {
            _anim.Play("pingpong");
        }
    }
}
