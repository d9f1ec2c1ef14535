using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of an interface's macros: an item a macro, showing its name. A tap on an item plays its
/// macro; a tap on its delete icon asks in the confirm box, whose yes deletes the macro and whose no
/// keeps it.
/// </summary>
public class RoboRecordingList : MonoBehaviour {
	
	public RoboInterface roboInterface;
	public UIGrid grid;
	public GameObject confirmDeleteBoxGO;
	public UILabel confirmDeleteLabel;
	
	private Dictionary<GameObject, RoboInterface.Macro> items = new Dictionary<GameObject, RoboInterface.Macro>();
	private GameObject itemToDelete;
	
	public void ClearList() {
		foreach (GameObject item in items.Keys) {
			Destroy(item);
		}
		items.Clear();
	}
	
	public void AddListItem(RoboInterface.Macro macro) {
		GameObject item = new GameObject(macro.name);
		item.transform.parent = grid.transform;
		item.AddComponent<UILabel>().text = macro.name;
		UIButtonMessage itemMessage = item.AddComponent<UIButtonMessage>();
		itemMessage.target = gameObject;
		itemMessage.functionName = "OnItemPressed";
		
		GameObject deleteIcon = new GameObject("Delete");
		deleteIcon.transform.parent = item.transform;
		UIButtonMessage deleteMessage = deleteIcon.AddComponent<UIButtonMessage>();
		deleteMessage.target = gameObject;
		deleteMessage.functionName = "OnDeletePressed";
		
		items.Add(item, macro);
		grid.Reposition();
	}
	
	public void ShowConfirmDeleteMacroBox(bool show) {
		NGUITools.SetActive(confirmDeleteBoxGO, show);
	}
	
	public void localizeList() {
		confirmDeleteLabel.text = LanguageManager.Instance.GetTextValue("text_confirm_delete");
	}
	
	/// <summary>
	/// The list's anchor follows the screen as its AnchorAdjustment sets it, if it has one.
	/// </summary>
	public void AdjustAnchor(int height) {
		AnchorAdjustment adjustment = GetComponent<AnchorAdjustment>();
		if (adjustment != null) {
			adjustment.AdjustAnchor(height);
		}
	}
	
	void OnItemPressed(GameObject item) {
		roboInterface.PlaybackMacro(items[item]);
	}
	
	void OnDeletePressed(GameObject deleteIcon) {
		itemToDelete = deleteIcon.transform.parent.gameObject;
		roboInterface.PromptDeleteMacro();
	}
	
	void OnConfirmDelete() {
		roboInterface.DeleteMacro(items[itemToDelete]);
		items.Remove(itemToDelete);
		Destroy(itemToDelete);
		roboInterface.DeleteMacroComplete(true);
	}
	
	void OnCancelDelete() {
		roboInterface.DeleteMacroComplete(false);
	}
}
