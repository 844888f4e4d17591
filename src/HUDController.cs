/*
 * Runs the in-race heads-up display. It builds the HUD sprites and touch areas for the current
 * device and control scheme, shows and hides them, runs the start countdown, and turns raw touches
 * into brake, throttle, reverse, gas-pedal and pause actions on the player. Awake finds the scene
 * text objects and lays out base touch rectangles. Start then registers every sprite through
 * InitiPhoneData or InitiPadData, rescales those rectangles and hides everything, so Awake must
 * have run first. While the game is counting down, running or finished, Update polls touches each
 * frame, and CheckTouchInput records which finger owns each control so that lifting that finger
 * releases it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept as a per-scene singleton reachable through GetInstance. It is passed as the UIManager to
/// every AddButton call, and its OnTouch callbacks forward to the empty OnMouse handlers only for
/// touch indexes above zero.
/// </summary>
public class HUDController : MonoBehaviour, UIManager
{

    private static HUDController instance;
    /// <summary>
    /// Dictionary keys for the fixed HUD pieces. Message sprites are stored under HUDMessages keys
    /// in the same dictionary, so none of these strings may equal a HUDMessages value, or the
    /// second Add of that key throws.
    /// </summary>
    private static string BreakPaddel = "Break Paddel";
    private static string MiniMap = "Mini Map";
    private static string MarkerArrow = "Marker‐Arrow";
    private static string SpeedHUD = "Speed‐HUD";
    private static string AngleIndicator = "Angle‐Indicator";
    private static string ThrottleBar = "Throttle Bar";
    private static string ReverseButton = "Reverse Button";
    private static string PauseHUD = "Pause‐HUD";

    private static string GasPadel = "Gas Padel";

    private static string CurrentScore = "Current Score";
    private static string TotalScore = "Total Score";

    /// <summary>
    /// Never assigned in this class, so it must be set before Start. Every sprite creation,
    /// show/hide, UV change and repositioning goes through it.
    /// </summary>
    public SpriteUI DefaultSpriteUI;
    /// <summary>
    /// The countdown sprite currently on screen. CountDownGame hides it before showing the next
    /// digit, and once more when the countdown ends.
    /// </summary>
    private Sprite spriteLoc;

    /// <summary>
    /// Filled once by InitiPhoneData or InitiPadData. Because Add rejects duplicate keys, neither
    /// method may run twice on the same instance.
    /// </summary>
    private Dictionary<string, Sprite> _spriteDictionary = new Dictionary<string, Sprite>();

    /// <summary>
    /// Screen-space hit areas indexed like buttonSprite: 0 throttle bar, 1 brake paddle, 2 reverse
    /// button, 3 pause, 4 gas pedal. Awake fills them in base units, and Start replaces them with
    /// device-scaled or iPad-specific values.
    /// </summary>
    public Rect[] touchRect;
    /// <summary>
    /// Seven sheet regions for the throttle bar, one per throttle level. Entry 0 matches the region
    /// the bar button is created with, so releasing the throttle restores that look.
    /// </summary>
    private Rect[] throttleUVs;
    /// <summary>
    /// Seven horizontal bands stacked upward from y = 0 over the throttle area. OnThrottleTouch
    /// takes the index of the first band holding the touch as the throttle level.
    /// </summary>
    private Rect[] throttleTouchRect;
    /// <summary>
    /// Next digit CountDownGame will show. It counts 3, 2, 1, 0, and reaching -1 starts the game.
    /// </summary>
    private int countDownIndex = 3;

    private int currentLevelIndex;

    /// <summary>
    /// Minimap projection values. positionSprite multiplies world x and z by the scales and
    /// subtracts the results from the offsets. These initial values are replaced in the Init
    /// methods according to the track index; mapYOffSet only changes on iPad.
    /// </summary>
    private float mapScaleX = 0.157f;
    private float mapScaleY = 0.16f;
    private float mapXOffSet = -203f;
    private float mapYOffSet =0;

    int uiScaleFactor = 1;
    /// <summary>
    /// Control scheme read from PlayerPrefs, defaulting to 1. Layout branches test gasType == 0
    /// (gas pedal) versus anything else (throttle bar), while throttle input in CheckTouchInput
    /// additionally requires gasType == 1.
    /// </summary>
    private int gasType = 1;

    //TEXT Resources
    private GUIText scoreText;
    private GUIText driftText;
    private GUIText speedText;
    private GUIText timerText;
    private GUIText lapText;
    private GUIText currentScoreText;
    private GUIText totalScoreText;

    private GameObject overlayGO;
    private GameObject replayGO;
    private PauseMenuController pauseMenuController;

    private Sprite markerArrow;
    private Sprite angleMeter;
    private Sprite currentMsg;

    /// <summary>
    /// Key of the one message ShowMessage tracks, paired with currentMsg. HideCurrentMessage clears
    /// the sprite but keeps this key.
    /// </summary>
    private string currentMsgKey = string.Empty;

    /// <summary>
    /// Cleared by HideAll and set only at the very end of ShowHUD. While it is false, ShowMessage
    /// shows nothing.
    /// </summary>
    private bool hudIsVisible;

    /// <summary>
    /// Finger id currently holding each control, or -1 when the control is free. A finger sliding
    /// in during Moved/Stationary can claim a control only while its index is -1.
    /// </summary>
    private int breakFingerIndex = -1;
    private int throttleFingerIndex = -1;
    private int reverseFingerIndex = -1;
    private int pauseFingerIndex = -1;
    private int gasPadelFingerIndex = -1;

    /// <summary>
    /// Button objects indexed like touchRect. CheckTouchInput relies on that shared indexing to
    /// pass the right button as the event target.
    /// </summary>
    private SpriteButton[] buttonSprite;

    void Awake()
    {

        // The first instance becomes the singleton, and any later one destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        // Must be read here, because the touchRect layout below and the sprite layout in Start
        // both branch on it.
        gasType = PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE, 1);

        //Load Resources
        replayGO = GameObject.Find("replay_frame");

        // The overlay is switched off in HideAll and back on in ShowHUD, so this object must exist
        // in the scene.
        overlayGO = GameObject.Find("OverlayUI");

        // GameObject.Find returns null for missing or inactive objects, and GetComponent on null
        // throws. All seven text objects must therefore be present and active when Awake runs.
        scoreText = GameObject.Find("scoreText").GetComponent<GUIText>();
        driftText = GameObject.Find("driftText").GetComponent<GUIText>();
        speedText = GameObject.Find("speedText").GetComponent<GUIText>();
        timerText = GameObject.Find("timerText").GetComponent<GUIText>();
        lapText = GameObject.Find("lapText").GetComponent<GUIText>();
        currentScoreText = GameObject.Find("currentScoreText").GetComponent<GUIText>();
        totalScoreText = GameObject.Find("totalScoreText").GetComponent<GUIText>();

        // FindObjectsOfType covers every active GUIText and GUITexture in the scene, not only the
        // ones held by this HUD.
        GameUtil.AdjustGUIText(FindObjectsOfType(typeof(GUIText)));
        GameUtil.AdjustGUITexture(FindObjectsOfType(typeof(GUITexture)));


        // Needs a PopUpManager instance to exist already, since UpdateGUIText reads its fonts.
        UpdateGUIText();

        // The pause menu must be active when Awake runs so FindObjectOfType can return it. It is
        // then switched off until OnPauseTouch shows it.
        pauseMenuController = (PauseMenuController)FindObjectOfType(typeof(PauseMenuController));
        pauseMenuController.gameObject.SetActiveRecursively(false);

        // Allocated here rather than in Start because InitiPhoneData and InitiPadData, called from
        // Start, write slots 0 to 4.
        buttonSprite = new SpriteButton[5];

        // On iPad only the iPad shift applies. Because of the else-if, the gas-pedal speed-text
        // shift is used only on other devices.
        if (CONST.IS_IPAD)
        {
            uiScaleFactor = 2;
            speedText.transform.position = new Vector3(speedText.transform.position.x + 0.092f, speedText.transform.position.y + 0.003f, speedText.transform.position.z);
        }
        else if(gasType == 0)
        {
            speedText.transform.position = new Vector3(speedText.transform.position.x + 0.085f, speedText.transform.position.y, speedText.transform.position.z);
        }
        // Base rectangles in the small-screen layout, later rescaled in Start. For gasType 1,
        // slots 2 and 4 share the strip (320, 0, 160, 50); slot 4 only reacts when gasType is 0,
        // so that strip acts as reverse alone.
        touchRect = new Rect[5];
        if (gasType ==0)
        {
            touchRect[0] = new Rect(320, 50, 160, 320);
            touchRect[1] = new Rect(0, 0, 130, 130);
            touchRect[2] = new Rect(366, 205, 114, 103);
            touchRect[3] = new Rect(190, 290, 140, 90);
            touchRect[4] = new Rect(350, 0, 130, 130);
            
        }
        else
        {
            touchRect[0] = new Rect(320, 50, 160, 320);
            touchRect[1] = new Rect(0, 0, 130, 130);
            touchRect[2] = new Rect(320, 0, 160, 50);
            touchRect[3] = new Rect(190, 290, 140, 90);
            touchRect[4] = new Rect(320, 0, 160, 50);
        }

		
    }

    /// <summary>
    /// Selects fonts by an exact float comparison against two aspect ratios: 5/3 for 800×480, and
    /// 1.7791667 for 854/480 = 1.77916…. Any other ratio leaves the fonts as they are.
    /// </summary>
    public void UpdateGUIText()
    {

        //Check if 800X480 screen
        if (CONST.SCREEN_RESOLUTION_RATIO == 5.0f / 3.0f)
        {
            Debug.Log("ratio" + CONST.SCREEN_RESOLUTION_RATIO);
            timerText.font = PopUpManager.GetInstance().screen800X480normalFont;
            speedText.font = PopUpManager.GetInstance().screen800X480DigiFont;
            scoreText.font = PopUpManager.GetInstance().screen800X480normalFont;
            driftText.font = PopUpManager.GetInstance().screen800X480normalFont;
            lapText.font = PopUpManager.GetInstance().screen800X480normalFont;
            totalScoreText.font = PopUpManager.GetInstance().screen800X480normalFont;
            currentScoreText.font = PopUpManager.GetInstance().screen800X480normalFont;
        }
        else if (CONST.SCREEN_RESOLUTION_RATIO == 1.7791667f)
        {
            Debug.Log("ratio" + CONST.SCREEN_RESOLUTION_RATIO);
            timerText.font = PopUpManager.GetInstance().screen854X480normalFont;
            speedText.font = PopUpManager.GetInstance().screen854X480DigiFont;
            scoreText.font = PopUpManager.GetInstance().screen854X480normalFont;
            driftText.font = PopUpManager.GetInstance().screen854X480normalFont;
            lapText.font = PopUpManager.GetInstance().screen854X480normalFont;
            totalScoreText.font = PopUpManager.GetInstance().screen854X480normalFont;
            currentScoreText.font = PopUpManager.GetInstance().screen854X480normalFont;
        }

    }

    /// <summary>
    /// Returns null until the first HUDController's Awake has run.
    /// </summary>
    public static HUDController GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Relies on Awake having built touchRect and buttonSprite. Sprite creation must come before
    /// HideAll, which hides every dictionary entry and moves markerArrow.
    /// </summary>
    void Start()
    {
        this.countDownIndex = 3;
        this.currentLevelIndex = PlayerPrefs.GetInt(CONST.KEY_TRACK_INDEX, 0);


        // Sized to seven before the Init methods write entries 0 to 6.
        throttleUVs = new Rect[7];
        throttleTouchRect = new Rect[7];
        if (CONST.IS_IPAD)
        {
            InitiPadData();
        }
        else
        {
            InitiPhoneData();
        }
        // Rectangles are scaled by the width and height factors. For example, if both factors were
        // 2, brake (0, 0, 130, 130) would become (0, 0, 260, 260). iPad layouts instead use fixed
        // pixel rectangles for most controls and scale only the rest.
        if (gasType == 0)
        {

            if (CONST.IS_IPAD)
            {
                touchRect[0] = new Rect(775, 50, 249, 320);
                touchRect[1] = new Rect(0, 0, 313, 313);
                touchRect[2] = new Rect(775, 582, 249, 113);
                touchRect[3] = new Rect(touchRect[3].x * CONST.WIDTH_FACTOR, touchRect[3].y * CONST.HEIGHT_FACTOR, touchRect[3].width * CONST.WIDTH_FACTOR, touchRect[3].height * CONST.HEIGHT_FACTOR);
                touchRect[4] = new Rect(775, 0, 250, 250);
            }
            else
            {
                touchRect[0] = new Rect(touchRect[0].x * CONST.WIDTH_FACTOR, touchRect[0].y * CONST.HEIGHT_FACTOR, touchRect[0].width * CONST.WIDTH_FACTOR, touchRect[0].height * CONST.HEIGHT_FACTOR);
                touchRect[1] = new Rect(touchRect[1].x * CONST.WIDTH_FACTOR, touchRect[1].y * CONST.HEIGHT_FACTOR, touchRect[1].width * CONST.WIDTH_FACTOR, touchRect[1].height * CONST.HEIGHT_FACTOR);
                touchRect[2] = new Rect(touchRect[2].x * CONST.WIDTH_FACTOR, touchRect[2].y * CONST.HEIGHT_FACTOR, touchRect[2].width * CONST.WIDTH_FACTOR, touchRect[2].height * CONST.HEIGHT_FACTOR);
                touchRect[3] = new Rect(touchRect[3].x * CONST.WIDTH_FACTOR, touchRect[3].y * CONST.HEIGHT_FACTOR, touchRect[3].width * CONST.WIDTH_FACTOR, touchRect[3].height * CONST.HEIGHT_FACTOR);
                touchRect[4] = new Rect(touchRect[4].x * CONST.WIDTH_FACTOR, touchRect[4].y * CONST.HEIGHT_FACTOR, touchRect[4].width * CONST.WIDTH_FACTOR, touchRect[4].height * CONST.HEIGHT_FACTOR);
            }
        }
        else
        {

            if (CONST.IS_IPAD)
            {
                touchRect[0] = new Rect(775, 50, 249, 475);
                touchRect[1] = new Rect(0, 0, 313, 313);
                touchRect[2] = new Rect(775, 0, 249, 49);
                touchRect[3] = new Rect(touchRect[3].x * CONST.WIDTH_FACTOR, touchRect[3].y * CONST.HEIGHT_FACTOR, touchRect[3].width * CONST.WIDTH_FACTOR, touchRect[3].height * CONST.HEIGHT_FACTOR);
                touchRect[4] = new Rect(touchRect[4].x * CONST.WIDTH_FACTOR, touchRect[4].y * CONST.HEIGHT_FACTOR, touchRect[4].width * CONST.WIDTH_FACTOR, touchRect[4].height * CONST.HEIGHT_FACTOR);
            }
            else
            {
                touchRect[0] = new Rect(touchRect[0].x * CONST.WIDTH_FACTOR, touchRect[0].y * CONST.HEIGHT_FACTOR, touchRect[0].width * CONST.WIDTH_FACTOR, touchRect[0].height * CONST.HEIGHT_FACTOR);
                touchRect[1] = new Rect(touchRect[1].x * CONST.WIDTH_FACTOR, touchRect[1].y * CONST.HEIGHT_FACTOR, touchRect[1].width * CONST.WIDTH_FACTOR, touchRect[1].height * CONST.HEIGHT_FACTOR);
                touchRect[2] = new Rect(touchRect[2].x * CONST.WIDTH_FACTOR, touchRect[2].y * CONST.HEIGHT_FACTOR, touchRect[2].width * CONST.WIDTH_FACTOR, touchRect[2].height * CONST.HEIGHT_FACTOR);
                touchRect[3] = new Rect(touchRect[3].x * CONST.WIDTH_FACTOR, touchRect[3].y * CONST.HEIGHT_FACTOR, touchRect[3].width * CONST.WIDTH_FACTOR, touchRect[3].height * CONST.HEIGHT_FACTOR);
                touchRect[4] = new Rect(touchRect[4].x * CONST.WIDTH_FACTOR, touchRect[4].y * CONST.HEIGHT_FACTOR, touchRect[4].width * CONST.WIDTH_FACTOR, touchRect[4].height * CONST.HEIGHT_FACTOR);
            }
        }

        print(touchRect[4].ToString());



        // Leaves the whole HUD hidden, with hudIsVisible false, until ShowHUD is called.
        HideAll();

    }

    /// <summary>
    /// Builds the small-screen layout: it registers every HUD sprite and button, sets the minimap
    /// projection for the current track, and fills the throttle frames and bands scaled by the
    /// width and height factors.
    /// </summary>
    void InitiPhoneData()
    {
        Sprite sprite = null;
        float posX, posY;
        //BREAK PADDLE					
        sprite = DefaultSpriteUI.AddButton(new Vector2(-2, 223), 65f, 98f, 9f, 3, 509, 65, 98, 3, 408, this);
        // The paddle button is stored in buttonSprite[1], the slot CheckTouchInput uses for
        // touchRect[1].
        _spriteDictionary.Add(BreakPaddel, sprite);
        buttonSprite[1] = DefaultSpriteUI.GetSpriteButton(sprite);

        //MINI MAP					
        if (currentLevelIndex == 7)
        {
            // Per-track minimap: each track uses its own sheet region and scale factors. Offsets
            // are multiplied by SCREEN_WIDTH_DIFFERENCE_RATIO, and any index outside 1 to 7 falls
            // through to the default else branch.
            mapXOffSet = -200f*CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.143518630f;
            mapScaleY = 0.1450306f;

            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 76f, 62f, 9f, 70, 444, 76, 62);
        }
        else if (currentLevelIndex == 6)
        {
            mapXOffSet = -200f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.143518630f;
            mapScaleY = 0.1450306f;
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 76f, 62f, 9f, 70, 508, 76, 62);
        }
        else if (currentLevelIndex == 5)
        {
            mapXOffSet = -200f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.143518630f;
            mapScaleY = 0.1450306f;
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 76f, 62f, 9f, 148, 444, 76, 62);
        }
        else if (currentLevelIndex == 4)
        {
            mapXOffSet = -200f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.100108996f;
            mapScaleY = 0.101775794f;
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 76f, 62f, 9f, 148, 508, 76, 62);
           
        }
        else if (currentLevelIndex == 3)
        {
            mapXOffSet = -200f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.120260557f;
            mapScaleY = 0.1214798508f;
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 76f, 62f, 9f, 226, 444, 76, 62);
            
        }
        else if (currentLevelIndex == 2)
        {
            mapXOffSet = -200f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.1435186301f;
            mapScaleY = 0.1450306f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 76f, 62f, 9f, 226, 508, 76, 62);
            
        }
        else if (currentLevelIndex == 1)
        {
            mapXOffSet = -200f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.139584974f;
            mapScaleY = 0.1422749580f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 74, 59, 9, 304, 450, 74, 59);
            
        }
        else
        {
            // Default branch, used for track 0 and for any index not matched above.
            mapXOffSet = -203f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
            mapScaleX = 0.157075481f;
            mapScaleY = 0.1605062949f;
            sprite = DefaultSpriteUI.AddElement(new Vector2(1, 0), 71, 56, 9, 304, 508, 71, 56);
            
        }

        _spriteDictionary.Add(MiniMap, sprite);

        //MARKER ARROW				
        sprite = DefaultSpriteUI.AddElement(new Vector2(25, 25), 16, 13, 9, 305, 385, 16, 13);
        // Kept in its own field for updatePlayer and HideAll, as well as in the dictionary for
        // ShowHUD.
        markerArrow = sprite;
        _spriteDictionary.Add(MarkerArrow, sprite);

        //SPEED HUD 				
        posX = 308;
        // With the gas pedal scheme, the speed HUD and the angle indicator below both move 40
        // units to the right.
        posY = -3;
        if (gasType == 0)
        {
            posX = 348;
            posY = -3;
        }
        sprite = DefaultSpriteUI.AddElement(new Vector2(posX, posY), 172, 63, 9, 338, 351, 172, 63);
        _spriteDictionary.Add(SpeedHUD, sprite);

        //ANGLE INDICATOR			
        posX = 320;
        posY = 17;
        if (gasType == 0)
        {
            posX = 360;
            posY = 17;
        }
        sprite = DefaultSpriteUI.AddElement(new Vector2(posX, posY), 41, 21, 9, 399, 444, 41, 21);
        _spriteDictionary.Add(AngleIndicator, sprite);
        angleMeter = sprite;

        //THROTTLE BAR				
        sprite = DefaultSpriteUI.AddButton(new Vector2(413, 3), 70, 286, 8, 442, 286, 70, 286, this);
        _spriteDictionary.Add(ThrottleBar, sprite);
        // Slot 0 is the throttle bar. OnThrottleTouch swaps its UVs to show the current level.
        buttonSprite[0] = DefaultSpriteUI.GetSpriteButton(sprite);

        //REVERSE BUTTON			
        posX = 414;
        posY = 272;
        if (gasType == 0)
        {
            posX = 417;
            posY = 43;
        }
        sprite = DefaultSpriteUI.AddButton(new Vector2(posX, posY), 67, 47, 7, 140, 380, 67, 47, 71, 380, this);
        _spriteDictionary.Add(ReverseButton, sprite);
        buttonSprite[2] = DefaultSpriteUI.GetSpriteButton(sprite);

        //PAUSE HUD					
        sprite = DefaultSpriteUI.AddButton(new Vector2(211, -1), 74, 29, 9, 323, 382, 74, 29, this);
        _spriteDictionary.Add(PauseHUD, sprite);
        buttonSprite[3] = DefaultSpriteUI.GetSpriteButton(sprite);

        //GAS PADEL
        sprite = DefaultSpriteUI.AddButton(new Vector2(426, 252), 54, 68, 9, 399, 421, 54, 68, 456, 421, this);
        _spriteDictionary.Add(GasPadel, sprite);
        buttonSprite[4] = DefaultSpriteUI.GetSpriteButton(sprite);

        //TOTAL SCORE				
        sprite = DefaultSpriteUI.AddElement(new Vector2(80, 4), 51, 16, 9, 411, 470, 51, 16);
        _spriteDictionary.Add(TotalScore, sprite);

        //CURRENT SCORE				
        sprite = DefaultSpriteUI.AddElement(new Vector2(77, 22), 77, 16, 9, 0, 304, 77, 16);
        _spriteDictionary.Add(CurrentScore, sprite);

        //BONUS ZONE				
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 118, 19, 9, 70, 328, 118, 19);
        // Every message and countdown sprite starts hidden and is revealed only by ShowMessage,
        // the ShowTimeUp/ShowGameFinished calls or CountDownGame.
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.BonusZone, sprite);

        //SPEED BONUS				
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 129, 19, 9, 190, 328, 129, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.SpeedBonus, sprite);

        //STYLE BONUS				
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 129, 19, 9, 382, 512, 129, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.StyleBonus, sprite);

        //COMBO					
        sprite = DefaultSpriteUI.AddElement(new Vector2(213, 54), 68, 19, 9, 442, 442, 68, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.Combo, sprite);

        //TAP TO START				
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 133, 19, 9, 83, 408, 133, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.TapToStart, sprite);

        //TIMES UP					
        sprite = DefaultSpriteUI.AddElement(new Vector2(198, 54), 93, 19, 9, 418, 490, 93, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.TimesUp, sprite);

        //TIME LEFT					
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 100, 19, 9, 83, 458, 100, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.TimeLeft, sprite);

        //FINAL LAP 				
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 99, 19, 9, 82, 482, 99, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.FinalLap, sprite);

        //RACE FINISHED				
        sprite = DefaultSpriteUI.AddElement(new Vector2(170, 54), 139, 19, 9, 189, 307, 139, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.RaceFinished, sprite);

        //OFF TRACK 				
        sprite = DefaultSpriteUI.AddElement(new Vector2(195, 54), 105, 19, 9, 208, 370, 105, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.OffTrack, sprite);

        //POINTS LOST				
        sprite = DefaultSpriteUI.AddElement(new Vector2(190, 54), 122, 19, 9, 208, 349, 122, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.PointsLost, sprite);

        //CLEAN SECTION				
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 143, 19, 9, 197, 458, 143, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CleanSection, sprite);

        //COUNTDOWN 3				
        sprite = DefaultSpriteUI.AddElement(new Vector2(231, 51), 17, 24, 9, 380, 408, 17, 24);
        // CountDownGame looks these sprites up as "CountDown" plus a digit. They are found only if
        // HUDMessages.CountDown3 to CountDown0 hold exactly those strings.
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown3, sprite);

        //COUNTDOWN 2				
        sprite = DefaultSpriteUI.AddElement(new Vector2(231, 51), 17, 24, 9, 380, 434, 17, 24);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown2, sprite);

        //COUNTDOWN 1				
        sprite = DefaultSpriteUI.AddElement(new Vector2(231, 51), 17, 24, 9, 380, 460, 17, 24);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown1, sprite);

        //COUNTDOWN 0				
        sprite = DefaultSpriteUI.AddElement(new Vector2(220, 51), 46, 24, 9, 464, 469, 46, 24);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown0, sprite);

        //REVERSE					
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 36), 90, 19, 9, 83, 458, 90, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.Reverse, sprite);

        //WRONG WAY					
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 54), 107, 19, 9, 80, 307, 107, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.WrongWay, sprite);

        //REWIND					
        sprite = DefaultSpriteUI.AddElement(new Vector2(184, 36), 78, 24, 9, 199, 364, 78, 19);
        DefaultSpriteUI.SetHidden(sprite, true);
        // The rewind sprite is stored under the HUDMessages.Replay key, so
        // ShowMessage(HUDMessages.Replay) shows it.
        _spriteDictionary.Add(HUDMessages.Replay, sprite);

        //Calculations

        throttleUVs[0].x = 442;
        // The seven throttle frames share y, width and height, and step left through the sheet by
        // 73 pixels: 442, 369, 296, 223, 150, 77, 4.
        throttleUVs[0].y = 286;
        throttleUVs[0].width = 70;
        throttleUVs[0].height = 286;

        // The bands cover base y from 0 to 320 without gaps: 0–38, 38–81, 81–127, 127–174,
        // 174–222, 222–269, 269–320. They start at base x 340, so a touch inside touchRect[0] but
        // left of 340 matches no band and falls back to level 0.
        throttleTouchRect[0].x = 340 * CONST.WIDTH_FACTOR;
        throttleTouchRect[0].y = 0 * CONST.HEIGHT_FACTOR;
        throttleTouchRect[0].width = 160 * CONST.WIDTH_FACTOR;
        throttleTouchRect[0].height = 38 * CONST.HEIGHT_FACTOR;

        throttleUVs[1].x = 369;
        throttleUVs[1].y = 286;
        throttleUVs[1].width = 70;
        throttleUVs[1].height = 286;

        throttleTouchRect[1].x = 340 * CONST.WIDTH_FACTOR;
        throttleTouchRect[1].y = 38 * CONST.HEIGHT_FACTOR;
        throttleTouchRect[1].width = 160 * CONST.WIDTH_FACTOR;
        throttleTouchRect[1].height = 43 * CONST.HEIGHT_FACTOR;

        throttleUVs[2].x = 296;
        throttleUVs[2].y = 286;
        throttleUVs[2].width = 70;
        throttleUVs[2].height = 286;

        throttleTouchRect[2].x = 340 * CONST.WIDTH_FACTOR;
        throttleTouchRect[2].y = 81 * CONST.HEIGHT_FACTOR;
        throttleTouchRect[2].width = 160 * CONST.WIDTH_FACTOR;
        throttleTouchRect[2].height = 46 * CONST.HEIGHT_FACTOR;

        throttleUVs[3].x = 223;
        throttleUVs[3].y = 286;
        throttleUVs[3].width = 70;
        throttleUVs[3].height = 286;

        throttleTouchRect[3].x = 340 * CONST.WIDTH_FACTOR;
        throttleTouchRect[3].y = 127 * CONST.HEIGHT_FACTOR;
        throttleTouchRect[3].width = 160 * CONST.WIDTH_FACTOR;
        throttleTouchRect[3].height = 47 * CONST.HEIGHT_FACTOR;

        throttleUVs[4].x = 150;
        throttleUVs[4].y = 286;
        throttleUVs[4].width = 70;
        throttleUVs[4].height = 286;

        throttleTouchRect[4].x = 340 * CONST.WIDTH_FACTOR;
        throttleTouchRect[4].y = 174 * CONST.HEIGHT_FACTOR;
        throttleTouchRect[4].width = 160 * CONST.WIDTH_FACTOR;
        throttleTouchRect[4].height = 48 * CONST.HEIGHT_FACTOR;

        throttleUVs[5].x = 77;
        throttleUVs[5].y = 286;
        throttleUVs[5].width = 70;
        throttleUVs[5].height = 286;

        throttleTouchRect[5].x = 340 * CONST.WIDTH_FACTOR;
        throttleTouchRect[5].y = 222 * CONST.HEIGHT_FACTOR;
        throttleTouchRect[5].width = 160 * CONST.WIDTH_FACTOR;
        throttleTouchRect[5].height = 47 * CONST.HEIGHT_FACTOR;

        throttleUVs[6].x = 4;
        throttleUVs[6].y = 286;
        throttleUVs[6].width = 70;
        throttleUVs[6].height = 286;

        throttleTouchRect[6].x = 340 * CONST.WIDTH_FACTOR;
        throttleTouchRect[6].y = 269 * CONST.HEIGHT_FACTOR;
        throttleTouchRect[6].width = 160 * CONST.WIDTH_FACTOR;
        throttleTouchRect[6].height = 51 * CONST.HEIGHT_FACTOR;

    }

    /// <summary>
    /// iPad version of InitiPhoneData, using fixed pixel positions that are not scaled by the width
    /// and height factors. The minimap also sets mapYOffSet, which the phone layout leaves at 0.
    /// </summary>
    void InitiPadData()
    {
        Sprite sprite = null;

        //BREAK PADDLE					
        sprite = DefaultSpriteUI.AddButton(new Vector2(0, 568), 130f, 200f, 9f, 556, 1020, 130, 200, 418, 1020, this);
        _spriteDictionary.Add(BreakPaddel, sprite);
        buttonSprite[1] = DefaultSpriteUI.GetSpriteButton(sprite);

        //MINI MAP					
        if (currentLevelIndex == 7)
        {                         
            // iPad minimap offsets are fixed, not multiplied by SCREEN_WIDTH_DIFFERENCE_RATIO.
            // Tracks outside 1 to 7 again use the final else branch.
            mapXOffSet = -157;
            mapYOffSet = -41;
            mapScaleX = 0.2870372603f;
            mapScaleY = 0.2900612f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(9, 13), 152, 124, 9, 164, 508, 152, 124);
        }
        else if (currentLevelIndex == 6)
        {
            mapXOffSet = -157;
            mapYOffSet = -41;
            mapScaleX = 0.2870372603f;
            mapScaleY = 0.2900612f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(9, 13), 152, 124, 9, 164, 379, 152, 124);
        }
        else if (currentLevelIndex == 5)
        {
            mapXOffSet = -157;
            mapYOffSet = -41;
            mapScaleX = 0.200217990f;
            mapScaleY = 0.2035515797f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(9, 13), 152, 124, 9, 6, 379, 152, 124);
        }
        else if (currentLevelIndex == 4)
        {
            mapXOffSet = -157;
            mapYOffSet = -41;
            mapScaleX = 0.200217990f;
            mapScaleY = 0.2035515797f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(9, 13), 152, 124, 9, 6, 509, 152, 124);
            
        }
        else if (currentLevelIndex == 3)
        {
            mapXOffSet = -157;
            mapYOffSet = -41;
            mapScaleX = 0.2405211265f;
            mapScaleY = 0.2429596918f;
            sprite = DefaultSpriteUI.AddElement(new Vector2(6, 13), 152, 124, 9, 6, 639, 152, 124);
        }
        else if (currentLevelIndex == 2)
        {
            mapXOffSet = -157;
            mapYOffSet = -41;
            mapScaleX = 0.287037260f;
            mapScaleY = 0.2900612f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(9, 13), 152, 124, 9, 6, 770, 152, 124);
            
        }
        else if (currentLevelIndex == 1)
        {
            mapXOffSet = -145f;
            mapYOffSet = -39f;
            mapScaleX = 0.2791699587f;
            mapScaleY = 0.2845499162f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(9,11), 148, 118, 9, 6, 894, 148, 118);
            
        }
        else
        {
            mapXOffSet = -165f;
            mapYOffSet = -40f;
            mapScaleX = 0.3141509850f;
            mapScaleY = 0.3210125618f;
            //POSITIONS IN THE SPRITE SHEET
            sprite = DefaultSpriteUI.AddElement(new Vector2(9, 13), 142, 112, 9, 6, 1014, 142, 112);
            
        }

        _spriteDictionary.Add(MiniMap, sprite);

        //MARKER ARROW				
        sprite = DefaultSpriteUI.AddElement(new Vector2(25, 25), 32f, 26f, 9f, 576, 720, 32, 26);
        // Marker arrow on iPad, at twice the phone size.
        markerArrow = sprite;
        _spriteDictionary.Add(MarkerArrow, sprite);

        //SPEED HUD 				
        sprite = DefaultSpriteUI.AddElement(new Vector2(765, -7), 344f, 126f, 9f, 676, 765, 344, 126);
        _spriteDictionary.Add(SpeedHUD, sprite);

        //ANGLE INDICATOR			
        sprite = DefaultSpriteUI.AddElement(new Vector2(788, 35), 82, 42, 9, 766, 826, 82, 42);
        _spriteDictionary.Add(AngleIndicator, sprite);
        angleMeter = sprite;

        //THROTTLE BAR				
        sprite = DefaultSpriteUI.AddButton(new Vector2(944, 387), 80f, 343f, 8f, 935, 346, 80, 343, this);
        _spriteDictionary.Add(ThrottleBar, sprite);
        buttonSprite[0] = DefaultSpriteUI.GetSpriteButton(sprite);

        //REVERSE BUTTON			
        float posX = 943;
        float posY = 712;
        if (gasType == 0)
        {
            posX = 948;
            posY = 100;
        }
        sprite = DefaultSpriteUI.AddButton(new Vector2(posX, posY), 84, 56, 7, 852, 964, 84, 56, 938, 953, this);
        _spriteDictionary.Add(ReverseButton, sprite);
        buttonSprite[2] = DefaultSpriteUI.GetSpriteButton(sprite);

        //PAUSE HUD					
        sprite = DefaultSpriteUI.AddButton(new Vector2(451, 5), 148, 58, 9, 870, 838, 148, 58, this);
        _spriteDictionary.Add(PauseHUD, sprite);
        buttonSprite[3] = DefaultSpriteUI.GetSpriteButton(sprite);

        //GAS PADEL
        sprite = DefaultSpriteUI.AddButton(new Vector2(831, 526), 192, 242, 9, 10, 245, 192, 242, 209, 245, this);
        _spriteDictionary.Add(GasPadel, sprite);
        buttonSprite[4] = DefaultSpriteUI.GetSpriteButton(sprite);

        //TOTAL SCORE				
        sprite = DefaultSpriteUI.AddElement(new Vector2(166, 14), 102, 32, 9, 904, 1008, 102, 32);
        _spriteDictionary.Add(TotalScore, sprite);

        //CURRENT SCORE				
        sprite = DefaultSpriteUI.AddElement(new Vector2(166, 58), 150, 32, 9, 742, 1008, 150, 32);
        _spriteDictionary.Add(CurrentScore, sprite);

        //BONUS ZONE				
        sprite = DefaultSpriteUI.AddElement(new Vector2(416, 140), 236, 38, 9, 164, 686, 236, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.BonusZone, sprite);

        //SPEED BONUS				
        sprite = DefaultSpriteUI.AddElement(new Vector2(405, 140), 258, 38, 9, 410, 686, 258, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.SpeedBonus, sprite);

        //STYLE BONUS				
        sprite = DefaultSpriteUI.AddElement(new Vector2(405, 140), 258, 38, 9, 410, 812, 258, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.StyleBonus, sprite);

        //COMBO					
        sprite = DefaultSpriteUI.AddElement(new Vector2(456, 140), 136, 38, 9, 228, 770, 136, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.Combo, sprite);

        //TAP TO START				
        sprite = DefaultSpriteUI.AddElement(new Vector2(401, 140), 266, 38, 9, 166, 816, 266, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.TapToStart, sprite);

        //TIMES UP					
        sprite = DefaultSpriteUI.AddElement(new Vector2(420, 140), 186, 38, 9, 166, 866, 186, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.TimesUp, sprite);

        //TIME LEFT					
        sprite = DefaultSpriteUI.AddElement(new Vector2(439, 140), 200, 38, 9, 166, 916, 200, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.TimeLeft, sprite);

        //FINAL LAP 				
        sprite = DefaultSpriteUI.AddElement(new Vector2(435, 140), 198, 38, 9, 164, 964, 198, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.FinalLap, sprite);

        //RACE FINISHED				
        sprite = DefaultSpriteUI.AddElement(new Vector2(380, 140), 278, 38, 9, 368, 770, 278, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.RaceFinished, sprite);

        //OFF TRACK 				
        sprite = DefaultSpriteUI.AddElement(new Vector2(419, 140), 210, 38, 9, 172, 816, 210, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.OffTrack, sprite);

        //POINTS LOST				
        sprite = DefaultSpriteUI.AddElement(new Vector2(410, 140), 244, 38, 9, 166, 914, 244, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.PointsLost, sprite);

        //CLEAN SECTION				
        sprite = DefaultSpriteUI.AddElement(new Vector2(435, 140), 286, 38, 9, 394, 916, 286, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CleanSection, sprite);

        //COUNTDOWN 3				
        sprite = DefaultSpriteUI.AddElement(new Vector2(494, 140), 34, 48, 9, 160, 1018, 34, 48);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown3, sprite);

        //COUNTDOWN 2				
        sprite = DefaultSpriteUI.AddElement(new Vector2(494, 140), 34, 48, 9, 210, 1018, 34, 48);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown2, sprite);

        //COUNTDOWN 1				
        sprite = DefaultSpriteUI.AddElement(new Vector2(494, 140), 34, 48, 9, 258, 1018, 34, 48);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown1, sprite);

        //COUNTDOWN 0				
        sprite = DefaultSpriteUI.AddElement(new Vector2(470, 140), 92, 48, 9, 306, 1020, 92, 48);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.CountDown0, sprite);

        //REVERSE					
        sprite = DefaultSpriteUI.AddElement(new Vector2(494, 140), 180, 38, 9, 166, 916, 180, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.Reverse, sprite);

        //WRONG WAY					
        sprite = DefaultSpriteUI.AddElement(new Vector2(419, 140), 214, 38, 9, 164, 728, 214, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.WrongWay, sprite);

        //REWIND					
        sprite = DefaultSpriteUI.AddElement(new Vector2(494, 140), 156, 48, 9, 398, 728, 156, 38);
        DefaultSpriteUI.SetHidden(sprite, true);
        _spriteDictionary.Add(HUDMessages.Replay, sprite);

        //Calculations

        throttleUVs[0].x = 935;
        // iPad throttle frames step left by about 87 pixels, from 935 down to 410.
        throttleUVs[0].y = 346;
        throttleUVs[0].width = 80;
        throttleUVs[0].height = 343;

        // iPad bands in pixels: 0–49, 50–90, 90–147, 147–204, 204–261, 260–317, 318–518.
        // Rect.Contains excludes the top edge, and the loop takes the first match. A touch in a
        // gap, such as y = 49.5, therefore falls back to level 0, and y = 260.5 counts as band 4.
        throttleTouchRect[0].x = 775;
        throttleTouchRect[0].y = 0;
        throttleTouchRect[0].width = 249;
        throttleTouchRect[0].height = 49;

        throttleUVs[1].x = 848;
        throttleUVs[1].y = 346;
        throttleUVs[1].width = 80;
        throttleUVs[1].height = 343;

        throttleTouchRect[1].x = 775;
        throttleTouchRect[1].y = 50;
        throttleTouchRect[1].width = 249;
        throttleTouchRect[1].height = 40;

        throttleUVs[2].x = 760;
        throttleUVs[2].y = 346;
        throttleUVs[2].width = 80;
        throttleUVs[2].height = 343;

        throttleTouchRect[2].x = 775;
        throttleTouchRect[2].y = 90;
        throttleTouchRect[2].width = 249;
        throttleTouchRect[2].height = 57;

        throttleUVs[3].x = 673;
        throttleUVs[3].y = 346;
        throttleUVs[3].width = 80;
        throttleUVs[3].height = 343;

        throttleTouchRect[3].x = 775;
        throttleTouchRect[3].y = 147;
        throttleTouchRect[3].width = 249;
        throttleTouchRect[3].height = 57;

        throttleUVs[4].x = 585;
        throttleUVs[4].y = 346;
        throttleUVs[4].width = 80;
        throttleUVs[4].height = 343;

        throttleTouchRect[4].x = 775;
        throttleTouchRect[4].y = 204;
        throttleTouchRect[4].width = 249;
        throttleTouchRect[4].height = 57;

        throttleUVs[5].x = 497;
        throttleUVs[5].y = 346;
        throttleUVs[5].width = 80;
        throttleUVs[5].height = 343;

        throttleTouchRect[5].x = 775;
        throttleTouchRect[5].y = 260;
        throttleTouchRect[5].width = 249;
        throttleTouchRect[5].height = 57;

        throttleUVs[6].x = 410;
        throttleUVs[6].y = 346;
        throttleUVs[6].width = 80;
        throttleUVs[6].height = 343;

        throttleTouchRect[6].x = 775;
        throttleTouchRect[6].y = 318;
        throttleTouchRect[6].width = 249;
        throttleTouchRect[6].height = 200;

    }

    /// <summary>
    /// Returns null for unknown keys instead of throwing, so callers such as ShowMessage can test
    /// the result.
    /// </summary>
    private Sprite GetUIElementByName(string key)
    {
        if (_spriteDictionary.ContainsKey(key))
        {
            return _spriteDictionary[key];
        }
        return null;
    }

    /// <summary>
    /// Read-only access to the GUIText objects found in Awake, for other components to write values
    /// into.
    /// </summary>
    public GUIText SpeedoText
    {
        get { return this.speedText; }
    }

    public GUIText TimerText
    {
        get { return this.timerText; }
    }

    public GUIText LapCountText
    {
        get { return this.lapText; }
    }

    public GUIText CurrentScoreText
    {
        get { return this.currentScoreText; }
    }

    public GUIText TotalScoreText
    {
        get { return this.totalScoreText; }
    }

    public GUIText DriftText
    {
        get { return this.driftText; }
    }

    public GUIText ScoreText
    {
        get { return this.scoreText; }
    }

    public GameObject ReplayUI
    {
        get
        {
            return this.replayGO;
        }
    }

    /// <summary>
    /// The needle angle is in degrees, offset by 270. Slerp eases the needle from its current
    /// rotation with t = deltaTime × 50. Slerp clamps t at 1, so at 50 fps or slower (deltaTime ≥
    /// 0.02) the needle reaches the target in one frame. At 60 fps t ≈ 0.83.
    /// </summary>
    public void UpdateAngleMeter(float ang)
    {
        Transform needle = angleMeter.client.transform;
        Quaternion target = Quaternion.Euler(0, 0, ang + 270);
        needle.rotation = Quaternion.Slerp(needle.rotation, target, Time.deltaTime * 50);
        angleMeter.Transform();
        DefaultSpriteUI.UpdatePositions();
    }

    /// <summary>
    /// Places the minimap arrow. The heading is mirrored and turned by 270°; for example, rotate =
    /// 90 gives 180°. World x and z are scaled by the per-track factors and handed to
    /// positionSprite, and world y is ignored.
    /// </summary>
    public void updatePlayer(float rotate, Vector3 pos)
    {
        rotateSprite(markerArrow, -rotate + 270);

        //do scaling here
        Vector3 mapPos = pos;

        mapPos.x = mapPos.x * mapScaleX;
        mapPos.z = mapPos.z * mapScaleY;

        positionSprite(markerArrow, mapPos);
    }

    private void rotateSprite(Sprite sprite, float rotator)
    {
        Transform spriteTransform = sprite.client.transform;
        spriteTransform.rotation = Quaternion.Euler(0, 0, rotator);
        sprite.Transform();
        DefaultSpriteUI.UpdatePositions();
    }

    /// <summary>
    /// Projects onto the minimap by subtraction, so larger world x moves the arrow left and larger
    /// z moves it down. For example, phone track 0 with a width ratio of 1 gives offset -203 and
    /// scale 0.157075. World x = 100 scales to 15.71, so screen x = -218.71. World z = 200 scales
    /// to 32.10, so screen y = 0 + 130 - 32.10 = 97.90.
    /// </summary>
    private void positionSprite(Sprite sprite, Vector3 vPos)
    {
        sprite.client.transform.position = new Vector3(mapXOffSet - vPos.x, mapYOffSet + 130f - vPos.z, 10f);

        DefaultSpriteUI.UpdatePositions();
        sprite.Transform();

    }

    /// <summary>
    /// Hides the tracked message and then shows "times up" without tracking it or checking
    /// hudIsVisible. Only HideAll or another SetHidden hides it again.
    /// </summary>
    public void ShowTimeUpMessage()
    {
        this.HideCurrentMessage();
        DefaultSpriteUI.SetHidden(this.GetUIElementByName(HUDMessages.TimesUp), false);
    }

    /// <summary>
    /// Same pattern as ShowTimeUpMessage, for the race-finished sprite.
    /// </summary>
    public void ShowGameFinished()
    {
        this.HideCurrentMessage();
        DefaultSpriteUI.SetHidden(this.GetUIElementByName(HUDMessages.RaceFinished), false);
    }

    /// <summary>
    /// Shows at most one tracked message at a time. If the HUD is hidden, it only hides the current
    /// message. Repeating the current key simply re-shows that sprite. A new key hides the old
    /// sprite first. An unknown key still becomes currentMsgKey but leaves currentMsg null, so
    /// nothing is shown.
    /// </summary>
    public void ShowMessage(string key)
    {

        if (!hudIsVisible)
        {
            this.HideCurrentMessage();
            return;
        }

        if ((key == currentMsgKey) && (currentMsg != null))
        {
            DefaultSpriteUI.SetHidden(currentMsg, false);
            return;
        }

        if (currentMsg != null)
        {
            DefaultSpriteUI.SetHidden(currentMsg, true);
        }

        currentMsgKey = key;
        currentMsg = GetUIElementByName(key);

        if (currentMsg != null)
        {
            DefaultSpriteUI.SetHidden(currentMsg, false);
        }
    }

    /// <summary>
    /// Resets currentMsg but keeps currentMsgKey. The next ShowMessage with the same key therefore
    /// looks the sprite up again rather than taking the early return.
    /// </summary>
    public void HideCurrentMessage()
    {
        if (currentMsg != null)
        {
            DefaultSpriteUI.SetHidden(currentMsg, true);
        }
        currentMsg = null;
    }

    /// <summary>
    /// Hides every dictionary sprite, including messages and countdown digits, deactivates the
    /// replay frame and overlay, and marks the HUD as not visible.
    /// </summary>
    public void HideAll()
    {
        hudIsVisible = false;
        foreach (KeyValuePair<string, Sprite> item in _spriteDictionary)
        {
            DefaultSpriteUI.SetHidden(item.Value, true);
        }

        replayGO.active = false;
        overlayGO.SetActiveRecursively(false);

        // Moves the marker far off the map. On phone track 0 with a ratio of 1, x becomes -203 +
        // 100000 × 0.157075 ≈ 15504.5.
        updatePlayer(0, new Vector3(-100000, -10000, -100000));
    }

    /// <summary>
    /// Public entry to the countdown. It starts from whatever countDownIndex holds, and Start sets
    /// that to 3.
    /// </summary>
    public void StartCountDown()
    {
        this.CountDownGame();
    }

    /// <summary>
    /// Starts from HideAll so no stale message stays visible, then reveals the core controls.
    /// gasType 0 swaps the throttle bar for the gas pedal. The needle is reset to 270°, and
    /// hudIsVisible is set last.
    /// </summary>
    public void ShowHUD()
    {
        HideAll();
        Sprite sprite = null;

        sprite = GetUIElementByName(BreakPaddel);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(MiniMap);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(MarkerArrow);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(SpeedHUD);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(AngleIndicator);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(ReverseButton);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(PauseHUD);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(CurrentScore);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(TotalScore);
        DefaultSpriteUI.SetHidden(sprite, false);
        sprite = GetUIElementByName(ThrottleBar);
        DefaultSpriteUI.SetHidden(sprite, false);
        // ThrottleBar was revealed just above. This branch re-hides it or leaves it shown, and
        // sets the gas pedal the opposite way.
        if (gasType == 0)
        {
            sprite = GetUIElementByName(GasPadel);
            DefaultSpriteUI.SetHidden(sprite, false);
            sprite = GetUIElementByName(ThrottleBar);
            DefaultSpriteUI.SetHidden(sprite, true);
            
        }
        else
        {
            sprite = GetUIElementByName(GasPadel);
            DefaultSpriteUI.SetHidden(sprite, true);
            sprite = GetUIElementByName(ThrottleBar);
            DefaultSpriteUI.SetHidden(sprite, false);
        }
        overlayGO.SetActiveRecursively(true);

        UpdateAngleMeter(0);
        hudIsVisible = true;
    }

    /// <summary>
    /// Each step hides the previous digit, spawns a sound/visual prefab, shows "CountDown" plus the
    /// index, decrements it and re-invokes itself 2 seconds later. Starting from 3, digits appear
    /// at t = 0, 2, 4 and 6 s. At 8 s the index is -1, the last digit is hidden and OnGameStart is
    /// sent to the GameController.
    /// </summary>
    private void CountDownGame()
    {
        if (countDownIndex < 0)
        {
            DefaultSpriteUI.SetHidden(spriteLoc, true);
            GameController.GetInstance().SendMessage("OnGameStart", new GameEvent(GameEvent.START_GAME));

        }
        else
        {
            if (spriteLoc != null)
            {
                DefaultSpriteUI.SetHidden(spriteLoc, true);
            }
            // Index 0 spawns the go prefab; indexes 3, 2 and 1 spawn the countdown prefab.
            if (countDownIndex == 0)
            {
                Instantiate(Resources.Load("Prefabs/InGame/goPrefab"));
            }
            else
            {
                Instantiate(Resources.Load("Prefabs/InGame/countDownPrefab"));
            }
            String imageName = "CountDown" + countDownIndex;
            spriteLoc = GetUIElementByName(imageName);
            DefaultSpriteUI.SetHidden(spriteLoc, false);
            countDownIndex--;
            // Invoke calls by method name, so renaming CountDownGame silently stops the countdown
            // after its first step.
            Invoke("CountDownGame", 2f);
        }
    }

    private void OnGameStart(Event evt)
    {

    }

    /// <summary>
    /// Clears the whole HUD when the game ends.
    /// </summary>
    private void OnGameEnd(Event evt)
    {
        this.HideAll();
    }

    /// <summary>
    /// Closes the pause menu that OnPauseTouch opened.
    /// </summary>
    private void OnGameResume(Event evt)
    {
        pauseMenuController.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Touch input is ignored until a GameController exists, and outside the countdown, running and
    /// finished states.
    /// </summary>
    void Update()
    {

        if (GameController.GetInstance() == null)
        {
            return;
        }

        if (GameController.GetInstance().GameCurrentState == GameState.GameCountDown || GameController.GetInstance().GameCurrentState == GameState.GameRunning || GameController.GetInstance().GameCurrentState == GameState.GameFinished)
        {
            this.CheckTouchInput();
        }

    }

    /// <summary>
    /// Maps every active touch onto the controls. Began presses each control whose rectangle holds
    /// the touch. Moved/Stationary lets a finger slide onto a free control, releasing what it held
    /// first. Any other phase releases every control held by that finger.
    /// </summary>
    private void CheckTouchInput()
    {

        for (int i = 0; i < Input.touchCount; i++)
        {

            Touch touch = Input.GetTouch(i);
            Vector2 pos = touch.position;
            // A new event payload is made for each touch. "target" is added and removed around
            // each dispatch, so the same dictionary can serve several overlapping rectangles
            // without Add throwing on a duplicate key.
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("touch", touch);


            // All five rectangles are tested, so a touch in overlapping areas presses each
            // matching control. Pause is claimed only here; sliding onto it never presses it.
            if (touch.phase == TouchPhase.Began)
            {
                for (int j = 0; j < touchRect.Length; j++)
                {
                    Rect r = touchRect[j];
                    if (r.Contains(pos))
                    {
                        d.Add("target", buttonSprite[j]);
                        if (j == 0 && gasType == 1) //Throttle Bar
                        {
                            throttleFingerIndex = touch.fingerId;
                            print("throttleFingerIndex Start: " + throttleFingerIndex);
                            OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        else if (j == 1) //Breakpaddle
                        {
                            breakFingerIndex = touch.fingerId;
                            print("breakFingerIndex: " + breakFingerIndex);
                            OnBreakTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        else if (j == 2) // Reverse Button
                        {
                            print("reverseFingerIndex: " + touch.fingerId);
                            reverseFingerIndex = touch.fingerId;
                            OnReverseTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        else if (j == 3) //Pause hud
                        {
                            pauseFingerIndex = touch.fingerId;
                            OnPauseTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        else if (j == 4 && gasType == 0) //Gas padel
                        {
                            print("gasPadelFingerIndex");
                            gasPadelFingerIndex = touch.fingerId;
                            OnGasPadelTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        d.Remove("target");
                    }
                }
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                // A held throttle finger sends MOUSE_MOVE to update the level. Any other match
                // claims the control only if it is free. Leaving a rectangle without entering a
                // free one keeps the held control active until the touch ends.
                for (int j = 0; j < touchRect.Length; j++)
                {
                    Rect r = touchRect[j];
                    if (r.Contains(pos))
                    {
                        d.Add("target", buttonSprite[j]);
                        if (j == 0 && throttleFingerIndex == touch.fingerId && gasType == 1)
                        {
                            OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_MOVE, d));
                        }
                        else if (j == 0 && throttleFingerIndex == -1 && gasType == 1)
                        {
                            // Releases whatever this finger already held, so one finger never
                            // drives two controls after sliding between areas.
                            ClearTouch(touch);
                            throttleFingerIndex = touch.fingerId;
                            print("throttleFingerIndex: " + throttleFingerIndex);
                            OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        else if (j == 1 && breakFingerIndex == -1)
                        {
                            ClearTouch(touch);
                            breakFingerIndex = touch.fingerId;
                            print("breakFingerIndex: " + breakFingerIndex);
                            OnBreakTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        else if (j == 2 && reverseFingerIndex == -1)
                        {
                            ClearTouch(touch);
                            reverseFingerIndex = touch.fingerId;
                            OnReverseTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        else if (j == 4 && gasPadelFingerIndex == -1 && gasType == 0)
                        {
                            ClearTouch(touch);
                            gasPadelFingerIndex = touch.fingerId;
                            OnGasPadelTouch(new MouseEvent(MouseEvent.MOUSE_DOWN, d));
                        }
                        d.Remove("target");
                    }
                }
            }
            else
            {
                // Runs on Ended or Canceled. The loop runs five times, and each pass releases at
                // most one control held by this finger. A finger holding several controls after a
                // multi-rectangle Began is therefore released from all of them.
                for (int j = 0; j < touchRect.Length; j++)
                {
                    d.Add("target", buttonSprite[j]);
                    if (j == 0 && throttleFingerIndex == touch.fingerId)
                    {
                        throttleFingerIndex = -1;
                        OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_UP, d));
                    }
                    else if (breakFingerIndex == touch.fingerId)
                    {
                        breakFingerIndex = -1;
                        OnBreakTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP, d));
                    }
                    else if (reverseFingerIndex == touch.fingerId)
                    {
                        reverseFingerIndex = -1;
                        OnReverseTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP, d));
                    }
                    else if (pauseFingerIndex == touch.fingerId)
                    {
                        pauseFingerIndex = -1;
                    }
                    else if (gasPadelFingerIndex == touch.fingerId)
                    {
                        gasPadelFingerIndex = -1;
                        OnGasPadelTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP, d));
                    }
                    d.Remove("target");
                }
            }

        }

    }

    /// <summary>
    /// Releases only the first control found for this finger, checked in the order throttle, brake,
    /// reverse, pause, gas pedal. Pause is simply freed without any event.
    /// </summary>
    private void ClearTouch(Touch touch)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("touch", touch);

        if (throttleFingerIndex == touch.fingerId)
        {
            d.Add("target", buttonSprite[0]);
            throttleFingerIndex = -1;
            OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_UP, d));
        }
        else if (breakFingerIndex == touch.fingerId)
        {
            d.Add("target", buttonSprite[1]);
            breakFingerIndex = -1;
            OnBreakTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP, d));
        }
        else if (reverseFingerIndex == touch.fingerId)
        {
            d.Add("target", buttonSprite[2]);
            reverseFingerIndex = -1;
            OnReverseTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP, d));
        }
        else if (pauseFingerIndex == touch.fingerId)
        {
            pauseFingerIndex = -1;
        }
        else if (gasPadelFingerIndex == touch.fingerId)
        {
            d.Add("target", buttonSprite[4]);
            gasPadelFingerIndex = -1;
            OnGasPadelTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP, d));
        }
        d.Remove("target");
    }

    /// <summary>
    /// Turns a throttle event into a level: DOWN and MOVE pick the first band holding the touch,
    /// while UP and EXIT keep level 0. It then swaps the bar to that frame and sends level / 7 to
    /// the player's motor.
    /// </summary>
    public void OnThrottleTouch(Event evt)
    {

        Vector2 pos = Vector2.zero;
        Dictionary<string, object> d = (Dictionary<string, object>)evt.Data;
        SpriteButton target = d["target"] as SpriteButton;
        Touch touch = (Touch)d["touch"];
        if (evt.Type != MouseEvent.MOUSE_EXIT)
        {
            pos = touch.position;
        }
        int i = 0;
        // The band search is skipped for MOUSE_UP, so i stays 0 and the bar falls back to frame 0.
        if (evt.Type == MouseEvent.MOUSE_DOWN || evt.Type == MouseEvent.MOUSE_MOVE)
        {
            //adjust touch to scale
            for (int j = 0; j < throttleTouchRect.Length; j++)
            {
                Rect r = throttleTouchRect[j];
                if (r.Contains(pos))
                {
                    i = j;
                    break;
                }
            }
        }
        Vector2 uvPos = DefaultSpriteUI.PixelCoordToUVCoord((int)throttleUVs[i].x, (int)throttleUVs[i].y);
        Vector2 newSize = DefaultSpriteUI.PixelSpaceToUVSpace((int)throttleUVs[i].width, (int)throttleUVs[i].height);
        // The UVs are changed only when the frame differs, avoiding an update on every Stationary
        // frame.
        if (target.standardLowerLeftUV != uvPos)
        {
            target.changeUV(uvPos, newSize, uvPos, newSize);
        }

        bool clear = false;
        if (evt.Type == MouseEvent.MOUSE_UP)
        {
            clear = true;
        }

        GameController gc = GameController.GetInstance();
        Player player = gc.GetPlayer();
        if (player != null)
        {
            // The level is scaled by 1/7, so the top band 6 gives about 0.857 and band 3 about
            // 0.429. MOUSE_UP sends 0 with clear = true.
            player.updateMotor(1f / throttleUVs.Length * i, clear);
        }

    }

    /// <summary>
    /// Sets mouseOver on button 1 and engages the player's brake. This handler and the ones below
    /// call GetPlayer without a null check, unlike OnThrottleTouch.
    /// </summary>
    public void OnBreakTouch(Event evt)
    {
        buttonSprite[1].mouseOver = true;
        GameController gc = GameController.GetInstance();
        gc.GetPlayer().updateBreak(true);
    }

    public void OnBreakTouchEnd(Event evt)
    {
        buttonSprite[1].mouseOver = false;
        GameController gc = GameController.GetInstance();
        gc.GetPlayer().updateBreak(false);
    }

    /// <summary>
    /// Stops automatic gearing and drives the motor at -0.4. Releasing stops auto gear again and
    /// sets the motor to 0.
    /// </summary>
    public void OnReverseTouch(Event evt)
    {
        buttonSprite[2].mouseOver = true;
        GameController gc = GameController.GetInstance();
        gc.GetPlayer().stopAutoGear();
        gc.GetPlayer().updateMotor(-0.4f, false);
    }

    public void OnReverseTouchEnd(Event evt)
    {
        buttonSprite[2].mouseOver = false;
        GameController gc = GameController.GetInstance();
        gc.GetPlayer().stopAutoGear();
        gc.GetPlayer().updateMotor(0.0f, false);
    }

    /// <summary>
    /// Gas pedal scheme: flags UpGear and starts the player's automatic motor update. Release
    /// clears the flag and stops it.
    /// </summary>
    public void OnGasPadelTouch(Event evt)
    {
        buttonSprite[4].mouseOver = true;
        GameController gc = GameController.GetInstance();
        gc.GetPlayer().UpGear = true;
        gc.GetPlayer().startAutoMotorUpdate();
    }

    public void OnGasPadelTouchEnd(Event evt)
    {
        buttonSprite[4].mouseOver = false;
        GameController gc = GameController.GetInstance();
        gc.GetPlayer().UpGear = false;
        gc.GetPlayer().stopAutoMotorUpdate();
    }

    /// <summary>
    /// Opens the pause menu and sends OnGamePause only while the game is running; during the
    /// countdown or after the finish a pause tap does nothing.
    /// </summary>
    public void OnPauseTouch(Event evt)
    {
        if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
        {
            pauseMenuController.gameObject.SetActiveRecursively(true);

            GameController.GetInstance().SendMessage("OnGamePause", new GameEvent(GameEvent.PAUSE_GAME));
        }
    }

    /// <summary>
    /// UIManager callbacks left empty, so sprite-level mouse events have no effect; all control
    /// handling comes from CheckTouchInput.
    /// </summary>
    public void OnMouseDown(Sprite sprite, Vector2 pos)
    {
    }

    public void OnMouseUp(Sprite sprite, Vector2 pos)
    {
    }

    public void OnMouseMoved(Sprite sprite, Vector2 pos)
    {
    }

    public void OnMouseExit(Sprite sprite)
    {
    }

    /// <summary>
    /// Forwards to the matching empty OnMouse handler only for touch indexes above zero; index 0 is
    /// ignored.
    /// </summary>
    public virtual void OnTouchDown(Sprite sprite, Vector2 pos, int touch)
    {
        if (touch > 0)
        {
            OnMouseDown(sprite, pos);
        }
    }

    public virtual void OnTouchUp(Sprite sprite, Vector2 pos, int touch)
    {
        if (touch > 0)
        {
            OnMouseUp(sprite, pos);
        }
    }

    public virtual void OnTouchMoved(Sprite sprite, Vector2 pos, int touch)
    {
        if (touch > 0)
        {
            OnMouseMoved(sprite, pos);
        }
    }

    public virtual void OnTouchExit(Sprite sprite, int touch)
    {
        if (touch > 0)
        {
            OnMouseExit(sprite);
        }
    }
}
