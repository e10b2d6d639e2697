// Stands in for NiobiumStudios' DailyRewardsInterface: the daily-reward screen behaviour, whose canvas the game shows again.
using UnityEngine;

namespace NiobiumStudios
{
	public class DailyRewardsInterface : MonoBehaviour
	{
		public Canvas canvas;
	}
}
