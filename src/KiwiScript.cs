/*
 * Drives one kiwi in a Unity scene: per-type movement each physics step, direction-based sprite
 * animation, bounce sounds, collision reflection and a death animation. Sleepy kiwis cycle
 * Sleeping, WakingUp, StartRolling, Rolling, StopRolling, FallingAsleep and back to Sleeping. The
 * SleeperState setter applies each state, Invoke timers schedule the timed steps, and FixedUpdate
 * eases speed during the rolling transitions. Stalkers alternate between Alerted and Stalking,
 * chase a kiwi drawn from the game controller's list and move their parent transform. Lezard kiwis
 * hatch from an egg over a delay, then also move their parent. The shared Direction vector feeds
 * movement, sprite choice and collision reflection.
 */
using UnityEngine;
using System;
using System.Timers;

[RequireComponent(typeof(Animator))]
public class KiwiScript : MonoBehaviour
{
    /// <summary>
    /// Sleep and awake durations in seconds, drawn with the float Random.Range and used as Invoke
    /// delays.
    /// </summary>
    private const float MIN_SLEEP_TIME = 5.0F;
    private const float MAX_SLEEP_TIME = 10.0F;
    private const float MIN_AWAKE_TIME = 2.0F;
    private const float MAX_AWAKE_TIME = 6.0F;

    public enum KIWI_STATES
    {
        Living, Dead
    };
    public enum KIWI_TYPE { Happy, Crazy, Sleepy, Stalker, Lezard };
    public enum SLEEPER_STATES
    {
        StartRolling,
        Rolling,
        StopRolling,
        Sleeping,
        WakingUp,
        FallingAsleep
    };
    private enum STALKER_STATES { Alerted, Stalking };

    /// <summary>
    /// In tutorial mode no start direction is drawn, the sleeper's wake timer is skipped, collision
    /// steering and waking are off, and stalker triggers are ignored.
    /// </summary>
    public bool tutorialMode;
    public bool wallResistant;
    private bool stuck;
    public KiwiScript.KIWI_TYPE kType;
    private bool isDead;
    private float startVelX;
    private float startVelY;
    bool paused;
    /// <summary>
    /// Divided by 100 in setRandomDirection, so the defaults give each axis a speed of 0.05 to 0.12
    /// units per second.
    /// </summary>
    public float minVel = 5.0F;
    public float maxVel = 12.0F;
    public GameObject puffPrefab;
    public Vector2 previousPos;
    public SpriteRenderer shadowRenderer;
    /// <summary>
    /// Used only to reseed UnityEngine.Random before each random draw in this class.
    /// </summary>
    CryptoRandom rng;//CSPRNG
    [HideInInspector]
    public Vector2 Direction;
    /// <summary>
    /// Speed multiplier for sleepy kiwis, eased between 0.2 and 1 while they start or stop rolling.
    /// </summary>
    private float sleepFactor = 1;
    /// <summary>
    /// Shared timer: the sleeper easing time, or the Lezard hatch progress before birth.
    /// </summary>
    float passedTime;
    public ParticleSystem zzzParticles;
    public GameObject bubble;
    //Stalker Specifics
    GameObject currentKiwiTarget;
    public GameObject puff;
    public TrailRenderer trailRenderer;
    bool isBorn;
    public Sprite[] eggSprites;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Lower bound of the egg sprite scan in FixedUpdate; it grows by one for each sprite applied.
    /// </summary>
    int eggCurrentStep;
    [HideInInspector]
    public bool lezardTimerOn = true;
    /// <summary>
    /// Direction flags set by updateSpriteDirection; R and L exclude each other, as do U and D.
    /// </summary>
    private bool U;
    private bool R;
    private bool D;
    private bool L;

    //Components
    private Animator anim;
    Animator bubbleAnim;

    //State
    public KiwiScript.KIWI_STATES _kiwiState { get; set; }
    SLEEPER_STATES _sleeperState { get; set; }
    STALKER_STATES _stalkerState { get; set; }

    /// <summary>
    /// Runs before Start, so rng exists when Start and the state setters reseed Random.
    /// </summary>
    void Awake()
    {
        rng = new CryptoRandom();
    }

    // Use this for initialization
    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("Kiwis");

        // anim and bubbleAnim must be assigned before the first SleeperState or StalkerState write
        // below, since those setters play animations.
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (kType == KiwiScript.KIWI_TYPE.Sleepy)
        {
            bubbleAnim = bubble.GetComponent<Animator>();
            //Set State
            sleepFactor = 1;
            UnityEngine.Random.seed = rng.Next();
            int randSleeping = UnityEngine.Random.Range(0, 2);
            // Reduces to randSleeping == 0 || tutorialMode: a tutorial sleeper always starts
            // asleep, and any other starts asleep or rolling with equal odds.
            if (randSleeping == 0 || (randSleeping != 0 && tutorialMode))
            {
                SleeperState = SLEEPER_STATES.Sleeping;
            }
            else
            {
                SleeperState = SLEEPER_STATES.Rolling;
            }
        }
        else if (kType == KiwiScript.KIWI_TYPE.Stalker)
        {
            trailRenderer.renderer.sortingLayerName = "Kiwis";
            trailRenderer.renderer.sortingOrder = 5;
            // Entering Alerted plays the alert and schedules StartStalking two seconds later.
            StalkerState = STALKER_STATES.Alerted;
        }

        if (!tutorialMode)
        {
            // In tutorial mode Direction keeps whatever value it already has, so the kiwi does not
            // move on its own.
            setRandomDirection();
        }

        if (kType != KiwiScript.KIWI_TYPE.Sleepy && kType != KiwiScript.KIWI_TYPE.Stalker && kType != KiwiScript.KIWI_TYPE.Lezard)
        {
            // Of the five types, only Happy and Crazy run the stuck check: first after one second,
            // then every half second.
            InvokeRepeating("StuckCheck", 1.0F, 0.5F);
        }
        initRandomAmbSound();      
    }

    /// <summary>
    /// Registers ambient sound IDs for this kiwi's type with the sound manager; Stalker, Lezard and
    /// any other value pass null.
    /// </summary>
    void initRandomAmbSound()
    {

        int[] soundID;
        switch (kType)
        {
            case KiwiScript.KIWI_TYPE.Happy:
                soundID = new int[] { 9, 10, 14, 15, 16 };
                break;
            case KiwiScript.KIWI_TYPE.Crazy:
                soundID = new int[] { 7, 10 };
                break;
            case KiwiScript.KIWI_TYPE.Sleepy:
                soundID = new int[] { 11, 12, 13 };
                break;
            case KiwiScript.KIWI_TYPE.Stalker:
                soundID = null;               
                break;
            case KiwiScript.KIWI_TYPE.Lezard:
                soundID = null;
                break;
            default:
                soundID = null;
                break;
        }

        SoundManagerScript.instance.AddRandomSounds(soundID);

    }

    public void OnPauseGame()
    {
        // Nothing in this class clears the flag, so from here on FixedUpdate stops moving the kiwi
        // and collisions stop steering it.
        paused = true;
    }

    public void killKiwi()
    {
        // Goes through the KiwiState setter so the death side effects run.
        KiwiState = KIWI_STATES.Dead;
    }

    /// <summary>
    /// Disables every Animator component on this GameObject.
    /// </summary>
    public void stopAnimator()
    {
        Animator[] anims = GetComponents<Animator>();
        foreach (Animator a in anims)
        {
            a.enabled = false;
        }
    }

    public KIWI_STATES KiwiState
    {
        get
        {
            return _kiwiState;
        }
        set
        {
            _kiwiState = value;
            // Only Dead has side effects; setting Living just stores the value.
            switch (value)
            {
                case KIWI_STATES.Dead:
                    // isDead stops movement in FixedUpdate and reflection in OnCollisionStay2D.
                    isDead = true;
                    shadowRenderer.enabled = false;

                    #region stop physic and drawing needed
                    if (kType == KiwiScript.KIWI_TYPE.Stalker || kType == KiwiScript.KIWI_TYPE.Lezard)
                    {
                        // Stalker and Lezard move their parent transform, so their Rigidbody2D is
                        // read from the parent.
                        transform.parent.GetComponent<Rigidbody2D>().isKinematic = true;
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().isKinematic = true;
                    }
                    // Cancels every pending Invoke on this behaviour (sleep and wake timers,
                    // StuckCheck, stalking timers), so no state change fires after death.
                    CancelInvoke();
                    #endregion

                    switch (kType)
                    {
                        case KiwiScript.KIWI_TYPE.Crazy:
                            anim.Play("CrazyDead");
                            break;

                        case KiwiScript.KIWI_TYPE.Happy:
                            anim.Play("HappyDead");
                            break;

                        case KiwiScript.KIWI_TYPE.Sleepy:
                            anim.Play("SleepyDead");
                            break;

                        case KiwiScript.KIWI_TYPE.Stalker:
                            anim.Play("StalkerDead");
                            break;

                        case KiwiScript.KIWI_TYPE.Lezard:
                            //Hack : Animator is disabled because the first animation is computed 1 frame later ...
                            anim.enabled = true;
                            // An unhatched Lezard plays the egg variant of the death clip.
                            if (isBorn) { anim.Play("LezardDead"); }
                            else { anim.Play("LezardDeadEgg"); }
                            break;

                        default:
                            break;
                    }
                    break;
            }
        }
    }

    public SLEEPER_STATES SleeperState
    {
        get
        {
            return _sleeperState;
        }
        set
        {
            _sleeperState = value;
            // Each state resets passedTime for the FixedUpdate easing and sets the speed factor
            // and animator speed. The callbacks scheduled with Invoke check the state again before
            // acting, so a timer that outlives its state does nothing.
            switch (value)
            {
                case SLEEPER_STATES.StartRolling:
                    passedTime = 0;
                    sleepFactor = 0.2F;
                    anim.speed = 0.2F;
                    // Begins at a fifth of full speed on a fresh random direction; FixedUpdate
                    // eases up to full speed and then switches to Rolling.
                    setRandomDirection();
                    break;

                case SLEEPER_STATES.Rolling:
                    passedTime = 0;
                    sleepFactor = 1;
                    anim.speed = 1;
                    updateSpriteDirection(Direction);
                    UnityEngine.Random.seed = rng.Next();
                    // Rolls at full speed for 2 to 6 seconds, then FallAsleep starts StopRolling.
                    Invoke("FallAsleep", UnityEngine.Random.Range(MIN_AWAKE_TIME, MAX_AWAKE_TIME));
                    break;

                // FixedUpdate eases speed from 1 down to 0.2 and then switches to FallingAsleep.
                case SLEEPER_STATES.StopRolling:
                    passedTime = 0;
                    sleepFactor = 1;
                    anim.speed = 1;
                    updateSpriteDirection(Direction);
                    break;

                case SLEEPER_STATES.Sleeping:
                    anim.speed = 1;
                    passedTime = 0;
                    sleepFactor = 1;
                    updateSpriteDirection(Direction);
                    bubbleAnim.Play("Bubble");
                    UnityEngine.Random.seed = rng.Next();
                    float sleepingTime = UnityEngine.Random.Range(MIN_SLEEP_TIME, MAX_SLEEP_TIME);
                    // A tutorial sleeper gets no wake timer and stays asleep until AwakeKiwi is
                    // called.
                    if (!tutorialMode)
                    {
                        Invoke("AwakeKiwi", sleepingTime);
                    }
                    break;

                case SLEEPER_STATES.WakingUp:
                    passedTime = 0;
                    sleepFactor = 0.2F;
                    anim.speed = 1;
                    // The kiwi stays in place while waking; StartRolling follows after 1.4
                    // seconds.
                    Invoke("StartRolling", 1.4F);
                    updateSpriteDirection(Direction);
                    bubbleAnim.Play("Plop");

                    break;

                case SLEEPER_STATES.FallingAsleep:
                    passedTime = 0;
                    sleepFactor = 1;
                    anim.speed = 1;
                    // After 1.4 seconds StartSleeping moves the kiwi into Sleeping, which
                    // schedules the next wake-up.
                    Invoke("StartSleeping", 1.4F);
                    updateSpriteDirection(Direction);
                    break;
            }
        }
    }

    public void AwakeKiwi()
    {
        // Acts only from Sleeping, so repeated contacts while waking do not restart the wake-up or
        // replay the sound.
        if (SleeperState == SLEEPER_STATES.Sleeping)
        {
            SoundManagerScript.instance.PlayKiwiSleeperBounce();
            SleeperState = SLEEPER_STATES.WakingUp;
        }
    }

    private void StartRolling()
    {
        if (SleeperState == SLEEPER_STATES.WakingUp)
        {
            SleeperState = SLEEPER_STATES.StartRolling;
        }
    }

    private void FallAsleep()
    {
        if (SleeperState == SLEEPER_STATES.Rolling)
        {
            SleeperState = SLEEPER_STATES.StopRolling;
        }
    }

    private void StartSleeping()
    {
        if (SleeperState == SLEEPER_STATES.FallingAsleep)
        {
            SleeperState = SLEEPER_STATES.Sleeping;
        }
    }

    private void setRandomDirection()
    {
        // Each axis gets a speed drawn uniformly from [minVel/100, maxVel/100], and its sign flips
        // on an integer draw of 1 (Range(0, 2) yields 0 or 1). With the defaults, the resulting
        // speed lies between about 0.07 and 0.17 units per second.
        UnityEngine.Random.seed = rng.Next();
        startVelX = UnityEngine.Random.Range(minVel / 100f, maxVel / 100f);
        startVelY = UnityEngine.Random.Range(minVel / 100f, maxVel / 100f);
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            startVelX *= -1;
        }
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            startVelY *= -1;
        }
        //Initialize Direction(Direction vector)
        Direction = new Vector2(startVelX, startVelY);
        //Update Sprite
        updateSpriteDirection(Direction);
    }

    void FixedUpdate()
    {
        // Death and pause freeze every kind of kiwi here. Inside FixedUpdate, Time.deltaTime
        // returns the fixed time step.
        if (!isDead && !paused)
        {
            if (kType == KiwiScript.KIWI_TYPE.Sleepy)
            {
                switch (SleeperState)
                {
                    case SLEEPER_STATES.StartRolling:
                        passedTime += Time.deltaTime;
                        // SmoothStep clamps passedTime to [0, 1], so the ease takes one second.
                        // For example, 0.5 s gives 0.6, and at 1 s it reaches exactly 1.
                        sleepFactor = Mathf.SmoothStep(0.2f, 1f, passedTime);
                        anim.speed = sleepFactor;
                        if (sleepFactor >= 1)
                        {
                            // The Rolling setter resets sleepFactor to 1 and schedules FallAsleep,
                            // so the move below runs at full speed.
                            SleeperState = SLEEPER_STATES.Rolling;
                        }
                        transform.position += new Vector3(Direction.x * Time.deltaTime * sleepFactor, Direction.y * Time.deltaTime * sleepFactor, 0);
                        break;

                    case SLEEPER_STATES.StopRolling:
                        passedTime += Time.deltaTime;
                        // Mirror ease: 1 at 0 s, 0.6 at 0.5 s and 0.2 at 1 s, which triggers
                        // FallingAsleep.
                        sleepFactor = Mathf.SmoothStep(1f, 0.2f, passedTime);
                        anim.speed = sleepFactor;
                        if (sleepFactor <= 0.2f)
                        {
                            SleeperState = SLEEPER_STATES.FallingAsleep;
                        }
                        transform.position += new Vector3(Direction.x * Time.deltaTime * sleepFactor, Direction.y * Time.deltaTime * sleepFactor, 0);
                        break;

                    case SLEEPER_STATES.Rolling:
                        transform.position += new Vector3(Direction.x * Time.deltaTime, Direction.y * Time.deltaTime, 0);
                        break;

                    // Sleeping, waking and falling asleep keep the kiwi in place.
                    case SLEEPER_STATES.Sleeping:
                        break;

                    case SLEEPER_STATES.WakingUp:
                        break;

                    case SLEEPER_STATES.FallingAsleep:
                        break;

                    default:
                        transform.position += new Vector3(Direction.x * Time.deltaTime, Direction.y * Time.deltaTime, 0);
                        break;
                }
            }
            else if (kType == KiwiScript.KIWI_TYPE.Stalker)
            {
                if (StalkerState == STALKER_STATES.Stalking && currentKiwiTarget != null)
                {
                    // Direction is the unnormalized offset to the target, so speed scales with
                    // distance. A target 4 units away pulls at 4 units per second, and the pull
                    // weakens as the gap closes.
                    Direction = currentKiwiTarget.transform.position - transform.parent.transform.position;
                    transform.parent.transform.position += (Vector3)Direction * Time.deltaTime;
                    updateSpriteDirection(Direction);
                }
            }
            else if (kType == KiwiScript.KIWI_TYPE.Lezard)
            {
                if (!isDead)
                {
                    if (!isBorn)
                    {
                        if (lezardTimerOn)
                        {
                            passedTime += Time.deltaTime;
                            // Hatch progress from 0 to 1. Each egg sprite covers an equal share:
                            // with 4 sprites, index i applies once ratio reaches 0, 0.25, 0.5 or
                            // 0.75.
                            float ratio = passedTime / Constant.LEZARD_HATCH_DELAY;
                            float modulo = 1.0f / eggSprites.Length;

                            //Check in the eggSprites array if a sprite corresponding to the right step has not yet been apply to the renderer, if so apply it.
                            for (int i = eggSprites.Length - 1; i >= eggCurrentStep; i--)
                            {
                                // The name check keeps an already shown sprite from being applied
                                // again; each swap also plays the EggShake legacy Animation.
                                if (ratio >= modulo * i && spriteRenderer.sprite.name != eggSprites[i].name)
                                {
                                    SpriteRenderer currentRenderer = GetComponent<SpriteRenderer>();
                                    currentRenderer.sprite = eggSprites[i];
                                    eggCurrentStep++;
                                    gameObject.GetComponent<Animation>().Play("EggShake");
                                }
                            }
                            if (ratio >= 1.0f)
                            {
                                // LezardBirth sets isBorn, so this egg branch stops running after
                                // hatching.
                                LezardBirth();
                            }
                        }
                    }
                    else
                    {
                        // A hatched Lezard moves its parent transform at constant Direction.
                        transform.parent.transform.position += new Vector3(Direction.x * Time.deltaTime, Direction.y * Time.deltaTime, 0);
                    }
                }
            }
            else if(kType != KiwiScript.KIWI_TYPE.Stalker)
            {
                // Reached by Happy and Crazy, which move their own transform.
                transform.position += new Vector3(Direction.x * Time.deltaTime, Direction.y * Time.deltaTime, 0);
            }
        }
    }

    private void LezardBirth()
    {
        isBorn = true;
        // Looks up a scene object by name and restores its scale to 1.
        GameObject shadow = GameObject.Find("Kiwi_shadow");
        shadow.transform.localScale = new Vector2(1.0f, 1.0f);
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        anim.enabled = true;
        GameObject puff = Resources.Load("Eggsplode") as GameObject;
        // Spawns the Eggsplode prefab from Resources at the kiwi's position with a fixed rotation.
        GameObject.Instantiate(puff, gameObject.transform.position, Quaternion.Euler(-68, 180, 180));

    }

    private void updateSpriteDirection(Vector3 dir)
    {
        // A Stalker that is not Stalking keeps its current clip, such as the alert.
        if (!(kType == KiwiScript.KIWI_TYPE.Stalker && StalkerState != STALKER_STATES.Stalking))
        {
            Vector3 vDir = dir.normalized;
            // An axis counts only when its share of the unit vector exceeds 0.5. For example,
            // (0.6, 0.8) sets R and U, giving up-right, and (0.3, -0.95) sets only D, giving down.
            R = L = U = D = false;
            if (Mathf.Abs(vDir.x) > 0.5f)
            {
                if (vDir.x >= 0.0F)
                    R = true;
                else if (vDir.x < 0.0F)
                    R = false;
                L = !R;
            }
            else
            {
                R = false;
                L = false;
            }
            if (Mathf.Abs(vDir.y) > 0.5f)
            {
                if (vDir.y >= 0.0F)
                    U = true;
                else if (vDir.y < 0.0F)
                    U = false;
                D = !U;
            }
            else
            {
                U = false;
                D = false;
            }

            // A unit vector always has one component above 0.5, so this fallback runs only when
            // dir is zero; normalized then stays zero and the choice is up-right.
            if (!(U || D || R || L))
            {
                if (vDir.y >= 0.0F)
                    U = true;
                else
                    U = false;
                D = !U;
                if (vDir.x >= 0.0F)
                    R = true;
                else
                    R = false;
                L = !R;
            }

            // Unity's bool conversion skips this when anim is unassigned or destroyed.
            if (anim)
            {
                // The seven checks cover the other valid flag sets, so the else case is up plus
                // left.
                if (U && !R && !D && !L)
                    SetAnim("UpSleepy", "UD", "U");
                else if (U && R && !D && !L)
                    SetAnim("Up_RightSleepy", "DL_UR", "UR");
                else if (!U && R && !D && !L)
                    SetAnim("RightSleepy", "LR", "R");
                else if (!U && R && D && !L)
                    SetAnim("Down_RightSleepy", "DR_UL", "DR");
                else if (!U && !R && D && !L)
                    SetAnim("DownSleepy", "UD", "D");
                else if (!U && !R && D && L)
                    SetAnim("Down_LeftSleepy", "DL_UR", "DL");
                else if (!U && !R && !D && L)
                    SetAnim("LeftSleepy", "LR", "L");
                else
                    SetAnim("Up_LeftSleepy", "DR_UL", "UL");
            }
        }
    }

    private void SetAnim(string rollingSleepy, string suffixSleepy, string suffixOther)
    {
        // Sleepy kiwis pick their clip by state. The non-rolling clips share one clip for opposite
        // directions: UD, LR, DL_UR and DR_UL.
        if (kType == KiwiScript.KIWI_TYPE.Sleepy)
        {
            if (SleeperState == SLEEPER_STATES.StopRolling ||
            SleeperState == SLEEPER_STATES.Rolling ||
            SleeperState == SLEEPER_STATES.StartRolling)
            {
                anim.Play(rollingSleepy);
            }
            else if (SleeperState == SLEEPER_STATES.WakingUp)
            {
                anim.Play(string.Format("WakeUp_{0}", suffixSleepy));
            }
            else if (SleeperState == SLEEPER_STATES.Sleeping)
            {
                anim.Play(string.Format("Sleeping_{0}", suffixSleepy));
            }
            else if (SleeperState == SLEEPER_STATES.FallingAsleep)
            {
                anim.Play(string.Format("FallAsleep_{0}", suffixSleepy));
            }
        }
        else
        {
            // Other types switch to Base Layer.<direction> only if it is not already playing. The
            // switch reuses the current normalized time, so the cycle continues at the same phase.
            AnimatorStateInfo _info = anim.GetCurrentAnimatorStateInfo(0);
            float normalizedTime = _info.normalizedTime;
            int hash = Animator.StringToHash(string.Format("Base Layer.{0}", suffixOther));
            if (_info.nameHash != hash)
            {
                anim.Play(hash, 0, normalizedTime);
            }

        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!tutorialMode)
        {
            //Stalker disapear if he eats
            if (kType == KiwiScript.KIWI_TYPE.Stalker)
            {
                // Reaching the target cancels the pending StopStalking timer and runs it now. The
                // stalker returns to Alerted and draws a new target two seconds later.
                if (currentKiwiTarget != null && currentKiwiTarget == other.gameObject)
                {
                    CancelInvoke("StopStalking");
                    StopStalking();
                }
            }
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject g = collision.collider.gameObject;
        // Border colliders play a bounce, walls stay silent, and anything else is treated as a
        // kiwi whose bounce plays unless that kiwi is a Stalker.
        if (g.gameObject.layer == LayerMask.NameToLayer("Colliders"))
        {
            SoundManagerScript.instance.PlayBorderBounce();
        }
        else if (g.gameObject.layer == LayerMask.NameToLayer("Walls"))
        {

        }
        else
        {
            KiwiScript otherKiwi = g.GetComponentInChildren<KiwiScript>();
            if (otherKiwi.kType != KiwiScript.KIWI_TYPE.Stalker)
            {
                SoundManagerScript.instance.PlayKiwiBounce();
            }
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // Runs on every physics step while in contact, so the steering below repeats until the
        // kiwi separates.
        if (!tutorialMode && !paused && !isDead)
        {
            GameObject g = collision.collider.gameObject;
            float reflect = 0.0f;
            // Happy and Lezard, and sleepy kiwis that are awake and touching an Obstacle-tagged
            // object, reflect Direction about the contact normal.
            if (
                (kType == KiwiScript.KIWI_TYPE.Happy)
                ||
                (kType == KiwiScript.KIWI_TYPE.Lezard)
                ||
                (
                    ((kType == KiwiScript.KIWI_TYPE.Sleepy && SleeperState != SLEEPER_STATES.Sleeping && g.tag == "Obstacle"))

                )
            )
            {
                // reflect is overwritten on each pass, so only the last contact decides the
                // outcome.
                for (int i = 0; i < collision.contacts.Length; i++)
                {
                    Vector2 normal = collision.contacts[i].normal;
                    Vector3 vLeft = Vector3.Reflect(Direction, new Vector3(normal.x, normal.y, 0));
                    reflect = Mathf.Atan2(-vLeft.x, vLeft.y);
                    // atan2(-x, y) plus π/2 is the angle of the reflected vector. For example,
                    // Direction (0.1, -0.1) against normal (0, 1) reflects to angle π/4, and
                    // rescaling by the old magnitude 0.141 gives (0.1, 0.1).
                    reflect += Mathf.PI / 2;
                }

                Vector2 dir = new Vector2(Mathf.Cos(reflect), Mathf.Sin(reflect));
                Direction = Direction.magnitude * dir;
                updateSpriteDirection(Direction);
            }
            else if (kType == KiwiScript.KIWI_TYPE.Sleepy && SleeperState == SLEEPER_STATES.Sleeping)
            {
                // A sleeping sleepy kiwi wakes on any contact.
                AwakeKiwi();
            }
            else if (kType == KiwiScript.KIWI_TYPE.Crazy)
            {
                for (int i = 0; i < collision.contacts.Length; i++)
                {
                    UnityEngine.Random.seed = rng.Next();
                    Vector2 normal = collision.contacts[i].normal;
                    // Crazy ignores its incoming heading and leaves along the normal's angle,
                    // turned 30 to 45 degrees either way. For example, normal (0, 1) is 90
                    // degrees; a +40 turn gives 130 degrees, and Direction keeps its length.
                    reflect = Mathf.Atan2(-normal.x, normal.y);
                    float turnDegrees = UnityEngine.Random.Range(30.0f, 45.0f);
                    float turn = turnDegrees * Mathf.Deg2Rad;
                    turn *= UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;//direction
                    reflect = reflect + turn + Mathf.PI / 2;
                }

                Vector2 dir = new Vector2(Mathf.Cos(reflect), Mathf.Sin(reflect));
                Direction = Direction.magnitude * dir;
                updateSpriteDirection(Direction);
            }
        }
    }

    STALKER_STATES StalkerState
    {
        get
        {
            return _stalkerState;
        }
        set
        {
            // Alerted and Stalking feed each other: Alerted schedules StartStalking, and Stalking
            // schedules StopStalking, which sets Alerted.
            _stalkerState = value;
            switch (value)
            {
                case STALKER_STATES.Alerted:
                    SoundManagerScript.instance.PlayStalkerAlert();
                    anim.Play("Alert_Stalker");
                    Invoke("StartStalking", 2.0F);
                    break;

                case STALKER_STATES.Stalking:
                    // A puff parented to the stalker's parent at its local origin is drawn on the
                    // Kiwis layer and removed after two seconds.
                    GameObject g = (GameObject)GameObject.Instantiate(puff);
                    g.transform.parent = gameObject.transform.parent;
                    g.transform.localPosition = Vector2.zero;
                    g.GetComponent<ParticleSystem>().renderer.sortingLayerName = "Kiwis";
                    g.GetComponent<ParticleSystem>().renderer.sortingOrder = 3;
                    Destroy(g, 2.0f);
                    currentKiwiTarget = null;
                    // Looks up the game controller by object name to get its Kiwis array.
                    GameControllerScript gc = GameObject.Find("GameController").GetComponent<GameControllerScript>();
                    // A target is drawn only when there is more than one kiwi and one of them is a
                    // non-null kiwi that is neither a Stalker nor a Lezard. The draw repeats until it
                    // picks such a kiwi. The jet sound plays once per draw attempt.
                    if (gc.Kiwis.Length > 1 && Array.Exists(gc.Kiwis, k => k != null && k.GetComponentInChildren<KiwiScript>().kType != KiwiScript.KIWI_TYPE.Stalker && k.GetComponentInChildren<KiwiScript>().kType != KiwiScript.KIWI_TYPE.Lezard))
                    {
                        do
                        {
                            do
                            {
                                do
                                {
                                    SoundManagerScript.instance.PlayStalkerJet();
                                    UnityEngine.Random.seed = rng.Next();
                                    currentKiwiTarget = gc.Kiwis[UnityEngine.Random.Range(0, gc.Kiwis.Length)];
                                } while (currentKiwiTarget == null);
                            } while (currentKiwiTarget != null && currentKiwiTarget.GetComponentInChildren<KiwiScript>().kType == KiwiScript.KIWI_TYPE.Stalker);
                        } while (currentKiwiTarget != null && currentKiwiTarget.GetComponentInChildren<KiwiScript>().kType == KiwiScript.KIWI_TYPE.Lezard);

                        // After the loops the target is never null. The sprite uses the old
                        // Direction here, and FixedUpdate recomputes Direction on the next step.
                        if (currentKiwiTarget != null)
                        {
                            updateSpriteDirection(Direction);
                        }
                    }
                    UnityEngine.Random.seed = rng.Next();
                    // The integer Range yields 10 to 14 whole seconds. When no target was drawn,
                    // the stalker stays still until this timer returns it to Alerted.
                    Invoke("StopStalking", UnityEngine.Random.Range(10, 15));
                    break;

                default:
                    break;
            }
        }
    }

    void StartStalking()
    {
        StalkerState = STALKER_STATES.Stalking;
    }

    void StopStalking()
    {
        currentKiwiTarget = null;
        StalkerState = STALKER_STATES.Alerted;
    }

    void StuckCheck()
    {
        // Compares the position with the previous half-second sample.
        float dist = Vector2.Distance(transform.position, previousPos);
        if (dist < 0.1f)
        {
            if (!stuck)
            {
                // The first slow sample only arms the flag. Faster samples leave it set, so any
                // later slow sample triggers the reversal.
                stuck = true;
            }
            else
            {
                Vector3 _vDir = Direction.normalized;
                float _axisXY = Mathf.Atan2(_vDir.y, _vDir.x);
                float _angleXY = _axisXY * Mathf.Rad2Deg;
                // Turning by 180 degrees reverses the heading at the same speed. For example,
                // (0.1, 0.05) becomes (-0.1, -0.05).
                _angleXY += 180;
                float _reflect = _angleXY * Mathf.Deg2Rad;

                Vector2 dir;
                dir = new Vector2(Mathf.Cos(_reflect), Mathf.Sin(_reflect));
                Direction = Direction.magnitude * dir;
                updateSpriteDirection(Direction);
                stuck = false;
            }
        }
        this.previousPos = transform.position;
    }

    public void Puff()
    {
        // Spawns the puff effect at the kiwi's position. A Stalker then destroys its parent
        // object, and every other type destroys only this GameObject.
        Instantiate(puffPrefab, transform.position, Quaternion.identity);
        if (kType == KiwiScript.KIWI_TYPE.Stalker)
        {
            Destroy(transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
