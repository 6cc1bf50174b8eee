/*
 * Drives a tutorial version of the player: joystick movement and turning, jumping, four switchable
 * weapons with separate energy pools, item pickups, damage and death. Each Update reads touches
 * against the button rectangles that the last OnGUI call laid out, then builds one movement vector
 * and hands it to the CharacterController. Health, energy and the selected weapon live in static
 * fields, so every instance and scene shares them, and Start resets them through iniciaPlayer.
 * OnGUI draws fixed-value bars and labels and offers Skip and Don't Show Again buttons that load
 * level 1. Some other steering comes from static flags on Barras: boss mode, boss death and the
 * level number.
 */
using System;
using UnityEngine;
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(CharacterController))]
public class PlayerControlTrainer : MonoBehaviour
{
    public AudioClip jumpAudio;

    public AudioClip item1Audio;

    public AudioClip item2Audio;

    public AudioClip themeAudio;

    public AudioClip die1Audio;

    public AudioClip die2Audio;

    /// <summary>
    /// Death sound latch: soundIfDie clears it on the first frame the player is dead, so one death
    /// clip plays per instance.
    /// </summary>
    private bool dieAudio = true;

    public Joystick moveJoystick;

    public Joystick rotateJoystick;

    public Transform cameraPivot;

    /// <summary>
    /// Speeds are in units per second, because Update multiplies the summed movement by
    /// Time.deltaTime.
    /// </summary>
    public float forwardSpeed = 4f;

    public float backwardSpeed = 1f;

    public float sidestepSpeed = 1f;

    public float jumpSpeed = 8f;

    public float inAirMultiplier = 0.25f;

    /// <summary>
    /// Degrees per second at full joystick deflection: x turns the body (yaw), y tilts the camera
    /// pivot (pitch).
    /// </summary>
    public Vector2 rotationSpeed = new Vector2(50f, 25f);

    private Transform thisTransform;

    private CharacterController character;

    private Vector3 cameraVelocity;

    /// <summary>
    /// Vertical and jump velocity carried between frames. Gravity adds to it while airborne, and it
    /// goes back to zero whenever the controller ends a frame grounded.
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
    /// Screen rectangles in GUI coordinates, with y measured down from the top. OnGUI fills them
    /// and checkBotones reads them in Update. Until the first OnGUI they stay at the zero-size
    /// default, and Contains on such a rect matches no point.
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
    /// Gates whether a weapon button is drawn. Only weapon 0 starts true, and Start turns all four
    /// on through iniciaPlayer.
    /// </summary>
    private bool w0Enabled = true;

    private bool w1Enabled;

    private bool w2Enabled;

    private bool w3Enabled;

    /// <summary>
    /// Static state outlives this component and scene loads. The selected weapon is 0 to 3 and
    /// picks which energy pool and bullet prefab apply.
    /// </summary>
    [NonSerialized]
    public static int WEAPON_NUMBER;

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

    private bool forceJump;

    private Animation _animation;

    /// <summary>
    /// Shot window: reiniciaShot sets countTimeShot to 0, and while it stays at or below timeShot
    /// the shot animation or no-energy message shows. It starts at 2, above 1.5, so nothing shows
    /// before the first shot.
    /// </summary>
    private float timeShot = 1.5f;

    private float countTimeShot = 2f;

    private bool dieAnimationExecuted;

    private bool markRotateDerecha;

    private bool markRotateIzquierda;

    /// <summary>
    /// Progress of a scripted 90-degree turn in degrees, advanced by rotarPlayer.
    /// </summary>
    private float rotateAngle;

    private float countRotate;

    /// <summary>
    /// Damage per enemy bullet and per controller collision with a robot.
    /// </summary>
    private float takeDamage = 200f;

    private float takeColisionDamage = 15f;

    private float takeEnergyDamage = 1f;

    private float takeEnergy1Damage = 5f;

    private float takeEnergy2Damage = 20f;

    private float takeEnergy3Damage = 15f;

    public Texture texturaBarra1;

    public Texture texturaBarra2;

    public Texture texturaBarra3;

    public Texture texturaBarra4;

    /// <summary>
    /// Boss target spawned by iniciaMarkTarget. rotationByTarget uses it to face the player and
    /// target at each other and to stop the approach.
    /// </summary>
    private GameObject markTargetInstance;

    public GameObject markTarget1;

    public GameObject markTarget2;

    public GameObject markTarget3;

    public static int weaponNumber()
    {
        return WEAPON_NUMBER;
    }

    /// <summary>
    /// Percentage of maximum; e.g. vida 750 of 1000 gives 750 * 100 / 1000 = 75.
    /// </summary>
    public static float getPctVida()
    {
        return vida * 100f / vidaMaxima;
    }

    /// <summary>
    /// Reports the energy percentage of the selected weapon. Any WEAPON_NUMBER outside 0 to 3 gives
    /// 0.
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
        return energia * 100f / energiaMaxima;
    }

    public static float getPctEnergia1()
    {
        return energia1 * 100f / energia1Maxima;
    }

    public static float getPctEnergia2()
    {
        return energia2 * 100f / energia2Maxima;
    }

    public static float getPctEnergia3()
    {
        return energia3 * 100f / energia3Maxima;
    }

    /// <summary>
    /// Animations stay on only when an Animation component exists and both the shot and run clips
    /// are assigned. Otherwise _animation is null and animaPlayer returns at once.
    /// </summary>
    public virtual void Awake()
    {
        _animation = (Animation)GetComponent(typeof(Animation));
        if (!_animation)
						Debug.Log("Este Control no cuenta con animaciones");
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
    /// Shows a centred warning during the shot window when the selected weapon's pool is empty. It
    /// also advances the shared countTimeShot, as animaPlayer does, and OnGUI can run more than
    /// once per frame (one call per GUI event).
    /// </summary>
    public virtual void drawNoEnergyByWeapon()
    {
        if (WEAPON_NUMBER == 0 && !(countTimeShot > timeShot) && !sobraEnergia())
        {
            countTimeShot = countTimeShot + Time.deltaTime;
            GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 1</color></size>");
        }
        if (WEAPON_NUMBER == 1 && !(countTimeShot > timeShot) && !sobraEnergia1())
        {
            countTimeShot = countTimeShot + Time.deltaTime;
            GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 2</color></size>");
        }
        if (WEAPON_NUMBER == 2 && !(countTimeShot > timeShot) && !sobraEnergia2())
        {
            countTimeShot = countTimeShot + Time.deltaTime;
            GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 3</color></size>");
        }
        if (WEAPON_NUMBER == 3 && !(countTimeShot > timeShot) && !sobraEnergia3())
        {
            countTimeShot = countTimeShot + Time.deltaTime;
            GUI.Label(new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f, 300f, 300f), "<size=40><color=RED>No Energy on Weapon 4</color></size>");
        }
    }

    /// <summary>
    /// Runs per GUI event. It lays out the touch rectangles, draws the weapon, shot and jump
    /// buttons and handles mouse clicks on them, then draws the tutorial labels and bars. If either
    /// button texture is missing, it logs an error and draws nothing.
    /// </summary>
    public virtual void OnGUI()
    {
        Color colTemp = GUI.backgroundColor;
        GUI.backgroundColor = Color.clear;
        if (!texturaShot)
        {
            Debug.LogError("texturaShot not found");
            GUI.backgroundColor = colTemp;
        }
        else if (!texturaJump)
        {
            Debug.LogError("texturaJump not found");
            GUI.backgroundColor = colTemp;
        }
        else
        {
            drawNoEnergyByWeapon();
            // Sizes scale with Screen.width so the buttons stay square. Rebuilding them here keeps
            // checkBotones in step with screen size changes.
            this.touchZoneShot = new Rect(Screen.width * 0.85f, Screen.height * 0.7f, Screen.width * 0.1f, Screen.width * 0.1f);
            this.touchZoneWeapon0 = new Rect(Screen.width * 0.2f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
            this.touchZoneWeapon1 = new Rect(Screen.width * 0.3f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
            this.touchZoneWeapon2 = new Rect(Screen.width * 0.4f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
            this.touchZoneWeapon3 = new Rect(Screen.width * 0.5f, Screen.height * 0.01f, Screen.width * 0.07f, Screen.width * 0.07f);
            Texture texW0 = texturaW0;
            Texture texW1 = texturaW1;
            Texture texW2 = texturaW2;
            Texture texW3 = texturaW3;
            // The selected weapon's button uses its highlighted texture; the others keep the
            // normal one.
            if (WEAPON_NUMBER == 0)
            {
                texW0 = texturaW0a;
            }
            if (WEAPON_NUMBER == 1)
            {
                texW1 = texturaW1a;
            }
            if (WEAPON_NUMBER == 2)
            {
                texW2 = texturaW2a;
            }
            if (WEAPON_NUMBER == 3)
            {
                texW3 = texturaW3a;
            }
            if (w0Enabled && GUI.Button(touchZoneWeapon0, texW0))
            {
                touchWeapon0();
            }
            if (w1Enabled && GUI.Button(touchZoneWeapon1, texW1))
            {
                touchWeapon1();
            }
            if (w2Enabled && GUI.Button(touchZoneWeapon2, texW2))
            {
                touchWeapon2();
            }
            if (w3Enabled && GUI.Button(touchZoneWeapon3, texW3))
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
            // The jump zone is set after the shot button, and it works only when grounded, like
            // the touch path in checkBotones.
            this.touchZoneJump = new Rect(Screen.width * 0.7f, Screen.height * 0.7f, Screen.width * 0.1f, Screen.width * 0.1f);
            if (GUI.Button(touchZoneJump, texturaJump) && Input.touchCount == 0 && character.isGrounded)
            {
                audio.PlayOneShot(jumpAudio, 0.7f);
                this.forceJump = true;
            }
            GUI.backgroundColor = colTemp;
            ///Botones
            if (GUI.Button(new Rect(Screen.width * 0.8f - Screen.width * 0.1f / 2, Screen.height * 0.05f, Screen.height * 0.3f, Screen.height * 0.15f), "<size=20>Skip</size>"))
            {
                // Both buttons leave this scene for level 1. Don't Show Again first stores
                // "trainer" = "1" in PlayerPrefs.
                Application.LoadLevel(1);
            }
            if (GUI.Button(new Rect(Screen.width * 0.8f - Screen.width * 0.1f / 2, Screen.height * 0.3f, Screen.height * 0.3f, Screen.height * 0.15f), "<size=15>Don't Show Again</size>"))
            {
                PlayerPrefs.SetString("trainer", "1");
                Application.LoadLevel(1);
            }
            ///Labels
            GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.08f, 170, 25), "<size=20><color=#3399FF>Healt and Energy</color></size>");
            GUI.Label(new Rect(Screen.width * 0.16f, Screen.height * 0.65f, 150, 25), "<size=25><color=#3399FF>JoyStick</color></size>");
            GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.13f, 150, 25), "<size=25><color=#3399FF>Weapons</color></size>");
            GUI.Label(new Rect(Screen.width * 0.74f, Screen.height * 0.65f, 200, 25), "<size=25><color=#3399FF>Jump And Shot</color></size>");
            // The bars use fixed fills, not getPctVida or the energy pools. The health fill is 20
            // * 0.1 / 100 = 0.02 of screen width over a 0.1 background, and the energy fill is 60
            // * 0.1 / 100 = 0.06.
            float totalWidth = 0.1f;
            Rect rectBarra1 = new Rect(Screen.width * 0.01f, Screen.height * 0.01f, Screen.width * totalWidth, Screen.height * 0.015f);
            GUI.DrawTexture(rectBarra1, texturaBarra1, ScaleMode.StretchToFill, true, 10);
            float pctAdjustedWidthVida = 20.0f * totalWidth / 100;
            Rect rectBarra2 = new Rect(Screen.width * 0.01f, Screen.height * 0.01f, Screen.width * pctAdjustedWidthVida, Screen.height * 0.015f);
            GUI.DrawTexture(rectBarra2, texturaBarra2, ScaleMode.StretchToFill, true, 10);
            Rect rectBarra3 = new Rect(Screen.width * 0.01f, Screen.height * 0.03f, Screen.width * totalWidth, Screen.height * 0.015f);
            GUI.DrawTexture(rectBarra3, texturaBarra3, ScaleMode.StretchToFill, true, 10);
            float pctAdjustedWidthEnergia = 60.0f * totalWidth / 100;
            Rect rectBarra4 = new Rect(Screen.width * 0.01f, Screen.height * 0.03f, Screen.width * pctAdjustedWidthEnergia, Screen.height * 0.015f);
            GUI.DrawTexture(rectBarra4, texturaBarra4, ScaleMode.StretchToFill, true, 10);
            // The hit count shown is the constant 1.
            GUI.Label(new Rect(Screen.width * totalWidth + 20, Screen.height * 0.01f, 100, 25), "<size=18>Hits: <color=RED>" + 1 + "</color></size>");
        }
    }

    /// <summary>
    /// Resets the weapon to 0, caches the transform and controller that Update relies on, and moves
    /// the player to an object named PlayerSpawn if one exists. It then refills the static pools,
    /// which would otherwise carry values over from a previous scene.
    /// </summary>
    public virtual void Start()
    {
        WEAPON_NUMBER = 0;
        thisTransform = (Transform)GetComponent(typeof(Transform));
        character = (CharacterController)GetComponent(typeof(CharacterController));
        GameObject spawn = GameObject.Find("PlayerSpawn");
        if (spawn)
        {
            thisTransform.position = spawn.transform.position;
        }
        iniciaPlayer();
    }

    /// <summary>
    /// Picks the target prefab by Barras.JS_NIVEL. For a level other than 1, 2 or 3,
    /// markTargetInstance keeps its previous value.
    /// </summary>
    public virtual void iniciaMarkTarget()
    {
        if (Barras.JS_NIVEL == 1)
        {
            markTargetInstance = (GameObject)Instantiate(markTarget1);
        }
        if (Barras.JS_NIVEL == 2)
        {
            markTargetInstance = (GameObject)Instantiate(markTarget2);
        }
        if (Barras.JS_NIVEL == 3)
        {
            markTargetInstance = (GameObject)Instantiate(markTarget3);
        }
    }

    /// <summary>
    /// Restores health and all four energy pools to their maxima and shows all four weapon buttons.
    /// </summary>
    public virtual void iniciaPlayer()
    {
        vida = vidaMaxima;
        energia = energiaMaxima;
        energia1 = energia1Maxima;
        energia2 = energia2Maxima;
        energia3 = energia3Maxima;
        w0Enabled = true;
        w1Enabled = true;
        w2Enabled = true;
        w3Enabled = true;
    }

    /// <summary>
    /// Disabling the component stops Unity from calling Update and OnGUI, so movement and the
    /// on-screen buttons end with the joysticks.
    /// </summary>
    public virtual void OnEndGame()
    {
        moveJoystick.Disable();
        rotateJoystick.Disable();
        enabled = false;
    }

    public virtual void Update()
    {
        // Only the joystick's x axis feeds movement, as a direction relative to the player's
        // facing, flattened and normalized before scaling.
        float forward = 0;
        Vector3 movement = thisTransform.TransformDirection(new Vector3(moveJoystick.position.x, 0, forward));
        movement.y = 0;
        movement.Normalize();
        Vector3 cameraPosition = Vector3.zero;
        // botones
        checkBotones();
        // With forward at 0, absJoyPos.y is 0 and cannot exceed absJoyPos.x, so the sidestep
        // branch runs. Movement is then scaled by sidestepSpeed times |x|, and the camera shifts
        // by -x * 0.5.
        Vector2 absJoyPos = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(forward));
        if (!(absJoyPos.y <= absJoyPos.x))
        {
            if (forward > 0)
            {
                movement = movement * forwardSpeed * absJoyPos.y;
                cameraPosition.z = moveJoystick.position.y * 0.75f * -1;
            }
            else
            {
                movement = movement * backwardSpeed * absJoyPos.y;
            }
        }
        else
        {
            movement = movement * sidestepSpeed * absJoyPos.x;
            cameraPosition.x = -moveJoystick.position.x * 0.5f;
        }
        // A jump starts only on the ground, from a double tap on the rotate joystick or a
        // forceJump set by a button. It keeps the controller's current velocity and replaces y
        // with jumpSpeed.
        if (character.isGrounded)
        {
            if (rotateJoystick.tapCount == 2 || forceJump)
            {
                forceJump = false;
                velocity = character.velocity;
                velocity.y = jumpSpeed;
            }
        }
        else
        {
            // Airborne: gravity builds velocity.y, the camera pulls back by -jumpSpeed * 0.25 (-2
            // at the default 8), and horizontal control drops to a quarter.
            velocity.y += Physics.gravity.y * Time.deltaTime;
            cameraPosition.z = -jumpSpeed * 0.25f;
            movement.x = movement.x * inAirMultiplier;
            movement.z = movement.z * inAirMultiplier;
        }
        // A full gravity vector is added every frame besides velocity, which keeps the controller
        // pressed down so isGrounded stays true while walking.
        movement += velocity;
        movement += Physics.gravity;
        movement *= Time.deltaTime;
        rotarPlayer();
        animaPlayer(movement);
        checkPlayerDie();
        soundIfDie();
        // Movement is skipped when the player is dead, when the boss is killed, or when
        // rotationByTarget reports the player within 10 units of the boss target. rotationByTarget
        // also turns the player, so it must run each frame.
        if (!playerIsDie() && rotationByTarget() && !Barras.JS_BOSS_DIE)
        {
            character.Move(movement);
        }
        // Clearing velocity here, after Move, ends a jump once the controller lands.
        if (character.isGrounded)
        {
            velocity = Vector3.zero;
        }
        // The camera pivot eases toward the offset chosen above: 0.3 s smoothing sideways and 0.5
        // s front to back. The per-axis speeds persist in cameraVelocity.
        Vector3 localPosition = cameraPivot.localPosition;
        localPosition.x = Mathf.SmoothDamp(localPosition.x, cameraPosition.x, ref this.cameraVelocity.x, 0.3f);
        localPosition.z = Mathf.SmoothDamp(localPosition.z, cameraPosition.z, ref this.cameraVelocity.z, 0.5f);
        cameraPivot.localPosition = localPosition;
        Vector2 euler;
        // Turning only happens on the ground. At full x deflection and a 0.02 s frame, the body
        // yaws 50 * 0.02 = 1 degree around the world up axis.
        if (character.isGrounded)
        {
            euler = rotateJoystick.position;
            euler.x = euler.x * rotationSpeed.x;
            euler.y = euler.y * rotationSpeed.y;
            euler *= Time.deltaTime;
            thisTransform.Rotate(0, euler.x, 0, Space.World);
            cameraPivot.Rotate(euler.y, 0, 0);
        }
    }

    /// <summary>
    /// In boss mode with a spawned target, makes the player and the target face each other on the y
    /// = 0.5 plane. It returns false once they are closer than 10 units, which blocks Update's
    /// Move; otherwise it returns true.
    /// </summary>
    public virtual bool rotationByTarget()
    {
        if (Barras.JS_MODO_BOSS && markTargetInstance)
        {
            thisTransform.LookAt(new Vector3(markTargetInstance.transform.position.x, 0.5f, markTargetInstance.transform.position.z));
            markTargetInstance.transform.LookAt(new Vector3(thisTransform.position.x, 0.5f, thisTransform.position.z));
            float dist = Vector3.Distance(markTargetInstance.transform.position, thisTransform.position);
            if (!(dist >= 10))
            {
                return false;
            }
        }
        return true;
    }

    public virtual void checkJump()
    {
        forceJump = true;
        audio.PlayOneShot(jumpAudio, 0.7f);
    }

    /// <summary>
    /// Handles taps for the shot, weapon and jump zones, acting only on touches in the Began phase.
    /// Touch y counts up from the bottom, so it is flipped with Screen.height - y to match the GUI
    /// rectangles.
    /// </summary>
    public virtual void checkBotones()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Began && touchZoneShot.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
            {
                shot();
                reiniciaShot();
            }
            if (t.phase == TouchPhase.Began && touchZoneWeapon0.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
            {
                touchWeapon0();
            }
            if (t.phase == TouchPhase.Began && touchZoneWeapon1.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
            {
                touchWeapon1();
            }
            if (t.phase == TouchPhase.Began && touchZoneWeapon2.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
            {
                touchWeapon2();
            }
            if (t.phase == TouchPhase.Began && touchZoneWeapon3.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
            {
                touchWeapon3();
            }
            if (t.phase == TouchPhase.Began && touchZoneJump.Contains(new Vector2(t.position.x, Screen.height - t.position.y)) && character.isGrounded)
            {
                checkJump();
            }
        }
    }

    public virtual void touchWeapon0()
    {
        WEAPON_NUMBER = 0;
    }

    public virtual void touchWeapon1()
    {
        WEAPON_NUMBER = 1;
    }

    public virtual void touchWeapon2()
    {
        WEAPON_NUMBER = 2;
    }

    public virtual void touchWeapon3()
    {
        WEAPON_NUMBER = 3;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so dieSound is 0 or 1, each choosing
    /// one of the two clips.
    /// </summary>
    public virtual void soundIfDie()
    {
        if (playerIsDie() && dieAudio)
        {
            dieAudio = false;
            int dieSound = UnityEngine.Random.Range(0, 2);
            if (dieSound == 0)
            {
                audio.PlayOneShot(die1Audio, 1);
            }
            if (dieSound == 1)
            {
                audio.PlayOneShot(die2Audio, 1);
            }
        }
    }

    /// <summary>
    /// Fires only with energy left in pool 0 and health above 0, and this method does not subtract
    /// energy. Variant 0 keeps the prefab's own scale, variant 1 shrinks it and variant 2 enlarges
    /// and recolors it.
    /// </summary>
    public virtual void shotWeapon0()
    {
        if (!(sobraEnergia() && estaVivo()))
        {
            return;
        }
        int variant = UnityEngine.Random.Range(0, 3);
        GameObject bullet = (GameObject)Instantiate(bulletPrefab, shotMark.transform.position, shotMark.transform.rotation);
        if (variant == 1)
        {
            bullet.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        if (variant == 2)
        {
            bullet.transform.localScale = new Vector3(0.15f, 0.15f, 0.2f);
            bullet.renderer.material.color = new Color(255, 0, 0);
        }
    }

    public virtual void shotWeapon1()
    {
        if (!(sobraEnergia1() && estaVivo()))
        {
            return;
        }
        Instantiate(bullet1Prefab, shotMark.transform.position, shotMark.transform.rotation);
    }

    public virtual void shotWeapon2()
    {
        if (!(sobraEnergia2() && estaVivo()))
        {
            return;
        }
        Instantiate(bullet2Prefab, shotMark.transform.position, shotMark.transform.rotation);
    }

    public virtual void shotWeapon3()
    {
        if (!(sobraEnergia3() && estaVivo()))
        {
            return;
        }
        Instantiate(bullet3Prefab, shotMark.transform.position, shotMark.transform.rotation);
    }

    /// <summary>
    /// Routes to the selected weapon's fire method; any value outside 0 to 3 fires nothing.
    /// </summary>
    public virtual void shot()
    {
        if (WEAPON_NUMBER == 0)
        {
            shotWeapon0();
        }
        if (WEAPON_NUMBER == 1)
        {
            shotWeapon1();
        }
        if (WEAPON_NUMBER == 2)
        {
            shotWeapon2();
        }
        if (WEAPON_NUMBER == 3)
        {
            shotWeapon3();
        }
    }

    /// <summary>
    /// Opens the shot window read by drawNoEnergyByWeapon and animaPlayer.
    /// </summary>
    public virtual void reiniciaShot()
    {
        countTimeShot = 0;
    }

    /// <summary>
    /// Counts zero and negative health as dead.
    /// </summary>
    public virtual bool playerIsDie()
    {
        if (vida > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Falling below y = -3 kills the player by zeroing health. The next playerIsDie call then
    /// stops movement and triggers the death sound and animation.
    /// </summary>
    public virtual void checkPlayerDie()
    {
        if (thisTransform.position.y > -3)
        {
            return;
        }
        vida = 0;
    }

    /// <summary>
    /// Only one clip is chosen per frame. Death wins and is started only once. The shot clip plays
    /// for the same 1.5 s window after a shot, and only while weapon 0 energy remains. Running is
    /// the default. With animations turned off in Awake, nothing plays.
    /// </summary>
    public virtual void animaPlayer(Vector3 movement)
    {
        if (dieAnimationExecuted || !_animation)
        {
            return;
        }
        if (playerIsDie())
        {
            dieAnimationExecuted = true;
            _animation[dieAnimation.name].speed = Mathf.Clamp(1f, 0, 1f);
            _animation.CrossFade(dieAnimation.name);
        }
        else if (!(countTimeShot > timeShot) && sobraEnergia())
        {
            // This counter is shared with drawNoEnergyByWeapon, so both advance the same window.
            countTimeShot = countTimeShot + Time.deltaTime;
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
    /// Called during character.Move for each collider touched. Continued contact with a robot
    /// therefore costs 15 health on each Move that hits it. Objects named direccion_0 to
    /// direccion_3 are ignored entirely.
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
            // Besides damage, a robot2 contact tells that object to run its showRay handler with
            // true.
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
    /// Subtracts and floors at 0; e.g. 3 energy minus 5 gives 0, not -2. The other three
    /// restaEnergia methods follow the same rule for their pools.
    /// </summary>
    public virtual void restaEnergia(float resta)
    {
        if (energia - resta >= 0)
        {
            energia = energia - resta;
        }
        else
        {
            energia = 0;
        }
    }

    public virtual void restaEnergia1(float resta)
    {
        if (energia1 - resta >= 0)
        {
            energia1 = energia1 - resta;
        }
        else
        {
            energia1 = 0;
        }
    }

    public virtual void restaEnergia2(float resta)
    {
        if (energia2 - resta >= 0)
        {
            energia2 = energia2 - resta;
        }
        else
        {
            energia2 = 0;
        }
    }

    public virtual void restaEnergia3(float resta)
    {
        if (energia3 - resta >= 0)
        {
            energia3 = energia3 - resta;
        }
        else
        {
            energia3 = 0;
        }
    }

    public virtual bool estaVivo()
    {
        return vida > 0;
    }

    /// <summary>
    /// Floors health at 0; e.g. 150 minus a 200 bullet gives 0. Update then treats the player as
    /// dead.
    /// </summary>
    public virtual void takeEnemyDamage(float damage)
    {
        if (vida - damage >= 0)
        {
            vida = vida - damage;
        }
        else
        {
            vida = 0;
        }
    }

    /// <summary>
    /// Adds 30 and caps at the maximum; e.g. 80 becomes 100, not 110. The other three pools use the
    /// same rule with 20.
    /// </summary>
    public virtual void increaseEnergy()
    {
        if (energia + 30 >= energiaMaxima)
        {
            energia = energiaMaxima;
        }
        else
        {
            energia += 30;
        }
    }

    public virtual void increaseEnergy1()
    {
        if (energia1 + 20 >= energia1Maxima)
        {
            energia1 = energia1Maxima;
        }
        else
        {
            energia1 += 20;
        }
    }

    public virtual void increaseEnergy2()
    {
        if (energia2 + 20 >= energia2Maxima)
        {
            energia2 = energia2Maxima;
        }
        else
        {
            energia2 += 20;
        }
    }

    public virtual void increaseEnergy3()
    {
        if (energia3 + 20 >= energia3Maxima)
        {
            energia3 = energia3Maxima;
        }
        else
        {
            energia3 += 20;
        }
    }

    /// <summary>
    /// Tags and names select the effect, and more than one block can apply to the same collider.
    /// Enemy bullets and pickups are destroyed as whole objects.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "enemyBullet")
        {
            takeEnemyDamage(takeDamage);
            // An item1 pickup refills all four pools at once, and a heart adds 200 health capped
            // at vidaMaxima.
            Destroy(other.gameObject);
        }
        if (other.tag == "item1")
        {
            increaseEnergy();
            increaseEnergy1();
            increaseEnergy2();
            increaseEnergy3();
            audio.PlayOneShot(item1Audio, 0.7f);
            Destroy(other.gameObject);
        }
        if (other.tag == "corazon")
        {
            if (vida + 200 >= vidaMaxima)
            {
                vida = vidaMaxima;
            }
            else
            {
                vida += 200;
            }
            audio.PlayOneShot(item2Audio, 0.7f);
            Destroy(other.gameObject);
        }
        if (other.name == "GirarDerecha")
        {
            markRotateDerecha = true;
            rotateAngle = 90;
            countRotate = 0;
            // Destroy on the Collider removes only that component, so the marker object stays but
            // cannot trigger the turn again. A turn then runs 90 degrees through rotarPlayer.
            Destroy(other);
        }
        if (other.name == "girar_izquierda")
        {
            markRotateIzquierda = true;
            rotateAngle = 90;
            countRotate = 0;
            Destroy(other);
        }
        // Entering boss mode spawns the level's target, sets the shared flag and passes the target
        // to _MapController's reportModoBoss handler.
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
    /// Turns 3 degrees per call until countRotate reaches rotateAngle, so a 90-degree turn takes 30
    /// Update frames, whatever the frame time.
    /// </summary>
    public virtual void rotarPlayer()
    {
        if (markRotateDerecha)
        {
            if (!(countRotate >= rotateAngle))
            {
                countRotate += 3;
                transform.Rotate(new Vector3(0, 3, 0));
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
                countRotate += 3;
                transform.Rotate(new Vector3(0, -3, 0));
            }
            else
            {
                markRotateIzquierda = false;
            }
        }
    }
}
