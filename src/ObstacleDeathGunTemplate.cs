using UnityEngine;
using System;

/// <summary>
/// Serialized defaults only; editing them here does not change values already saved on existing
/// scene or prefab instances.
/// </summary>
public class ObstacleDeathGunTemplate : EntityTemplateBase {
	[SerializeField]
	public Boolean m_isDouble = false;

	[SerializeField]
	public Single m_firingTime = 1f;

	[SerializeField]
	public Single m_firingInterval = 2f;

	[SerializeField]
	public Single m_hitboxDelay = 0.3f;

	[SerializeField]
	public Single m_hitboxExtent = 7f;

	public String m_soundFire = "gameFlames";
}
