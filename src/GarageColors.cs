/*
 * Gives four garage models a random first material and fades in this object's audio. One random
 * index is drawn from garage1Colors and used for all four arrays, so every garage gets the same
 * palette slot. The other three arrays must therefore be at least as long as garage1Colors.
 */
using UnityEngine;

public class GarageColors : MonoBehaviour {
	public GameObject garage1, garage2, garage3, garage4;

	public Material[] garage1Colors, garage2Colors, garage3Colors, garage4Colors;

	AudioSource mySource;

	// Use this for initialization
	void Start () {

		int myRandom = Random.Range (0, garage1Colors.Length);

		// Renderer.materials returns a copy of the array, so slot 0 is changed and the whole array
		// is assigned back.
		Material[] materials1 = garage1.GetComponent<Renderer> ().materials;
		materials1 [0] = garage1Colors [myRandom];

		garage1.GetComponent<Renderer> ().materials = materials1;
		
		Material[] materials2 = garage2.GetComponent<Renderer> ().materials;
		materials2 [0] = garage2Colors [myRandom];
		garage2.GetComponent<Renderer> ().materials = materials2;
		
		Material[] materials3 = garage3.GetComponent<Renderer> ().materials;
		materials3 [0] = garage3Colors [myRandom];
		garage3.GetComponent<Renderer> ().materials = materials3;
		
		Material[] materials4 = garage4.GetComponent<Renderer> ().materials;
		materials4 [0] = garage4Colors [myRandom];
		garage4.GetComponent<Renderer> ().materials = materials4;


		mySource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame closes a fraction 0.5 × deltaTime of the gap to full volume. At 30 fps about
		// 1.7% of the remaining gap is closed per frame, which gives a gradual fade-in that never
		// quite reaches 1.
		mySource.volume = Mathf.Lerp(mySource.volume,1,0.5f * Time.deltaTime);
	}
}
