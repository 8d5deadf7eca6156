using UnityEngine;
using Core;

/// <summary>
/// This class handles the language selection screen. When a new language is selected it updates the text category of the
/// string table in the Resources folder.
/// </summary>
public class UILanguageSelect : UIScreen {
#region MethodsPublic
	/// <summary>
	/// Sets the language.
	/// </summary>
	/// <param name="language">Language.</param>
	public void SetLanguage( string language ) {
		// The string table switches language before the analytics event is posted.
		StringTable.SetLanguage( language );

		//analytics
		ProtoGameAnalytics.PostChangedLanguage();
	}
	
	/// <summary>
	/// Back always returns to the options screen.
	/// </summary>
	public void OnClickedBack(){
		Game.UI.SwitchScreen( this, Game.UI.Options );
	}
#endregion
}
