using UnityEngine;

/// <summary>
/// Animates a hint by stepping a sprite frame every 0.33 seconds and scaling spriteScaled to match.
/// </summary>
public class TipAnimation : MonoBehaviour {

	public GameObject spriteScaled;
	int index = 0;
	int step =  1;

	Vector3 baseScaleVector = new Vector3(0.6f, 0.6f, 1f);

	// Use this for initialization
	void Start () {
		StartAnimation();
	}

	public void StartAnimation() {		
		InvokeRepeating("UpdateAnimation", 0.33f, 0.33f);
	}

	private void UpdateAnimation(){

		// index bounces 1,2,3,2,1 after the first tick, and step flips at each end.
		index += step;
		if(index == 3) {
			step = -1;	
		}
		else if(index == 1) {
			step = 1;
		}
		this.gameObject.GetComponent<UISprite>().spriteName = "Ingame_PintchHand0" + index;
		// The scale grows with the frame, so index 3 gives 0.6 * 1.99 = 1.194 and index 1 gives
		// 0.798.
		Vector3 scaleVector3 = baseScaleVector * (1 + (index * 0.33f));
		TweenScale t = TweenScale.Begin(spriteScaled, 0.25f, scaleVector3);
		EventDelegate.Callback cb = delegate() {
			Destroy(t);
		};
		EventDelegate.Add(t.onFinished, cb);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
