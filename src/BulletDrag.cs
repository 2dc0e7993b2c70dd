using UnityEngine;

public class BulletDrag : MonoBehaviour
{

    private float deltaX, deltaY;
    private Rigidbody2D rb;

    private bool moveAllowed;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        // Add a little bounce to the ball to make moving around (more) fun.
        PhysicsMaterial2D mat = new PhysicsMaterial2D();
        mat.bounciness = 0.75f;
        mat.friction = 0.4f;
        GetComponent<CircleCollider2D>().sharedMaterial = mat;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount > 0)
        {
            // Only the first finger is followed, and other touches are ignored.
            Touch touch = Input.GetTouch(0);
            // Needs a camera tagged MainCamera. The z value is dropped by the Vector2 conversion.
            Vector2 touchPos = Camera.main.ScreenToWorldPoint(touch.position);

            switch (touch.phase)
            {
                case TouchPhase.Began:

                    // Check if the ball was the target of touch
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos))
                    {
                        // This keeps the grabbed point under the finger instead of snapping the
                        // centre to it.
                        deltaX = touchPos.x - transform.position.x;
                        deltaY = touchPos.y - transform.position.y;
                        moveAllowed = true;

                        // Freeze rotation and reset velocity of ball (don't interfere with player input).
                        rb.freezeRotation = true;
                        rb.velocity = new Vector2(0, 0);
                        // Gravity and velocity are cleared so the body only moves where the finger
                        // puts it.
                        rb.gravityScale = 0;

                        // Ooo ooo. Neat trick to make the ball be a bit more fun to play with! (Remove bounciness)
                        GetComponent<CircleCollider2D>().sharedMaterial = null;
                    }

                    break;


                case TouchPhase.Moved:
                    // Make sure the ball was what was grabbed... and the movement is allowed!
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos) && moveAllowed == true)
                    {

                        // Match position (with offset).
                        rb.MovePosition(new Vector2(touchPos.x - deltaX, touchPos.y - deltaY));
                    }

                    break;


                // Runs on any first-touch release or cancel, even one that never grabbed the ball,
                // so gravity and bounce are restored each time.
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    moveAllowed = false;

                    // Enable rotation for player. Set gravity back.
                    rb.freezeRotation = false;
                    // Gravity is set to 2 whatever value the body started with.
                    rb.gravityScale = 2;


                    // Back to being bouncy...
                    PhysicsMaterial2D mat = new PhysicsMaterial2D();
                    mat.bounciness = 0.75f;
                    mat.friction = 0.4f;
                    GetComponent<CircleCollider2D>().sharedMaterial = mat;


                    break;


            }
        }
    }
}
