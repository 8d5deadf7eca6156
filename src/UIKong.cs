/*
 * Assigns the configured kong sprite to an image while the object is enabled, and clears it when
 * disabled.
 */
using UnityEngine;
using Logic;
using UnityEngine.UI;

public class UIKong : MonoBehaviour {
#region SerializeFields
	[SerializeField]
	private Image m_image;
	[SerializeField]
	private UIResourceTextures.KongSprites m_kong;
#endregion
	
#region MethodsUnity
	void OnEnable(){
		// A missing image is skipped.
		if (m_image != null) {
			m_image.sprite = UIResourceTextures.GetKongSprite (m_kong);
		}
	}

	void OnDisable(){
		if (m_image != null) {
			m_image.sprite = null;
		}
	}

#endregion
}
