using UnityEngine;

public class ShopButtonExistence : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Hidden when all three items were bought one by one, or the full game was. Checked once
		// at start, so a purchase made while this object is active does not hide it.
		if( (GameData.savedData.noAdvertisePurchased && GameData.savedData.setOnePurchased && GameData.savedData.setTwoPurchased )|| GameData.savedData.fullGamePurchased)
		{
			gameObject.SetActive(false);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
