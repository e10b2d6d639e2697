/*
 * Runs the feedback panel. Start fills the age and gender dropdowns, each led by a shared
 * placeholder at index 0. Update enables the submit button only while the text holds a character
 * other than a space. feedback() posts a form with the text, decoded age and gender codes, a
 * version and the device model, then hides the panel, and the request coroutine clears the text
 * field when it ends. The MoPub banner call gets false from Awake, Start and OnEnable and true
 * from OnDisable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class FeedbackScript : MonoBehaviour {
	
	/// <summary>
	/// Points at the most recently awakened instance and is never cleared here.
	/// </summary>
	public static FeedbackScript feedbackScript;

	public InputField feedbackText;
	public InputField emailText;
	public Button submitButton;
	public Text SubmitButtonText;
	/// <summary>
	/// Recomputed each frame in Update; true once any character other than a space is found.
	/// </summary>
	bool hasOneKey = false;
	public Dropdown age;
	public Dropdown gender;
	string uploadurl = "http://feedback.example/feedback/submit";

	void Awake()
	{
		feedbackScript = this;
		print ("good here");

		MoPub.showBanner(DeviceSize.isPhone()?RALVENIXGameConstants.mopubBannerPhoneID: RALVENIXGameConstants.mopubBannerTabID, false);
	}

	void Start()
	{
		// Begins disabled and dimmed to 25% alpha until Update evaluates the text.
		submitButton.interactable = false;

		 
		MoPub.showBanner(DeviceSize.isPhone()?RALVENIXGameConstants.mopubBannerPhoneID: RALVENIXGameConstants.mopubBannerTabID, false);
		 


		print ("age "+age.value);
		gender.ClearOptions ();
		submitButton.GetComponent<Image> ().color = new Color (1, 1, 1, 0.25f);
		SubmitButtonText.GetComponent<Text> ().color = new Color (0, 0, 0, 0.25f);
		List<Dropdown.OptionData> genderoptions = new List<Dropdown.OptionData>();
		Dropdown.OptionData male = new Dropdown.OptionData ();
		male.text = "Boy";

		Dropdown.OptionData female = new Dropdown.OptionData ();
		female.text = "Girl";

		Dropdown.OptionData choose = new Dropdown.OptionData ();
		choose.text = "<CHOOSE>";

		gender.transform.GetChild (0).GetComponent<Text> ().text = "I am a";
		// This order fixes what GetGender decodes: 0 is the placeholder (X), 1 "Girl" (F), 2 "Boy"
		// (M).
		genderoptions.Add (choose);
		genderoptions.Add (female);
		genderoptions.Add (male);
		gender.value = 0;
		gender.AddOptions (genderoptions);
		gender.RefreshShownValue ();

		age.ClearOptions ();

		List<Dropdown.OptionData> ageoptions = new List<Dropdown.OptionData>();

		Dropdown.OptionData one = new Dropdown.OptionData ();
		one.text = "Below 13";

		Dropdown.OptionData two = new Dropdown.OptionData ();
		two.text = "13 - 16";

		Dropdown.OptionData three = new Dropdown.OptionData ();
		three.text = "17 - 20";

		Dropdown.OptionData four = new Dropdown.OptionData ();
		four.text = "Above 21";

		age.transform.GetChild (0).GetComponent<Text> ().text = "My age group is";
		// The same placeholder object heads both lists, so index 0 means no choice in each;
		// indices 1 to 4 are the age groups GetAge decodes.
		ageoptions.Add (choose);
		ageoptions.Add (one);
		ageoptions.Add (two);
		ageoptions.Add (three);
		ageoptions.Add (four);
		age.value = 0;
		age.AddOptions (ageoptions);
		age.RefreshShownValue ();
	}

	/// <summary>
	/// Deactivating the panel, as feedback() and HideFeedBackPanel do, lands here.
	/// </summary>
	void OnDisable()
	{

		MoPub.showBanner(DeviceSize.isPhone()?RALVENIXGameConstants.mopubBannerPhoneID: RALVENIXGameConstants.mopubBannerTabID, true);
	 
	}
	void OnEnable()
	{
		MoPub.showBanner(DeviceSize.isPhone()?RALVENIXGameConstants.mopubBannerPhoneID: RALVENIXGameConstants.mopubBannerTabID, false);
	}

	/// <summary>
	/// Submits only when the network is reachable; otherwise it alerts and returns with the panel
	/// still open and the choices kept. On success it shows the confirmation at once, without
	/// waiting for the server reply.
	/// </summary>
	public void feedback()
	{

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			GAHelper.LogEvent ("Feedback - Submit", "Tapped");

			// The request runs as a coroutine on the level-end screen, which stays active while this
			// panel hides.
			sendfeedback (feedbackText.text, RALVENIXGameConstants.game_Id);
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}


		// Deactivating here runs OnDisable before UIManager is told to hide the panel.
		gameObject.SetActive (false);
		UIManager.ui.HideFeedbackPanel ();
		// Resetting after sendfeedback does not change the request, because the form already holds
		// the age and gender strings.
		age.value = 0;
		gender.value = 0;

		string[] buttons = {"OK"};
		Prime31.EtceteraAndroid.showAlert("SUCCESS","YOUR FEEDBACK IS SUCCESSFULLY SUBMITTED.","OK");
		print ("HELLO");
	}

	/// <summary>
	/// The A and F keys print the decoded age and gender.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.A)) {
			print (GetAge());
		} 

		if (Input.GetKeyDown(KeyCode.F)) {
			print (GetGender());
		} 

		// Only the hasOneKey check below settles the button: the branches before it always enable
		// it, then empty or all-space text such as "   " disables and dims it again, while " a"
		// keeps it enabled.
		hasOneKey = false;
		char[] words = feedbackText.text.ToCharArray ();
		if (feedbackText.text != null) {
			submitButton.interactable = true;
			submitButton.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			SubmitButtonText.GetComponent<Text> ().color = new Color (0, 0, 0, 1);

			for (int k=0; k < words.Length; k++) {
				char letter = words [k];
				if (letter != ' ') {
					hasOneKey = true;
				}
			}

		} else {
			submitButton.interactable = true;
			submitButton.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			SubmitButtonText.GetComponent<Text> ().color = new Color (0, 0, 0, 1);
		}

		if (hasOneKey) {
			submitButton.interactable = true;
			submitButton.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			SubmitButtonText.GetComponent<Text> ().color = new Color (0, 0, 0, 1);
		} else {
			submitButton.interactable = false;
			submitButton.GetComponent<Image> ().color = new Color (1, 1, 1, 0.25f);
			SubmitButtonText.GetComponent<Text> ().color = new Color (0, 0, 0, 0.25f);
		}



		
	}

	/// <summary>
	/// Maps the age dropdown index to the age_group value; index 0 or any unlisted value gives
	/// "NONE".
	/// </summary>
	string GetAge()
	{
		if (age.value == 1)
			return "Below13";
		else if (age.value == 2)
			return "13-16";
		else if (age.value == 3)
			return "17-20";
		else if (age.value == 4)
			return "Above21";
		else
			return "NONE";
	}

	string GetGender()
	{
		if (gender.value == 1)
			return "F";
		else if (gender.value == 2)
			return "M";
		else
			return "X";
	}



	/// <summary>
	/// Adds every field synchronously, so later dropdown resets don't alter what is sent;
	/// GameOver._inst must exist to start the request.
	/// </summary>
	public void sendfeedback(string feedback, string gameid)
	{
		var form = new WWWForm ();


		form.AddField ("game_id", gameid);
		form.AddField ("feedback", feedback);
		form.AddField ("age_group", GetAge ());
		form.AddField ("gender", GetGender ());
		// Invariant culture keeps the value "1.1" even under a locale that writes decimals with a
		// comma.
		form.AddField ("v", 1.1f.ToString (System.Globalization.CultureInfo.InvariantCulture));
		// Sends the raw model string, not the result of GetSimplifiedDeviceName.
		form.AddField ("device", SystemInfo.deviceModel);
		WWW www = new WWW (uploadurl, form);
		GameOver._inst.StartCoroutine (startupdating (www));
	}

	/// <summary>
	/// Turns an iOS model identifier into a readable name, e.g. "iPad4,1" to "ipad air" or
	/// "iPhone8,4" to "iphone se"; the iPad chain returns early on a match, then the iPhone and
	/// iPod chain runs, and anything unmatched gives "unknown".
	/// </summary>
	public string GetSimplifiedDeviceName()
	{
		if (SystemInfo.deviceModel == "iPad1,1") {
			return "ipad 1";
		} else if (SystemInfo.deviceModel == "iPad2,3" || SystemInfo.deviceModel == "iPad2,1" || SystemInfo.deviceModel == "iPad2,2" || SystemInfo.deviceModel == "iPad2,4") {
			return "ipad 2";
		} else if (SystemInfo.deviceModel == "iPad3,1" || SystemInfo.deviceModel == "iPad3,2" || SystemInfo.deviceModel == "iPad3,3") {
			return "ipad 3";
		} else if (SystemInfo.deviceModel == "iPad3,4" || SystemInfo.deviceModel == "iPad3,5" || SystemInfo.deviceModel == "iPad3,6") {
			return "ipad 4";
		} else if (SystemInfo.deviceModel == "iPad4,1" || SystemInfo.deviceModel == "iPad4,2" || SystemInfo.deviceModel == "iPad4,3") {
			return "ipad air";
		} else if (SystemInfo.deviceModel == "iPad5,3" || SystemInfo.deviceModel == "iPad5,4") {
			return "ipad air 2";
		} else if (SystemInfo.deviceModel == "iPad6,7" || SystemInfo.deviceModel == "iPad6,8") {
			return "ipad pro 12.9inch";
		} else if (SystemInfo.deviceModel == "iPad6,3" || SystemInfo.deviceModel == "iPad6,4") {
			return "ipad pro 9.7inch";
		} else if (SystemInfo.deviceModel == "iPad2,5" || SystemInfo.deviceModel == "iPad2,6" || SystemInfo.deviceModel == "iPad2,7") {
			return "ipad mini";
		} else if (SystemInfo.deviceModel == "iPad4,4" || SystemInfo.deviceModel == "iPad4,5" || SystemInfo.deviceModel == "iPad4,6") {
			return "ipad mini 2";
		} else if (SystemInfo.deviceModel == "iPad4,7" || SystemInfo.deviceModel == "iPad4,8" || SystemInfo.deviceModel == "iPad4,9") {
			return "ipad mini 3";
		} else if (SystemInfo.deviceModel == "iPad5,1" || SystemInfo.deviceModel == "iPad5,2") {
			return "ipad mini 4";
		}

		//*********************************
		//iPhone
		//**********************************
		if (SystemInfo.deviceModel == "iPhone1,1") {
			return "iphone";
		} else if (SystemInfo.deviceModel == "iPhone1,2") {
			return "iphone 3g";
		} else if (SystemInfo.deviceModel == "iPhone2,1") {
			return "iphone 3gs";
		} else if (SystemInfo.deviceModel == "iPhone3,1" || SystemInfo.deviceModel == "iPhone3,2"|| SystemInfo.deviceModel == "iPhone3,3") {
			return "iphone 4";
		} else if (SystemInfo.deviceModel == "iPhone4,1") {
			return "iphone 4s";
		} else if (SystemInfo.deviceModel == "iPhone5,1" || SystemInfo.deviceModel == "iPhone5,2") {
			return "iphone 5";
		} else if (SystemInfo.deviceModel == "iPhone5,3" || SystemInfo.deviceModel == "iPhone5,4") {
			return "iphone 5c";
		} else if (SystemInfo.deviceModel == "iPhone6,1" || SystemInfo.deviceModel == "iPhone6,2") {
			return "iphone 5s";
		} else if (SystemInfo.deviceModel == "iPhone7,2") {
			return "iphone 6";
		} else if (SystemInfo.deviceModel == "iPhone7,1") {
			return "iphone 6 plus";
		} else if (SystemInfo.deviceModel == "iPhone8,1") {
			return "iphone 6s";
		} else if (SystemInfo.deviceModel == "iPhone8,2") {
			return "iphone 6s plus";
		} else if (SystemInfo.deviceModel == "iPhone8,4") {
			return "iphone se";
		}

		//*********************************
		//iPOD Touch
		//**********************************

		else if (SystemInfo.deviceModel == "iPod1,1") {
			return "ipod touch";
		}
		else if (SystemInfo.deviceModel == "iPod2,1") {
			return "ipod touch 2g";
		}
		else if (SystemInfo.deviceModel == "iPod3,1") {
			return "ipod touch 3g";
		}
		else if (SystemInfo.deviceModel == "iPod1,1") {
			return "ipod touch";
		}
		else if (SystemInfo.deviceModel == "iPod4,1") {
			return "ipod touch 4g";
		}
		else if (SystemInfo.deviceModel == "iPod5,1") {
			return "ipod touch 5g";
		}
		else if (SystemInfo.deviceModel == "iPod7,1") {
			return "ipod touch 6g";
		}


		//*********************************
		//UNKNOWN
		//**********************************
		else {
			return "unknown";
		}
	}


	/// <summary>
	/// Yielding the WWW waits for the request to finish; the text is cleared whether it failed or
	/// not, which disables the submit button on the next Update.
	/// </summary>
	IEnumerator startupdating(WWW www)
	{

		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.data);
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}    
		feedbackText.text = string.Empty;
	}

	 

	/// <summary>
	/// Only logs and deactivates this panel; unlike feedback() it neither calls UIManager nor
	/// resets the dropdowns.
	/// </summary>
	public void HideFeedBackPanel()
	{


		GAHelper.LogEvent ("Feedback - Later", "Tapped");

		gameObject.SetActive (false);


	}
}
