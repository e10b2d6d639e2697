/*
 * Names a destination and picks one level scene and one environment scene at random from lists set
 * in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName="LevelConfiguration/LevelConfig")]
public class LevelConfig : ScriptableObject {
	public string DestinationName;
	[SerializeField]
	private List<string > _levelScenes = new List<string>();
	[SerializeField]
	private List<string > _environmentScenes = new List<string> ();

	void Awake()
	{
		
	}
	public string GetLevelScene()
	{
		if (_levelScenes.Count > 0) {
			// The integer Random.Range excludes its upper bound, so any index from 0 to Count-1
			// can be chosen; an empty list returns null, which callers must handle.
			return _levelScenes [UnityEngine.Random.Range (0, _levelScenes.Count)];
		} else {
			return null;
		}
	}
	public string GetEnvironmentScene()
	{
		if (_environmentScenes.Count > 0) {
			return _environmentScenes [UnityEngine.Random.Range (0, _environmentScenes.Count)];
		} else {
			return null;
		}
	}
}
