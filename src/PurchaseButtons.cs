/*
 * Tags a shop button with a car kind from allPurchasableCars; only the pinkLambo button has
 * behaviour here.
 */
using UnityEngine;

public class PurchaseButtons : MonoBehaviour {

	public enum allPurchasableCars
	{
		pinkLambo,
		porsche,
		miniTruck,
		combo,
		cadillac,
		merc,
		camero,
		nissan_gtr,
		aston_martin_db5,
		chev_s10,
		hummer,
		shelby_kr_pro,
		silvia_s13r,
		bmw_gt3,
		r8,
		range_rover,
		ferrari_458,
		mc_laren,
		agera,
		Dodge_charger
	};
	public allPurchasableCars myType;
	public bool isRateUsButton;

	void OnEnable()
	{
		if (myType == allPurchasableCars.pinkLambo)
		{
			print("lambo rate status " + GameConstants.dynamic_rateus);
			// When dynamic_rateus is set, the pinkLambo button hides itself each time it is
			// enabled.
			if (GameConstants.dynamic_rateus)
			{
				print("there");
				this.gameObject.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
