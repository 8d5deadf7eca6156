using UnityEngine;
using System;
using DarkTonic.MasterAudio;

public class TurnTable : EntityTemplated<TurnTableTemplate>
{
    //components for selection - indexed for the different table types
    [Header("Object Components")]

    [SerializeField] GameObject m_centreObj;
    [SerializeField] Transform m_turnerContainer;

    [Header("Table Type Objects")]

    [SerializeField] GameObject[] m_quarters; //four turn table structure object combinations
    [SerializeField] GameObject[] m_edges; //there are indexed pairs for setting up the table structures. see Table types for setup
    [SerializeField] SpriteMask m_tunnelMask;
    [SerializeField] Collider2D[] m_collisionByType;

    [Header("Shadows")]

    [SerializeField] GameObject m_quarterShadow;
    [SerializeField] GameObject m_halfShadow;
    [SerializeField] GameObject m_tunnelShadow;

    [SerializeField] ParticleSystem[] m_particles;

    private const float TUNNEL_WIDTH_HALF = 2; //half the size of the tunnel table blocks (the tunnel is four blocks wide)
    private const float EDGE_OFFSET_WITH_CENTER = 0.5f; //blocks that are next to a centre block are offset by this amount from centre

    LevelDecorationCircle m_bgTurner;

    //table rotation
    ArrayPosition m_rotArrayPos; //current index of the rotational movements
    bool m_mirrored;
    bool m_inSwing; //is in the clockwise section of the cycle

    //animation controls
    bool m_inMotion; //flag

    float m_waitTimer;
    float m_tweenTimer; //timer for current angle of rotation

    //rotation values which are used to direct the motion of the table
    float m_startRot; 
    float m_endRot;
    float m_lastRot;

    PlaySoundResult m_sound;

    /// <summary>
    /// The template must hold at least one movement, or the first waitTime read throws.
    /// </summary>
    public override bool InitTemplate()
    {
        m_rotArrayPos.current = 0;
        m_inSwing = false;

        m_waitTimer = Template.m_movements[0].waitTime;

        SelectComponents();

        // BeginMovement computes m_startRot, so the container can only be snapped to it after this
        // call.
        BeginMovement();
        m_turnerContainer.SetAbsoluteRotZ(m_startRot);

        m_sound = Sound.PlayAndRemember(SoundDefines.TURNTABLE_LOOP);

        return true;
    }

    public override void SetMirrored(bool mirror)
    {
        base.SetMirrored(mirror);
        if (mirror) m_mirrored = true;
    }

  
    /// <summary>
    /// While idle the loop sound is muted and the wait runs down; the next turn starts on the first
    /// frame the timer is no longer positive.
    /// </summary>
    void Update()
    {
        if (!m_inMotion)
        {
            if(m_sound != null) m_sound.ActingVariation.AdjustVolume(0f);

            if(m_waitTimer > 0)
            {
                m_waitTimer -= Time.deltaTime;
            } else
            {
                BeginMovement();
            }
        }

        UpdateLevelEntity();
    }

    

    void FixedUpdate()
    {
        if (m_inMotion)
        {
            float angleZ = EvaluateCurrentTween();

            // Degrees per second, measured against the world rotation before the new angle is
            // applied. The world angle is wrapped to 0..360, so the step is wrapped to -180..180.
            float speed = (angleZ - m_turnerContainer.rotation.eulerAngles.z).Wrap(-180, 180) / Time.deltaTime;

            m_turnerContainer.SetLocalRotZ(angleZ);
            m_tweenTimer += Time.deltaTime;

            // Checked after advancing the timer, so the turn ends by applying the tween at the full
            // moveTime.
            if(m_tweenTimer >= Template.m_movements[m_rotArrayPos.current].moveTime)
            {
                m_tweenTimer = Template.m_movements[m_rotArrayPos.current].moveTime;
                m_turnerContainer.SetLocalRotZ(EvaluateCurrentTween());
                ResetTurn();
            }
            
            if (m_sound != null)
            {
                //Volume stuff
                speed /= 200;
                speed = speed.Abs();                //Speed can be negative when the table rotates clockwise
                speed = speed.ClampToCeiling(0.8f); //Speed can be huge to the point the sound becomes unbearable, so limit it to this ceiling
                // Vertical distance to the camera minus one, floored at 1, so the volume fades
                // only beyond two units away.
                float distToCam = ((transform.position.y - Game.Camera.Position.y).Abs() - 1f).ClampToFloor(1f);
                speed /= distToCam;

                m_sound.ActingVariation.AdjustVolume(speed);
            }
        }
    }

    #region movement logic

    /// <summary>
    /// Swing walks forward to the last movement and then back to index 0, running each end movement
    /// twice in a row, once each way. Cycle wraps from the last back to 0.
    /// </summary>
    void DetermineNextPos()
    {
        if (Template.m_moveType == TurnTableTemplate.MovementType.SWING)
        {
            if (!m_inSwing)
            {
                if (m_rotArrayPos.current != Template.m_movements.Length - 1)
                { 
                    m_rotArrayPos.GoToNext();
                } else m_inSwing = true;
            } else if (m_rotArrayPos.current != 0)
            {
                m_rotArrayPos.GoToPrevious();
            }
            else m_inSwing = false;
        }
        else if (Template.m_moveType == TurnTableTemplate.MovementType.CYCLE)
        {
            if (m_rotArrayPos.current != Template.m_movements.Length - 1)
            {
                m_rotArrayPos.GoToNext();
            } else m_rotArrayPos.GoToZero();
        }
    }

    /// <summary>
    /// On the return leg of a swing the start and end angles of the movement are swapped.
    /// </summary>
    void DetermineIntialAngles()
    {
        if (!m_inSwing)
        {
            m_startRot = Template.m_movements[m_rotArrayPos.current].startAngle;
            m_endRot = Template.m_movements[m_rotArrayPos.current].endAngle;
        }
        else
        {
            m_startRot = Template.m_movements[m_rotArrayPos.current].endAngle;
            m_endRot = Template.m_movements[m_rotArrayPos.current].startAngle;
        }
    }

    /// <summary>
    /// Determine end angle for the turn. paired with direction, this determines movement path
    /// </summary>
    float DetermineNextAngle()
    {
        float nextRot = 0;

        // Wrapping both angles first means authored values such as -90 or 450 compare the same as
        // 270 and 90.
        float startAbsRot = AbsoluteAngle(m_startRot);
        float endAbsRot = AbsoluteAngle(m_endRot);

        float boundaryDifference = endAbsRot - startAbsRot;

        switch (Template.m_movements[m_rotArrayPos.current].direction)
        {
            case TurnerMovement.Direction.direct:
                nextRot = endAbsRot;
                break;
            case TurnerMovement.Direction.clockwise:
                // The return leg of a swing mirrors the offsets, so clockwise out and back follow
                // the same arc in reverse.
                if (!m_inSwing)
                {
                    if (boundaryDifference < 0) nextRot = endAbsRot;
                    else nextRot = endAbsRot - 360;
                }
                else
                {
                    if (boundaryDifference < 0) nextRot = endAbsRot + 360;
                    else nextRot = endAbsRot;
                }
                break;
            case TurnerMovement.Direction.antiClockwise:
                if (!m_inSwing)
                {
                    if (boundaryDifference < 0) nextRot = endAbsRot + 360;
                    else nextRot = endAbsRot;
                }
                else
                {
                    if (boundaryDifference < 0) nextRot = endAbsRot;
                    else nextRot = endAbsRot - 360;
                }
                break;
        }

        return nextRot;
    }

    /// <summary>
    /// Gets the absolute angle of the z rotation
    /// i.e. 360 should result would be 0, as its back at the start of the rotation
    /// -270 would result in 90
    /// 270 would result in 270
    /// 800 would be 80
    /// </summary>
    float AbsoluteAngle(float angle)
    {
        return angle.Wrap(0, 360);
    }

    /// <summary>
    /// The wait timer is reloaded here so it is ready for the pause after this turn ends.
    /// </summary>
    void BeginMovement()
    {
        //determine new start and end rotation angle
        m_inMotion = true;

        DetermineIntialAngles();

        m_endRot = DetermineNextAngle();
        m_waitTimer = Template.m_movements[m_rotArrayPos.current].waitTime;

        for (int i = 0; i < m_particles.Length; i++)
        {
            m_particles[i].Play();
        }
    }

    void ResetTurn()
    {
        m_inMotion = false;
        m_tweenTimer = 0;
        DetermineNextPos();

        for (int i = 0; i < m_particles.Length; i++)
        {
            m_particles[i].Stop();
        }
    }

    /// <summary>
    /// Fraction runs from 0 to 1 over moveTime; a moveTime of zero divides by zero.
    /// </summary>
    float EvaluateCurrentTween()
    {
        return LeanTween.EvaluateTween(Template.m_movements[m_rotArrayPos.current].tweenType, m_startRot,
            m_endRot, m_tweenTimer / Template.m_movements[m_rotArrayPos.current].moveTime);
    }
    #endregion

    /// <summary>
    /// Select the components for this rotational table type
    /// </summary>
    void SelectComponents()
    {
        for(int i = 0; i < m_quarters.Length; i++)
        {
            // Tunnel shows all quarters, quarter only the first, semi the first two.
            m_quarters[i].SetActive(Template.m_tableType == TurnTableTemplate.TableType.TUNNEL ||
                (Template.m_tableType == TurnTableTemplate.TableType.QUARTER && i == 0) || 
                (Template.m_tableType == TurnTableTemplate.TableType.SEMI && i < 2));

        }

        m_centreObj.SetActive(Template.m_tableType != TurnTableTemplate.TableType.TUNNEL);
        m_tunnelMask.gameObject.SetActive(Template.m_tableType == TurnTableTemplate.TableType.TUNNEL);

        // Edges 2 and 3 are only used by the tunnel; every type starts from this default and the
        // switch adjusts it.
        m_edges[0].SetActive(true);
        m_edges[1].SetActive(true);
        m_edges[2].SetActive(false);
        m_edges[3].SetActive(false);

        m_quarterShadow.SetActive(false);
        m_halfShadow.SetActive(false);
        m_tunnelShadow.SetActive(false);

        for(int i = 0; i < m_collisionByType.Length; i++)
        {
            m_collisionByType[i].tag = "TurnTable";
            m_collisionByType[i].gameObject.SetActive(i == (int)Template.m_tableType);
        }

        switch (Template.m_tableType)
        {
            case (TurnTableTemplate.TableType.TUNNEL):
                m_edges[0].transform.SetLocalRotZ(0);
                m_edges[1].transform.SetLocalRotZ(180);
                // Both tunnel ends at +2 and -2 are paired edges with opposite rotations, one for
                // each side of the track.
                m_edges[0].transform.localPosition = new Vector3(0f, TUNNEL_WIDTH_HALF);
                m_edges[1].transform.localPosition = new Vector3(0f, TUNNEL_WIDTH_HALF);

                m_tunnelShadow.SetActive(true);

                m_edges[2].SetActive(true);
                m_edges[3].SetActive(true);
                m_edges[2].transform.SetLocalRotZ(180);
                m_edges[3].transform.SetLocalRotZ(0);
                m_edges[2].transform.localPosition = new Vector3(0f, -TUNNEL_WIDTH_HALF);
                m_edges[3].transform.localPosition = new Vector3(0f, -TUNNEL_WIDTH_HALF);

                // Only the tunnel spawns a background circle; it is parented so it moves with the
                // table and is despawned with it.
                m_bgTurner = Game.Entities.Spawn("trackCircular", null, transform.position) as LevelDecorationCircle;
                m_bgTurner.transform.SetParent(transform);
                break;
            case (TurnTableTemplate.TableType.QUARTER):
                m_edges[0].transform.localPosition = new Vector3(EDGE_OFFSET_WITH_CENTER, 0f);
                m_edges[1].transform.localPosition = new Vector3(0f, EDGE_OFFSET_WITH_CENTER);
                m_edges[0].transform.SetLocalRotZ(0);
                m_edges[1].transform.SetLocalRotZ(90);

                m_quarterShadow.SetActive(true);
                break;
            case (TurnTableTemplate.TableType.SEMI):
                m_edges[0].transform.localPosition = new Vector3(EDGE_OFFSET_WITH_CENTER, 0f);
                m_edges[1].transform.localPosition = new Vector3(-EDGE_OFFSET_WITH_CENTER, 0f);
                m_edges[0].transform.SetLocalRotZ(0);
                m_edges[1].transform.SetLocalRotZ(180);

                m_halfShadow.SetActive(true);
                break;
        }

    }

    /// <summary>
    /// Each step is null-checked because despawn can run before InitTemplate has set these up.
    /// </summary>
    public override void OnDespawn()
    {
        if(m_bgTurner.NotNull())
        {
            m_bgTurner.Despawn();
            m_bgTurner = null;
        }

        if(m_turnerContainer.NotNull())
        {
            LeanTween.cancel(m_turnerContainer.gameObject);
        }

        if(m_sound != null)
        {
            m_sound.ActingVariation.Stop(false, false);
            m_sound = null;
        }
    }

    /// <summary>
    /// A turn table is not restored on revive; it removes itself instead.
    /// </summary>
    public override void OnRevive()
    {
        Despawn();
    }
}
