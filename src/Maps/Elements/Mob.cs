/*
 * Drives a walking creature's animation and speed through a small mode machine and plays its death
 * sequence. SetMode sets the navigator's target speed and resets animator flags once per change,
 * while FixedUpdate only refreshes the walking or running flag from the rigidbody's current speed.
 * Die enters DEAD once, then on timers hides the skinned meshes, starts the child particle
 * systems, plays an explosion sound and finally destroys the object. Animator, MobNavigator and
 * Rigidbody must sit on the same object, because Awake already calls SetMode.
 */
using Common.Managers;
using Common.Managers.Audio;
using Gameplay.Audio;
using UnityEngine;

namespace Maps.Elements
{
  public class Mob : MonoBehaviour
  {
    public enum AIMode
    {
      STANDING,
      GO_FORWARD,
      RUNNING_AWAY,
      DEAD
    }

    public AudioClip dieClip;
    public AIMode mode;
    public float walkingSpeed = 2;
    public float runningSpeed = 4;

    /// <summary>
    /// Guards Die and RunAway so the death sequence runs once and a dead mob cannot be sent running
    /// again.
    /// </summary>
    bool dead;

    Animator animator;
    MobNavigator navigator;
    Rigidbody body;

    void Awake()
    {
      animator = GetComponent<Animator>();
      navigator = GetComponent<MobNavigator>();
      body = GetComponent<Rigidbody>();
      SetMode(AIMode.GO_FORWARD);
    }

    void FixedUpdate()
    {
      UpdateMode();
    }

    void UpdateMode()
    {
      switch (mode)
      {
        case AIMode.STANDING:
          break;

        case AIMode.GO_FORWARD:
          // Speed above 0.5 counts as moving, so a mob held still by an obstacle shows the idle
          // pose even in GO_FORWARD.
          bool walks = body.velocity.magnitude > 0.5f;
          animator.SetBool("walking", walks);
          break;

        case AIMode.RUNNING_AWAY:
          bool runs = body.velocity.magnitude > 0.5f;
          animator.SetBool("running", runs);
          break;
      }
    }

    public void SetMode(AIMode newMode)
    {
      mode = newMode;

      switch (mode)
      {
        case AIMode.STANDING:
          navigator.currentSpeed = 0;
          animator.SetBool("walking", false);
          animator.SetBool("running", false);
          break;

        case AIMode.GO_FORWARD:
          navigator.currentSpeed = walkingSpeed;
          animator.SetBool("running", false);
          break;

        case AIMode.RUNNING_AWAY:
          navigator.currentSpeed = runningSpeed;
          animator.SetBool("walking", false);
          break;

        case AIMode.DEAD:
          navigator.currentSpeed = 0;
          animator.SetTrigger("died");
          
          var sound = new Sound
          {
            clip = dieClip,
            mixerGroup = Manager.Get<MixersManager>().carMixerGroup,
            panStereoFrom = Sound.EPanStereoFrom.POSITION,
            volumeFrom = Sound.EVolumeFrom.POSITION
          };
          sound.Play(transform);
          
          break;
      }
    }

    public void Die()
    {
      if (!dead)
      {
        dead = true;
        SetMode(AIMode.DEAD);
        // Invoke resolves these method names at run time, so renaming PlayParticles,
        // ExplosionSound or Dispose silently stops the timers; Dispose at 1.25 s leaves 1.05 s for
        // the particles and sound started at 0.2 s.
        Invoke("PlayParticles", 0.2f);
        Invoke("ExplosionSound", 0.2f);
        Invoke("Dispose", 1.25f);
      }
    }

    public void RunAway()
    {
      if (!dead)
      {
        navigator.SetDirection(Random.insideUnitCircle.normalized);
        SetMode(AIMode.RUNNING_AWAY);
      }
    }

    void PlayParticles()
    {
      // Hiding the meshes rather than destroying anything keeps the object, and with it the
      // particle systems, alive until Dispose.
      foreach (SkinnedMeshRenderer meshRenderer in transform.GetComponentsInChildren<SkinnedMeshRenderer>())
      {
        meshRenderer.enabled = false;
      }
      
      foreach (ParticleSystem particle in transform.GetComponentsInChildren<ParticleSystem>())
      {
        particle.Play();
      }
    }

    void ExplosionSound()
    {
      var sound = new Sound
      {
        clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.CAR_EXPLODE),
        mixerGroup = Manager.Get<MixersManager>().carMixerGroup,
        panStereoFrom = Sound.EPanStereoFrom.POSITION,
        volumeFrom = Sound.EVolumeFrom.POSITION
      };
      sound.Play(transform);
    }

    void Dispose()
    {
      Destroy(gameObject);
    }
  }
}
