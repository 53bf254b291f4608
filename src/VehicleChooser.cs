using UnityEngine;

public class VehicleChooser : MonoBehaviour 
{
	public MainMenu mainMenu;
	public GameObject btn_select, btn_purchase, btn_share_unlock;
	
	[HideInInspector]
	public int currVehicle = 0;
	public UILabel vehicle_price;
	private GameObject vehicle;
	public Transform vehicle_spawn_pos;
	/// <summary>
	/// Indices run from 0 to totVehicles-1. Each one needs a prefab VehiclesGarage/locomotivaN, or
	/// Instantiate throws.
	/// </summary>
	private int totVehicles = 14;
	
	/*
	// load last selected bus
	*/
	void Start()
	{
		currVehicle = Level.GetVehicle();
	
		vehicle = (GameObject)Instantiate(Resources.Load("VehiclesGarage/locomotiva"+currVehicle), 
										vehicle_spawn_pos.position, 
										vehicle_spawn_pos.rotation);
		ChangeVehiclePrice();
		FBCheck();
											
	}
	
	/*
	// changes the current vehicle
	*/
	public void ChangeVehicle(bool direction_right)
	{
		// The old model is destroyed first so only one vehicle stands at the spawn point.
		Destroy(vehicle);
		if (direction_right) {
			currVehicle = (currVehicle+1) % totVehicles;
		}else {
			currVehicle = mod(currVehicle - 1, totVehicles);
		}
		vehicle = (GameObject)Instantiate(
			Resources.Load("VehiclesGarage/locomotiva"+currVehicle), 
			vehicle_spawn_pos.position, vehicle_spawn_pos.rotation);
			
		if (currVehicle > 13) {
			btn_select.SetActive(false);
			btn_purchase.SetActive(false);
		}else if ( Level.GetTotalXP() >= XpToUnlock(currVehicle) ) {
				btn_select.SetActive(true);
				btn_purchase.SetActive(false);
			}else {
				btn_select.SetActive(false);
				btn_purchase.SetActive(true);
			}
		FBCheck();
		ChangeVehiclePrice();
	}
	
	/*
	// select vehicle
	*/
	public void SelectVehicle()
	{
		Level.SetVehicle(currVehicle);
	}
	
	/*
	// show or hide the facebook share-to-unlock button
	*/
	private void FBCheck()
	{
		if (Level.GetFbShareUnlockVehicle() == 1) {
			btn_share_unlock.SetActive(false);
		}else {
			// Only vehicle 1 can be unlocked by sharing, and only while the share was never used
			// and its XP price isn't met.
			if (currVehicle == 1) {
				if (Level.GetTotalXP() >= XpToUnlock(1)) {		// if current vehicle is crocodilu
					btn_share_unlock.SetActive(false);			// and already purchased
					// ca in player prefs e 0, cand se cumpara, s-a schimbat
				}else {
					btn_share_unlock.SetActive(true);
				}
			}else {
				btn_share_unlock.SetActive(false);
			}
		}
	}
	
	public void FbSharedToUnlock() {
		btn_share_unlock.SetActive(false);
		// The flags are stored before ChangeVehiclePrice so it reads price 0 and shows UNLOCKED.
		// The buttons are set for the shown vehicle, which is always 1 while the share button is
		// visible.
		Level.SetFbShareUnlockVehicle(1);
		Level.SetPurchasedVehicle(1,1);	// player prefs purchase 1 - true
		ChangeVehiclePrice();
		btn_select.SetActive(true);
		btn_purchase.SetActive(false);
	}
	
	/*
	// change vehicle price presented in gui
	*/
	private void ChangeVehiclePrice()
	{
		if (currVehicle > 13) {
			vehicle_price.text = "COMING SOON!";
			vehicle_price.color = new Color(0.4f, 0.4f, 0.99f);
		}else {
			if (Level.GetTotalXP() >= XpToUnlock(currVehicle)) {
				vehicle_price.text = "UNLOCKED";
				vehicle_price.color = Color.green;
			}else {
				// "#,###" groups thousands, e.g. 40000 shows as 40,000 with the current culture's
				// separator.
				vehicle_price.text = "UNLOCK AT\n" + XpToUnlock(currVehicle).ToString("#,###") + " XP";
				vehicle_price.color = Color.red;
			}
		}
	}
	
	/*
	// update gui when a vehicle is purchased
	*/
	public void UpdateGUIPurchasedVehicle()
	{
		// The label shows UNLOCKED only if the purchase was recorded in Level before this call.
		ChangeVehiclePrice();
		btn_select.SetActive(true);
		btn_purchase.SetActive(false);
		
	}
	
	/*
	// xp needed to unlock the vehicle
	*/
	private int XpToUnlock(int vehicle) {
		int price = 0;
		
		// Purchase status is read for currVehicle, not for the vehicle passed in. Every caller
		// passes currVehicle.
		if (Level.GetPurchasedVehicle(currVehicle)==1) {			// already purchased
			price = 0;
		}else {
			switch(vehicle) {
				case 0: 
					price = 0; 
					break;
				case 1: 
					if (Level.GetFbShareUnlockVehicle()==0) {
						price = 5000;
					}else {
						price = 0;
					} break;
				// From index 2 the price is (vehicle-1)*10000, e.g. index 5 costs 40000.
				case 2: price = 10000;break;
				case 3: price = 20000;break;
				case 4: price = 30000;break;
				case 5: price = 40000;break;
				case 6: price = 50000;break;
				case 7: price = 60000;break;
				case 8: price = 70000;break;
				case 9: price = 80000;break;
				case 10: price = 90000;break;
				case 11: price = 100000;break;
				case 12: price = 110000;break;
				case 13: price = 120000;break;
				case 14: price = 130000;break;
				case 15: price = 140000;break;
				case 16: price = 150000;break;
				case 17: price = 160000;break;
				default: price = 140000;break;
			}
		}
		
		return price;
	}
	
	private int mod(int x, int m) {
		return (x%m + m)%m;
	}
	
}
