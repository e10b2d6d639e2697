/*
 * Holds camera settings for one car type, both while driving and in the garage, with Init to
 * restore the declared defaults.
 */
using UnityEngine;

[CreateAssetMenu(menuName="CarTypeConfiguration/CarType")]
public class CarTypeData : ScriptableObject {
	[Header("In game Camera")]
	public float _pitchAngle = -0.5f;
	public float _height = 1.3f;
	public float _startpitchAngle = -1.3f;
	public float _startheight = 1.5f;
	public float _yawAngle = 110f;
	public float _LerpDistance = 5.5f;

	[Header("Garage Camera")]
	public Vector3 _camTargetPositon = new Vector3(-0.43f,-2.06f,-11.95f);

	/// <summary>
	/// Resets to the same values as the field initializers, except _LerpDistance, which keeps
	/// whatever value it has.
	/// </summary>
	public void Init()
	{
		_pitchAngle = -0.5f;
		_height = 1.3f;
		_startpitchAngle = -1.3f;
		_startheight = 1.5f;
		_yawAngle = 110f;
		_camTargetPositon = new Vector3(-0.43f,-2.06f,-11.95f);
	}
}
