/*
 * Shows the daily challenge score's Time value in a score widget, re-read from game state every
 * frame.
 */
using UnityEngine;
using Logic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIInGameChallenge : UIScreen {

#region SerializeFields
	[SerializeField]
	private UIScore m_score;
#endregion

#region Members
	public UIScore Score {
		get {
			return m_score;
		}
	}
#endregion

#region MethodsUnity
	void Awake(){
		// Initialized in Awake, before any Update pushes a score.
		m_score.Init();
	}

	void Update(){
		m_score.SetScore( Game.State.GetState<GameStateDailyChallenge>().Score.Time, false );
	}
	#endregion
}
