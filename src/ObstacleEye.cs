/*
 * Points a pupil toward the player within a fixed radius, or centres it if there is none, and
 * shows a periodic blink sprite.
 */
using UnityEngine;

public class ObstacleEye : MonoBehaviour {
	[SerializeField]
	private Transform m_eye;

	[SerializeField]
	private Sprite m_eyeIdle;

	[SerializeField]
	private Sprite m_eyeBlink;

	[SerializeField]
	private float m_eyeMoveRadius = 0.18f;

	private SpriteRenderer m_pupilSprite;
	private float m_eyefixTimer = 0.3f;

	private void Awake() {
		this.m_pupilSprite = m_eye.GetComponent<SpriteRenderer>();
	}

	private void Update() {
		this.m_eyefixTimer -= Time.deltaTime;
		// The pupil is re-aimed only when this countdown expires: first after 0.3 seconds, then
		// every 0.4.
		if(this.m_eyefixTimer < 0) {
			this.m_eyefixTimer = 0.4f;
			if(Game.Player.NotNull()) {
				Vector2 to = Game.Player.Position - transform.position.ToVector2();
				this.m_eye.SetLocalPos2D(to.normalized * this.m_eyeMoveRadius);
			}
			else {
				this.m_eye.SetLocalPos2D(Vector2.zero);
			}
		}

		// Shows the blink sprite for the first 0.2 of every 4 seconds since level load.
		m_pupilSprite.sprite = Time.timeSinceLevelLoad % 4f < 0.2f ? this.m_eyeBlink : this.m_eyeIdle;
	}
}
