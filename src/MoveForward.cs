/*
 * Moves the object forward at speed units per second, except while its Animator's base layer is in
 * the walk state.
 */
using UnityEngine;


public class MoveForward : MonoBehaviour
{
	public float speed;

	private static int walkState = Animator.StringToHash ("Base.walk");
	private Animator anim;

	void Start ()
	{
		anim = GetComponent<Animator> ();
	}

	void Update ()
	{
		if (anim.GetCurrentAnimatorStateInfo (0).nameHash != walkState) {
			transform.Translate (Vector3.forward * Time.deltaTime * speed);
		}
	}
}
