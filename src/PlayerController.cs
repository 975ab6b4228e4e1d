/*
 * Moves the player between three lanes and handles form input, the Space ability and obstacle
 * hits. Update writes forward speed and gravity into direction, which FixedUpdate applies, while
 * lane shifts are moved directly each frame. Forms and their charges are PlayerManager statics
 * shared with the orb scripts; shield and nuke here only gate the blue and red abilities.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Lanes are 0, 1 and 2 from left to right, and the player starts in the middle one.
    /// </summary>
    private int desiredLane = 1;
    private CharacterController controller;
    public float laneDistance = 4;
    public float forwardSpeed;
    private bool shield;
    /// <summary>
    /// Nuke does nothing unless this is true, so the red Space press sets it first.
    /// </summary>
    private bool nuke;
   
    public float Gravity = -20f;
    private Vector3 direction;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        shield = false;
        nuke = false;
    }

    void Update()
    {
        direction.z = forwardSpeed;
        // On the ground the fall starts again from rest, so gravity builds only while airborne.
        if (controller.isGrounded)
        {
            direction.y = 0;
        }
        // This is added even right after the grounded reset, so each physics step still pushes the
        // player slightly down into the ground, which is the contact that sets isGrounded.
        direction.y += Gravity * Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            desiredLane++;
            // Clamps at the right lane: a press from 2 gives 3, which is set back to 2.
            if (desiredLane == 3)
            {
                desiredLane = 2;
            }
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            desiredLane--;
            if (desiredLane == -1)
            {
                desiredLane = 0;
            }
        }
        //red form
        if (Input.GetKeyDown(KeyCode.J))
        {
            // Each form needs exactly 5 charges, and entering it spends one, so a full bar leaves
            // 4 Space uses before it empties.
            if (PlayerManager.redPoints == 5)
            {  
                FindObjectOfType<AudioManager>().PlaySound("form");
                gameObject.GetComponent<MeshRenderer>().material.color = Color.red;
                PlayerManager.redPoints--;
                PlayerManager.red = true;
                PlayerManager.blue = false;
                PlayerManager.green = false;
                shield = false;
            }
            else
            {
                FindObjectOfType<AudioManager>().PlaySound("error");
            }
        }

        //green form
        if (Input.GetKeyDown(KeyCode.K))
        {
            if (PlayerManager.greenPoints == 5)
            {                
                FindObjectOfType<AudioManager>().PlaySound("form");
                gameObject.GetComponent<MeshRenderer>().material.color = Color.green;
                PlayerManager.greenPoints--;
                PlayerManager.green = true;
                PlayerManager.blue = false;
                PlayerManager.red = false;
                nuke = false;
                shield = false;
            }
            else
            {
                FindObjectOfType<AudioManager>().PlaySound("error");
            }
        }

        //blue form
        if (Input.GetKeyDown(KeyCode.L))
        {
            if (PlayerManager.bluePoints == 5)
            {
                FindObjectOfType<AudioManager>().PlaySound("form");
                gameObject.GetComponent<MeshRenderer>().material.color = Color.blue;
                PlayerManager.bluePoints--;
                PlayerManager.blue = true;
                PlayerManager.red = false;
                PlayerManager.green = false;
                nuke = false;
            }
            else
            {
                FindObjectOfType<AudioManager>().PlaySound("error");
            }
        }

        //spacebar ability
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (PlayerManager.red)
            {
                PlayerManager.redPoints--;
                PlayerManager.blue = false;
                PlayerManager.green = false;
                nuke = true;
                Nuke();
                // Reaching 0 ends the form; after entering at 5, the fourth Space press lands
                // here.
                if (PlayerManager.redPoints == 0)
                {
                    PlayerManager.red = false;
                    gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
                }
            }
            else if (PlayerManager.green)
            {
                PlayerManager.greenPoints--;
                PlayerManager.blue = false;
                PlayerManager.red = false;
                nuke = false;
                // This only arms PlayerManager.multiplier; the next orb picked up pays the bonus
                // and clears it.
                Multiplier();
                if (PlayerManager.greenPoints == 0)
                {
                    PlayerManager.green = false;
                    gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
                }
            }
            else if (PlayerManager.blue)
            {
                // A shield is raised only if none is up, yet a charge is spent on every press.
                if (!shield)
                {
                    Shield();
                }
                PlayerManager.bluePoints--;
                nuke = false;
                PlayerManager.green = false;
                PlayerManager.red = false;
                if (PlayerManager.bluePoints == 0)
                {
                    PlayerManager.blue = false;
                    shield = false;
                    gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
                }
            }
            else
            {   
                FindObjectOfType<AudioManager>().PlaySound("error");
            }
        }

        // Keeps the current forward and vertical position along the player's own axes and rebuilds
        // the sideways part from the lane: -laneDistance, 0 or +laneDistance.
        Vector3 targetPosition = (transform.position.z * transform.forward) + (transform.position.y * transform.up); 
        
        if (desiredLane == 0)
        {
            targetPosition += Vector3.left * laneDistance;
            
        }
        else if (desiredLane == 2)
        {
            targetPosition += Vector3.right * laneDistance;
            
        }

       
        // Unity's Vector3 equality is approximate, so the move is skipped once the player is
        // within a tiny distance of the lane.
        if (transform.position == targetPosition)
        {
            return;
        }
        
        Vector3 diff = targetPosition - transform.position;
        // Steps toward the lane at 25 units per second, or moves the exact gap when the step would
        // pass it. With a 4-unit gap and deltaTime 0.02 the step is 0.5; once 0.3 remains, 0.3 is
        // moved.
        Vector3 moveDir = diff.normalized * 25 * Time.deltaTime;
        if (moveDir.sqrMagnitude < diff.sqrMagnitude)
        {
            controller.Move(moveDir);
        }
        else
        {
            controller.Move(diff);
        }
        
    }
    private void FixedUpdate()
    {
        controller.Move(direction * Time.fixedDeltaTime);
    }


    /// <summary>
    /// Raised by the CharacterController when one of its Move calls touches a collider.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.transform.tag == "Obstacle")
        {
            FindObjectOfType<AudioManager>().PlaySound("obstacle");
            if (PlayerManager.blue)
            {
                // A standing shield takes the hit and keeps the blue form and its charges.
                if (shield)
                {
                    Destroy(hit.gameObject);
                    shield = false;
                }
                else
                {
                    // Without a shield the form ends but the run goes on, and the charges are left
                    // unchanged.
                    gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
                    PlayerManager.blue = false;
                    PlayerManager.red = false;
                    PlayerManager.green = false;
                    Destroy(hit.gameObject);
                }
             
            }
            else if (PlayerManager.red)
            {              
                gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
                PlayerManager.red = false;
                PlayerManager.green = false;
                PlayerManager.blue = false;
                Destroy(hit.gameObject);
            }
            else if (PlayerManager.green)
            {
                gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
                PlayerManager.green = false;
                PlayerManager.red = false;
                PlayerManager.blue = false;
                Destroy(hit.gameObject);
            }
            else
            {
                // With no form active the hit ends the run; PlayerManager.Update then freezes time
                // and shows the game-over panel.
                FindObjectOfType<AudioManager>().StopSound("background");
                FindObjectOfType<AudioManager>().PlaySound("quit");
                PlayerManager.gameOver = true;
            }
        }
    }

    /// <summary>
    /// Clears obstacles on ground tiles whose origin lies within 30 units ahead; without a
    /// GroundManager only the sound plays.
    /// </summary>
    private void Nuke()
    {
        if (nuke) {
            FindObjectOfType<AudioManager>().PlaySound("power");
            GroundManager groundManager = FindObjectOfType<GroundManager>();
            if (groundManager != null)
            {
                float clearDistance = 30f; 
                groundManager.ClearObstaclesAhead(clearDistance);

            }
            
        }
    }
    private void Multiplier()
    {
        FindObjectOfType<AudioManager>().PlaySound("power");
        PlayerManager.multiplier = true;
        Debug.Log("MULTIPLIER ACTIVATED");
    }

    private void Shield()
    {
        FindObjectOfType<AudioManager>().PlaySound("power");
        shield = true;
    }
}
