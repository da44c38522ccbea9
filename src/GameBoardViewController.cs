/*
 * Lets the player tap, drag and pinch-zoom the mahjong board, and fits the board into the play
 * area. Start builds three nested objects: a scaled container, a pivot container beneath it and
 * the tile container beneath that. Drags and pinches move the scaled container to the finger point
 * and offset the pivot by the grabbed point. resetOffset then folds those offsets back into this
 * object's own position, and constrainPosition tweens it inside the game area. Input is read only
 * while game events mark the board as running, and any drag or pinch turns off autoResize so
 * updatePosition stops refitting the board.
 */
using UnityEngine;
using Renvarix;
using Mahjong;
using static Mahjong.GameModels;

public class GameBoardViewController : MonoBehaviour
{
	/// <summary>
	/// Camera used for tile raycasts and for the tap and drag-threshold points; pinch and drag
	/// positions use UICamera.currentCamera instead.
	/// </summary>
	public Camera gameCamera;
	/// <summary>
	/// A press whose raycast hits this collider never starts a touch.
	/// </summary>
	public GameObject bottomLock;
	/// <summary>
	/// Resizable carries the zoom scale and the point under the fingers, pivot holds the negated
	/// grabbed point, and the tile container holds the pieces.
	/// </summary>
	private GameObject _resizableContainer, _tileContainer, _pivotContainer;
	/// <summary>
	/// Bounds of the placed pieces in tile-container units, with x as the left edge and y as the
	/// top edge; refreshed by resizeAndAdjustPosition and updatePosition and read by
	/// constrainPosition.
	/// </summary>
	private Rect _tileArea;
	
	private static string TAG = "GameBoardViewController";
	
	/// <summary>
	/// Press point in this object's local space, used only to measure the 50-unit drag threshold.
	/// </summary>
	private Vector3 _touchStartPoint;
	
	/// <summary>
	/// Grabbed point in pivot-container space; the pivot is placed at its negation so that point
	/// stays under the fingers while the resizable container follows them.
	/// </summary>
	private Vector3 _firstMidPoint;
	
	/// <summary>
	/// Zoom limits: resizeAndAdjustPosition recomputes _minScale and never lets it exceed 1, while
	/// _maxScale stays 1, so zooming in only returns to full size.
	/// </summary>
	private float _minScale = 1f, _maxScale = 1f;
	
	/// <summary>
	/// _touch1Down tracks mouse button 0 and _touch2Down tracks button 1; both down at once means a
	/// pinch.
	/// </summary>
	private bool _scaling = false, _dragging = false, _touch1Down = false, _touch2Down = false, _running = false;
	
	/// <summary>
	/// Puts every container on layer 9 so the raycasts with mask 512 (bit 9) can reach them, and
	/// hooks the events that start and stop input.
	/// </summary>
	void Start()
	{
		_resizableContainer = new GameObject("ResizableContainer");
		_resizableContainer.transform.parent = transform;
		_resizableContainer.transform.localScale = Vector3.one;
		_resizableContainer.layer = GameRoot.LAYER;
		
		_pivotContainer = new GameObject("PivotContainer");
		_pivotContainer.transform.parent = _resizableContainer.transform;
		_pivotContainer.transform.localScale = Vector3.one;
		_pivotContainer.layer = GameRoot.LAYER;
		
		_tileContainer = new GameObject("TileContainer");
		_tileContainer.transform.parent = _pivotContainer.transform;
		_tileContainer.transform.localScale = Vector3.one;
		_tileContainer.layer = GameRoot.LAYER;
		
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_STARTED, OnGameRunning);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_RESUME, OnGameRunning);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_PAUSE, OnGameStopped);
		EventDispatcher.Instance.addEventListener(GameEvent.QUIT_GAME, OnGameStopped);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_FINISHED, OnGameStopped);
		EventDispatcher.Instance.addEventListener(UIEvent.SHOW_ZOOM_TUTORIAL_POPUP, OnGameStopped);
		EventDispatcher.Instance.addEventListener(UIEvent.HIDE_ZOOM_TUTORIAL_POPUP, OnGameRunning);
	}
	
	private void OnGameRunning(BaseEvent evt){
		GLog.d("GameBoardVC", "OnGameRunning");
		_running = true;
	}
	
	private void OnGameStopped(BaseEvent evt){
		GLog.d("GameBoardVC", "OnGameStopped");
		_running = false;
	}
	
	/// <summary>
	/// When true, updatePosition refits the board; any drag or pinch clears it and reset sets it
	/// again.
	/// </summary>
	public bool autoResize
	{
		get;
		set;
	}
	
	public GameObject tileContainer
	{
		get{ return _tileContainer; }
	}
	
	public Rect tileArea
	{
		get{ return _tileArea; }
	}
	
	public float scale
	{
		get{ return _resizableContainer.transform.localScale.x; }
	}
	
	void Update ()
	{		
		// While stopped, no input is read and no drag or pinch is finished.
		if (!_running)
			return;
		
		// TOUCH EVENTS
		
		// UP
		if (Input.GetMouseButtonDown (0))
		{
			Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();

			// Raycasts up to 400 units against layer 9 only; a press on bottomLock returns before
			// _touch1Down is set, so its release will not count as a tap.
			if (Physics.Raycast(ray, out hit,400f, 512) && hit.collider.gameObject == bottomLock)
			{
				return;
			}
		
			_touch1Down = true;
			_touchStartPoint = transform.InverseTransformPoint (gameCamera.ScreenToWorldPoint (Input.mousePosition));
		}
		else if (Input.GetMouseButtonUp (0))
		{
			// A release counts as a tap only if the press was accepted and no drag or pinch
			// started in between; the hit object travels as the TILE_CLICK event data.
			if (!_dragging && !_scaling && _touch1Down)
			{
				Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit,400f, 512)){
					EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.TILE_CLICK, hit.collider.gameObject));
				}
			}			
			_touch1Down = false;
		}
		
		
		// RIGHT
		if (Input.GetMouseButtonDown (1))
		{
			_touch2Down = true;
		}
		else if (Input.GetMouseButtonUp (1))
		{
			_touch2Down = false;
		}
		
		// The first frame with both buttons down anchors the midpoint of the two touches.
		if(_touch1Down && _touch2Down){
			
			if(!_scaling)
			{
				//resize & pos adjust!!!
				if(_dragging){
					// Folds the drag offsets into this object's position before the pinch sets a
					// new anchor.
					resetOffset();
				}
				
				Vector2 p1 = Input.GetTouch(0).position;
				Vector2 p2 = Input.GetTouch(1).position;
				
				Vector2 midPoint = new Vector2((p1.x + p2.x) * 0.5f, (p1.y+p2.y) * 0.5f);
				Vector3 worldPoint = UICamera.currentCamera.ScreenToWorldPoint(midPoint);
				_firstMidPoint =  _pivotContainer.transform.InverseTransformPoint (worldPoint);
				
				autoResize = false;
			}
			
			_scaling = true;
			_dragging = false;
			
		}else{
			//we need to reset offset when stop scaling.
			if(_scaling){
				resetOffset();
				constrainPosition();
			}
			_scaling = false;
		}
		
		// SCALING!
		if(_scaling)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved){
				
				Vector2 midPoint = new Vector2(
					(Input.GetTouch(0).position.x + Input.GetTouch(1).position.x)*0.5f,
					(Input.GetTouch(0).position.y + Input.GetTouch(1).position.y)*0.5f);
				
				Vector3 worldPoint = UICamera.currentCamera.ScreenToWorldPoint(midPoint);
				
				
				//DIST BETWEEN FINGERS
				Vector2 fingerDelta = Input.GetTouch(0).position - Input.GetTouch(1).position;
				// Finger spacing in the previous frame, rebuilt by subtracting each touch's
				// movement from its current position.
				Vector2 prevFingerDelta = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
				float prevTouchDeltaMag = prevFingerDelta.magnitude;
				float touchDeltaMag = fingerDelta.magnitude;
				float deltaMagDiff = touchDeltaMag - prevTouchDeltaMag;
				
				// Each unit of spacing change is 1% of zoom: fingers moving 20 units apart give
				// 1.2, while 30 units would give 1.3, which is cut to 1.15.
				float sc = 1f + deltaMagDiff * 0.01f;
				
				if(sc != 0f){ 
					if(sc > 1.25f) {sc = 1.15f;}
					
					
					Vector3 scale = _resizableContainer.transform.localScale;
					// At scale 0.8 with sc 1.3 the product 1.04 exceeds _maxScale 1, so the scale
					// becomes exactly 1.
					if(scale.x * sc > _maxScale){ // Prevent scaling bigger than the max
						scale.x = scale.y = _maxScale;
					}else if(scale.x * sc < _minScale){ // Prevent scaling smaller than the min
						scale.x = scale.y = _minScale;
					}else{
						scale.x = scale.y = scale.x*sc;
					}
					
					// The resizable container follows the finger midpoint while the pivot stays at
					// the negated anchor, so the board zooms around the grabbed point.
					Vector3 newPosition = transform.InverseTransformPoint(worldPoint);
					
					
					_resizableContainer.transform.localPosition = newPosition;
					_resizableContainer.transform.localScale = scale;
					_pivotContainer.transform.localPosition = -_firstMidPoint;
				}
			}
		}
		else if (!_scaling)
		{
			if (_touch1Down)
			{
				// DRAGGING
				if (Input.touchCount == 1)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Moved)
					{
						// Before a drag starts, moves shorter than 50 units end Update for this
						// frame, so small jitter still counts as a tap on release.
						if(!_dragging) // cancels drag if distance is too small
						{
							Vector3 currentPosition = transform.InverseTransformPoint (gameCamera.ScreenToWorldPoint (Input.mousePosition));
							Vector3 moveTo = currentPosition - _touchStartPoint;
							float distance = Mathf.Sqrt (Mathf.Pow (Mathf.Abs (moveTo.x), 2) +
								Mathf.Pow (Mathf.Abs (moveTo.y), 2));
						
							if (distance < 50F) return;
						}
					
						Vector3 point = UICamera.currentCamera.ScreenToWorldPoint (Input.GetTouch(0).position);
					
						// The first drag frame anchors the finger point in pivot space; later
						// frames only move the resizable container to the finger.
						if(!_dragging) _firstMidPoint = _pivotContainer.transform.InverseTransformPoint(point);
					
						_dragging = true;
						autoResize = false;
						
						point = transform.InverseTransformPoint(point);
						_resizableContainer.transform.localPosition = point;
						_pivotContainer.transform.localPosition = -_firstMidPoint;
					}
				}
			}
				
			// Once both buttons are up, a drag ends by folding its offsets and tweening the board
			// back inside the game area.
			if (!_touch1Down && !_touch2Down)
			{
				if (_dragging)
				{
					_dragging = false;
					resetOffset();
					constrainPosition();
				}
			}
		}
	}
	
	public void resizeAndAdjustPosition()
	{
		resizeAndAdjustPosition(true);
	}
	
	/// <summary>
	/// Fits the pieces' bounds into BoardConfig.gameArea (x,y as minimum, z,w as maximum) and
	/// centres them there, tweening over 0.3 seconds when animate is true.
	/// </summary>
	public void resizeAndAdjustPosition(bool animate)
	{
		GLog.d(TAG, "ResizeAndAdjustPosition");
		
		_tileArea = getTileContainerRect(GameModels.MahjongGame.piecesLayerMap);
		//check bigger side / Max width or height
		
		float boardWidth;
		float boardHeight;
		
		boardWidth = BoardConfig.gameArea.z - BoardConfig.gameArea.x;
		boardHeight = BoardConfig.gameArea.w - BoardConfig.gameArea.y;
		
		float widthBestFit = boardWidth / _tileArea.width;
		float heightBestFit = boardHeight / _tileArea.height;
		
		// The smaller fit wins so both sides fit: a 600 by 900 area holding an 800 by 1000 rect
		// gives 0.75 and 0.9, so the scale is 0.75.
		if(widthBestFit < heightBestFit)
			_minScale = widthBestFit;
		else
			_minScale = heightBestFit;
		
		// A board smaller than the area is shown at full size, not enlarged.
		if(_minScale > 1){
			_minScale = 1;
		}
		
		// Moves the rect's centre onto the origin; since y is the top edge, the centre is y minus
		// half the height.
		Vector3 tileContainerPos = new Vector3(-_tileArea.x - _tileArea.width*0.5f,
			-_tileArea.y + _tileArea.height*0.5f, 0);
		Vector3 resizableContainerScale = new Vector3(_minScale, _minScale, 1f);
		Vector3 containerPos = new Vector3(BoardConfig.gameArea.x + boardWidth * 0.5f,
			BoardConfig.gameArea.y + boardHeight * 0.5f);
			
		if(animate == true){			
			
			TweenPosition tw1 = TweenPosition.Begin(_tileContainer, 0.3f, tileContainerPos);			
			TweenScale tw2 = TweenScale.Begin(_resizableContainer, 0.3f, resizableContainerScale);
			TweenPosition tw3 = TweenPosition.Begin(_resizableContainer, 0.3f, containerPos);
			TweenPosition tw4 = TweenPosition.Begin(gameObject, 0.3f, Vector3.zero);
			
			// All four tweens are destroyed when the first finishes; they share the 0.3 second
			// duration.
			EventDelegate.Callback eventDelegate = delegate {
				Destroy(tw1);
				Destroy(tw2);
				Destroy(tw3);
				Destroy(tw4);
			};
			
			EventDelegate.Add(tw1.onFinished, eventDelegate);
		}
		else
		{
			_tileContainer.transform.localPosition = tileContainerPos;
			_resizableContainer.transform.localScale = resizableContainerScale;
			_resizableContainer.transform.localPosition = containerPos;
		}
		
		GLog.d(TAG, "ResizeAndAdjustPosition: " + _tileArea);
		
	}
	
	public void updatePosition(){
		GLog.d(TAG, "Update position - autoResize: " + autoResize);
		
		//You cannot resize and update position when the player were dragging or manually resized the board...
		if(autoResize){
			resizeAndAdjustPosition();
		}else{
			GLog.d(TAG, "will reset offset - old tile area: " + _tileArea);
			_tileArea = getTileContainerRect(GameModels.MahjongGame.piecesLayerMap);
			resetOffset();
		}
	}
	
	/// <summary>
	/// Re-enabling autoResize makes the next updatePosition refit the board.
	/// </summary>
	public void reset()
	{
		GLog.d(TAG, "reset board vc");
		
		// resets position, board size adjust will happen on RELAYOUT event
		_resizableContainer.transform.localPosition = Vector3.zero;
		_pivotContainer.transform.localPosition = Vector3.zero;
		_tileContainer.transform.localPosition = Vector3.zero;
		transform.localPosition = Vector3.zero;
		autoResize = true;
		GLog.d(TAG, "SET AUTORESIZE FALSE 3 (reset)");
	}
	
	/// <summary>
	/// Adds the resizable container's position and the pivot's position, scaled by the zoom because
	/// the pivot sits inside the scaled container, to this object's local position and zeroes both:
	/// resizable at (100,0), pivot at (-20,0) and scale 0.5 add (90,0).
	/// </summary>
	public void resetOffset()
	{
		GLog.d(TAG, "Reset offset - tile area: " + _tileArea);
		
		//Change the local position to the localtion parent = root
		Vector3 tempLocal = _resizableContainer.transform.localPosition;
		_resizableContainer.transform.localPosition = Vector3.zero;
		
		Vector3 tempLocalPivoted = _pivotContainer.transform.localPosition;
		Vector3 newLocalPos = tempLocal + tempLocalPivoted * _resizableContainer.transform.localScale.x;
		
		_pivotContainer.transform.localPosition = Vector3.zero;

		transform.localPosition += newLocalPos;
	}
	
	/// <summary>
	/// Tweens this object over 0.25 seconds to a position clamped by how far the scaled tile rect
	/// overhangs the game area on each axis.
	/// </summary>
	private void constrainPosition()
	{
		float boardWidth = BoardConfig.gameArea.z - BoardConfig.gameArea.x;
		float boardHeight = BoardConfig.gameArea.w - BoardConfig.gameArea.y;
		
		//point to align pause container area
		Vector3 containerPos = new Vector3(BoardConfig.gameArea.x + boardWidth * 0.5f,
			BoardConfig.gameArea.y + boardHeight * 0.5f);
		
		float containerWidth = _tileArea.width * _resizableContainer.transform.localScale.x;
		float containerHeight = _tileArea.height * _resizableContainer.transform.localScale.y;
		
		// Half the overhang: in a 600-wide area centred at 0, an 800-wide rect gives 100 and keeps
		// x within -100 to 100 so no empty edge shows; a 400-wide rect gives -100 and keeps the
		// rect inside the area.
		float containerOffsetX = (containerWidth - boardWidth) / 2.0f;
		float containerOffsetY = (containerHeight - boardHeight) / 2.0f;
		
		Vector3 constraintMin = new Vector3(containerOffsetX + containerPos.x,
			-containerOffsetY + containerPos.y);
		Vector3 constraintMax = new Vector3(-containerOffsetX + containerPos.x,
			containerOffsetY + containerPos.y);
		
		//Do constraint
		Vector3 localPosition = transform.localPosition;
		
		    //we need to verify board position X
			if(containerOffsetX > 0){ //centralized board to the left (not allowing _empty area_ to be shown on the left
				if(localPosition.x > constraintMin.x){
					localPosition.x = constraintMin.x;
				}else if(localPosition.x <= constraintMax.x){
					localPosition.x = constraintMax.x;
				}
			}else{ //centralized to the right
				if(localPosition.x < constraintMin.x){
					localPosition.x = constraintMin.x;
				}else if(localPosition.x >= constraintMax.x){
					localPosition.x = constraintMax.x;
				}
			}
			
			// On y, constraintMin and constraintMax are built with opposite signs, so the
			// comparisons are swapped; either way y stays within half the overhang of the centre.
			if(containerOffsetY > 0){ //centralized board below
				if(localPosition.y < constraintMin.y){
					localPosition.y = constraintMin.y;
				}else if(localPosition.y >= constraintMax.y){
					localPosition.y = constraintMax.y;
				}
			}else{ //centralized board upside
				if(localPosition.y > constraintMin.y){
					localPosition.y = constraintMin.y;
				}else if(localPosition.y <= constraintMax.y){
					localPosition.y = constraintMax.y;
				}
		
			}
		
		TweenPosition tw4 = TweenPosition.Begin(gameObject, 0.25f, localPosition);
		
		EventDelegate.Callback eventDelegate = delegate {
			Destroy(tw4);
		};
		
		EventDelegate.Add(tw4.onFinished, eventDelegate);
	}
	
	///////////////////////////////////////
	// UPDATED TILE RECT ACCORDING THE CURRENT PIECE POSITIONS
	///////////////////////////////////////
	private Rect getTileContainerRect(MahjongPiece[][][] levelMap)
	{
		// Scans the layer, row and column map for the extreme rows and columns holding a piece,
		// skipping null layers and rows. Each column or row step is half a tile plus a gap, and
		// each layer up shifts a tile by piecesOffset, so the edges shift and the size grows by
		// that offset times a layer count. With no pieces, the sentinels 9999 and -1 stay in
		// place.
		int minI = 9999, minJ = 9999, maxI = -1, maxJ = -1;
		
		int layerMaxI = -1, layerMaxJ = -1;
		
		for (int k = 0; k < levelMap.Length; k++)
		{
			//the current position
			MahjongPiece[][] layerMap = levelMap[k];
			
			if(layerMap == null){
				continue;
			}
			
			for (int i = 0; i < layerMap.Length; i++) 
			{
				if(layerMap[i] == null){
					continue;
				}
				
				for (int j = 0; j < layerMap[i].Length; j++)
				{
					MahjongPiece piece = layerMap[i][j];
					if(piece != null)
					{
						if(i <= minI){
							minI = i;
							// layerMaxI only rises: it is the highest layer among pieces that
							// matched or lowered the running minimum row when they were scanned.
							if(k > layerMaxI){ //We have something on an upper layer
								layerMaxI = k;
							}
						}
						
						if(i > maxI) maxI = i;
						
						
						if(j <= minJ){
							minJ = j;
							
							if(k > layerMaxJ){ //We have something on an upper layer
								layerMaxJ = k;
							}
						}
						
						if(j > maxJ) maxJ = j;
							
					}
				}
			}
		}
		// With tileWidth w and gap d, a column step is w/2+d; pieces in columns 2 to 6 on layer 0
		// give a width of 4*(w/2+d)+w.
		return new Rect(){
			x = minJ * (BoardConfig.tileWidth / 2f + BoardConfig.piecesDistanceX) - layerMaxJ*BoardConfig.piecesOffsetX - BoardConfig.tileWidth/2,
			y = -(minI * (BoardConfig.tileHeight / 2f + BoardConfig.piecesDistanceY) - layerMaxI*BoardConfig.piecesOffsetY - BoardConfig.tileHeight/2),
			width = (maxJ - minJ) * (BoardConfig.tileWidth / 2f + BoardConfig.piecesDistanceX) + BoardConfig.tileWidth + layerMaxJ*BoardConfig.piecesOffsetX,
			height = (maxI - minI) * (BoardConfig.tileHeight / 2f + BoardConfig.piecesDistanceY) + BoardConfig.tileHeight + layerMaxI*BoardConfig.piecesOffsetY}; 
	}

	/// <summary>
	/// Removes each listener added in Start, with the same handler.
	/// </summary>
	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_STARTED, OnGameRunning);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_RESUME, OnGameRunning);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_PAUSE, OnGameStopped);
		EventDispatcher.Instance.removeEventListener(GameEvent.QUIT_GAME, OnGameStopped);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_FINISHED, OnGameStopped);
		EventDispatcher.Instance.removeEventListener(UIEvent.SHOW_ZOOM_TUTORIAL_POPUP, OnGameStopped);
		EventDispatcher.Instance.removeEventListener(UIEvent.HIDE_ZOOM_TUTORIAL_POPUP, OnGameRunning);
	}
}
