/*
 * Holds inspector-set tuning for a firing obstacle: single or double mode, firing and interval
 * times, hitbox delay and extent, and fire sound.
 */
using UnityEngine;

public class ObstacleDeathGunTemplate : EntityTemplateBase {
	[SerializeField]
	public bool m_isDouble = false;

	[SerializeField]
	public float m_firingTime = 1f;

	[SerializeField]
	public float m_firingInterval = 2f;

	[SerializeField]
	public float m_hitboxDelay = 0.3f;

	[SerializeField]
	public float m_hitboxExtent = 7f;

	public string m_soundFire = "gameFlames";
}
