/*
 * A component whose only data is a public array of game objects.
 */
using UnityEngine;

public class AllCarsContainer : MonoBehaviour
{
	public GameObject[] allCars;
}
