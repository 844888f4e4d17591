/*
 * Provides one persistent popup overlay. The enums and strings name the reply, kind, title image
 * and body text; the PopUpManager component shows an info or yes/no popup built from its child
 * objects. A caller passes its own GameObject and a method name; when OnDone, OnYes or OnNo fires,
 * the popup hides and the reply is sent back by SendMessage. Only one callback target is held, so
 * a new popup replaces a pending one. A separate locked overlay can be placed at a screen-relative
 * position and returns to its original inset when hidden.
 */
using UnityEngine;

//types of responces passed back
public enum PopUpResponse{
	PopUp_Yes,
	PopUp_No,
	PopUp_Done
}

//types of popup 
public enum PopUpType{
	PopUp_Type_None,
	PopUp_Type_Info,
	PopUp_Type_Yes_No,
	PopUp_Type_Locked_Content
}

//title images, Resources "Images/popups/" + the name in lower case
public enum PopUpTitleId{
	PopUp_Title_Return,
	PopUp_Title_Erase,
	PopUp_Title_Warning,
	PopUp_Title_Position,
	PopUp_Title_Unlocked,
	PopUp_Title_LeaderBoard
}

//this is available string for popups
public struct PopUpBodyText{
	public static string PositionFail="Sorry! You did not finish\nin the Top 3. Would you\nlike to try again?"; 
	public static string RaceNotFinished="You did not finished the race.\nWould you like to try again?"; 
	
	public static string FirstPlace="Congratulations!\nYou finished in first place."; 
	public static string SecondPlace="Congratulations!\nYou finished in second place."; 
	public static string ThirdPlace="Congratulations!\nYou finished in third place."; 
	
	public static string UnlockedCar="Congratulations!\nYou unlocked a new car."; 
	public static string UnlockedBonusCar="Congratulation!\nYou unlocked the Drift\nMania champion bonus car."; 
	public static string UnlockedTrack="Congratulations!\nYou unlocked a new track.";
								
	public static string LockedCar02="Finish 1st\nin the Beginner Circuit\nto unlock this vehicle.";
	public static string LockedCar03="Finish 1st\nin the Amateur Circuit\nto unlock this vehicle.";  
	public static string LockedCar04="Finish 1st\nin the Pro Circuit\nto unlock this vehicle."; 
	public static string LockedCar05="Finish 1st\nin the Expert Circuit\nto unlock this vehicle.";   
	public static string LockedCar06="Finish 1st\nin the Master Circuit\nto unlock this vehicle.";    
	
	public static string LockedCar07="Finish 1st in all circuits\nto unlock this vehicle. ";
	
	public static string LockedTrack02="Finish in the Top 3 positions\nin the Beginner Circuit\nto unlock this track. "; 
	public static string LockedTrack03="Finish in the Top 3 positions\nin the Amateur Circuit\nto unlock this track. ";  
	public static string LockedTrack04="Finish in the Top 3 positions\nin the Pro Circuit to unlock\nthis track.";
	public static string LockedTrack05="Finish in the Top 3 positions\nin the Expert Circuit to\nunlock this track.";
									    
	public static string SubmitScore="Would you like to submit your\nscore to the leaderboard?"; 
	public static string SubmitBestCombo="Would you like to submit\nyour Best Combo to the\nleaderboard?";  
	public static string CancelOpt="Leave without saving\nyour current settings?";   
	public static string EraseOpt="Current progress will be lost.\nAre you sure?";   
	
	public static string ExitApp="Are you sure you want to quit\nthe game and launch the\nbrowser?";   
	public static string ConnectError="Sorry, your device\nis offline. Submit your score\nlocally instead?"; 
	public static string SwitchToLocal="Unable to connect.\nSwitch to Local?";
	public static string EventWarning="This option is only for\nscheduled live events.\nVisit the Drift Mania\nwebsite for more details.";

}

public class PopUpManager : UIController {
	
	//Constants
	private const string ASSETS_PATH="Images/popups/";
	
	
	public GameObject itemsRoot;
	public GameObject titleGO;
	public GameObject doneBtnGO;
	public GameObject bodyTextGO;
	public GameObject yesBtnGO;
	public GameObject noBtnGO;
	public GameObject yesNoDivGO;
	public GameObject lockedGO;
	
	public Font ipadFont,normalFont,bigDigiFont,screen800X480normalFont,screen800X480DigiFont,screen854X480normalFont,screen854X480DigiFont;
	//Private 
	private GameObject callBackRef;
	/// <summary>
	/// The method name SendMessage calls on callBackRef; it is kept until the next Show call
	/// replaces it.
	/// </summary>
	private string callBackFunc;
	/// <summary>
	/// Lets OnDone act only while an info popup is shown.
	/// </summary>
	private PopUpType currentType=PopUpType.PopUp_Type_None;
	
	/// <summary>
	/// The locked overlay's original inset, captured in Start and restored by HideLockedPopUp after
	/// ShowLockedPopUp moves it.
	/// </summary>
	private Vector3 _lockedPos = Vector3.zero;
	
	//singleton
	private static PopUpManager instance=null;
		
		
	/// <summary>
	/// The first instance is kept across scene loads; any later copy destroys its own GameObject,
	/// so GetInstance always returns the first one. playUIMusic is cleared before base.Awake runs.
	/// </summary>
	public override void Awake(){
		playUIMusic=false;
		
		base.Awake();
		
		if(instance==null){
			instance=this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Returns null until a PopUpManager has run Awake.
	/// </summary>
	public static PopUpManager GetInstance(){
		return instance;
	}
	
	override public void Start () {
		base.Start();
		
		GameUtil.AdjustGUIText(FindObjectsOfType(typeof(GUIText)));
		GameUtil.AdjustGUITexture(FindObjectsOfType(typeof(GUITexture)));
		
		if(CONST.IS_IPAD){
			// GUIText positions are screen-relative fractions, so this moves the body text up by
			// 5% of the screen height on iPad.
			bodyTextGO.transform.position = new Vector3(bodyTextGO.transform.position.x,bodyTextGO.transform.position.y+0.05f,bodyTextGO.transform.position.z);
		}
		
		// Captured before HidePopUp deactivates the items.
		_lockedPos = new Vector3(lockedGO.guiTexture.pixelInset.x,
			lockedGO.guiTexture.pixelInset.y,0);
		HidePopUp();
		
	}
	
	
	
	private void HidePopUp(){
		itemsRoot.SetActiveRecursively(false);
	}
	
	//Public
	public void ShowInfoPopUp(string bodyText,GameObject callBackRef,string callBackFunc,PopUpTitleId iconId){
		// SetActiveRecursively(true) turns on every child, so the buttons an info popup does not
		// use are then switched off, leaving the title, body and done button.
		itemsRoot.SetActiveRecursively(true);
		
		yesBtnGO.active = false;
		noBtnGO.active = false;
		yesNoDivGO.active = false;
		lockedGO.active = false;
		
		this.callBackRef=callBackRef;
		this.callBackFunc=callBackFunc;
		titleGO.guiTexture.texture = LoadTexture(iconId.ToString().ToLower());
		bodyTextGO.guiText.text=bodyText;
		currentType =PopUpType.PopUp_Type_Info;
	}
	
	/// <summary>
	/// Only the done button and the locked overlay are switched off, leaving the yes/no buttons and
	/// divider.
	/// </summary>
	public void ShowYesNoPopUp(string bodyText,GameObject callBackRef,string callBackFunc,PopUpTitleId iconId){
		itemsRoot.SetActiveRecursively(true);
		
		doneBtnGO.active = false;
		lockedGO.active = false;
		
		this.callBackRef=callBackRef;
		this.callBackFunc=callBackFunc;
		titleGO.guiTexture.texture = LoadTexture(iconId.ToString().ToLower());
		bodyTextGO.guiText.text=bodyText;
		currentType =PopUpType.PopUp_Type_Yes_No;
	}
	
	/// <summary>
	/// Hides the regular items and shows only the locked overlay; callback and currentType are
	/// untouched. With overridePos, posToSet x and y are screen fractions: x 0.5 on a
	/// 1024-pixel-wide screen gives inset x 512, while width, height and z are ignored.
	/// </summary>
	public void ShowLockedPopUp(Vector3 posToSet, bool overridePos)
	{
		itemsRoot.SetActiveRecursively(false);

		lockedGO.active = true;

		if (overridePos){
			GUITexture lockedGT = lockedGO.guiTexture;

			lockedGT.pixelInset = new Rect(Screen.width * posToSet.x,
			                               Screen.height * posToSet.y,
			                               lockedGT.pixelInset.width,
			                               lockedGT.pixelInset.height);
		}
	}

	/// <summary>
	/// Puts the inset back at _lockedPos, keeping the current size, then hides everything.
	/// </summary>
	public void HideLockedPopUp()
	{
		GUITexture lockedGT = lockedGO.guiTexture;

		lockedGT.pixelInset = new Rect(_lockedPos.x,
		                               _lockedPos.y,
		                               lockedGT.pixelInset.width,
		                               lockedGT.pixelInset.height);

		itemsRoot.SetActiveRecursively(false);
	}
	
	 
	
	Texture LoadTexture(string fileName)
	{
		// The title id's lower-cased name is appended, so PopUp_Title_Erase loads
		// Images/popups/popup_title_erase.
		string path = ASSETS_PATH+fileName;
		
		return (Texture)Resources.Load (path,typeof(Texture));
	}
	
	void OnDone(){
		// Ignored unless an info popup is shown.
		if(currentType ==PopUpType.PopUp_Type_Info){
			PlaySoundById(UISound.POPUP_CLOSE);
			print ("OnDone");
			HidePopUp();
			callBackRef.SendMessage(callBackFunc,PopUpResponse.PopUp_Done);
		}
	}
	
	void OnYes(){
		PlaySoundById(UISound.SELECT_SOUND);
		print ("OnYes");
		// The popup is hidden before the reply is sent, so if the callback opens another popup,
		// that popup stays visible.
		HidePopUp();
		callBackRef.SendMessage(callBackFunc,PopUpResponse.PopUp_Yes);
	}
	
	void OnNo(){
		PlaySoundById(UISound.SELECT_SOUND);
		print ("OnNo");
		HidePopUp();
		callBackRef.SendMessage(callBackFunc,PopUpResponse.PopUp_No);
	}
	
}
