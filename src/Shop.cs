/*
 * Runs a shop panel whose tab pages are children 9 to 13 of this transform, with page indicator
 * images at children 2 to 6 and a shared count text at child 14. Coins and item stocks live in
 * PlayerPrefs. Each Buy method spends the given price if it can be afforded, adds 10 or 30 items,
 * saves, updates the Menu's coin text and redraws the current tab. The Watch methods show a
 * rewarded video, and HandleShowResult adds 3 of the chosen item once the video finishes. Every
 * redraw ends with CheckExtras, which caps item stocks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Shop : MonoBehaviour {
	
	/// <summary>
	/// Index of the current tab's page child; Start, LeftBtn and RightBtn keep it between 9 and 13.
	/// </summary>
	public int shopID;
	public Sprite pageOn, pageOff;
	/// <summary>
	/// Names the item that a pending rewarded video pays out. It is set just before Show so that
	/// HandleShowResult knows which pref to raise.
	/// </summary>
	string whichWatch;
	/// <summary>
	/// Button for the one-time purchase tracked by the outOff pref.
	/// </summary>
	public Button outOffBuy;

	void Start () {

	shopID = 9;
	CheckTabs(shopID);
	
	}
	
	/// <summary>
	/// Caps health at 99 and shield, bullet and energy at 999, saving only when a value is lowered.
	/// For example, 80 health plus a 30 pack gives 110, which is cut back to 99. Money has no cap.
	/// </summary>
	void CheckExtras () {
	
		if(PlayerPrefs.GetInt("health") > 99) {
		
			PlayerPrefs.SetInt("health", 99);
			PlayerPrefs.Save();
		
		}
		
		if(PlayerPrefs.GetInt("shield") > 999) {
		
			PlayerPrefs.SetInt("shield", 999);
			PlayerPrefs.Save();
		
		}
		
		if(PlayerPrefs.GetInt("bullet") > 999) {
		
			PlayerPrefs.SetInt("bullet", 999);
			PlayerPrefs.Save();
		
		}
		
		if(PlayerPrefs.GetInt("energy") > 999) {
		
			PlayerPrefs.SetInt("energy", 999);
			PlayerPrefs.Save();
		
		}
	
	}
	
	/// <summary>
	/// Stops at the first tab, 9, so the page index stays valid.
	/// </summary>
	public void LeftBtn () {
	
		if(shopID > 9) {
		shopID--;
		
		CheckTabs(shopID);
		}
	
	}
	
	public void RightBtn () {
	
		// Stops at the last tab, 13.
		if(shopID < 13) {
		shopID++;
		
		CheckTabs(shopID);
		}
	
	}
	
	void CheckTabs (int whichTab) {
	
	// Children 9 to 13 are the tab pages, and n - 7 maps each page to its indicator at children 2
	// to 6; for example, tab 11 uses indicator 4. Only the page that matches shopID is shown.
	for(int n = 9; n < 14; n++) {
	
		if(n != shopID) {
		transform.GetChild(n).gameObject.SetActive(false);
		transform.GetChild(n - 7).gameObject.GetComponent<Image>().sprite = pageOff;
		}
		else {
		transform.GetChild(n).gameObject.SetActive(true);
		transform.GetChild(n - 7).gameObject.GetComponent<Image>().sprite = pageOn;
		}
	
	}
	
	// Every caller passes shopID, so whichTab names the same tab. Tabs 9 to 13 show health,
	// shield, bullet, money and energy in the shared text.
	if(whichTab == 9) {
	transform.GetChild(14).GetComponent<Text>().text = "" + PlayerPrefs.GetInt("health");
	}
	else if(whichTab == 10) {
	transform.GetChild(14).GetComponent<Text>().text = "" + PlayerPrefs.GetInt("shield");
	}
	else if(whichTab == 11) {
	transform.GetChild(14).GetComponent<Text>().text = "" + PlayerPrefs.GetInt("bullet");
	}
	else if(whichTab == 12) {
	transform.GetChild(14).GetComponent<Text>().text = "" + PlayerPrefs.GetInt("money");
	}
	else if(whichTab == 13) {
	transform.GetChild(14).GetComponent<Text>().text = "" + PlayerPrefs.GetInt("energy");
	
		// The one-time buy button stays enabled unless outOff is exactly 1.
		if(PlayerPrefs.GetInt("outOff") == 1) {
		
			outOffBuy.interactable = false;
		
		}
		else {
		
			outOffBuy.interactable = true;
		
		}
	}
	
	CheckExtras();
	
	}
	
	public void CloseBtn () {
	
	Camera.main.GetComponent<Menu>().OpenScreen(0);
	
	}
	
	/// <summary>
	/// The price is supplied by the caller. Money equal to the price still buys, leaving 0; for
	/// example, 50 coins at a price of 20 leaves 30 coins and adds 10 health.
	/// </summary>
	public void Buyx10Health (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("health", PlayerPrefs.GetInt("health") + 10);
			PlayerPrefs.Save();
			
			// The coin display belongs to the Menu component on the main camera, so it has to be
			// updated from here.
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	/// <summary>
	/// Same flow as Buyx10Health, adding 30.
	/// </summary>
	public void Buyx30Health (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("health", PlayerPrefs.GetInt("health") + 30);
			PlayerPrefs.Save();
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	/// <summary>
	/// Same flow for shield: spend, add 10, save, refresh the coins and the tab.
	/// </summary>
	public void Buyx10Shield (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("shield", PlayerPrefs.GetInt("shield") + 10);
			PlayerPrefs.Save();
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	public void Buyx30Shield (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("shield", PlayerPrefs.GetInt("shield") + 30);
			PlayerPrefs.Save();
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	/// <summary>
	/// Same flow for bullets, adding 10.
	/// </summary>
	public void Buyx10Bullet (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("bullet", PlayerPrefs.GetInt("bullet") + 10);
			PlayerPrefs.Save();
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	public void Buyx30Bullet (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("bullet", PlayerPrefs.GetInt("bullet") + 30);
			PlayerPrefs.Save();
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	/// <summary>
	/// Same flow for energy, adding 10.
	/// </summary>
	public void Buyx10Energy (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("energy", PlayerPrefs.GetInt("energy") + 10);
			PlayerPrefs.Save();
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	public void Buyx30Energy (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("energy", PlayerPrefs.GetInt("energy") + 30);
			PlayerPrefs.Save();
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	/// <summary>
	/// One-time purchase: it needs enough money and an outOff value of 0, then sets outOff to 1 and
	/// disables the button, so a second call does nothing.
	/// </summary>
	public void BuyOutOff (int price) {
	
		if(PlayerPrefs.GetInt("money") >= price && PlayerPrefs.GetInt("outOff") == 0) {
		
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
			PlayerPrefs.SetInt("outOff", 1);
			PlayerPrefs.Save();
			
			outOffBuy.interactable = false;
			
			Camera.main.GetComponent<Menu>().coinText.text = PlayerPrefs.GetInt("money").ToString();
		
			CheckTabs(shopID);
		
		}
	
	}
	
	/// <summary>
	/// Does nothing if the rewardedVideo placement isn't ready. Otherwise it records the item and
	/// shows the ad, and the reward comes later through HandleShowResult.
	/// </summary>
	public void WatchHealth () {
	
		if(Advertisement.IsReady("rewardedVideo")) {
		
			whichWatch = "health";
		
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo", options);
		
		}
	
	}
	
	/// <summary>
	/// Same as WatchHealth, rewarding shield.
	/// </summary>
	public void WatchShield () {
	
		if(Advertisement.IsReady("rewardedVideo")) {
		
			whichWatch = "shield";
		
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo", options);
		
		}
	
	}
	
	/// <summary>
	/// Same as WatchHealth, rewarding bullets.
	/// </summary>
	public void WatchBullet () {
	
		if(Advertisement.IsReady("rewardedVideo")) {
		
			whichWatch = "bullet";
		
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo", options);
		
		}
	
	}
	
		/// <summary>
		/// Only a Finished result pays out: it adds 3 of the item named by whichWatch, saves, and
		/// writes the new count straight to child 14's text without calling CheckExtras. Skipped
		/// and Failed results are only logged.
		/// </summary>
		void HandleShowResult (ShowResult result) {
		    switch (result)
		    {
		    	case ShowResult.Finished: 
		    	Debug.Log ("The ad was successfully shown."); 
		    	
		    	if(whichWatch == "health") {
		    	
		    		PlayerPrefs.SetInt("health", PlayerPrefs.GetInt("health") + 3);
					PlayerPrefs.Save();
					
					transform.GetChild(14).GetComponent<Text>().text = PlayerPrefs.GetInt("health").ToString();
		    	
		    	}
		    	else if(whichWatch == "shield") {
		    	
		    		PlayerPrefs.SetInt("shield", PlayerPrefs.GetInt("shield") + 3);
					PlayerPrefs.Save();
					
					transform.GetChild(14).GetComponent<Text>().text = PlayerPrefs.GetInt("shield").ToString();
		    	
		    	}
		    	else if(whichWatch == "bullet") {
		    	
		    		PlayerPrefs.SetInt("bullet", PlayerPrefs.GetInt("bullet") + 3);
					PlayerPrefs.Save();
					
					transform.GetChild(14).GetComponent<Text>().text = PlayerPrefs.GetInt("bullet").ToString();
		    	
		    	}
		    
		    	break;
		        case ShowResult.Skipped: 
		        Debug.Log("The ad was skipped before reaching the end."); 
		        break;
		        case ShowResult.Failed: Debug.LogError("The ad failed to be shown."); break;
		    }
		}
	
}
