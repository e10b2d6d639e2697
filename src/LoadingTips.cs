/*
 * Fills a loading screen. It picks a random car picture from Resources, shows the next hint from a
 * fixed list in rotation, and runs a looping coroutine that advances a fake loading percentage
 * every 0.6 s until it shows 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingTips : MonoBehaviour {
	private string[] tips;
	int lastTip;
	public Text loadingPercentage;
	private int loadingInt;

	public GameObject okButton;

	public Image signImage;
	public Text signText;

	public Sprite[] signImages;
	public string[] signTexts;


	public Text header;
    public Image CarOnGarageBtn;

	void Awake ()
	{
        // Int Random.Range excludes the maximum, so the sprite name is one of "1" to "5".
        CarOnGarageBtn.sprite = GetSpriteFromResources(UnityEngine.Random.Range(1, 6).ToString());

		signTexts = new string[]{
            
            "Replay completed levels to keep earning bonus coins.",
            "Try the Manual Gear by selecting it from the Settings menu.",
            "Hate Ads?\nPurchase All Cars + No Ads!",
            "In the Free Drive mode, unlimited coins can be collected.",
            "Unlock all cars and drive them for a complete game experience.",
            "Challenges are tough and tricky, but you can earn more coins as rewards and bonus."
        };
		// The global hintCounter picks the hint and must be between 0 and 5 to index the six
		// hints.
		signText.text = signTexts [RALVENIXGameConstants.hintCounter];

		// The counter advances once per loading screen and wraps from 5 back to 0, cycling through
		// all six hints across loads.
		RALVENIXGameConstants.hintCounter ++;
		if(RALVENIXGameConstants.hintCounter>5)
		{
			RALVENIXGameConstants.hintCounter = 0;

		}

		Debug.Log("tempHintCounter "+RALVENIXGameConstants.hintCounter);

		// Every tip is empty, so the Text on this object is cleared whatever index is picked.
		tips =  new string[]{
			string.Empty,
			string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
			string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};

		//		 pick a random tip
		int i = Random.Range(0, tips.Length);
		
		// display it
		gameObject.GetComponent<Text>().text = tips[i];
	}
	
	/// <summary>
	/// Each pass adds 10 to 29 to the percentage, waits 0.6 s and starts itself again.
	/// </summary>
	IEnumerator Start () 
	{
		int tipNo = Random.Range(0, tips.Length);
		
		// Rerolls until the tip index differs from the previous pass.
		while(tipNo == lastTip) {
			tipNo = Random.Range(0, tips.Length);
		}
		
		lastTip = tipNo;
		loadingInt+= (Random.Range(10, 30)); //X and Y values are the range
		// Any value of 75 or more shows as 100, and later passes stay at 100. For example, 20, 45,
		// 73, then 88 becomes 100.
		if(loadingInt >= 75)
			loadingInt = 100;
		loadingPercentage.text ="LOADING..." +loadingInt.ToString ()+"%";

		
		yield return new WaitForSeconds(.6f);
		StartCoroutine(Start());
	}
	private void ShowOk()
	{
		Destroy (gameObject.transform.parent.gameObject);
		CancelInvoke("ShowOk");
	}

	/// <summary>
	/// Wraps a whole Resources texture in a sprite centred on its pivot at 100 pixels per unit.
	/// </summary>
	Sprite GetSpriteFromResources(string name)
	{
		Texture2D texture = Resources.Load(name) as Texture2D;
		
		
		
		
		Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), new Vector2(0.5f,0.5f),100f );
		return sprite;
	}
}
