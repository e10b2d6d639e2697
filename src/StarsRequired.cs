/*
 * An empty MonoBehaviour: it declares no fields and no behaviour.
 */
using UnityEngine;

public class StarsRequired : MonoBehaviour
{
}
