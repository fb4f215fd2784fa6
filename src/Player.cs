/*
 * Drives one player character every frame: input, movement that grows sluggish as carried money
 * rises, backpack turning, storing money in the player's chest, throwing bags, stealing and being
 * caught. Carried money feeds movement, backpack size and the UI text, so each change to money is
 * followed by a text refresh. Update calls Movement before Animate and EmitParticles so they read
 * this frame's velocity, and Rotation before ThrowMoney so the drop point uses the new backpack
 * angle. Trigger callbacks also set the pressure plate flags that DoorScript reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    #region Movement
    [Header("Movement")]
    public float maxSpeedNormal;
    public float accelerationNormal;
    public float decelerationNormal;
    public float maxSpeedSway;
    public float accelerationSway;
    public float decelerationSway;
    public float rayLength;
    private Vector2 velocity;
    #endregion
    #region MoneyStuffMostlyBackPack
    /// <summary>
    /// Carried money not yet stored. Divided by maxMoneySway, it gives the weight Movement and
    /// BackPackGrowth use to move from normal toward sway values.
    /// </summary>
    public int money { get; set; }
    public Text moneyText;

    public int id;
    public float maxMoneySway;
    public int stealAmountPercentage;
    public float stealCooldown;
    private float stealCooldownTimer;
    public float rotationSpeed;

    public Transform backpack;
    [Header("Backpack")]
    public Vector3 minBackPackSize;
    public Vector3 maxBackPackSize;
    public Vector3 minBackPackPos;
    public Vector3 maxBackPackPos;

    public int moneyThrowAmount;
    public Transform moneyPrefab;
    public float dropDistance;
    #endregion
    [Header("Particles")]
    public ParticleSystem particlesLeft;
    public ParticleSystem particlesRight;
    public ParticleSystem moneyParticles;
    public ParticleSystem treasureChestParticles;
    public ParticleSystem dustParticles;
    public float minParticleEmitVelocity;
    public float maxDistanceFromBase;
    public Image overlay;

    private Vector3 prevControlerInput;
    public Transform myTreasureChest;
    public Transform backPackRotationCenter;

    [Header("Audio")]
    public AudioClip moneySound;
    public AudioClip treasureSound;
    public AudioClip stoneSound;
    public AudioClip sneakyVoice;
    private AudioSource audioSource;
    public Transform moneyBag;

    [SerializeField]
    private Camera followingCamera;
    /// <summary>
    /// The player's on-screen position to cursor offset gives full input at half of this fraction
    /// of the camera's pixel size.
    /// </summary>
    private const float factorOfTotalCameraSizeNeededForMaxMouseSpeed = .7f;

    private PlayerInput input;

    public float storeMoneyInChestRange = 1f;

    private void Awake()
    {
        // The player id selects the binding; without a holder in the scene, the player falls back
        // to mouse control.
        ControllerBindingHolder holder = FindObjectOfType<ControllerBindingHolder>();

        if (holder != null)
        {
            input = holder.Binding.GetInput(id);
        }
        else
        {
            input = new PlayerInput(PlayerControlType.Mouse);
        }
    }

    void Start()
    {
        stealCooldownTimer = stealCooldown;
        audioSource = transform.GetComponent<AudioSource>();
    }

    void Update()
    {
        // Counts the steal cooldown up by frame time and holds it at stealCooldown.
        if (stealCooldownTimer + Time.deltaTime <= stealCooldown)
        {
            stealCooldownTimer += Time.deltaTime;
        }
        else
        {
            stealCooldownTimer = stealCooldown;
        }

        Vector2 controllerInput = input.GetControllerInput();
        // While the mouse move button is held, the on-screen offset from player to cursor replaces
        // the controller axes for both movement and facing.
        if (input.ControlType == PlayerControlType.Mouse && input.IsMouseMoveButtonHeld())
        {
            controllerInput = GetMouseInputAxis();
        }

        Vector2 controlerInputForRotation = input.GetControllerInputV3();
        if (input.ControlType == PlayerControlType.Mouse && input.IsMouseMoveButtonHeld())
        {
            controlerInputForRotation = controllerInput;
        }

        Movement(controllerInput);
        StoreMoneyInChest(input.IsStoreInChestButtonDown());
        Rotation(controlerInputForRotation);
        ThrowMoney(input.IsThrowMoneyButtonDown());
        BackPackGrowth();
        Animate(controlerInputForRotation);
        EmitParticles();
    }

    private Vector2 GetMouseInputAxis() {
        // Each axis is scaled to -1..1. For example, a 1920-pixel-wide camera gives max.x 1344 and
        // a half-extent of 672, so a cursor 336 pixels to the right yields x = 0.5.
        Vector3 screenPoint = followingCamera.WorldToScreenPoint(transform.position);
        screenPoint.z = 0;
        Vector2 max = new Vector2(followingCamera.pixelWidth, followingCamera.pixelHeight) * factorOfTotalCameraSizeNeededForMaxMouseSpeed;

        Vector2 differenceVector = ClampDifferenceVector(Input.mousePosition - screenPoint, max);

        return new Vector2(differenceVector.x / (max.x * .5f), differenceVector.y / (max.y * .5f));
    }

    /// <summary>
    /// Each axis is clamped to plus or minus half of cameraSize, so the offset stays inside a box
    /// centred on the player.
    /// </summary>
    private Vector2 ClampDifferenceVector(Vector2 differenceVector, Vector2 cameraSize) {
        if (differenceVector.x > cameraSize.x * .5f) {
            differenceVector.x = cameraSize.x * .5f;
        }
        
        if (differenceVector.x < -cameraSize.x * .5f) {
            differenceVector.x = -cameraSize.x * .5f;
        }

        if (differenceVector.y > cameraSize.y * .5f) {
            differenceVector.y = cameraSize.y * .5f;
        }

        if (differenceVector.y < -cameraSize.y * .5f) {
            differenceVector.y = -cameraSize.y * .5f;
        }

        return differenceVector;
    }

    private void EmitParticles()
    {
        // Both trail emitters pause while the player is still and resume once velocity is
        // non-zero. The isPaused checks only switch an emitter that is in the other state.
        if (velocity.magnitude <= 0)
        {
            if (!particlesLeft.isPaused)
            {
                particlesLeft.Pause();
            }
            if (!particlesRight.isPaused)
            {
                particlesRight.Pause();
            }
        }
        else
        {
            if (particlesLeft.isPaused)
            {
                particlesLeft.Play();
            }

            if (particlesRight.isPaused)
            {
                particlesRight.Play();
            }
        }
    }

    private void BackPackGrowth()
    {
        // Lerp clamps its weight, so money beyond maxMoneySway keeps the maximum size and
        // position, and zero money gives the minimum.
        Vector3 newSize = Vector3.Lerp(minBackPackSize, maxBackPackSize, money / maxMoneySway);
        Vector3 newPosition = Vector3.Lerp(minBackPackPos, maxBackPackPos, money / maxMoneySway);
        backpack.localScale = newSize;
        backpack.localPosition = newPosition;
    }

    private void StoreMoneyInChest(bool storeMoneyInChestButtonDown) {
        //Collect Treasure Chest Money
        if (money > 0 && storeMoneyInChestButtonDown && Vector3.Distance(transform.position, myTreasureChest.position) < storeMoneyInChestRange) {
            TreasureChestScript treasureChest = myTreasureChest.GetComponent<TreasureChestScript>();
            // All carried money moves into the chest total, which Main and CircularTimer later
            // compare.
            treasureChest.money += money;
            treasureChest.moneyText.text = "" + treasureChest.money;
            money = 0;
            moneyText.text = "" + money;
            // Stop followed by Play restarts the burst even if it is still playing.
            treasureChestParticles.Stop();
            treasureChestParticles.Play();

            audioSource.clip = treasureSound;
            audioSource.Play();
        }

    }

    private void ThrowMoney(bool throwMoneyButtonDown) {
        // Casts 3 units from the backpack centre, opposite its up vector, against the Walls layer;
        // a throw happens only if nothing is hit.
        RaycastHit2D _hit = Physics2D.Raycast(backPackRotationCenter.position, -backPackRotationCenter.up.normalized, 3, 1 << LayerMask.NameToLayer("Walls"));
        if (throwMoneyButtonDown && money >= moneyThrowAmount && _hit.collider == null) {
            money -= moneyThrowAmount;
            moneyText.text = "" + money;
            // The bag is placed dropDistance along that same opposite-up direction and costs
            // moneyThrowAmount.
            Transform thrownBag = Instantiate(moneyPrefab, backPackRotationCenter.position - backPackRotationCenter.up * dropDistance, Quaternion.identity);
            BlockPickup blockPickup = thrownBag.GetComponent<BlockPickup>();

            if (blockPickup == null)
            {
                return;
            }

            // With this id set, OnTriggerEnter2D ignores the bag for this player until
            // BlockPickup's timer removes the component.
            blockPickup.IDToBlock = id;
        }
    }

    private void Rotation(Vector3 _controlerInput) {
        if (_controlerInput.magnitude > 0) {
            // Atan2 gives the input angle from +x, and adding 270 turns the backpack's local up
            // along the input. For example, input (0, 1) gives 90 + 270 = 360, no rotation, and
            // (1, 0) gives 270, so up points along +x. Lerp by deltaTime * rotationSpeed eases
            // toward the angle instead of snapping.
            float angle = Mathf.Atan2(_controlerInput.y, _controlerInput.x) * Mathf.Rad2Deg + 270;
            backPackRotationCenter.rotation = Quaternion.Lerp(backPackRotationCenter.rotation, Quaternion.Euler(new Vector3(0, 0, angle)), Time.deltaTime * rotationSpeed);
        }
    }

    private void Animate(Vector3 _controlerInput) {
        Animator animator = transform.GetComponent<Animator>();

        Vector3 up = new Vector3(0, 1, 0);
        Vector3 down = new Vector3(0, -1, 0);
        Vector3 left = new Vector3(-1, 0, 0);
        Vector3 right = new Vector3(1, 0, 0);

        // Rounding each axis of the unit input picks a cardinal direction only when one axis
        // dominates. (0.9, 0.44) rounds to (1, 0), right, but (0.707, 0.707) rounds to (1, 1),
        // which matches none, so the previous AnimationState stays.
        Vector3 roundedDirection = RoundVector3(_controlerInput.normalized);

        if (_controlerInput.magnitude > 0) {
            animator.SetBool("AmIIdle", false);

            if (roundedDirection == up) {         //Up
                animator.SetInteger("AnimationState", 1);
            }
            if (roundedDirection == down) {         //Down
                animator.SetInteger("AnimationState", 0);
            }
            if (roundedDirection == left) {           //Left
                animator.SetInteger("AnimationState", 3);
            }
            if (roundedDirection == right) {    //Right
                animator.SetInteger("AnimationState", 2);
            }
        }
        else if (velocity.magnitude == 0) {
            animator.SetBool("AmIIdle", true);
        }

    }

    private Vector3 RoundVector3(Vector3 _input) {
        return new Vector3(Mathf.RoundToInt(_input.x), Mathf.RoundToInt(_input.y), Mathf.RoundToInt(_input.z));
    }

    private void Movement(Vector2 controllerInput) {
        float acceleration;             //how quickly you gain speed
        float deceleration;             //how quickly you slow down
        float maxSpeed;                 //the maximum speed
        // Mathf.Lerp clamps the weight money / maxMoneySway to 0..1, e.g. money 5 with
        // maxMoneySway 10 gives values halfway between normal and sway.
        if (money > 0)
        {
            acceleration = Mathf.Lerp(accelerationNormal, accelerationSway, money / maxMoneySway);
            deceleration = Mathf.Lerp(decelerationNormal, decelerationSway, money / maxMoneySway);
            maxSpeed = Mathf.Lerp(maxSpeedNormal, maxSpeedSway, money / maxMoneySway);
        }
        else
        {
            acceleration = accelerationNormal;
            deceleration = decelerationNormal;
            maxSpeed = maxSpeedNormal;
        }

        // Removes deceleration * deltaTime of speed along the current direction, and sets velocity
        // to zero if that step would reverse it.
        Vector2 dec = (velocity.normalized * deceleration) * Time.deltaTime;
        if (velocity.magnitude > dec.magnitude)
        {
            velocity = velocity - velocity.normalized * deceleration * Time.deltaTime;
        }
        else
        {
            velocity = Vector2.zero;
        }

        Vector2 accVelocity = velocity + controllerInput * acceleration * Time.deltaTime;
        
        // Acceleration is applied only if the resulting speed stays below maxSpeed; otherwise the
        // whole step is skipped rather than trimmed.
        if (accVelocity.magnitude < maxSpeed)
        {
            velocity = velocity + controllerInput * acceleration * Time.deltaTime;
        }

        Debug.DrawRay(transform.position, transform.rotation * (velocity.normalized * rayLength));
        // Looks rayLength ahead along the velocity on the Walls layer; a hit zeroes velocity and
        // the player does not move this frame.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, velocity.normalized, rayLength, 1 << LayerMask.NameToLayer("Walls"));

        // checks for an incoming wall collision and sets the velocity to zero if there is
        if (hit.collider != null) {
            velocity = Vector2.zero;
        }
        else {
            // actually moves the player
            Vector3 movement = new Vector3(velocity.x, velocity.y);
            // Velocity is added without a deltaTime factor, so it is a distance per frame.
            transform.position += movement;
        }
    }

    void OnCollisionEnter2D(Collision2D coll) { }

    void OnTriggerStay2D(Collider2D other) {
        // A plate counts as pressed for as long as this trigger stays on it; OnTriggerExit2D
        // clears the flag.
        if (other.gameObject.tag == "PreasurePlate") {
            PreasurePlate pp = other.transform.GetComponent<PreasurePlate>();
            if (pp != null) {
                pp.activated = true;
            }
        }

        // The instance id check skips this player's own backpack.
        if (other.gameObject.tag == "Backpack" && other.gameObject.GetInstanceID() != backpack.gameObject.GetInstanceID())
        {
            // The victim's Player is two levels above its backpack collider. Each callback with
            // the steal button down moves one unit of money from them to this player.
            if (input.IsStealButtonDown() && other.transform.parent.parent.GetComponent<Player>().money > 0)
            {
                int steal = 1;
                other.transform.parent.parent.GetComponent<Player>().money -= steal;
                other.transform.parent.parent.GetComponent<Player>().moneyText.text = "" + other.transform.parent.parent.GetComponent<Player>().money;
                money += steal;
                moneyText.text = "" + money;
                moneyParticles.Stop();
                moneyParticles.Play();

                audioSource.clip = sneakyVoice;
                audioSource.Play();
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "PreasurePlate") {
            PreasurePlate pp = other.transform.GetComponent<PreasurePlate>();
            if (pp != null) {
                pp.activated = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "PreasurePlate")
        {
            dustParticles.Stop();
            dustParticles.Play();

            audioSource.clip = stoneSound;
            audioSource.Play();
        }

        if (other.gameObject.tag == "MoneyBag") {
            BlockPickup bp = other.gameObject.GetComponent<BlockPickup>();
            if (bp != null)
            {
                // A bag thrown by this player stays ignored until its BlockPickup component is
                // gone.
                if(bp.IDToBlock == id)
                {
                    return;
                }
            }
            money++;
            moneyText.text = "" + money;
            Destroy(other.gameObject);
            moneyParticles.Stop();
            moneyParticles.Play();

            audioSource.clip = moneySound;
            audioSource.Play();
        }

        if (other.gameObject.tag == "Minotaur")
        {
            // Caught: the player is moved to a fixed position, one moneyBag per carried unit is
            // dropped where they were caught, and carried money resets to zero.
            Vector3 caughtPosition = transform.position;
            transform.position = new Vector3(0.01f, -3.27f, transform.position.z);
            for (int i = 0; i < money; i++)
            {
                Instantiate(moneyBag, caughtPosition, Quaternion.identity);
            }
            money = 0;
            moneyText.text = "" + money;
        }

    }



}
