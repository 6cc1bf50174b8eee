/*
 * Drives a player on a CharacterController from two on-screen joysticks and touch or GUI buttons.
 * Each Update reads the joysticks, polls touch buttons, applies jumps, gravity and in-air damping,
 * and runs scripted turns. It then picks an animation and moves the controller unless the player
 * is dead or near a boss target. OnGUI draws the weapon, shot and jump buttons and rebuilds their
 * rectangles each pass; checkBotones hit-tests touches against those rectangles. Health and four
 * weapon energy pools are static fields that other scripts can read as percentages. Triggers and
 * controller hits apply damage, pickups, turning cues and boss mode.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof (AudioSource))]
[RequireComponent(typeof (CharacterController))]
public class PlayerRelativeControl : MonoBehaviour
{
	public AudioClip jumpAudio;
	public AudioClip item1Audio;
	public AudioClip item2Audio;
	public AudioClip themeAudio;
	public AudioClip die1Audio;
	public AudioClip die2Audio;
	/// <summary>
	/// Cleared by soundIfDie after the first death sound, so the death sound plays only once.
	/// </summary>
	private bool dieAudio = true;
	public Joystick moveJoystick;
	public Joystick rotateJoystick;
	public Transform cameraPivot;
	public float forwardSpeed = 4;
	public float backwardSpeed = 1;
	public float sidestepSpeed = 1;
	public float jumpSpeed = 8;
	public float inAirMultiplier = 0.25f;
	/// <summary>
	/// x scales yaw of the player from the rotate stick's x; y scales pitch of the camera pivot
	/// from its y. Both are per second of stick input.
	/// </summary>
	public Vector2 rotationSpeed = new Vector2(50f, 25f);
	private Transform thisTransform;
	private CharacterController character;
	/// <summary>
	/// SmoothDamp state for the camera pivot's x and z, kept between frames.
	/// </summary>
	private Vector3 cameraVelocity;
	/// <summary>
	/// Carried velocity. A jump sets y, each airborne frame adds gravity to it, and it is zeroed
	/// whenever the controller ends a frame grounded.
	/// </summary>
	private Vector3 velocity;
	public Texture texturaShot;
	public Texture texturaJump;
	public float defaultWalkSpeed = 3.0f;
	public AnimationClip runAnimation;
	public AnimationClip shotAnimation;
	public AnimationClip dieAnimation;
	public GameObject bulletPrefab;
	public GameObject bullet1Prefab;
	public GameObject bullet2Prefab;
	public GameObject bullet3Prefab;
	public Transform shotMark;
	/// <summary>
	/// GUI-space rectangles (y grows downward), rebuilt in every OnGUI pass. Until the first pass
	/// they are zero-sized, so checkBotones matches nothing.
	/// </summary>
	private Rect touchZoneShot;
	private Rect touchZoneJump;
	private Rect touchZoneWeapon0;
	private Rect touchZoneWeapon1;
	private Rect touchZoneWeapon2;
	private Rect touchZoneWeapon3;
	public Texture texturaW0;
	public Texture texturaW1;
	public Texture texturaW2;
	public Texture texturaW3;
	public Texture texturaW0a;
	public Texture texturaW1a;
	public Texture texturaW2a;
	public Texture texturaW3a;
	/// <summary>
	/// Weapon 0 is always available. iniciaPlayer unlocks the other three from saved level
	/// completion.
	/// </summary>
	private bool w0Enabled = true;
	private bool w1Enabled;
	private bool w2Enabled;
	private bool w3Enabled;
	/// <summary>
	/// Set by the jump button or checkJump and consumed by the next grounded Update.
	/// </summary>
	private bool forceJump;
	private Animation _animation;
	/// <summary>
	/// Seconds after a shot during which the shot animation and the no-energy message show.
	/// reiniciaShot zeroes countTimeShot, and both OnGUI and animaPlayer advance it. Because
	/// countTimeShot starts at 2.0, above 1.5, nothing shows before the first shot.
	/// </summary>
	private float timeShot = 1.5f;
	private float countTimeShot = 2.0f;
	/// <summary>
	/// Turn-cue state: rotateAngle is the target in degrees and countRotate the degrees turned so
	/// far.
	/// </summary>
	private bool markRotateDerecha;
	private bool markRotateIzquierda;
	private float rotateAngle;
	private float countRotate;
	[NonSerialized]
	public static int WEAPON_NUMBER;
	private bool dieAnimationExecuted;
	/// <summary>
	/// Health lost to an enemy bullet or a robot collision, then the energy cost per shot for
	/// weapons 0 to 3.
	/// </summary>
	private float takeDamage = 50f;
	private float takeColisionDamage = 15f;
	private float takeEnergyDamage = 1f;
	private float takeEnergy1Damage = 5f;
	private float takeEnergy2Damage = 20f;
	private float takeEnergy3Damage = 15f;
	/// <summary>
	/// Boss target created on the modoBoss trigger. While it exists in boss mode, the player faces
	/// it and cannot move within 10 units of it.
	/// </summary>
	private GameObject markTargetInstance;
	public GameObject markTarget1;
	public GameObject markTarget2;
	public GameObject markTarget3;
	
	[NonSerialized]
	public static float vida = 1000f;
	[NonSerialized]
	public static float vidaMaxima = 1000f;
	[NonSerialized]
	public static float energiaMaxima = 100f;
	[NonSerialized]
	public static float energia = 100f;
	[NonSerialized]
	public static float energia1Maxima = 100f;
	[NonSerialized]
	public static float energia1 = 100f;
	[NonSerialized]
	public static float energia2Maxima = 100f;
	[NonSerialized]
	public static float energia2 = 100f;
	[NonSerialized]
	public static float energia3Maxima = 100f;
	[NonSerialized]
	public static float energia3 = 100f;
	
	public static int weaponNumber()
	{
		return WEAPON_NUMBER;
	}
	
	/// <summary>
	/// Health as a percentage, for example 750 of 1000 gives 75.
	/// </summary>
	public static float getPctVida()
	{
		return vida * 100 / vidaMaxima;
	}
	
	/// <summary>
	/// Percentage of the selected weapon's pool. Any number outside 0 to 3 gives 0.
	/// </summary>
	public static float getPctEnergyByWeapon()
	{
		if (WEAPON_NUMBER == 0)
		{
			return getPctEnergia();
		}
		if (WEAPON_NUMBER == 1)
		{
			return getPctEnergia1();
		}
		if (WEAPON_NUMBER == 2)
		{
			return getPctEnergia2();
		}
		if (WEAPON_NUMBER == 3)
		{
			return getPctEnergia3();
		}
		return 0;
	}
	
	public static float getPctEnergia()
	{
		return energia * 100 / energiaMaxima;
	}
	
	public static float getPctEnergia1()
	{
		return energia1 * 100 / energia1Maxima;
	}
	
	public static float getPctEnergia2()
	{
		return energia2 * 100 / energia2Maxima;
	}
	
	public static float getPctEnergia3()
	{
		return energia3 * 100 / energia3Maxima;
	}
	
	/// <summary>
	/// The Animation component is optional. A missing shot or run clip also turns animations off by
	/// clearing _animation, which makes animaPlayer return at once.
	/// </summary>
	public virtual void Awake()
	{
		_animation = (Animation) GetComponent(typeof (Animation));
		if (!_animation)
		{
			Debug.Log("Este Control no cuenta con animaciones");
		}
		if (!shotAnimation)
		{
			_animation = null;
			Debug.Log("No shot animation found. Turning off animations.");
		}
		if (!runAnimation)
		{
			_animation = null;
			Debug.Log("No run animation found. Turning off animations.");
		}
	}
	
	/// <summary>
	/// Runs from OnGUI. While the shot window is open and the selected weapon's pool is empty, it
	/// shows a warning and advances the window so the warning times out. The text numbers weapons
	/// from 1, one higher than WEAPON_NUMBER.
	/// </summary>
	public virtual void drawNoEnergyByWeapon()
	{
		if (WEAPON_NUMBER == 0)
		{
			if ((countTimeShot <= timeShot) && !sobraEnergia())
			{
				countTimeShot += Time.deltaTime;
				GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 1</color></size>");
			}
		}
		if (WEAPON_NUMBER == 1)
		{
			if ((countTimeShot <= timeShot) && !sobraEnergia1())
			{
				countTimeShot += Time.deltaTime;
				GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 2</color></size>");
			}
		}
		if (WEAPON_NUMBER == 2)
		{
			if ((countTimeShot <= timeShot) && !sobraEnergia2())
			{
				countTimeShot += Time.deltaTime;
				GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 3</color></size>");
			}
		}
		if (WEAPON_NUMBER == 3)
		{
			if ((countTimeShot <= timeShot) && !sobraEnergia3())
			{
				countTimeShot += Time.deltaTime;
				GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 4</color></size>");
			}
		}
	}
	
	public virtual void OnGUI()
	{
		Color oldColor = GUI.backgroundColor;
		// A clear background leaves only the button textures visible. The old colour is put back
		// before the method returns.
		GUI.backgroundColor = Color.clear;
		// A missing texture returns before any button is drawn, so the touch rectangles keep their
		// last values.
		if (!texturaShot)
		{
			Debug.LogError("texturaShot not found");
			GUI.backgroundColor = oldColor;
			return;
		}
		if (!texturaJump)
		{
			Debug.LogError("texturaJump not found");
			GUI.backgroundColor = oldColor;
			return;
		}
		drawNoEnergyByWeapon();
		// Width and height both come from Screen.width so the buttons stay square. For example, on
		// a 1000-wide screen the shot button is 100 by 100.
		touchZoneShot = new Rect(Screen.width * 0.85f, Screen.height * 0.7f, Screen.width * 0.10f, Screen.width * 0.1f);
		touchZoneWeapon0 = new Rect(Screen.width * 0.20f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
		touchZoneWeapon1 = new Rect(Screen.width * 0.30f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
		touchZoneWeapon2 = new Rect(Screen.width * 0.40f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
		touchZoneWeapon3 = new Rect(Screen.width * 0.50f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
		Texture weapon0Texture = texturaW0;
		Texture weapon1Texture = texturaW1;
		Texture weapon2Texture = texturaW2;
		Texture weapon3Texture = texturaW3;
		// The selected weapon's button swaps to its alternate texture.
		if (WEAPON_NUMBER == 0)
		{
			weapon0Texture = texturaW0a;
		}
		if (WEAPON_NUMBER == 1)
		{
			weapon1Texture = texturaW1a;
		}
		if (WEAPON_NUMBER == 2)
		{
			weapon2Texture = texturaW2a;
		}
		if (WEAPON_NUMBER == 3)
		{
			weapon3Texture = texturaW3a;
		}
		// Locked weapons get no button.
		if (w0Enabled && GUI.Button(touchZoneWeapon0, weapon0Texture))
		{
			touchWeapon0();
		}
		if (w1Enabled && GUI.Button(touchZoneWeapon1, weapon1Texture))
		{
			touchWeapon1();
		}
		if (w2Enabled && GUI.Button(touchZoneWeapon2, weapon2Texture))
		{
			touchWeapon2();
		}
		if (w3Enabled && GUI.Button(touchZoneWeapon3, weapon3Texture))
		{
			touchWeapon3();
		}
		// A tap also reaches GUI.Button as a click; checkBotones already acted on it, so only a
		// mouse click fires here.
		if (GUI.Button(touchZoneShot, texturaShot) && Input.touchCount == 0)
		{
			reiniciaShot();
			shot();
		}
		touchZoneJump = new Rect(Screen.width * 0.7f, Screen.height * 0.7f, Screen.width * 0.1f, Screen.width * 0.1f);
		// Jumping needs the controller to be grounded. Update then reads forceJump.
		if (GUI.Button(touchZoneJump, texturaJump) && Input.touchCount == 0)
		{
			if (character.isGrounded)
			{
				((AudioSource) GetComponent(typeof (AudioSource))).PlayOneShot(jumpAudio, 0.7f);
				forceJump = true;
			}
		}
		GUI.backgroundColor = oldColor;
	}
	
	/// <summary>
	/// Start caches components, moves to a PlayerSpawn object if one exists, and refills the pools.
	/// </summary>
	public virtual void Start()
	{
		PlayerRelativeControl.WEAPON_NUMBER = 0;
		thisTransform = (Transform) GetComponent(typeof (Transform));
		character = (CharacterController) GetComponent(typeof (CharacterController));
		GameObject spawn = GameObject.Find("PlayerSpawn");
		if (spawn)
		{
			thisTransform.position = spawn.transform.position;
		}
		iniciaPlayer();
	}
	
	/// <summary>
	/// Levels 1 to 3 pick the target prefab. Any other level leaves markTargetInstance unchanged.
	/// </summary>
	public virtual void iniciaMarkTarget()
	{
		if (Barras.JS_NIVEL == 1)
		{
			markTargetInstance = (GameObject) Instantiate(markTarget1);
		}
		if (Barras.JS_NIVEL == 2)
		{
			markTargetInstance = (GameObject) Instantiate(markTarget2);
		}
		if (Barras.JS_NIVEL == 3)
		{
			markTargetInstance = (GameObject) Instantiate(markTarget3);
		}
	}
	
	/// <summary>
	/// A weapon unlocks only when its saved string is exactly "1". A missing key gives an empty
	/// string, so the weapon stays locked.
	/// </summary>
	public virtual void iniciaPlayer()
	{
		PlayerRelativeControl.vida = vidaMaxima;
		PlayerRelativeControl.energia = energiaMaxima;
		PlayerRelativeControl.energia1 = energia1Maxima;
		PlayerRelativeControl.energia2 = energia2Maxima;
		PlayerRelativeControl.energia3 = energia3Maxima;
		w0Enabled = true;
		w1Enabled = PlayerPrefs.GetString("level1Complete") == "1";
		w2Enabled = PlayerPrefs.GetString("level2Complete") == "1";
		w3Enabled = PlayerPrefs.GetString("level3Complete") == "1";
	}
	
	/// <summary>
	/// Disabling the component stops both Update and OnGUI.
	/// </summary>
	public virtual void OnEndGame()
	{
		moveJoystick.Disable();
		rotateJoystick.Disable();
		enabled = false;
	}
	
	/// <summary>
	/// The order matters. checkBotones runs before the jump test so a jump tapped this frame
	/// applies now. The turn and animation run before the move, and the move comes before the
	/// grounded reset.
	/// </summary>
	public virtual void Update()
	{
		float forward = 1.0f;
		// Stick x and a fixed forward of 1 become world space, flattened and normalized.
		Vector3 movement = thisTransform.TransformDirection(new Vector3(moveJoystick.position.x, 0, forward));
		movement.y = 0;
		movement.Normalize();
		Vector3 animMovement = Vector3.zero;
		checkBotones();
		// forward is fixed at 1, so any stick x with magnitude below 1 takes the forward branch.
		// For example, x=0.4 gives speed 4*1 and no sideways camera offset. Only |x|=1 takes the
		// sidestep branch: x=-1 gives sidestepSpeed and a camera offset x of 0.5.
		Vector2 absJoyPos = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(forward));
		if (!(absJoyPos.y <= absJoyPos.x))
		{
			if (!(forward <= 0))
			{
				movement *= forwardSpeed * absJoyPos.y;
				animMovement.z = moveJoystick.position.y * 0.75f * -1;
			}
			else
			{
				movement *= backwardSpeed * absJoyPos.y;
			}
		}
		else
		{
			movement *= sidestepSpeed * absJoyPos.x;
			animMovement.x = -moveJoystick.position.x * 0.5f;
		}
		if (character.isGrounded)
		{
			// A double tap on the rotate joystick or the jump button triggers a jump.
			if (rotateJoystick.tapCount == 2 || forceJump)
			{
				forceJump = false;
				velocity = character.velocity;
				velocity.y = jumpSpeed;
			}
		}
		else
		{
			// Airborne: gravity builds vertical speed and horizontal control drops to a quarter.
			velocity.y += Physics.gravity.y * Time.deltaTime;
			animMovement.z = -jumpSpeed * 0.25f;
			movement.x = movement.x * inAirMultiplier;
			movement.z = movement.z * inAirMultiplier;
		}
		// The full gravity vector is added as a step on every frame, even when grounded. With
		// gravity -9.81 and a delta of 0.02, that is about -0.196 units downward per frame.
		movement += velocity;
		movement += Physics.gravity;
		movement *= Time.deltaTime;
		rotarPlayer();
		animaPlayer(movement);
		checkPlayerDie();
		soundIfDie();
		// Short-circuiting means rotationByTarget turns the player only while alive. The move is
		// skipped when dead, near the boss target, or after the boss dies.
		if (!playerIsDie() && rotationByTarget() && !Barras.JS_BOSS_DIE)
		{
			character.Move(movement);
		}
		// Clearing the carried velocity on the ground stops gravity from piling up across frames.
		if (character.isGrounded)
		{
			velocity = Vector3.zero;
		}
		// The camera pivot eases toward the offset: 0.3 s sideways and 0.5 s forward or back.
		Vector3 cameraPosition = cameraPivot.localPosition;
		cameraPosition.x = Mathf.SmoothDamp(cameraPosition.x, animMovement.x, ref cameraVelocity.x, 0.3f);
		cameraPosition.z = Mathf.SmoothDamp(cameraPosition.z, animMovement.z, ref cameraVelocity.z, 0.5f);
		cameraPivot.localPosition = cameraPosition;
		// Steering only works on the ground. For example, stick x 0.5 times 50 times 0.02 s yaws
		// the player 0.5 degrees this frame.
		if (character.isGrounded)
		{
			Vector2 rotateVelocity = rotateJoystick.position;
			rotateVelocity.x = rotateVelocity.x * rotationSpeed.x;
			rotateVelocity.y = rotateVelocity.y * rotationSpeed.y;
			rotateVelocity *= Time.deltaTime;
			thisTransform.Rotate(0, rotateVelocity.x, 0, Space.World);
			cameraPivot.Rotate(rotateVelocity.y, 0, 0);
		}
	}
	
	/// <summary>
	/// In boss mode the player and the target face each other at a height of 0.5. Within 10 units
	/// this returns false, which blocks movement in Update.
	/// </summary>
	public virtual bool rotationByTarget()
	{
		if (Barras.JS_MODO_BOSS && markTargetInstance)
		{
			thisTransform.LookAt(new Vector3(markTargetInstance.transform.position.x, 0.5f, markTargetInstance.transform.position.z));
			markTargetInstance.transform.LookAt(new Vector3(thisTransform.position.x, 0.5f, thisTransform.position.z));
			float distance = Vector3.Distance(markTargetInstance.transform.position, thisTransform.position);
			if (!(distance >= 10))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Does not check grounding; the caller does.
	/// </summary>
	public virtual void checkJump()
	{
		forceJump = true;
		((AudioSource) GetComponent(typeof (AudioSource))).PlayOneShot(jumpAudio, 0.7f);
	}
	
	/// <summary>
	/// Touch positions have y up, but the rectangles have y down, so y is flipped. For example, on
	/// an 800-high screen a touch at y=700 becomes 100. Only the Began phase counts, so a held
	/// finger acts once. The zones tested are the ones from the last OnGUI pass.
	/// </summary>
	public virtual void checkBotones()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				if (touchZoneShot.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					shot();
					reiniciaShot();
				}
			}
			if (touch.phase == TouchPhase.Began)
			{
				if (touchZoneWeapon0.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					touchWeapon0();
				}
			}
			if (touch.phase == TouchPhase.Began)
			{
				if (touchZoneWeapon1.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					touchWeapon1();
				}
			}
			if (touch.phase == TouchPhase.Began)
			{
				if (touchZoneWeapon2.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					touchWeapon2();
				}
			}
			if (touch.phase == TouchPhase.Began)
			{
				if (touchZoneWeapon3.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					touchWeapon3();
				}
			}
			if (touch.phase == TouchPhase.Began)
			{
				if (touchZoneJump.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					if (character.isGrounded)
					{
						checkJump();
					}
				}
			}
		}
	}
	
	public virtual void touchWeapon0()
	{
		PlayerRelativeControl.WEAPON_NUMBER = 0;
	}
	
	public virtual void touchWeapon1()
	{
		PlayerRelativeControl.WEAPON_NUMBER = 1;
	}
	
	public virtual void touchWeapon2()
	{
		PlayerRelativeControl.WEAPON_NUMBER = 2;
	}
	
	public virtual void touchWeapon3()
	{
		PlayerRelativeControl.WEAPON_NUMBER = 3;
	}
	
	/// <summary>
	/// An integer Random.Range excludes its maximum, so this picks clip 0 or 1 with equal chance.
	/// </summary>
	public virtual void soundIfDie()
	{
		if (playerIsDie() && dieAudio)
		{
			dieAudio = false;
			int dieSound = UnityEngine.Random.Range(0, 2);
			if (dieSound == 0)
			{
				((AudioSource) GetComponent(typeof (AudioSource))).PlayOneShot(die1Audio, 1.0f);
			}
			if (dieSound == 1)
			{
				((AudioSource) GetComponent(typeof (AudioSource))).PlayOneShot(die2Audio, 1.0f);
			}
		}
	}
	
	/// <summary>
	/// Firing needs energy and health. Random.Range(0,3) gives 0, 1 or 2: 0 keeps the prefab's
	/// scale, 1 shrinks the bullet and 2 enlarges it and tints it. At a cost of 1, a full pool of
	/// 100 gives 100 shots.
	/// </summary>
	public virtual void shotWeapon0()
	{
		if (!sobraEnergia() || !estaVivo())
		{
			return;
		}
		int variant = UnityEngine.Random.Range(0, 3);
		GameObject bullet = (GameObject) Instantiate(bulletPrefab, shotMark.transform.position, shotMark.transform.rotation);
		if (variant == 1)
		{
			bullet.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		}
		if (variant == 2)
		{
			bullet.transform.localScale = new Vector3(0.15f, 0.15f, 0.2f);
			bullet.renderer.material.color = new Color(255, 0, 0);
		}
		restaEnergia(takeEnergyDamage);
	}
	
	/// <summary>
	/// A cost of 5 gives 20 shots from 100.
	/// </summary>
	public virtual void shotWeapon1()
	{
		if (!sobraEnergia1() || !estaVivo())
		{
			return;
		}
		Instantiate(bullet1Prefab, shotMark.transform.position, shotMark.transform.rotation);
		restaEnergia1(takeEnergy1Damage);
	}
	
	/// <summary>
	/// A cost of 20 gives 5 shots from 100.
	/// </summary>
	public virtual void shotWeapon2()
	{
		if (!sobraEnergia2() || !estaVivo())
		{
			return;
		}
		Instantiate(bullet2Prefab, shotMark.transform.position, shotMark.transform.rotation);
		restaEnergia2(takeEnergy2Damage);
	}
	
	/// <summary>
	/// A cost of 15 allows 7 shots: firing is allowed while above zero, so 10 left still fires and
	/// clamps to 0.
	/// </summary>
	public virtual void shotWeapon3()
	{
		if (!sobraEnergia3() || !estaVivo())
		{
			return;
		}
		Instantiate(bullet3Prefab, shotMark.transform.position, shotMark.transform.rotation);
		restaEnergia3(takeEnergy3Damage);
	}
	
	/// <summary>
	/// Sends the shot to the selected weapon; any other number fires nothing.
	/// </summary>
	public virtual void shot()
	{
		if (WEAPON_NUMBER == 0)
		{
			shotWeapon0();
			return;
		}
		if (WEAPON_NUMBER == 1)
		{
			shotWeapon1();
			return;
		}
		if (WEAPON_NUMBER == 2)
		{
			shotWeapon2();
			return;
		}
		if (WEAPON_NUMBER == 3)
		{
			shotWeapon3();
			return;
		}
	}
	
	/// <summary>
	/// Opens the shot window that drives the shot animation and the no-energy message.
	/// </summary>
	public virtual void reiniciaShot()
	{
		countTimeShot = 0;
	}
	
	public virtual bool playerIsDie()
	{
		return vida <= 0;
	}
	
	/// <summary>
	/// Falling below y=-3 sets health to zero, which counts as death.
	/// </summary>
	public virtual void checkPlayerDie()
	{
		if (thisTransform.position.y <= -3)
		{
			PlayerRelativeControl.vida = 0;
		}
	}
	
	public virtual void animaPlayer(Vector3 movement)
	{
		// The death crossfade runs only once and leaves the last clip playing. With animations
		// turned off in Awake, nothing plays.
		if (dieAnimationExecuted || !_animation)
		{
			return;
		}
		// Priority is death, then shooting, then running. Each clip plays at speed 1.
		if (playerIsDie())
		{
			dieAnimationExecuted = true;
			_animation[dieAnimation.name].speed = Mathf.Clamp(1f, 0, 1f);
			_animation.CrossFade(dieAnimation.name);
		}
		else if ((countTimeShot <= timeShot) && sobraEnergia())
		{
			countTimeShot += Time.deltaTime;
			_animation[shotAnimation.name].speed = Mathf.Clamp(1f, 0, 1f);
			_animation.CrossFade(shotAnimation.name);
		}
		else
		{
			_animation[runAnimation.name].speed = Mathf.Clamp(1f, 0, 1f);
			_animation.CrossFade(runAnimation.name);
		}
	}
	
	/// <summary>
	/// Direction markers are ignored. Each robot tag costs 15 health per contact reported during
	/// Move, so pushing into a robot repeats the damage. robot2 also receives showRay with true.
	/// </summary>
	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.gameObject.name == "direccion_1" || hit.gameObject.name == "direccion_2" || hit.gameObject.name == "direccion_0" || hit.gameObject.name == "direccion_3")
		{
			return;
		}
		if (hit.gameObject.tag == "robot1")
		{
			takeEnemyDamage(takeColisionDamage);
		}
		if (hit.gameObject.tag == "robot2")
		{
			takeEnemyDamage(takeColisionDamage);
			hit.gameObject.SendMessage("showRay", true);
		}
		if (hit.gameObject.tag == "robot3")
		{
			takeEnemyDamage(takeColisionDamage);
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
	}
	
	public virtual bool sobraEnergia()
	{
		return energia > 0;
	}
	
	public virtual bool sobraEnergia1()
	{
		return energia1 > 0;
	}
	
	public virtual bool sobraEnergia2()
	{
		return energia2 > 0;
	}
	
	public virtual bool sobraEnergia3()
	{
		return energia3 > 0;
	}
	
	/// <summary>
	/// Clamps at zero, for example 3 left minus a cost of 5 leaves 0. The other three work the same
	/// way.
	/// </summary>
	public virtual void restaEnergia(float resta)
	{
		if (!(energia - resta >= 0))
		{
			PlayerRelativeControl.energia = 0;
		}
		else
		{
			PlayerRelativeControl.energia -= resta;
		}
	}
	
	public virtual void restaEnergia1(float resta)
	{
		if (!(energia1 - resta >= 0))
		{
			PlayerRelativeControl.energia1 = 0;
		}
		else
		{
			PlayerRelativeControl.energia1 -= resta;
		}
	}
	
	public virtual void restaEnergia2(float resta)
	{
		if (!(energia2 - resta >= 0))
		{
			PlayerRelativeControl.energia2 = 0;
		}
		else
		{
			PlayerRelativeControl.energia2 -= resta;
		}
	}
	
	public virtual void restaEnergia3(float resta)
	{
		if (!(energia3 - resta >= 0))
		{
			PlayerRelativeControl.energia3 = 0;
		}
		else
		{
			PlayerRelativeControl.energia3 -= resta;
		}
	}
	
	public virtual bool estaVivo()
	{
		return vida > 0;
	}
	
	/// <summary>
	/// Clamps at zero, for example 40 health hit by a 50-damage bullet leaves 0.
	/// </summary>
	public virtual void takeEnemyDamage(float damage)
	{
		if (!(vida - damage >= 0))
		{
			PlayerRelativeControl.vida = 0;
		}
		else
		{
			PlayerRelativeControl.vida -= damage;
		}
	}
	
	/// <summary>
	/// Adds 30, capped at the maximum, for example 80 becomes 100.
	/// </summary>
	public virtual void increaseEnergy()
	{
		if (!(energia + 30f >= energiaMaxima))
		{
			PlayerRelativeControl.energia += 30f;
		}
		else
		{
			PlayerRelativeControl.energia = energiaMaxima;
		}
	}
	
	/// <summary>
	/// Adds 20, capped. Weapons 2 and 3 work the same way.
	/// </summary>
	public virtual void increaseEnergy1()
	{
		if (!(energia1 + 20f >= energia1Maxima))
		{
			PlayerRelativeControl.energia1 += 20f;
		}
		else
		{
			PlayerRelativeControl.energia1 = energia1Maxima;
		}
	}
	
	public virtual void increaseEnergy2()
	{
		if (!(energia2 + 20f >= energia2Maxima))
		{
			PlayerRelativeControl.energia2 += 20f;
		}
		else
		{
			PlayerRelativeControl.energia2 = energia2Maxima;
		}
	}
	
	public virtual void increaseEnergy3()
	{
		if (!(energia3 + 20f >= energia3Maxima))
		{
			PlayerRelativeControl.energia3 += 20f;
		}
		else
		{
			PlayerRelativeControl.energia3 = energia3Maxima;
		}
	}
	
	/// <summary>
	/// An enemy bullet costs 50 and is removed. item1 refills all four pools. corazon adds 200
	/// health, capped. Turn cues start a 90-degree turn and destroy only their Collider so they
	/// fire once. modoBoss creates the target, enters boss mode and reports the target to
	/// _MapController.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "enemyBullet")
		{
			takeEnemyDamage(takeDamage);
			Destroy(other.gameObject);
		}
		if (other.tag == "item1")
		{
			increaseEnergy();
			increaseEnergy1();
			increaseEnergy2();
			increaseEnergy3();
			((AudioSource) GetComponent(typeof (AudioSource))).PlayOneShot(item1Audio, 0.7f);
			Destroy(other.gameObject);
		}
		if (other.tag == "corazon")
		{
			if (!(vida + 200f >= vidaMaxima))
			{
				PlayerRelativeControl.vida += 200f;
			}
			else
			{
				PlayerRelativeControl.vida = vidaMaxima;
			}
			((AudioSource) GetComponent(typeof (AudioSource))).PlayOneShot(item2Audio, 0.7f);
			Destroy(other.gameObject);
		}
		if (other.name == "GirarDerecha")
		{
			markRotateDerecha = true;
			rotateAngle = 90f;
			countRotate = 0;
			Destroy(other);
		}
		if (other.name == "girar_izquierda")
		{
			markRotateIzquierda = true;
			rotateAngle = 90f;
			countRotate = 0;
			Destroy(other);
		}
		if (other.tag == "modoBoss")
		{
			Debug.Log("Agregar el BOSS " + Barras.JS_NIVEL);
			iniciaMarkTarget();
			Barras.JS_MODO_BOSS = true;
			GameObject mapController = GameObject.Find("_MapController");
			mapController.SendMessage("reportModoBoss", markTargetInstance);
			Destroy(other);
		}
	}
	
	/// <summary>
	/// Turns 3 degrees per frame until countRotate reaches rotateAngle, so a 90-degree cue takes 30
	/// frames.
	/// </summary>
	public virtual void rotarPlayer()
	{
		if (markRotateDerecha)
		{
			if (!(countRotate >= rotateAngle))
			{
				countRotate += 3f;
				transform.Rotate(new Vector3(0, 3f, 0));
			}
			else
			{
				markRotateDerecha = false;
			}
		}
		if (markRotateIzquierda)
		{
			if (!(countRotate >= rotateAngle))
			{
				countRotate += 3f;
				transform.Rotate(new Vector3(0, -3f, 0));
			}
			else
			{
				markRotateIzquierda = false;
			}
		}
	}
}
