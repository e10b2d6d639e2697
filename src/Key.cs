using UnityEngine;

public class Key : MonoBehaviour {
	public int myNumber;
	public float speed = 10;

	// Use this for initialization
	void Start () {
		// Keys already collected are removed on load, so myNumber must be unique per key.
		if(PlayerPrefs.GetInt("key"+myNumber) == 1){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up * speed * Time.deltaTime);
	}

	void OnTriggerEnter (Collider col){
		if(col.gameObject.tag == "Car") {
			print("collision");
			// Saved immediately so the pickup survives a crash.
			PlayerPrefs.SetInt("key"+myNumber, 1);
			PlayerPrefs.Save();
			Destroy(gameObject);
		}

	}
}
