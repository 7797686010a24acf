/*
 * Pushes the rigidbody along its forward axis until it reaches currentSpeed, stops pushing while a
 * trigger overlaps, and twists the body during the overlap.
 */
using UnityEngine;

namespace Maps.Elements
{
  public class MobNavigator : MonoBehaviour
  {
    Rigidbody body;
    public float currentSpeed = 2;
    bool obstacleAhead;

    void Awake()
    {
      body = GetComponent<Rigidbody>();
      obstacleAhead = false;
    }
    
    public void SetDirection(Vector2 direction)
    {
      transform.forward = new Vector3(direction.x, 0, direction.y);
    }

    void FixedUpdate()
    {
      ApplyMovingForce();
    }

    void ApplyMovingForce()
    {
      // With currentSpeed 2 the push is 20 along forward, applied each physics step until speed
      // reaches 2.
      if (body.velocity.magnitude < currentSpeed && !obstacleAhead)
      {
        Vector3 moveForce = transform.forward * currentSpeed * 10;
        body.AddForce(moveForce, ForceMode.Force);
      }
    }

    void OnTriggerEnter(Collider collider)
    { 
      obstacleAhead = true;
    }

    void OnTriggerExit(Collider collider)
    {
      obstacleAhead = false;
    }
    
    void OnTriggerStay(Collider collider)
    {
      // The torque sign flips each whole second of game time, so a blocked mob swings back and
      // forth.
      body.AddRelativeTorque(0, ((int) Time.time % 2 == 0) ?  10 : -10, 0);
    }

    void Rotate()
    { }
  }
}
