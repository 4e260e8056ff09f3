/*
 * Shows the menu garage's three cars one at a time. Left and Right step carCount within the bounds
 * of the cars array, and CheckCar turns the index into fixed stats and a price. ChangeCar uses
 * these to show the matching car model, stat bar sprites and localized speed, plus a Select button
 * if PlayerPrefs "car"+index is 1 or a Buy button otherwise. BuyBtn takes the price from "money"
 * and marks the car owned. SelectBtn stores currentCar, which Game.StartGame uses to pick the car
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class Garage : MonoBehaviour {

	public GameObject[] cars;
	public Text healthInfo;
	public Text shieldInfo;
	public Text bulletInfo;
	public Text speedInfo;
	public Text controlInfo;
	public GameObject selectBtn;
	public GameObject buyBtn;
	/// <summary>
	/// Index of the car shown, from 0 to cars.Length - 1; CheckCar handles only 0, 1 and 2.
	/// </summary>
	public int carCount;
	public Sprite[] bars;
	/// <summary>
	/// Both arrays are indexed by PlayerPrefs "language", so each needs an entry for every language
	/// value.
	/// </summary>
	public string[] buyArray;
	public string[] speedArray;

	void Start () {
		carCount = 0;
		CheckCar ();
	}

	public void LeftBtn(){
		if (carCount > 0) {
			carCount--;
			CheckCar ();
		}
	}

	public void RightBtn(){
		if (carCount < cars.Length - 1) {
			carCount++;
			CheckCar ();
		}
	}

	public void SelectBtn(){
		PlayerPrefs.SetInt ("currentCar",carCount);
		PlayerPrefs.Save ();
		// Hides Menu screen 4 and shows screen 0 once the choice is stored.
		Camera.main.GetComponent<Menu> ().screens [4].SetActive (false);
		Camera.main.GetComponent<Menu> ().screens [0].SetActive (true);
	}

	/// <summary>
	/// Only cars 1 and 2 can be bought, using the same prices CheckCar shows. With too little money
	/// nothing happens; 7000 coins spent on car 1 leaves 900.
	/// </summary>
	public void BuyBtn(){
		if (carCount == 1) {
			if (PlayerPrefs.GetInt ("money") >= 6100) {
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 6100);
				PlayerPrefs.SetInt ("car" + carCount, 1);
				PlayerPrefs.Save ();
				Camera.main.GetComponent<Menu> ().coinText.text = PlayerPrefs.GetInt ("money").ToString ();
				CheckCar ();
			}
		} else if (carCount == 2) {
			if (PlayerPrefs.GetInt ("money") >= 6000) {
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 6000);
				PlayerPrefs.SetInt ("car" + carCount, 1);
				PlayerPrefs.Save ();
				Camera.main.GetComponent<Menu> ().coinText.text = PlayerPrefs.GetInt ("money").ToString ();
				CheckCar ();
			}
		}
	}

	private void CheckCar(){
		if (carCount == 0) {
			ChangeCar (3, 3, 3, 7, 90,0,0);
		} else if (carCount == 1) {
			ChangeCar (8, 3, 4, 5, 130,1,6100);
		} else if (carCount == 2) {
			ChangeCar (5, 3, 10, 3, 70,2,6000);
		}
	}

	public void CloseBtn(){
		Camera.main.GetComponent<Menu> ().OpenScreen (0);
	}

	/// <summary>
	/// Each car gets a fixed set of bar sprites on children 10, 13, 16 and 19, chosen by whichCar.
	/// </summary>
	private void ChangeCar(int infoHealth,int infoShield,int infoBullet,int infoControl,int infoSpeed,int whichCar,int price){
		if (whichCar == 0) {
			cars [0].SetActive (true);
			cars [1].SetActive (false);
			cars [2].SetActive (false);
			transform.GetChild (10).GetComponent<Image> ().sprite = bars [3];
			transform.GetChild (13).GetComponent<Image> ().sprite = bars [3];
			transform.GetChild (16).GetComponent<Image> ().sprite = bars [3];
			transform.GetChild (19).GetComponent<Image> ().sprite = bars [7];
		} else if (whichCar == 1) {
			cars [0].SetActive (false);
			cars [1].SetActive (true);
			cars [2].SetActive (false);
			transform.GetChild (10).GetComponent<Image> ().sprite = bars [7];
			transform.GetChild (13).GetComponent<Image> ().sprite = bars [3];
			transform.GetChild (16).GetComponent<Image> ().sprite = bars [5];
			transform.GetChild (19).GetComponent<Image> ().sprite = bars [5];
		} else if (whichCar == 2) {
			cars [0].SetActive (false);
			cars [1].SetActive (false);
			cars [2].SetActive (true);
			transform.GetChild (10).GetComponent<Image> ().sprite = bars [5];
			transform.GetChild (13).GetComponent<Image> ().sprite = bars [3];
			transform.GetChild (16).GetComponent<Image> ().sprite = bars [7];
			transform.GetChild (19).GetComponent<Image> ().sprite = bars [3];
		}
		speedInfo.text = speedArray [PlayerPrefs.GetInt ("language")]+" "+ infoSpeed + " KMH";
		// A stored "car"+index of 1 counts as owned and shows Select; any other value shows Buy
		// with the localized label and the price on a second line.
		if (PlayerPrefs.GetInt ("car" + whichCar) == 1) {
			selectBtn.SetActive (true);
			buyBtn.SetActive (false);
		} else {
			selectBtn.SetActive (false);
			buyBtn.SetActive (true);
			buyBtn.transform.GetChild (0).GetComponent<Text> ().text = buyArray[PlayerPrefs.GetInt ("language")]+"\n"+price;
		}
	}
}
