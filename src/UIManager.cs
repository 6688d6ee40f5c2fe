using UnityEngine;

public class UIManager : MonoBehaviour {
	public GameObject MainMenu;
	public GameObject Settings;
	public GameObject Store;
	public GameObject ThemeMode;
	public GameObject CityMode;
	public GameObject JungleMode;
	public GameObject PlayerSelection;
	public GameObject Loading;

	//disables all screens
	void DisableAllScreens() {
		MainMenu.SetActive (false);
		Settings.SetActive (false);
		Store.SetActive (false);
		ThemeMode.SetActive (false);
		CityMode.SetActive (false);
		JungleMode.SetActive (false);
		PlayerSelection.SetActive (false);
		Loading.SetActive (false);
	}
	
	//Sets MainMenu to appear automatically
	void Start () {
		// Clears whatever was left active in the scene so the menu opens alone.
		DisableAllScreens ();
		MainMenu.SetActive (true);
	}

	//>turns off all other screens and turns on object for each game mode
	public void OnButtonDown(GameObject CurrentObject) {
		// Hiding every screen first leaves only the passed object visible; a null argument throws
		// after all screens are already off.
		DisableAllScreens ();
		CurrentObject.SetActive (true);
	}

	public void OnRateUsPress() {
		Application.OpenURL (string.Empty);
	}

	public void OnMoreGamesPress() {
		Application.OpenURL (string.Empty);
	}
}
