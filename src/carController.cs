/*
 * Drives a player car in a Unity racing game and turns its sideways sliding into drift score,
 * multipliers and lap progress. FixedUpdate picks which steps run from the game controller's
 * state: updatePhysics applies engine, brake, steering and grip forces, calcEngine turns the motor
 * input into force through gear ratios, and updateScore moves the drift state from DriftNone to
 * DriftStarted to DriftStage1. A timed endDrift call then banks the drift. HUD messages go through
 * ShowMessage, which ranks them by priority, and UpdateMessage banks, shows or drops the drift
 * score by message key; scoringLock is shared state that pauses scoring. Start must run first,
 * because it caches the transforms, audio sources, wheel pivots and lap flags that every later
 * step uses.
 */
using UnityEngine;

public class carController : MonoBehaviour, Player {

	private const TouchPhase touchBegan = TouchPhase.Began;
	private const TouchPhase touchMoved = TouchPhase.Moved;
	
	/// <summary>
	/// DriftStarted lasts while the slide is above DRIFT_CUTOFF; DriftStage1 is the grace period
	/// after the slide drops, ended either by endDrift firing or by the slide coming back.
	/// </summary>
	private enum DriftState :int
	{
		DriftNone = 0,
		DriftStarted,
		DriftStage1
	};

	private enum ZoneState :int
	{				
		ZoneNone = 0,
		ZoneActive		
	};

	/// <summary>
	/// Records which bonus last raised driftCombo. NoCombo means the drift is scored at multiplier
	/// 1 and banked by CalculateNonComboScore rather than by endDrift.
	/// </summary>
	private enum ComboType :int
	{
		SpeedBonus = 0,
		AngleBonus,
		ZoneBonus,
		NoCombo
	}

	/// <summary>
	/// Largest driftCombo times driftScore banked by endDrift.
	/// </summary>
	public int bestCombo;
	/// <summary>
	/// Highest speedometer value shown, i.e. mySpeed cast to int and then doubled.
	/// </summary>
	public int topSpeed;
	private bool queryUserInput;
	private Transform myTransform;
	private Rigidbody myBody;
	private float mySpeed;
	/// <summary>
	/// Steering input from device tilt, or from the Steer setter, unscaled by the steering factor.
	/// </summary>
	public float horizontal;
	private float myMass;
	private float handbrake;
	private float handbrakeFactor;	
	
	private float myAngle;	
	
	public bool grounded;	
	private bool deviceTest = true;
	private bool automaticGearbox = true;
	private bool ebrake;
	
	private float engineRPM;
	private float turnSpeed = 0.01f;
	private float brake;
	private float motor;
	private float wheelRPM;
	private int gear;
	private float rev;
	private Vector3 brakeForce;
	/// <summary>
	/// Sideways velocity along the car's right axis; updateScore overwrites it with its absolute
	/// value until the next physics step recomputes it.
	/// </summary>
	private float slideSpeed;
	/// <summary>
	/// Tilt on the device y axis within plus or minus this value reads as no steering.
	/// </summary>
	private float deadZone = 0.05f;
	/// <summary>
	/// Lateral grip used above 11 speed units; Start replaces this default from CONST.
	/// </summary>
	private float wheelGrip = 0.2f;
	private wheelData[] wheels;
	
	//car specs
	private int minRPM = 700;
	private int maxRPM = 6000;
	private int maxTorque = 70;
	private int shiftDownRPM = 2500;
	private int shiftUpRPM = 5500;
	private int numberOfGears = 5;
	/// <summary>
	/// Indexed directly by gear in calcEngine; automaticTransmission keeps gear at most
	/// numberOfGears minus 1, which is 4.
	/// </summary>
	private float[] gearRatios = new float[5] { 2.66f, 1.78f, 1.30f, 1.0f, 0.50f };
	private float finalDriveRatio = 3.4f;
	public float wheelRadius = 0.6f;
	private float maxBrakeAccel = 10;
	
	
	//drifting
	private Transform[] wheelT = new Transform[4];
	
	public int driftScore;
	private int driftCounter;
	private DriftState driftState;
	private ComboType currentCombo = ComboType.NoCombo;
	/// <summary>
	/// Multiplier applied to driftScore; it only rises during a drift and goes back to 1 when a
	/// drift is banked or dropped.
	/// </summary>
	public int driftCombo = 1;		
	public float DRIFT_CUTOFF = 10f;
	public float SPEED_CUTOFF_MIN = 50f;
	public float ANGLE_CUTOFF_MIN = 15f;	
	public float ZONE_CUTOFF_MIN = 1f;
	public float CLEAN_CUTOFF_MIN = 1000f;
	
	private int speedCounter;
	private int angleCounter;
	private int zoneCounter;
	
	/// <summary>
	/// Time.time when the car entered a zone trigger; the whole seconds since then become
	/// zoneCounter.
	/// </summary>
	private float zoneStartTime;
	private ZoneState zoneState;
	
	private float LowPassFilterFactor;
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 accelDelta;		

	/// <summary>
	/// Eases toward targetTrackDirection, which checkpoint triggers set; the car's yaw against it
	/// drives the angle meter and wrong-way detection.
	/// </summary>
	private Vector3 currentTrackDirection = Vector3.zero;
	private Vector3 targetTrackDirection = Vector3.zero;
	
	//Lap
	private int totalLap = 2;
	private int currentLap = 1;
	private GameController _gameController;
	
	//Sound
	private AudioSource idleSound;
	private AudioSource screecher;
	private AudioSource blowoff;
	private ParticleEmitter tireSmoke;
	
	private bool _emitTireSmoke = true;
	private bool playBlow=false;
	
	
	private float _steeringFactor = 1f;
	
	//HUD
	public HUDController hudController;
	
	//wrongway
	private bool isWrongWay = false;
	
	//PRacticeMode - dont count laps
	private bool isPracticeMode = false;
	
	//multup crowd sound
	private int _playCrowdSound = 1;
	/// <summary>
	/// Recording starts when a drift begins and stops when that drift is banked or dropped.
	/// </summary>
	private Recorder recRef;	
	
	/// <summary>
	/// Step counter from 0 to 7 that startAutoMotorUpdate uses to ramp the motor in sevenths.
	/// </summary>
	private int gearIndex;
	private bool upGear = true;
	private MessagePack currentMsg;
	
	// Use this for initialization
	void Start () 
	{
		// Only devices outside the fast, ultra and medium classes turn tire smoke off.
		if(CONST.DEVICE_CLASS == DeviceClass.FastDevice || CONST.DEVICE_CLASS == DeviceClass.UltarDevice)
		{
			_emitTireSmoke = true;
		}
		else if (CONST.DEVICE_CLASS == DeviceClass.MediumDevice)
		{
			_emitTireSmoke = true;
		}
		else
		{
			_emitTireSmoke = false;
		}
		
		
		// These CONST reads overwrite the field initializers, so those defaults only matter before
		// Start.
		totalLap = CONST.LAP_COUNT;
		hudController = HUDController.GetInstance();
		turnSpeed = CONST.TURN_SPEED;
		wheelGrip = CONST.WHEEL_GRIP;		
		finalDriveRatio = CONST.DRIVE_RATIO;
		maxTorque = CONST.MAX_TORQUE;
		shiftUpRPM = CONST.SHIFT_UP_RPM;
		shiftDownRPM = CONST.SHIFT_DOWN_RPM;

		myTransform = transform; 
		myBody = rigidbody;
		myMass = myBody.mass;
		gear = 1;
	
		setEnableUserInput(true);
		
		_gameController = FindObjectOfType(typeof(GameController)) as GameController;
		_gameController.SetPlayer(this, myTransform);
		setUpWheels();
		
		carBody = GameObject.Find("car_body").transform;
		screecher = GameObject.Find("skidSound").GetComponent("AudioSource") as AudioSource;
		blowoff = GameObject.Find("blowoff_valve").GetComponent("AudioSource") as AudioSource;
		tireSmoke = GameObject.Find("tireSmoke").GetComponent("ParticleEmitter") as ParticleEmitter;			

		idleSound = GameObject.Find("idle_sound").GetComponent("AudioSource") as AudioSource;
		
		blowoff.Stop();
		screecher.Stop();
		
		
		audio.clip = Resources.Load("Audio/InGame/"+CONST.ENGINE_SOUND, typeof(AudioClip)) as AudioClip;
		audio.loop = true;
		audio.Play();
		
		// updateSpeedo reschedules itself every 0.5 s until Cleanup cancels it.
		Invoke("updateSpeedo", 0.5f);
		
		// The stored level is on a 0 to 10 scale with a default of 8, so it becomes a volume of
		// 0.8.
		float sfxVolumeLevel = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8f) * 0.1f;
		audio.volume = sfxVolumeLevel;
		screecher.volume = sfxVolumeLevel;
		blowoff.volume = sfxVolumeLevel;
		idleSound.volume = sfxVolumeLevel;
		
		// Starting with the car's own forward gives a track angle of 0, so wrong way cannot
		// trigger before the first checkpoint.
		currentTrackDirection = transform.TransformDirection(Vector3.forward);
		
		//Lap
		hudController.LapCountText.text = currentLap.ToString()+"/"+totalLap.ToString();
		
		recRef = (Recorder)GetComponent(typeof(Recorder));

		//PRacticeMode - dont count laps
		string driftType = PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);
		// Practice mode shows "Lap n" with no total and never ends the race on laps.
		if(driftType == CONST.DRIFT_TYPE2)
		{
			isPracticeMode = true;
			hudController.LapCountText.text = "Lap "+currentLap;	
		}
		
		hudController.updatePlayer(transform.eulerAngles.y, transform.position);		
		//Lap Check
		_lapCheck = new bool[_gameController.LapPointList.Count];
		
		_playCrowdSound = PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE, 1);
		
		// _lapCheck holds one flag per lap point and must be sized to LapPointList before this
		// loop.
		ResetLapCheck();
		
		// With the default sensitivity of 5 the factor equals CONST.STEERING_FACTOR; a value of
		// 10, if the clamp allows it, doubles it.
		float steeringSensitivity = Mathf.Clamp(PlayerPrefs.GetFloat(CONST.KEY_STEERING_SENSITIVITY, 5f), CONST.STEERING_MIN, CONST.STEERING_MAX);
		_steeringFactor = (steeringSensitivity/5f)*CONST.STEERING_FACTOR;
	}
	
	void OnGameStart(Event evt)
	{
		screecher.loop = true;
		screecher.Play();
		idleSound.Stop();
	}
	
	/// <summary>
	/// Mutes every source and sets timeScale to 0, which stops FixedUpdate and the Invoke timers
	/// until resume.
	/// </summary>
	void OnGamePause(Event evt)
	{		
		tireSmoke.emit = false;
		
		float sfxVolumeLevel = 0;
		
		if(audio)
		{
			audio.volume = sfxVolumeLevel;
		}
		
		if(screecher)
		{
			screecher.volume = sfxVolumeLevel;
		}
		
		if(blowoff)
		{
			blowoff.volume = sfxVolumeLevel;
		}
		
		if(idleSound)
		{
			idleSound.volume = sfxVolumeLevel;
		}
		
		Time.timeScale = 0;
	}
	
	void OnGameResume(Event evt)
	{
		float sfxVolumeLevel =  PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8f) * 0.1f;
		
		if(audio)
		{
			audio.volume = sfxVolumeLevel;
		}
		
		if(screecher)
		{
			screecher.volume = sfxVolumeLevel;
		}
		
		if(blowoff)
		{
			blowoff.volume = sfxVolumeLevel;
		}
		
		if(idleSound)
		{
			idleSound.volume = sfxVolumeLevel;
		}
		
		Time.timeScale = 2;
	}
	
	/// <summary>
	/// PlayBlowOff and updateMotor test blowoff before use, so nulling it stops later blow-off
	/// sounds.
	/// </summary>
	void OnGameEnd(Event evt)
	{
		Destroy(blowoff.gameObject);
		Destroy(idleSound.gameObject);
		Destroy(screecher.gameObject);
		
		blowoff = null;
		idleSound = null;
		screecher = null;
	}
	
	/// <summary>
	/// Banks any pending drift into the total and cancels every self-rescheduling Invoke.
	/// </summary>
	private void Cleanup()
	{
		stopAutoGear();
		HideCurrentMessage();
		// This must follow HideCurrentMessage, which clears scoringLock.
		scoringLock = true;
		CancelInvoke("updateSpeedo");
		CancelInvoke("endDrift");
		CancelInvoke("ShowWrongWay");
		CancelInvoke("CalculateNonComboScore");
		CancelInvoke("startAutoMotorUpdate");
		if(driftCombo > 0 && driftScore > 0)
		{
			_gameController.TotalScore = _gameController.TotalScore + driftScore * driftCombo; 
			hudController.TotalScoreText.text = _gameController.TotalScore.ToString();			
		}
	}
	
	/// <summary>
	/// grounded is forced true every step, so calcEngine always takes its wheel-driven branch
	/// unless gear is 0.
	/// </summary>
	void FixedUpdate()
	{
		// During the countdown the engine and sound run but updatePhysics does not, so no force
		// reaches the body.
		if(_gameController.GameCurrentState == GameState.GameCountDown)
		{
			grounded = true;
			calcEngine();
			updateSFX();
			updateScore();
		}
		
		// calcEngine runs here and again inside updatePhysics, so automaticTransmission can shift
		// twice in one step.
		if(_gameController.GameCurrentState == GameState.GameRunning)
		{
			grounded = true;
			updatePhysics();
			calcEngine();
			updateWheels();
			updateSFX();
			updateScore();
			
			Check_If_Car_Is_Flipped();
		}
		
		// After the finish the car keeps its physics and sound but no longer scores.
		if(_gameController.GameCurrentState == GameState.GameFinished)
		{
			//stop car
			grounded = true;
			updatePhysics();
			calcEngine();
			updateWheels();
			updateSFX();
		}
		
		// Replays only spin the wheel meshes; the body is moved elsewhere.
		if(_gameController.GameCurrentState == GameState.GameReplay)
		{
			updateWheels();
		}
	}
	
	private void updateSpeedo()
	{
		// The cast applies before the doubling, so a speed of 12.7 shows as 24, not 25.
		int currentSpeed = (int)mySpeed * 2;
		
		if(currentSpeed < 0)
		{
			currentSpeed = 0;
		}
		
		hudController.SpeedoText.text = currentSpeed.ToString();
		Invoke("updateSpeedo", 0.5f);

		if(topSpeed < currentSpeed)
		{
			topSpeed = currentSpeed;
		}
	}
	
	void LateUpdate()
	{
		if(_gameController.GameCurrentState == GameState.GameRunning)
		{		
			checkInput();
		
			// Using deltaTime as the Slerp fraction turns the car's reference direction gradually
			// toward a new checkpoint's direction instead of snapping.
			currentTrackDirection = Vector3.Slerp(currentTrackDirection, targetTrackDirection, Time.deltaTime);
			Vector3 relative = transform.InverseTransformDirection(currentTrackDirection);
			// Atan2 of the track direction in car space gives a signed yaw from -180 to 180
			// degrees; 0 means the nose follows the track and positive means the track lies to the
			// right.
			float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;

			myAngle = GameUtil.ClampAngle(angle, -360f, 360f);
			
			hudController.UpdateAngleMeter(myAngle);
			
			// The isWrongWay flag makes show and hide run once per crossing of the 130 degree
			// limit, not every frame.
			if(myAngle > 130f || myAngle < -130f)
			{
				if(!isWrongWay)
				{
					isWrongWay = true;
					ShowWrongWay();
				}
			}
			else
			{
				if(isWrongWay)
				{
					isWrongWay = false;
					HideWrongWay();
				}
			}
		}
		
		if(_gameController.GameCurrentState == GameState.GameFinished)
		{
			checkInput();
		}
		
		// Body roll: speedFactor goes from 0 to 1 with the shown speed; roll is the suspension
		// limit times speedFactor times the scaled steer, then pulled toward 0 by stiffness times
		// speedFactor. At half the top speed with full steer, roll starts at half the limit before
		// the pull.
		speedFactor = Mathf.Clamp01(mySpeed*2 / CONST.CAR_MAX_POSSIBLE_SPEED);
		maxAngleLimit = CONST.MAX_SUSPENSION_SIDE * speedFactor;
		wantedAngle = maxAngleLimit * horizontal * _steeringFactor;
		wantedAngle = Mathf.Lerp(wantedAngle, 0f, CONST.STIFFNESS_SIDE * speedFactor);
		
		carBody.eulerAngles = new Vector3(carBody.eulerAngles.x, carBody.eulerAngles.y, wantedAngle);
	}
	
	Transform carBody;
	float wantedAngle;
	float maxAngleLimit;
	float speedFactor;
	
	/// <summary>
	/// The wheelT order is FL, RL, FR, RR; the front wheels get steer pivots so that the steering
	/// yaw on the pivot and the spin on the mesh do not mix.
	/// </summary>
	private void setUpWheels()
	{
		wheelT[0] = GameObject.Find("wheel_FL_mesh").transform;
		wheelT[1] = GameObject.Find("wheel_RL_mesh").transform;
		wheelT[2] = GameObject.Find("wheel_FR_mesh").transform;
		wheelT[3] = GameObject.Find("wheel_RR_mesh").transform;
		
		frontLeftSteer = SetupSteerWheel(wheelT[0]);
		frontRightSteer = SetupSteerWheel(wheelT[2]);
	}
	
	private GameObject frontLeftSteer;
	private GameObject frontRightSteer;
	
	/// <summary>
	/// The new pivot takes the wheel's pose and old parent, and the wheel is then reparented under
	/// it, so the wheel's world pose does not change.
	/// </summary>
	private GameObject SetupSteerWheel(Transform wheelTransform)
	{
		GameObject steerObject = new GameObject(wheelTransform.name + " Steer Column");
		steerObject.transform.position = wheelTransform.position;
		steerObject.transform.rotation = wheelTransform.rotation;
		steerObject.transform.parent = wheelTransform.parent;
		wheelTransform.parent = steerObject.transform;
		
		return steerObject;		
	}
	
	/// <summary>
	/// The front pivots steer only while running; every wheel spins in all states.
	/// </summary>
	private void updateWheels()
	{
		if(_gameController.GameCurrentState == GameState.GameRunning)
		{
			// Full steer of 1 turns the front wheels 40 degrees.
			frontLeftSteer.transform.localEulerAngles = new Vector3(0f, 	horizontal*40f, 0f);
			frontRightSteer.transform.localEulerAngles = new Vector3(0f, 	horizontal*40f, 0f);
			
			// Spin is mySpeed over the radius in rad/s, converted to degrees per frame; speed 6
			// with radius 0.6 gives 10 rad/s, about 573 degrees per second. mySpeed is never
			// negative, so the spin does not reverse in reverse.
			wheelT[0].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			wheelT[1].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			wheelT[2].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			wheelT[3].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
		}
		else
		{
			wheelT[0].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			wheelT[1].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			wheelT[2].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			wheelT[3].Rotate(-Vector3.left * (mySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
		}
	}
	
	private void setEnableUserInput(bool state)
	{
		queryUserInput = state;
	}
	
	private void updateSFX()
	{ 
		// The screech needs a slide above 2, and smoke a slide above 5.
		float fSlide = Mathf.Abs(slideSpeed); 
	
		if (fSlide > 2 && grounded)
		{
			float sfxVolumeLevel =  PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8f) * 0.1f;
			// A slide of 4 at volume level 0.8 gives (0.4 + 0.4) times 0.8, which is 0.64.
			screecher.volume = (0.4f + 0.1f*fSlide) * sfxVolumeLevel;
			screecher.pitch = 0.7f + 0.01f*fSlide;
			
			if(fSlide > 5f)
			{
				tireSmoke.emit = _emitTireSmoke;
			}
		}
		else
		{
			screecher.volume = 0.0f;
			tireSmoke.emit = false;
		}
		
		// Motor 1 at 3000 of 6000 RPM gives 0.5 + 0.2 + 0.4, a pitch of 1.1; in gear 0 the pitch
		// follows road speed instead.
		float enginePitch = 0.5f + 0.2f * motor + 0.8f * engineRPM / maxRPM;
		if (enginePitch < 0.0f)
			enginePitch = -enginePitch;
		if (gear == 0)
			audio.pitch = 0.7f + 0.05f*mySpeed;
		else
			audio.pitch = enginePitch;
	}

	
	/// <summary>
	/// The getter scales by the steering factor but the setter stores the raw value, so a get after
	/// a set returns the value times _steeringFactor.
	/// </summary>
	public float Steer
	{
		get{ return horizontal * _steeringFactor; } 
		set{ horizontal = value; }
	}
	
	public float MySpeed
	{
		get{ return mySpeed;}
		set { mySpeed = value; }
	}
	
	public bool UpGear
	{
		get { return upGear; }
		set { upGear = value; }
	}
	
	public void stopAutoGear()
	{		
		gearIndex = 0;
	}
	
	/// <summary>
	/// Each call moves gearIndex one step and reschedules itself. Going up sets the motor to
	/// gearIndex sevenths times 1.5 and reaches 1.5 at step 7. The chain stops going up once
	/// gearIndex passes 6, and going down once it reaches 0.
	/// </summary>
	public void startAutoMotorUpdate()
	{
		MonoBehaviour.print("gearIndex: "+gearIndex+" Gear Dir: "+upGear);
		if(upGear && gearIndex <= 6)
		{
			gearIndex++;
			updateMotor(0.14285715f*gearIndex, false);
			CancelInvoke("startAutoMotorUpdate");
			Invoke("startAutoMotorUpdate", CONST.AUTO_UPDATE_INTERVAL);
		}
		else if(!upGear && gearIndex > 0)
		{
			// The downward ramp only counts down; the motor stays at the 0 set by
			// stopAutoMotorUpdate.
			gearIndex--;
			CancelInvoke("startAutoMotorUpdate");
			Invoke("startAutoMotorUpdate", CONST.AUTO_UPDATE_INTERVAL);
		}
	}
	
	/// <summary>
	/// On release the motor drops to 0 at once, the ramp turns downward, and a blow-off sound is
	/// queued 1 s later.
	/// </summary>
	public void stopAutoMotorUpdate()
	{
		CancelInvoke("startAutoMotorUpdate");
		UpGear = false;
		gearIndex--;
		gearIndex = Mathf.Clamp(gearIndex, 0, 7);

		updateMotor(0f, true);
		Invoke("startAutoMotorUpdate", CONST.AUTO_UPDATE_INTERVAL);
	}
	
	public void updateMotor(float dm, bool touchEnd)
	{
		// Input from 0 to 1 becomes a motor value from 0 to 1.5.
		motor = dm*1.5f;
		if(touchEnd && blowoff)
		{
			Invoke("PlayBlowOff", 1f);
		}
	}
	
	void PlayBlowOff()
	{
		if(blowoff)
		{
			blowoff.Play();
		}	
	}
	
	public void updateBreak(bool db)
	{
		ebrake = db;
	}
	
	private MessagePack comboMsgpack;
	private bool scoringLock;
		
	private void checkInput() 
	{
		// Device y-axis tilt, with its sign flipped, is the steering; accel.y of -0.3 gives
		// horizontal 0.3.
		Vector3 accel = Input.acceleration;

		if(accel.y > deadZone || accel.y < -deadZone)
		{
			horizontal = -accel.y;
		}
		else
		{
			horizontal = 0;
		}
		
		hudController.updatePlayer(transform.eulerAngles.y, transform.position);
	}
	
	
	private void updatePhysics()
	{
		// Velocity is flattened to the ground plane so that bumps and falls do not count as speed
		// or slide.
		Vector3 right = myTransform.right;
		Vector3 velocity = myBody.velocity;
		Vector3 velocity2 = new Vector3(velocity.x, 0f, velocity.z);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		Vector3 forward2 = Vector3.Normalize( new Vector3(forward.x, 0.0f, forward.z) );
		
		// The positive direction is sliding toward the car's right.
		slideSpeed = Vector3.Dot(right, velocity2);
		
		mySpeed = velocity2.magnitude;
		
		Vector3 localUp = myTransform.up;
		
		// wheelRPM uses the full 3D speed times 30 and is what calcEngine reads.
		wheelRPM = velocity.magnitude * 60f * 0.5f;
		// Mathf.Sign returns 1 for zero, so a stopped car counts as moving forward.
		rev=Mathf.Sign(Vector3.Dot(velocity2,forward2));//check forward/backward
		
		handbrakeFactor = 1f + handbrake * 3f;
		
		// From gear 0 the car returns to first when it is rolling forward or almost stopped and
		// the brake is above 0.1.
		if (gear==0)
		{		
			if (rev>0 || mySpeed<0.5f)
			{	
				if (brake>0.1f)
				{
				gear=1;
				}
			}
		}
		
		
		Vector3 motorForce = forward2 * calcEngine();
		
		
		// Brake input is capped at 1, so the braking deceleration never exceeds maxBrakeAccel.
		float total_brake = brake + handbrake * 0.5f;
		if (total_brake > 1)
			total_brake=1;
		
		brakeForce = -velocity2.normalized * total_brake * rigidbody.mass * maxBrakeAccel;
		
		
		if (grounded)
		{
			myBody.AddForce(motorForce + brakeForce);
			
			// Steering strength grows with speed and is full from 20 units up; at speed 10 with
			// full steer it is 0.5.
			float tempHoriz = horizontal*(mySpeed*0.05f);
			if(tempHoriz>1.0)
				tempHoriz = 1.0f;
			if(tempHoriz<-1.0)
				tempHoriz = -1.0f;
			
			// rev is always 1 or -1, so this flips steering only when the car moves backward.
			if(rev<0.1)
				tempHoriz = -tempHoriz;
			
			myBody.AddTorque(localUp * turnSpeed * tempHoriz * myMass * 100f * _steeringFactor);
			
			// Grip is 2 below 11 units and wheelGrip above; the e-brake above 10 units cuts it to
			// a tenth, which lets the rear step out.
			float thisGrip;
			if(mySpeed < 11f)
			{
				thisGrip = 2;
			}
			else
			{
				thisGrip = wheelGrip;
			}
			if(ebrake && mySpeed > 10f)
			{
				thisGrip = thisGrip*0.1f;
			}
			
			// The lateral force opposes the slide, scaled by mass and grip, and pulls the car back
			// toward its heading.
			myBody.AddForce(right*(-slideSpeed * myMass * thisGrip));
		}
	}

	/// <summary>
	/// Scoring pauses while the car goes the wrong way, while a message holds the lock, and during
	/// replays.
	/// </summary>
	void updateScore()
	{		
		if(isWrongWay || scoringLock || _gameController.GameCurrentState == GameState.GameReplay)
		{
			return;
		}
		
		slideSpeed = Mathf.Abs(slideSpeed);
		
		// Above the cutoff, the first step starts a drift and begins recording.
		if(slideSpeed > DRIFT_CUTOFF)
		{
			if(driftState == DriftState.DriftNone && !isWrongWay)
			{
				driftState = DriftState.DriftStarted;				
				recRef.startRecording();
			}
			else if(driftState == DriftState.DriftStarted && driftCombo > 1)
			{
				// Score builds in this branch only once a bonus has raised the multiplier above 1.
				// The combo message is made again when nothing or a different message is shown, or
				// when the combo type has changed; its auto-update keeps the HUD multiplier
				// current.
				driftScore += (int)slideSpeed;				
				
				if(comboMsgpack == null || comboMsgpack != currentMsg || comboMsgpack.msgToShow != currentCombo.ToString())
				{
					comboMsgpack = new MessagePack();
					comboMsgpack.msgKey = MessageKey.BONUS;
					comboMsgpack.msgToShow = currentCombo.ToString();
					comboMsgpack.msgPriority = MessagePriority.Priority1;
					comboMsgpack.msgDisplayTime = CONST.DISPLAY_DELAY;
					comboMsgpack.msgAutoUpdate = true;
					comboMsgpack.msgAutoClear = false;
					
					ShowMessage(comboMsgpack);
				}
			}
			else if(driftState == DriftState.DriftStage1)
			{
				// Sliding again during the grace period resumes the drift and cancels the pending
				// end.
				driftState = DriftState.DriftStarted;
				CancelInvoke("endDrift");
			}
		}
		else if(driftState == DriftState.DriftStarted)
		{
			// The slide has dropped: endDrift is queued after COMBO_DELAY unless sliding comes
			// back first.
			driftState = DriftState.DriftStage1;
			CancelInvoke("endDrift");
			Invoke("endDrift", CONST.COMBO_DELAY);
		}
		else
		{
			// Outside any drift, an active zone is dropped so that its time cannot carry into the
			// next drift.
			if(driftState != DriftState.DriftStage1 && zoneState == ZoneState.ZoneActive)
			{
				zoneState = ZoneState.ZoneNone;
			}
		}

		if(driftState != DriftState.DriftNone)
		{
			// The speed bonus counts whole tens of shown speed above SPEED_MIN; 35 above gives 3.
			// The integer division truncates before RoundToInt runs.
			if(mySpeed * 2 > CONST.SPEED_MIN)
			{				
				int driftSpeed = (int)(mySpeed*2 - CONST.SPEED_MIN);
				speedCounter = Mathf.RoundToInt(driftSpeed/10); 
				
				if(speedCounter > driftCombo)
				{
					driftCombo = speedCounter;
					currentCombo = ComboType.SpeedBonus;
				}				
			}

			// Angles above 90 wrap by 90; negative angles pass through unchanged.
			int driftAngle = (int)(myAngle > 90? myAngle % 90 : myAngle);
			if(driftAngle > CONST.ANGLE_MIN)
			{				
				int tmpDriftAngle = (int)(driftAngle - CONST.ANGLE_MIN);	
				// Each full 15 degrees beyond ANGLE_MIN adds one, so 40 beyond gives 2.
				angleCounter = Mathf.RoundToInt(tmpDriftAngle/15); 
				
				if(angleCounter > driftCombo)
				{
					driftCombo = angleCounter;
					currentCombo = ComboType.AngleBonus;
				}
			}
			
			
			if(zoneState == ZoneState.ZoneActive)
			{
				// The zone bonus counts whole seconds spent in the zone.
				zoneCounter = Mathf.RoundToInt(Time.time - zoneStartTime);
				if(zoneCounter > driftCombo)
				{
					driftCombo = zoneCounter;
					currentCombo = ComboType.ZoneBonus;
				}
			}
			
			
			//Score
			
			
			if(currentCombo == ComboType.NoCombo 
				&& driftState == DriftState.DriftStarted)
			{
				// A drift with no bonus scores at multiplier 1, and each step restarts a 1.5 s
				// timer that banks it.
				driftCombo = 1;
				driftScore += (int)slideSpeed;
				displayNonComboScore(driftCombo, driftScore);
			}
		}
	}
	
	private void cancelDrift()
	{
		// On a collision, the lost-points message appears only for a combo drift with a positive
		// total; the drift is then dropped without banking.
		int totalDriftScore =  driftCombo * driftScore;
		if(totalDriftScore > 0 && !isWrongWay && currentCombo != ComboType.NoCombo)
		{
			MessagePack newMsg = new MessagePack();
			newMsg.msgKey = MessageKey.POINT_LOST;
			newMsg.msgToShow = HUDMessages.PointsLost;
			newMsg.msgPriority = MessagePriority.Priority4;
			newMsg.msgDisplayTime = CONST.DISPLAY_DELAY;
			newMsg.msgAutoUpdate = false;
			newMsg.msgAutoClear = true;
			
			ShowMessage(newMsg);
		}
		
		StopDrifting();
	}
	
	private void StopDrifting()
	{
		// Drops the drift unbanked and resets its state for the next one.
		recRef.stopRecording();
		driftState = DriftState.DriftNone;
		currentCombo = ComboType.NoCombo;
		zoneState = ZoneState.ZoneNone;
		driftScore = 0;
		driftCombo = 1;
		zoneStartTime = 0f;
	}
	
	private void endDrift()
	{
				
		// Banks only a combo drift still in its grace period. The total is added by UpdateMessage,
		// which ShowMessage calls before driftScore is cleared below, so this order must stay.
		if(driftState == DriftState.DriftStage1 && driftScore > 1 && currentCombo !=  ComboType.NoCombo )
		{
			if(bestCombo < (driftCombo*driftScore))
			{
				bestCombo = (driftCombo*driftScore);
			}
			
			driftState = DriftState.DriftNone;
			CancelInvoke("endDrift");
			
			MessagePack newMsg = new MessagePack();
			newMsg.msgKey = MessageKey.COMBO;
			newMsg.msgToShow = HUDMessages.Combo; 
			newMsg.msgPriority = MessagePriority.Priority2;
			newMsg.msgDisplayTime = CONST.DISPLAY_DELAY;
			newMsg.msgAutoUpdate = false;
			newMsg.msgAutoClear = true;
			
			ShowMessage(newMsg);
			if(driftCombo * driftScore >= CONST.COMBO_SOUND_THES 
				&& _playCrowdSound == 1)
			{
				GameObject crowdSound = Instantiate(Resources.Load("Prefabs/InGame/ComboSound")) as GameObject;
				crowdSound.transform.position = Camera.main.transform.position;
				crowdSound.transform.parent = Camera.main.transform;
			}

			driftScore = 0;
			driftCombo = 1;
			
			recRef.stopRecording();
		}
		
		// The combo and zone reset on every call, whether or not anything was banked.
		currentCombo = ComboType.NoCombo;
		zoneState = ZoneState.ZoneNone;		
		zoneStartTime = 0f;
	}
		
	private void ShowMessage(MessagePack newMsg)
	{
		// && binds tighter than ||, so with no current message anything is shown; otherwise it
		// needs equal or higher priority and different text; a combo may repeat, as showing it
		// banks its drift.
		if(currentMsg == null || newMsg.msgPriority >= currentMsg.msgPriority && (newMsg.msgToShow != currentMsg.msgToShow || newMsg.msgKey == MessageKey.COMBO))
		{
			// HideCurrentMessage clears scoringLock; the new message's UpdateMessage may set it
			// again.
			HideCurrentMessage();
			currentMsg = newMsg;
			
			CancelInvoke("UpdateMessage");
			CancelInvoke("HideCurrentMessage");
			
			hudController.ShowMessage(newMsg.msgToShow);			
			UpdateMessage();

			if(newMsg.msgAutoClear)
			{
				// Only auto-clear messages hide on a timer; the others stay until they are
				// replaced or hidden.
				Invoke("HideCurrentMessage", newMsg.msgDisplayTime);
			}
		}
	}
	
	
	private void UpdateMessage()
	{
		if(currentMsg == null)
			return;
		
		// What happens depends on the message key: BONUS shows the live total, COMBO banks it, and
		// the others lock scoring.
		int totalDriftScore =  driftCombo * driftScore;
		if(currentMsg.msgKey == MessageKey.BONUS )
		{
			hudController.ScoreText.text = string.Empty;
			hudController.DriftText.text = "x"+driftCombo.ToString()+" MULTIPLIER";
			hudController.CurrentScoreText.text = totalDriftScore.ToString();
		}
		
		if(currentMsg.msgKey == MessageKey.COMBO)
		{
			hudController.DriftText.text = string.Empty;
			hudController.CurrentScoreText.text = "0";
			hudController.ScoreText.text = totalDriftScore.ToString();
			
			// COMBO messages do not auto-update, so this addition runs once per banked drift.
			_gameController.TotalScore = _gameController.TotalScore + driftScore * driftCombo; 
			hudController.TotalScoreText.text = _gameController.TotalScore.ToString();
		}
		
		// Scoring stays locked until the message auto-clears.
		if(currentMsg.msgKey == MessageKey.POINT_LOST)
		{
			scoringLock = true;
			hudController.CurrentScoreText.text = "0";
			hudController.ScoreText.text = totalDriftScore.ToString();
		}

		// Off-track drops the drift unbanked after showing what was lost.
		if(currentMsg.msgKey == MessageKey.OFF_TRACK)
		{
			scoringLock = true;
			if(totalDriftScore > 0)
			{
				hudController.CurrentScoreText.text = "0";
				hudController.ScoreText.text = totalDriftScore.ToString();
			}
			StopDrifting();
		}
		
		// Wrong-way drops the drift and locks scoring until HideWrongWay.
		if(currentMsg.msgKey == MessageKey.WRONG_WAY)
		{
			scoringLock = true;
			StopDrifting();
		}
		
		// Auto-update messages poll every 0.2 s until they are hidden.
		if(currentMsg.msgAutoUpdate)
		{
			Invoke("UpdateMessage", 0.2f);
		}
	}
	
	private void HideCurrentMessage()
	{
		// Runs when a message times out and unlocks scoring.
		scoringLock = false;
		currentMsg = null;
		
		hudController.ScoreText.text = string.Empty;
		hudController.DriftText.text = string.Empty;
		hudController.CurrentScoreText.text = "0";
		
		hudController.HideCurrentMessage();
		CancelInvoke("UpdateMessage");
	}
	
	private void displayNonComboScore(int driftCombo, int driftScore)
	{
		// The parameters hide the fields of the same name; the caller passes those fields.
		int totalDriftScore =  driftCombo * driftScore;
		hudController.CurrentScoreText.text = totalDriftScore.ToString();
		
		
		// The timer is restarted on each call, so banking happens 1.5 s after the last scoring
		// step.
		CancelInvoke("CalculateNonComboScore");
		Invoke("CalculateNonComboScore", 1.5f);
	}
	
	private void CalculateNonComboScore()
	{
		// Banks at the current multiplier and leaves driftState alone.
		if(driftScore > 0)
		{
			recRef.stopRecording();
			
			hudController.CurrentScoreText.text = "0";
			
			_gameController.TotalScore = _gameController.TotalScore + driftScore * driftCombo; 
			hudController.TotalScoreText.text = _gameController.TotalScore.ToString();
			driftScore = 0;
		}
	}
	
	private void ShowWrongWay()
	{
		scoringLock = true;
		// Cancelling the pending end keeps a combo from being banked while going the wrong way.
		CancelInvoke("endDrift");
					
		MessagePack newMsg = new MessagePack();
		newMsg.msgKey = MessageKey.WRONG_WAY;
		newMsg.msgToShow = HUDMessages.WrongWay;
		// Priority 6 and no auto-clear keep this message up until the car turns around.
		newMsg.msgPriority = MessagePriority.Priority6;
		newMsg.msgDisplayTime = CONST.DISPLAY_DELAY;
		newMsg.msgAutoUpdate = false;
		newMsg.msgAutoClear = false;
		
		ShowMessage(newMsg);
	}
	
	private void HideWrongWay()
	{
		scoringLock = false;
		HideCurrentMessage();
	}
	
	private void ShowOffTrack()
	{
		// Priority 5 auto-clears after DISPLAY_DELAY; UpdateMessage drops the drift.
		CancelInvoke("endDrift");
		
		MessagePack newMsg = new MessagePack();
		newMsg.msgKey = MessageKey.OFF_TRACK;
		newMsg.msgToShow = HUDMessages.OffTrack;
		newMsg.msgPriority = MessagePriority.Priority5;
		newMsg.msgDisplayTime = CONST.DISPLAY_DELAY;
		newMsg.msgAutoUpdate = false;
		newMsg.msgAutoClear = true;
		
		ShowMessage(newMsg);
	}
	
	private void automaticTransmission()
	{
		// Shifts at most one gear per call and never touches gear 0.
		if(gear>0)
		{
			if(engineRPM>shiftUpRPM && gear<numberOfGears-1)
			{
				gear++;
			}
			
			if(engineRPM<shiftDownRPM && gear>1)
			{
				gear--;
			}
		}
	}
	
	private void manualTransmission()
	{
		
	}
	
	private float calcEngine()
	{
		// In gear -1, drive is cut above 10 units of speed.
		if(gear == -1 && mySpeed > 10f)
		{
			motor = 0;
		}
		// With no drive, the RPM revs freely and the force is 0.
		if(!grounded || gear==0) 
		{
			// Motor 1 adds 17500 RPM per second; motor 0 drops 7500 per second, kept between 700
			// and 6000.
			engineRPM += ((motor-0.3f) * 25000f) * Time.deltaTime;
			engineRPM = Mathf.Clamp(engineRPM, minRPM, maxRPM);
			return 0f;
		}
		if(automaticGearbox)
		{
			automaticTransmission();
		}
		else
		{
			manualTransmission();
		}
		
		// With a drive ratio of 3.4, a wheelRPM of 100 in gear 1 gives 605, raised to 700 below.
		engineRPM = wheelRPM * gearRatios[gear] * finalDriveRatio;
		if(engineRPM < minRPM)
		{
			engineRPM = minRPM;
		}
		
		if(engineRPM < maxRPM)
		{
			// The torque curve is a downward parabola in the RPM as a fraction of maxRPM.
			float x = CONST.TORQUE_MULTI_1 * (engineRPM / maxRPM) - 1f;
			float torque = CONST.TORQUE_MULTI_2 * (-x*x + CONST.TORQUE_ADD_1);

			float torqueMultiplier = gearRatios[gear] * finalDriveRatio / wheelRadius;
			return motor * this.maxTorque * torque * torqueMultiplier;
	       
		}
		// At or above maxRPM the engine gives no force, which acts as a rev limiter.
		return 0f;
	}
	
	private float resetTimer;
	private float resetTime = 5f;
	
	private void Check_If_Car_Is_Flipped()
	{
		// A roll between 80 and 280 degrees counts as on the side or upside down.
		if( transform.localEulerAngles.z > 80 && transform.localEulerAngles.z < 280) 
		{
			resetTimer += Time.deltaTime;
		}
		else
		{
			resetTimer = 0;
		}
		
		// After 5 s on its side without a break, the car respawns.
		if(resetTimer > resetTime)
		{
			resetTimer = 0;
			_gameController.ResetToNearestSpawnPoint();
		}
	}
	
	//LAP CHECK
	private bool[] _lapCheck;
	/// <summary>
	/// Clears the flag for every lap point.
	/// </summary>
	private void ResetLapCheck()
	{
		for(int i = 0; i < _gameController.LapPointList.Count; i++)
		{
			_lapCheck[i] = false;
		}
	}
	
	private void MarkLapCheckPoint(GameObject obj)
	{
		// A point counts only if the one before it is already marked, so points must be passed in
		// list order; objects not in the list are ignored.
		int index = _gameController.LapPointList.IndexOf(obj);
		if(index > -1)
		{
			if(index > 0)
			{
				if(_lapCheck[index - 1])
				{
					_lapCheck[index] = true;
				}
			}
			else if (index == 0)
			{
				_lapCheck[index] = true;
			}
			
			MonoBehaviour.print("Obj: "+obj.name+"Index: "+index+" state:"+_lapCheck[index]);
		}
	}
	
	private bool IsLapComplete(GameObject obj)
	{
		// The caller marks the point first, so reaching point 0 here already has its flag set.
		int index = _gameController.LapPointList.IndexOf(obj);
		for(int i = 0; i < _gameController.LapPointList.Count; i++)
		{
			if(_lapCheck[i] == false)
			{
				return false;
			}
		}
				
		// A lap completes only at point 0 with every flag set.
		if(index > 0)
		{
			return false;
		}
		
		// Point 0 is marked again because the car is standing on the start of the next lap.
		ResetLapCheck();
		_lapCheck[0] = true;
		return true;
	}
	
	private Vector3 LowPassFilter(Vector3 newSample, float LowPassFilterFactor)
    {
        // Exponential smoothing: a factor of 0.25 moves a quarter of the way to the new sample on
        // each call.
        lowPassValue = Vector3.Lerp(lowPassValue, newSample, LowPassFilterFactor);
        return lowPassValue;
    }
			
	void OnCollisionEnter(Collision collision)
	{		
		if(_gameController.GameCurrentState == GameState.GameRunning)
		{		
			// Hits on layer 20 cost no points unless LOSE_POINT_RB_HIT is set; any other collision
			// while running drops the drift.
			if(collision.gameObject.layer == 20)
			{
				//no penalty for hitting object
				if(!CONST.LOSE_POINT_RB_HIT)
				{
					return;				
				}				
			}
			
			cancelDrift();
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(_gameController.GameCurrentState == GameState.GameRunning)
		{		
			// The trigger layers are 12 for checkpoints, 13 for bonus zones, 18 for off track, 19
			// for respawn and 21 for lap points.
			if(other.gameObject.layer == 12)
			{
				CheckPoint p = other.gameObject.GetComponent( typeof(CheckPoint) ) as CheckPoint;
				targetTrackDirection = p.trackDirection;
			}
			else if(other.gameObject.layer == 13)
			{
				// Entering again while a zone is active keeps the first start time.
				if(zoneState == ZoneState.ZoneNone)
				{
					zoneState = ZoneState.ZoneActive;
					zoneStartTime = Time.time;
				}
			}
			else if(other.gameObject.layer == 18)
			{
				if(_gameController.GameCurrentState == GameState.GameRunning)
				{
					ShowOffTrack();
				}
			}
			else if(other.gameObject.layer == 19)
			{
				// Respawns the car at once, whatever the drift state.
				_gameController.ResetToNearestSpawnPoint();
			}
			else if(other.gameObject.layer == 21)
			{
				//Checkpoint Lap Check
				MarkLapCheckPoint(other.gameObject);
				// Laps are not counted while the car goes the wrong way.
				if(!isWrongWay)
				{
					if(IsLapComplete(other.gameObject))
					{
						currentLap++;
						if(!isPracticeMode)
						{
							hudController.LapCountText.text = currentLap.ToString()+"/"+totalLap.ToString();
							// With totalLap 2, crossing the line for the third time makes
							// currentLap 3, which ends the race.
							if(currentLap == totalLap + 1)
							{
								// Stepped back so the HUD shows 2/2 rather than 3/2.
								currentLap--;
								scoringLock = true;
								
								hudController.LapCountText.text = currentLap.ToString()+"/"+totalLap.ToString();
								_gameController.SendMessage("OnGameEnd" , new GameEvent(GameEvent.GAME_FINISHED));
							}
						}
						else
						{
							hudController.LapCountText.text = "Lap "+(currentLap);
						}
					}
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		// Leaving a zone ends its timing, so later drifts get no zone bonus.
		if(other.gameObject.layer == 13)
		{
			zoneState = ZoneState.ZoneNone;
			zoneStartTime = 0f;
		}
	}
}
