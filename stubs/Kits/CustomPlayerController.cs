// Stands in for a driving kit's player controller on the car; the game only looks it up.
using UnityEngine;

public class CustomPlayerController : MonoBehaviour
{
}
