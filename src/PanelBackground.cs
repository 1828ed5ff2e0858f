/*
 * Counts Show and Hide calls so the background plays its bring-in transition once and dismisses
 * only when the count falls back to zero.
 */
using UnityEngine;

[RequireComponent(typeof(TransitionManager))]
public class PanelBackground : MonoBehaviour {
	TransitionManager m_transMan;
	int m_showCount = 0;
	bool m_active = false;

	void Awake() {
		m_transMan = GetComponent<TransitionManager>();
	}

	public void Show() {
		m_showCount++;
		if(m_active == false) {
			m_transMan.PlayTransition(TransitionPlacement.BringIn, () => { });
			m_active = true;
		}
	}

	public void Hide() {
		m_showCount--;
		// Two Shows then one Hide leaves it shown.
		if(m_active == true && m_showCount <= 0) {
			m_transMan.PlayTransition(TransitionPlacement.Dismiss, () => { });
			m_active = false;
		}
	}
}
