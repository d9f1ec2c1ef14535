/*
 * Runs the home screen's robot carousel. Start gathers the grid's children, destroys any whose
 * name ends in "hidden", sorts the rest by name and centers the first. The previous and next
 * buttons clamp an index and ask CustomUICenterOnChild to recenter. Its onFinished callback reads
 * back the centered object and dims the arrow at either end. Refresh sets visibility from isActive
 * and showingInitialMessage, and choosing a robot passes part of its name to RoboManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HomeScreenInterface : MonoBehaviour {
	
	private List<GameObject> selectionItems = new List<GameObject>( );
	
	public string linkAddress = "http://www.toyrobots.example";
	
	private RoboManager manager;
	
	public UIGrid roboSelectionGrid;
	private CustomUICenterOnChild uiCenterOnChild;
	
	public UISprite nextSprite;
	public UISprite prevSprite;
	
	private int selectedIndex;
	
	
	public GameObject topPanelGO;
	public GameObject midPanelGO;
	public GameObject startButtonGO;
	public GameObject initialMessageGO;
	public GameObject homeScreenContentGO;
	
	
	private bool showingInitialMessage = true;
	
	void Start() {
		manager = GameObject.FindObjectOfType(typeof(RoboManager)) as RoboManager;
		
		uiCenterOnChild = roboSelectionGrid.GetComponent<CustomUICenterOnChild>();
		
		//iterate through children, adding to list
		foreach (Transform child in roboSelectionGrid.transform) {
			GameObject childGO = child.gameObject;
			if (childGO.name.EndsWith("hidden")) {
				Destroy(childGO);
			} else {
				selectionItems.Add(childGO);
			}
		}
		
		// Sorting fixes the index order used by the arrows and end-dimming, so the order follows
		// names rather than scene order.
		selectionItems = selectionItems.OrderBy(o=>o.name).ToList();
		
		roboSelectionGrid.Reposition();
		// Destroy takes effect only after this frame, so repositionNow asks the grid to lay out
		// again once the hidden children are gone.
		roboSelectionGrid.repositionNow = true;
		
		selectedIndex = 0;
		
		// Assumes at least one child remains; with none, indexing the empty list throws.
		uiCenterOnChild.Recenter(selectionItems[selectedIndex].transform);
		uiCenterOnChild.onFinished = SelectionChanged;
		
		// Called directly so the arrows are dimmed correctly for index 0 without waiting for the
		// recenter callback.
		HandleNavSprites();
		
		showingInitialMessage = true;
		
		Refresh();
		
		// Ticks the checkbox for the stored default language; any other code leaves both unticked.
		string defaultLanguage = LanguageManager.Instance.defaultLanguage;
		if (defaultLanguage == "en") {
			englishCheckbox.isChecked = true;
		} else if (defaultLanguage == "ja") {
			japaneseCheckbox.isChecked = true;
		}
		
		localizeScreen();
	}
	
	private LanguageManager languageManager;
	
	public UILabel clickHereLabel;
	public UITexture audioWarningTexture;
	public UITexture selectRobotTexture;
	
	/// <summary>
	/// Only non-null textures are replaced, so a missing localized texture keeps the current one.
	/// </summary>
	public void localizeScreen() {
		languageManager = LanguageManager.Instance;
		
		// Font
		GameObject clickHereLabelFontGO = languageManager.GetPrefab("font_click_here");
		clickHereLabel.font = clickHereLabelFontGO.GetComponent<UIFont>();
		
		//Text
		clickHereLabel.text = languageManager.GetTextValue("text_click_here");
		
		// Textures
		Texture localizedAudioWarning = languageManager.GetTexture("texture_audio_warning");
		if(localizedAudioWarning != null) {
			audioWarningTexture.mainTexture = localizedAudioWarning;
		}
		Texture localizedSelectRobot = languageManager.GetTexture("texture_select_robot");
		if(localizedSelectRobot != null) {
			selectRobotTexture.mainTexture = localizedSelectRobot;
		}
	}
	
	public void OnMoveToHomeScreen() {
		showingInitialMessage = false;
		Refresh();
	}
	
	public void OnPreviousRobotClick() {
		// IndexOf gives -1 if the centered object is not in the list; previous then asks for -2,
		// which clamps to 0.
		int current = selectionItems.IndexOf(uiCenterOnChild.centeredObject);
		SetSelectedIndex(current-1);
	}
	
	public void OnNextRobotClick() {
		int current = selectionItems.IndexOf(uiCenterOnChild.centeredObject);
		SetSelectedIndex(current+1);
	}
	
	public void SetSelectedIndex(int s) {
		// With 4 items, a request for 5 becomes 3 and a request for -1 becomes 0.
		selectedIndex = Mathf.Clamp(s,0, selectionItems.Count-1);
		uiCenterOnChild.Recenter(selectionItems[selectedIndex].transform);
	}
	
	private bool isActive;
	
	public void SetActive (bool a) {
		isActive = a;
		Refresh();
	}
	
	/// <summary>
	/// When active, exactly one of the initial message or the content is shown; when inactive, the
	/// whole object is hidden.
	/// </summary>
	private void Refresh() {
		if (isActive) {
			NGUITools.SetActive(this.gameObject, true);
			NGUITools.SetActive(initialMessageGO, showingInitialMessage);
			NGUITools.SetActive(homeScreenContentGO, !showingInitialMessage);
		} else {
			NGUITools.SetActive(this.gameObject, false);
		}
	}
	
	/// after finishing recenter...
	public void SelectionChanged() {
		// If the centered object is not listed this is -1, and both arrows stay fully opaque for a
		// non-empty list.
		selectedIndex = selectionItems.IndexOf(uiCenterOnChild.centeredObject);
		HandleNavSprites();
	}
	
	public void AdjustAnchor(int height) {
		if (RoboManager.DEBUG_OUTPUT) {
			Debug.Log("Adjusting homescreen panels based on screen settings");
		}
		
		// Only 960 moves the panels to fixed local positions; 1136 and other heights keep the
		// existing layout.
		switch(height) {
		case 960:
			topPanelGO.transform.localPosition = new Vector3(0, -176, 0);
			midPanelGO.transform.localPosition = new Vector3(0, -166, 0);
			startButtonGO.transform.localPosition = new Vector3(0, -420, 0);
			break;
			
		case 1136:
			break;
		}
	}
	
	private void HandleNavSprites() {
		float alpha = 0.25f;
		
		if (prevSprite != null) {
			// With a single item, both arrows are dimmed; an unassigned sprite is skipped.
			prevSprite.alpha = selectedIndex == 0 ? alpha : 1;
		}
		
		if (nextSprite != null) {
			nextSprite.alpha = selectedIndex == selectionItems.Count-1 ? alpha : 1;
		}
	}
	
	public void OnLinkPressed() {
		if (RoboManager.DEBUG_OUTPUT) {
			Debug.Log("Link Pressed: " + linkAddress);
		}
		
		Application.OpenURL(linkAddress);
	}
	
	public void OnSelectRobotPressed() {
		
		if (RoboManager.DEBUG_OUTPUT) {
			Debug.Log("Select Robot Pressed");
		}
		
		SelectInterface(uiCenterOnChild.centeredObject);
	}
	
	
	private void SelectInterface(GameObject selected) {
		if (selected != null) {
			// Keeps the text after the first space, so "03 Spider" gives "Spider"; with no space,
			// IndexOf is -1 and the whole name is kept.
			string interfaceName = selected.name.Substring(selected.name.IndexOf(' ')+1);
			
			if (RoboManager.DEBUG_OUTPUT) {
				Debug.Log("Selected: " + interfaceName);
			}
			
			// This one name opens an external link instead of switching interfaces.
			if (interfaceName == "MIP") {
				Application.OpenURL("http://qrs.ly/m53rvik");
			} else {
				manager.SetActiveInterface(interfaceName);
			}
		}
	}

	public void RobotButtonPressed(GameObject sender) {
		Debug.Log("Select: " + sender.name);
		SelectInterface(sender);
	}
	
	public UICheckbox englishCheckbox;
	public UICheckbox japaneseCheckbox;
	
	public void OnEnglishButtonPressed(bool selected) {
		// Only a tick acts, so unticking the other box below, which may raise its handler with
		// false, changes nothing.
		if (selected) {
			japaneseCheckbox.isChecked = false;
			// The ticked box is disabled and the other re-enabled, so the choice changes by
			// picking the other language.
			englishCheckbox.enabled = false;
			japaneseCheckbox.enabled = true;
			// Set Language
			LanguageManager.Instance.SetDefaultLanguage("en");
			LanguageManager.Instance.ChangeLanguage("en");
			localizeScreen();
		}
	}
	public void OnJapaneseButtonPressed(bool selected) {
		// Mirrors the English handler with the two checkboxes swapped.
		if (selected) {
			englishCheckbox.isChecked = false;
			englishCheckbox.enabled = true;
			japaneseCheckbox.enabled = false;
			// Set Language
			LanguageManager.Instance.SetDefaultLanguage("ja");
			LanguageManager.Instance.ChangeLanguage("ja");
			localizeScreen();
		}
	}
}
