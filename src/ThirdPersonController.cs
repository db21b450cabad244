/*
 * Drives the player through a CharacterController: world-axis movement and turning, gravity and
 * multiple jumps, held-item use, hiding in a box, and the caught and restart flow. Update runs
 * MovePlayer, then UpdateAnimator, then reads E, Q and R and plays footsteps. Collisions fill the
 * static Inventory code, and triggers track the hideable box. canMove gates both movement and
 * animator updates and is cleared by hiding and by being caught. Picking up an item sets canPickup
 * false until that item is used, and PickUpItem supplies the pickup visuals and sounds.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class ThirdPersonController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float rotationSpeed = 100f;
    public float jumpForce = 8f;
    /// <summary>
    /// Grounded frames copy this into jumpsRemaining, so a value of 2 allows one jump from the
    /// ground and one in the air.
    /// </summary>
    public int maxJumps = 2;
    /// <summary>
    /// canPickup is false from a pickup until that item is used, so one item is held at a time.
    /// </summary>
    private bool canPickup = true;
    /// <summary>
    /// False while hiding or caught; MovePlayer and UpdateAnimator then return at once.
    /// </summary>
    public bool canMove = true;
    public int levelNum;
    /// <summary>
    /// Set by PlayerCaught; only then does R restart the level or load the savepoint.
    /// </summary>
    bool playerCaught = false;
    public bool savedSceneLoaded = false;
    /// <summary>
    /// Keeps the game-over sound to a single play even if PlayerCaught runs again.
    /// </summary>
    bool gameoverPlayed = false;
    bool isWalking = false;
    public Canvas hudCanvas;
    public Canvas gameOverCanvas;
    public TutorialScript tutorialScript;
    /// <summary>
    /// Set true in Start when tutorialScript is assigned; it picks which E-key branch Update runs.
    /// </summary>
    public bool tutorialScriptPresence;
    public EndBlink endBlink;
    public BackgroundMusicManager bgmm;
    /// <summary>
    /// Static, so the held item code outlives a scene load: 0 is none, 1 is the Zenergy speed
    /// boost, 2 is the CoffeeCubed extra jump, and 3 is the SecondSight transparent walls.
    /// </summary>
    public static int Inventory;


    [SerializeField]
    private TransparentWalls transparentWalls;

    public AudioClip enter;
    public AudioClip exit;
    public AudioClip jump;
    public AudioClip[] stepSounds;
    public AudioClip gameover;

    [SerializeField]
    private AudioSource boxAudioSource;

    [SerializeField]
    private AudioSource playerAudioSource;

    public Collider hideableBoxCollider;
    /// <summary>
    /// Set and cleared by the trigger callbacks for hideableBoxCollider; Q works only while it is
    /// true.
    /// </summary>
    private bool isWithinHideableBox;
    public bool isHiding;

    /// <summary>
    /// Captured in Start so that ResetSpeed returns to the base speed, not to the boosted speed
    /// divided back down.
    /// </summary>
    private float originalMoveSpeed;
    private CharacterController characterController;
    private Animator animator;
    private Vector3 velocity;
    private bool isFalling;
    private int jumpsRemaining;
    private bool isJumping;
    private bool isDoubleJumping;

    public int JumpsRemaining
    {
        get { return jumpsRemaining; }
    }

    private void Start()
    {
        if (tutorialScript!=null)
        {
            tutorialScriptPresence=true;
        }
        if (boxAudioSource == null)
        {
            Debug.LogError("box AudioSource component not found! Please assign it in the Unity Inspector.");
        }

        if (playerAudioSource == null)
        {
            Debug.LogError("player AudioSource component not found! Please assign it in the Unity Inspector.");
        }

        originalMoveSpeed = moveSpeed;
        characterController = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
        jumpsRemaining = maxJumps; // Set initial jumps remaining
    }
    /// <summary>
    /// Holds the item picked up last; using that item calls HidePickupImage on it.
    /// </summary>
    public PickUpItem pickUpItem;
    private void Update()
    {
        MovePlayer();
        UpdateAnimator();


if (tutorialScriptPresence)
{
    // In the tutorial only item 3 can be used, and only after tutorial3completed; E does nothing
    // for any other code.
    if (tutorialScript.tutorial3completed && Input.GetKeyDown(KeyCode.E))
    {
        if (Inventory==3)
        {
        // Without transparentWalls the item stays held, because Inventory and canPickup are left
        // unchanged.
        if (transparentWalls != null)
        {
            Debug.Log("TransparentWalls is not null. Calling MakeWallsTransparent");
            // Sets alpha to 0.0001 for 20 seconds, after which TransparentWalls sets alpha back to
            // 1.
            transparentWalls.MakeWallsTransparent(0.0001f, 20f);

            // Attempt to hide pickup image here
            Debug.Log("Attempting to hide pickup image (TUTORIAL)");
            if (pickUpItem != null)
            {
                Debug.Log("Calling hide pick up image");
                pickUpItem.HidePickupImage();
            }
            Inventory = 0;
            canPickup = true;
        }
    }
    }
}
else if (!tutorialScriptPresence)
{
    if (Input.GetKeyDown(KeyCode.E))
    {
        if (Inventory==1 || Inventory==2 || Inventory==3)
        {
            if (Inventory==1)
            {
            BoostSpeed();
            // At the default speed of 5, the boost gives 8 for 10 seconds. A second boost inside
            // that window gives 12.8, and the first timer still resets the speed to 5.
            StartCoroutine(ResetSpeedAfterDuration(10f));

            // Attempt to hide pickup image here
            Debug.Log("Attempting to hide pickup image (LEVEL)");
            if (pickUpItem != null)
            {
                Debug.Log("Calling hide pick up image");
                pickUpItem.HidePickupImage();
            }
            Inventory = 0;
            canPickup = true;
            }
            else if (Inventory==2)
            {
                // maxJumps rises by one for the rest of this scene, and grounded frames copy it
                // into jumpsRemaining.
                IncreaseMaxJumps();

                // Attempt to hide pickup image here
                Debug.Log("Attempting to hide pickup image (LEVEL)");
                // An item carried in from another scene has no pickUpItem here.
                if (pickUpItem != null)
                {
                    pickUpItem.HidePickupImage();
                }
                Inventory=0;
                canPickup = true;
            }
            else if (Inventory==3)
            {
                if (transparentWalls != null)
                {
                    Debug.Log("TransparentWalls is not null. Calling MakeWallsTransparent");
                    transparentWalls.MakeWallsTransparent(0.0001f, 20f);

                    // Attempt to hide pickup image here
                    Debug.Log("Attempting to hide pickup image (LEVEL)");
                    if (pickUpItem != null)
                    {
                        pickUpItem.HidePickupImage();
                    }
                    Inventory=0;
                    canPickup = true;
                }
            }
    }
    }
}

// Q toggles between hiding and showing, but only inside the box trigger.
if (isWithinHideableBox)
{
    if (!isHiding && Input.GetKeyDown(KeyCode.Q))
    {
        HideInsideHideableBox();
    }
    else if (isHiding && Input.GetKeyDown(KeyCode.Q))
    {
        ShowFromHideableBox();
    }
}


        if (playerCaught && Input.GetKeyDown(KeyCode.R))
        {
            // endBlink.saved decides between reloading this level and loading the Savepoint scene.
            if (!endBlink.saved)
            {
                RestartLevel();
            }
            else
            {
                LoadSavepoint();
            }
        }

            // Axis input above 0.1 in either direction counts as walking, so slight drift stays
            // silent.
            isWalking = Mathf.Abs(Input.GetAxis("Horizontal")) > 0.1f || Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f;

            // Check if player is walking and not hiding, play foot step sound
            if (isWalking && characterController.isGrounded && !isHiding && playerAudioSource != null && !playerAudioSource.isPlaying)
            {
                // A new random clip starts only once the source is silent, so steps do not overlap
                // other player sounds. Random.Range with ints excludes Length.
                AudioClip stepSound = stepSounds[UnityEngine.Random.Range(0, stepSounds.Length)];
                if (stepSound != null)
                {
                    playerAudioSource.PlayOneShot(stepSound);
                }
            }
    }
    


    /// <summary>
    /// Applies either turning or ground movement each frame, never both, then handles jumps,
    /// gravity and the falling flag.
    /// </summary>
    private void MovePlayer()
    {
        if (!canMove)
        {
            return;
        }

        // Rotation input
        float rotationInput = Input.GetAxis("HorizontalRotation");

        // Rotation to apply to the player
        float rotationAmount = rotationInput * rotationSpeed * Time.deltaTime;

        // Movement input
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");


        // Apply rotation based on input
         if (Mathf.Abs(rotationAmount) > 0.1f) // Rotation check
        {
           // With rotationSpeed 100 at 60 frames a second, full input turns about 1.7 degrees,
           // which is above the 0.1 threshold, so translation is skipped that frame. Input under
           // about 0.06 is ignored.
           characterController.transform.Rotate(0f, rotationAmount, 0f);
        }
        else // Translation check
        {

            if (Mathf.Abs(horizontalInput) > 0.1f)
            {
                // Moves 10% toward the target each frame: from rest with a target of 5, x goes to
                // 0.5, then 0.95. Dropping the input stops it at once.
                velocity.x = Mathf.Lerp(velocity.x, horizontalInput * moveSpeed, 0.1f);
            }
            else
            {
                velocity.x = 0f;
            }

            if (Mathf.Abs(verticalInput) > 0.1f)
            {
                velocity.z = Mathf.Lerp(velocity.z, verticalInput * moveSpeed, 0.1f);
            }
            else
            {
                velocity.z = 0f;
            }

            // Apply rotation based on the x and z parameters
            if (horizontalInput != 0 || verticalInput != 0)
            {
                // Slerp's factor, rotationSpeed * deltaTime, is about 1.7 at 100 and 60 frames a
                // second and clamps to 1, so the player snaps to face the input direction.
                Quaternion targetRotation = Quaternion.LookRotation(new Vector3(horizontalInput, 0f, verticalInput), Vector3.up);
                characterController.transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
            }

            // Apply movement
            Vector3 movement = new Vector3(velocity.x, 0f, velocity.z);
            // Motion is along world axes; the facing set above does not redirect it.
            characterController.Move(movement * Time.deltaTime);
        }





        // Check if player is grounded
        if (characterController.isGrounded)
        {
            // Touching the ground stops the fall and restores the full jump count every frame.
            velocity.y = 0f;
            jumpsRemaining = maxJumps;

            if (Input.GetButtonDown("Jump"))
            {
                if (!isJumping)
                {
                    Jump();
                    isJumping = true;
                }
            }
            else
            {
                // Any grounded frame without a jump press clears isJumping, which re-arms the
                // jump.
                isJumping = false;
            }
        }
        else
        {
            // Double jump when not grounded
            if (jumpsRemaining > 0 && Input.GetButtonDown("Jump") && !isJumping)
            {
                // In the air this needs isJumping cleared, which only UpdateAnimator does when the
                // Jump state finishes. With maxJumps 2, the ground jump leaves 1 and this one
                // leaves 0.
                Jump();
                isJumping = true;
            }

        }

        // Apply gravity; the x and z velocity was moved above already
        velocity.y += Physics.gravity.y * Time.deltaTime;
        // velocity.y is zeroed on the ground and then lowered by gravity in the same frame, which
        // keeps a small downward push that holds the controller grounded.
        characterController.Move(new Vector3(0f, velocity.y, 0f) * Time.deltaTime);

        // Check if player is falling
        if (!characterController.isGrounded && !isFalling)
        {
            isFalling = true;
            // Set up the falling animation
            animator.SetBool("isFalling", true);
        }

        // Check if player has landed after a fall
        if (characterController.isGrounded && isFalling)
        {
            isFalling = false;
            // Reset the animator to set isFalling to false
            animator.SetBool("isFalling", false);
        }
    }

    private void Jump()
    {
        if (characterController.isGrounded || (jumpsRemaining > 0 && !isJumping))
        {
            animator.SetBool("isJumping", true); // Set isJumping to true whenever the jump function is called

            // Solves v = sqrt(2gh) with jumpForce as the height: a jumpForce of 8 and gravity of
            // -9.81 give about 12.5 upward, topping out near 8 units.
            velocity.y = Mathf.Sqrt(jumpForce * -2f * Physics.gravity.y);
            isJumping = true;
            isDoubleJumping = !characterController.isGrounded; // Set isDoubleJumping based on grounded state
            // One jump is spent whether it started on the ground or in the air.
            jumpsRemaining--;

            if (jump != null && playerAudioSource != null)
            {
                playerAudioSource.PlayOneShot(jump);
            }

            if (!isJumping)
            {
                jumpsRemaining--;
            }
            isJumping = false;
        }
    }

    private void UpdateAnimator()
    {

        if (!canMove)
        {
            return;
        }
        // Check if the jump animation has completed
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // A normalizedTime of 1 means one full play of the Jump clip on layer 0.
        if (stateInfo.IsName("Jump") && stateInfo.normalizedTime >= 1.0f)
        {
            // Reset the isJumping flag after the jump animation has finished
            animator.SetBool("isJumping", false);
            isJumping = false;
            isDoubleJumping = false;
        }

        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        bool transparentBool = false;
        // Check if the walls are becoming transparent
        if (transparentWalls != null)
        {
            transparentBool = transparentWalls.isTransparent;
        }
        // While the walls are transparent, the movement bools keep their last values instead of
        // following input.
        if (transparentBool)
        {
            Debug.Log("Setting isTransparent to true TPC");
            animator.SetBool("isTransparent", true);
        }
        else
        {
            animator.SetBool("isTransparent", false);
            // Movement animations
            animator.SetBool("isWalking", horizontalInput != 0 || verticalInput != 0);
            animator.SetBool("isRunning", Input.GetKey(KeyCode.LeftShift) && (horizontalInput != 0 || verticalInput != 0));
            animator.SetBool("isTurnRight", horizontalInput > 0);
            animator.SetBool("isTurnLeft", horizontalInput < 0);
        }

        // Set the isDoubleJumping flag in the Animator
        animator.SetBool("isDoubleJumping", isDoubleJumping);
        
    }

/// <summary>
/// Picks up at most one item per contact: each tag maps to an Inventory code, and canPickup turns
/// false after the first match, so the later checks are skipped. A tagged object without PickUpItem
/// is ignored and leaves canPickup true.
/// </summary>
private void OnCollisionEnter(Collision collision)
{
    // Check if the player is colliding with the Zenergy item
    if (canPickup && collision.gameObject.CompareTag("Zenergy"))
    {
        PickUpItem pickedUpItem = collision.gameObject.GetComponent<PickUpItem>();
        if (pickedUpItem != null)
        {
        pickedUpItem.Pickup();
        pickUpItem = pickedUpItem;
        canPickup = false;
        Inventory = 1;
        Debug.Log("Zenergy picked up");
        }
    }

        // Check if the player is colliding with the CoffeeCubed item
    if (canPickup && collision.gameObject.CompareTag("CoffeeCubed"))
    {
    PickUpItem pickedUpItem = collision.gameObject.GetComponent<PickUpItem>();
        if (pickedUpItem != null)
        {
        pickedUpItem.Pickup();
        pickUpItem = pickedUpItem;
        canPickup = false;
        Inventory = 2;
        Debug.Log("coffee cubed picked up");
        }
    }

            // Check if the player is colliding with the SecondSight item
    if (canPickup && collision.gameObject.CompareTag("SecondSight"))
    {
    PickUpItem pickedUpItem = collision.gameObject.GetComponent<PickUpItem>();
        if (pickedUpItem != null)
        {
        pickedUpItem.Pickup();
        pickUpItem = pickedUpItem;
        canPickup = false;
        Inventory = 3;
        Debug.Log("secondsight picked up");
        }
    }
}

    private void OnTriggerEnter(Collider other)
    {
        if (other == hideableBoxCollider)
        {
            isWithinHideableBox = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other == hideableBoxCollider)
        {
            isWithinHideableBox = false;
        }
    }

    /// <summary>
    /// Tests the pivot against the collider's axis-aligned world bounds, which can disagree with
    /// the trigger flag for rotated or irregular boxes.
    /// </summary>
    public bool IsPlayerInsideHideableBox()
    {
        return hideableBoxCollider.bounds.Contains(transform.position);
    }

private void HideInsideHideableBox()
{
    isHiding = true;
    // canMove being false also stops UpdateAnimator, so the walk and run flags are cleared here,
    // or else they would stay set.
    canMove = false;
    animator.SetBool("isWalking", false);
    animator.SetBool("isRunning", false);

    if (enter != null && boxAudioSource != null)
    {
        boxAudioSource.PlayOneShot(enter); // Play the hide sound effect
    }

    // Disable the visual representation/model of the player
    Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
    foreach (Renderer renderer in childRenderers)
    {
        renderer.enabled = false;
    }

    Debug.Log("Player hidden inside the box.");
}


private void ShowFromHideableBox()
{
    isHiding = false;
    canMove = true;

    if (exit != null && boxAudioSource != null)
    {
        boxAudioSource.PlayOneShot(exit); // Play the show sound effect
    }

    // Enable the visual representation/model of the player
    Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
    foreach (Renderer renderer in childRenderers)
    {
        renderer.enabled = true;
    }

    Debug.Log("Player shown from inside the box.");
}
    private void ResetSpeed()
    {
        moveSpeed = originalMoveSpeed;
    }

    private void BoostSpeed()
    {
        // Multiplies the current speed by 1.6; at the default 5 it gives 8.
        moveSpeed *= 1.6f;
    }

    private void IncreaseMaxJumps()
    {
        maxJumps += 1;
    }

    /// <summary>
    /// Restores originalMoveSpeed after the wait, whatever boosts were stacked in the meantime.
    /// </summary>
    private IEnumerator ResetSpeedAfterDuration(float duration)
    {
        yield return new WaitForSeconds(duration);
        ResetSpeed();
    }

    private IEnumerator ResetMaxJumpsAfterDuration(float duration)
    {
        yield return new WaitForSeconds(duration);
        maxJumps -= 1;
    }

    public bool IsPlayerHidden()
    {
        return isHiding;
    }

    /// <summary>
    /// Stops movement and swaps the HUD for the game-over canvas, which leaves R as the way on.
    /// </summary>
    public void PlayerCaught()
    {
        playerCaught = true;
        canMove = false;
        if (hudCanvas != null)
        {
            hudCanvas.gameObject.SetActive(false);
        }

        if (gameOverCanvas != null)
        {
            gameOverCanvas.gameObject.SetActive(true);
        }

        if (gameover != null && playerAudioSource != null && !gameoverPlayed)
        {
            playerAudioSource.PlayOneShot(gameover);
            gameoverPlayed = true;
        }
    }


    private void RestartLevel()
    {
        // Reloads the active scene by build index, which resets every non-static field but keeps
        // Inventory.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void LoadSavepoint()
    {
        savedSceneLoaded = true;
        SceneManager.LoadScene("Savepoint");
    }
}
