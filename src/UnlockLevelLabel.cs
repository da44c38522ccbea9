/*
 * Shows progress for the current difficulty as last unlocked level over level count, for example 4
 * / 20. It refreshes on GAME_STARTED, CHANGE_DIFFICULTY and GAME_FINISHED. Start does not call
 * OnChange, so the label keeps its scene text until one of these events fires.
 */
using UnityEngine;
using Renvarix;
using static Mahjong.GameModels;
public class UnlockLevelLabel : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
				EventDispatcher.Instance.addEventListener (Mahjong.GameEvent.GAME_STARTED, OnChange);
				EventDispatcher.Instance.addEventListener (UIEvent.CHANGE_DIFFICULTY, OnChange);
				EventDispatcher.Instance.addEventListener (Mahjong.GameEvent.GAME_FINISHED, OnChange);
		}
	
		protected virtual void OnChange (BaseEvent evt)
		{
				int maxLevels = LevelProvider.getNumLevels (MatchConfig.difficulty);
				int unLockLevel = PlayerInfo.getLastUnlockedLevel (MatchConfig.difficulty);
				gameObject.GetComponent<UILabel> ().text = unLockLevel.ToString () + " / " + maxLevels.ToString ();
		}

		void OnDestroy()
		{
			EventDispatcher.Instance.removeEventListener (Mahjong.GameEvent.GAME_STARTED, OnChange);
			EventDispatcher.Instance.removeEventListener (UIEvent.CHANGE_DIFFICULTY, OnChange);
			EventDispatcher.Instance.removeEventListener (Mahjong.GameEvent.GAME_FINISHED, OnChange);
		}
}
