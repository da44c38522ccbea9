using UnityEngine;

public class VirtualGrid : MonoBehaviour {
	
	public UICenterOnChild CenterOnChild;

	// Use this for initialization
	void Start () {
		// OnStart waits 0.01 seconds so the grid and its parent have finished their own Start.
		Invoke("OnStart", 0.01f);
	}
	
	private void OnStart(){		
		Transform child;
		// The first child is kept so the view can center on it after the move.
		GameObject vgridItem = transform.GetChild(0).gameObject;
		Transform gridContainer = transform.parent;

		//Coloca os componentes filhos do virtual grid no grid de baixo 
		while (transform.childCount > 0) {
			// GetChild(0) is read each pass because reparenting shrinks the child list.
			child = transform.GetChild(0);
			child.parent = gridContainer;
		}
		//Seta o componente central
		CenterOnChild.CenterOn(vgridItem.transform);
		
		//Destroi o virtual-grid
		GameObject.Destroy(gameObject);
	}
}
