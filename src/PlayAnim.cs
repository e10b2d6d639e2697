/*
 * Holds two inspector flags and has no behaviour of its own.
 */
using UnityEngine;

public class PlayAnim : MonoBehaviour
{
	public bool isCheckpoint;
	public bool isParkticket;

	void Start ()
	{
	}
}
