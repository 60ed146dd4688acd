/*
 * Holds a character's shot particle effects and forwards shot events to callbacks. Start stops
 * every effect, public methods play or stop particular ones, and the Shot and BeforeShot methods
 * invoke whatever actions CharacterAnimator last assigned.
 */
using System;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using UnityEngine;


public class ShootPS : MonoBehaviour
{
    public GameObject psR;
    public GameObject psL;
    public GameObject psM;

    public GameObject psR_art;
    public GameObject psM_art;


    public GameObject psR_s;
    public GameObject psL_s;
    public GameObject psM_s;

    /// <summary>
    /// Assigned by CharacterAnimator.PlayAnimationIEnumerator, which overwrites any earlier value;
    /// each receives this ShootPS.
    /// </summary>
    public Action<ShootPS> OnShootAction1;
    public Action<ShootPS> OnShootAction2;

    public Action<ShootPS> OnBeforeShot1Action;
    public Action<ShootPS> OnBeforeShot2Action;

    public Action<ShootPS> OnArtShotAction;

    /// <summary>
    /// Does nothing if the object is unassigned or has no ParticleSystem, so any of the effect
    /// fields may be left empty.
    /// </summary>
    void StopParticleSystem(GameObject go)
    {
        if (go != null)
        {
            var ps = go.GetComponent<ParticleSystem>();

            if (ps != null)
            {
                ps.Stop();
            }
        }
    }

    void PlayParticleSystem(GameObject go)
    {
        if (go != null)
        {
            var ps = go.GetComponent<ParticleSystem>();

            if (ps != null)
            {
                ps.Play();
            }
        }
    }

    /// <summary>
    /// Stops all eight effects so that none runs until one is requested.
    /// </summary>
    void Start()
    {
        StopParticleSystem(psR_s);
        StopParticleSystem(psL_s);

        StopParticleSystem(psR);
        StopParticleSystem(psL);

        StopParticleSystem(psM_s);
        StopParticleSystem(psM);

        StopParticleSystem(psR_art);
        StopParticleSystem(psM_art);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PS1()
    {
        PlayParticleSystem(psR);
    }

    public void PS2()
    {
        PlayParticleSystem(psL);
    }

    public void PSM()
    {
        PlayParticleSystem(psM);
    }

    /// <summary>
    /// Plays the right and left second effects together.
    /// </summary>
    public void PS2s()
    {
        PlayParticleSystem(psR_s);
        PlayParticleSystem(psL_s);
    }

    /// <summary>
    /// Invokes the shot callback only if one is set, so a call with no animation pending only logs.
    /// </summary>
    public void Shot1Event()
    {
        Debug.Log($"Shot1Event");
        OnShootAction1?.Invoke(this);
    }

    public void Shot2Event()
    {
        Debug.Log($"Shot2Event");
        OnShootAction2?.Invoke(this);       
    }

    public void BeforeShot1Event()
    {
        Debug.Log($"BeforeShot1Event");
        OnBeforeShot1Action?.Invoke(this);
    }

    public void BeforeShot2Event()
    {
        Debug.Log($"BeforeShot2Event");
        OnBeforeShot2Action?.Invoke(this);
    }

    public void PS1s()
    {
      PlayParticleSystem(psM_s);
    }

    /// <summary>
    /// Stops the right and left second effects before the right art effect plays, so the two do not
    /// overlap.
    /// </summary>
    public void PSA2()
    {
        StopParticleSystem(psR_s);
        StopParticleSystem(psL_s);

        PlayParticleSystem(psR_art);
    }

    /// <summary>
    /// The middle counterpart of PSA2: stops psM_s, then plays psM_art.
    /// </summary>
    public void PSA1()
    {
        StopParticleSystem(psM_s);
      
        PlayParticleSystem(psM_art);
    }
}
