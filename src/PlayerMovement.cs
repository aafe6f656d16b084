/*
 * Moves the player's rigidbody from the keyboard axes and feeds the same input to the top and
 * bottom body animators. FixedUpdate reads and normalises the input and moves the body. Update
 * then copies the latest input and the last facing direction into both animators.
 */
using Unity.Netcode;
using UnityEngine;

public class PlayerMovement : NetworkBehaviour
{
    private PlayerController playerController;
    private Vector2 moveInput;
    private Vector2 lastMoveDirection;

    private void Awake()
    {
        playerController = GetComponent<PlayerController>();
    }

    private void Update()
    {
        UpdateAnimation();
    }

    private void FixedUpdate()
    {
        UpdateMovement();
    }
    private void UpdateMovement()
    {
        moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Normalising keeps diagonals from being faster: (1, 1) becomes about (0.707, 0.707).
        moveInput = moveInput.normalized;

        if (moveInput.sqrMagnitude > 0.01f)
        {
            // Keeps the last nonzero direction so idle animations face where the player last
            // moved.
            lastMoveDirection = moveInput;
        }

        // Each physics step moves moveSpeed times the step length, e.g. 6 × 0.02 = 0.12 units.
        playerController.rb.MovePosition(playerController.rb.position + moveInput * playerController.runtimeStats.moveSpeed * Time.fixedDeltaTime);
    }
    private void UpdateAnimation()
    {
        var topAnimator = playerController.topPart;
        var bottomAnimator = playerController.bottomPart;

        topAnimator.SetFloat("Vertical", moveInput.y);
        bottomAnimator.SetFloat("Vertical", moveInput.y);

        topAnimator.SetFloat("Horizontal", moveInput.x);
        bottomAnimator.SetFloat("Horizontal", moveInput.x);

        topAnimator.SetFloat("Magnitude", moveInput.magnitude);
        bottomAnimator.SetFloat("Magnitude", moveInput.magnitude);

        topAnimator.SetFloat("LastVertical", lastMoveDirection.y);
        bottomAnimator.SetFloat("LastVertical", lastMoveDirection.y);

        topAnimator.SetFloat("LastHorizontal", lastMoveDirection.x);
        bottomAnimator.SetFloat("LastHorizontal", lastMoveDirection.x);
    }
}
