/*
 * Slides one page of contents at a time into view with NGUI position tweens and hides the next or
 * prev button at either end. init measures the UIRoot panel width, parks every page one width to
 * the right and tweens the current page to the centre. Each move tweens the old page one width to
 * a side and the new one to zero. Every tween destroys its own component when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageContainer : MonoBehaviour {
	
	public List<GameObject> contents;
	protected int _totalContents;

	public GameObject nextButton;
	public GameObject prevButton;
	
	protected int _currentIndex = -1;
	public int currentIndex
	{ 
		get{ return _currentIndex; } 
		set{ 
			// This setter always sends the old page left and brings the new one from the right,
			// whatever the direction of the change, and it does not refresh the buttons.
			if(_currentIndex != value){
				removeContent(_currentIndex, Direction.LEFT);
				_currentIndex = value;
				addContent(_currentIndex, Direction.RIGHT);
			}
		} 
	}

	public enum Direction {
	    CENTER,
        LEFT,   
        RIGHT 
	}
	
	private float contentWidth = 100;

	private void addContent( int index, Direction fromDirection ){
		// Indexes outside 0 to _totalContents-1, such as the starting -1, are ignored.
		if(index<0 || index >= _totalContents) return;

		// CENTER places the page at zero first, so the tween that follows does not visibly move
		// it.
		prepearePosition( index, fromDirection );
		GameObject go = contents[ index ];
		TweenPosition t = TweenPosition.Begin(go, 0.4f, Vector3.zero);
		t.method = UITweener.Method.EaseOut;
		EventDelegate.Callback cb = delegate() {
			Destroy(t);
		};
		EventDelegate.Add(t.onFinished, cb);
	}
	private void removeContent( int index, Direction toDirection ){
		if(index<0 || index >= _totalContents) return;

		float x = 0.0f;
		if(toDirection == Direction.LEFT){
			x = -contentWidth;
		}else if(toDirection == Direction.RIGHT){
			x = contentWidth;
		}
		GameObject go = contents[ index ];
		TweenPosition t = TweenPosition.Begin(go, 0.4f, new Vector3(x, 0, 0));
		t.method = UITweener.Method.EaseOut;
		EventDelegate.Callback cb = delegate() {
			Destroy(t);
		};
		EventDelegate.Add(t.onFinished, cb);
	}
	private void prepearePosition( int index, Direction dir ){
		GameObject go = contents[ index ];
		
		if(dir == Direction.CENTER){
			go.transform.localPosition = new Vector3(0, 0, 0); 
		}
		else if(dir == Direction.LEFT){
			go.transform.localPosition = new Vector3(-contentWidth, 0, 0);
		}else if(dir == Direction.RIGHT){
			go.transform.localPosition = new Vector3(contentWidth, 0, 0); 
		}
	}

	// Use this for initialization
	void Start () {
		_totalContents = contents.Count;
		init();
	}
	
	private void init(){
		UIRoot ui = (UIRoot) FindObjectOfType(typeof(UIRoot));
		contentWidth = ui.GetComponent<UIPanel>().GetViewSize().x;
		if(_currentIndex == -1)
			_currentIndex = 0;

		// One view width to the right is the waiting spot for every page that is not shown.
		for(int i = contents.Count-1; i >= 0 ; i--){
			contents[ i ].transform.localPosition = new Vector3(contentWidth, 0, 0);
		}
		
		addContent(_currentIndex, Direction.CENTER);
		
		validateButtons();
	}
	
	public void nextContent() {
		// The count is re-read so that pages added after Start are included; with 3 pages at index
		// 2, 3 >= 3 and nothing moves.
		_totalContents = contents.Count;

		if ((_currentIndex + 1) >= _totalContents) 
			return;
		
		removeContent(_currentIndex, Direction.LEFT);
		_currentIndex++;
		addContent (_currentIndex, Direction.RIGHT);
		validateButtons ();
	}
	
	public void prevContent() {
		_totalContents = contents.Count;

		if ((_currentIndex - 1) < 0)
			return;

		removeContent(_currentIndex, Direction.RIGHT);
		_currentIndex--;
		addContent (_currentIndex, Direction.LEFT);
		validateButtons ();
	}
	
	private void validateButtons() {
		// With a single page, index 0 hides both buttons.
		if (_currentIndex == (_totalContents - 1)) {
			NGUITools.SetActive (nextButton, false);
		} else {
			NGUITools.SetActive (nextButton, true);
		}
		if (_currentIndex == 0) {
			NGUITools.SetActive (prevButton, false);
		} else {
			NGUITools.SetActive (prevButton, true);							
		}
	}
	
	/// <summary>
	/// On the first activation OnEnable runs before Start, while _totalContents is still 0, so
	/// addContent skips and Start's init then places the page.
	/// </summary>
	private void OnEnable(){
		_currentIndex = 0;
		init ();
	}
	
	private void OnDisable(){
		_currentIndex = 0;
		init ();
	}
}
