/*
 * Keeps one entry of optionList selected, activating it and deactivating the rest. ToggleButton
 * items get their activated flag set and are linked back here, so their clicks reach SelectItem;
 * other items are shown or hidden directly. A subclass may preset _selectedItem before calling
 * base OnInit, otherwise the first list entry is used, so the list needs at least one entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionContainer : MonoBehaviour {

	public List<GameObject> optionList;
	
	protected GameObject _selectedItem;
	public GameObject selectedItem { get { return _selectedItem; } }
	
	void Start () {
		OnInit();
	}
	
	protected virtual void OnInit(){
		if(selectedItem == null){
			SetSelectedItem(optionList[0]);
		}

		int totalItens = optionList.Count;
		for(int i = 0; i < totalItens; i++){
			ToggleButton tb = optionList[i].GetComponent<ToggleButton>();
			if(tb) {
				tb.SetContainer(this);
			}
			SetSelect(optionList[i], optionList[i] == selectedItem);
		}
	}
	
	private void SetSelect(GameObject item, bool value){
		ToggleButton toggleButton = item.GetComponent<ToggleButton>();
		if(toggleButton != null)
			toggleButton.activated = value;
		else
			NGUITools.SetActive(item, value);
	}
	
	protected void SetSelectedItem(GameObject value){
		if(_selectedItem != value)
		{
			_selectedItem = value;
			int totalItens = optionList.Count;
			for(int i = 0; i < totalItens; i++){
				SetSelect(optionList[i], optionList[i] == selectedItem);
			}
		}
		else
		{
			// Picking the already selected item turns it back on, since ToggleButton.OnClick has
			// just flipped it off.
			SetSelect(_selectedItem, true);
		}
	}
	
	public virtual void SelectItem(GameObject item){
		SetSelectedItem(item);
	}
}
