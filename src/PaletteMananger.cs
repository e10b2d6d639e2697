using UnityEngine;

public class PaletteMananger : MonoBehaviour {

	public static PaletteMananger palette;

	public GameObject[] allPalettes;
	// Use this for initialization
	void Awake () 
	{
		// The last Awake wins as the static palette. There is no duplicate check.
		palette = this;
	}

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
