/*
 * Assembles a turntable from bare child objects and wires them into its serialized fields. It then
 * applies a template with a table type, a movement type and a list of turns. The container's angle
 * is sampled at fixed frame steps to check how the turns are ordered, which way each turns and how
 * far. Other tests check which parts each table type shows, the loop sound's volume, the
 * particles, and what despawn and revive do.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class TurnTableTests : GameTest
{
    /// <summary>
    /// With every move lasting 1 second and every wait 0.5 seconds, a quarter-second frame makes
    /// each turn take exactly six frames.
    /// </summary>
    const float FRAME = 0.25f;

    GameObject m_centre, m_container, m_tunnelMask, m_quarterShadow, m_halfShadow, m_tunnelShadow;
    GameObject[] m_quarters, m_edges;
    Collider2D[] m_colliders;
    ParticleSystem m_particles;

    public TurnTableTests()
    {
        StartGame();
        // Clearing the playing list lets later tests expect this table's loop to be the only sound
        // playing.
        MasterAudio.Playing.Clear();
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>Builds the table as its prefab holds it, then hands it the template as Game.Entities.Spawn does.</summary>
    TurnTable Spawn(TurnTableTemplate.TableType type, TurnTableTemplate.MovementType moveType, params TurnerMovement[] movements)
    {
        TurnTable table = Create<TurnTable>("TurnTable");
        Transform root = table.transform;
        m_centre = Child("Centre", root);
        m_container = Child("Container", root);
        m_quarters = Enumerable.Range(0, 4).Select(i => Child("Quarter" + i, m_container.transform)).ToArray();
        m_edges = Enumerable.Range(0, 4).Select(i => Child("Edge" + i, m_container.transform)).ToArray();
        m_tunnelMask = Child("Mask", root);
        m_colliders = Enumerable.Range(0, 3).Select(i => Child("Collider" + i, root).AddComponent<Collider2D>()).ToArray();
        m_quarterShadow = Child("QuarterShadow", root);
        m_halfShadow = Child("HalfShadow", root);
        m_tunnelShadow = Child("TunnelShadow", root);
        m_particles = Child("Particles", root).AddComponent<ParticleSystem>();
        (string, object)[] fields =
        {
            ("m_centreObj", m_centre), ("m_turnerContainer", m_container.transform), ("m_quarters", m_quarters),
            ("m_edges", m_edges), ("m_tunnelMask", m_tunnelMask.AddComponent<SpriteMask>()), ("m_collisionByType", m_colliders),
            ("m_quarterShadow", m_quarterShadow), ("m_halfShadow", m_halfShadow), ("m_tunnelShadow", m_tunnelShadow),
            ("m_particles", new[] { m_particles }),
        };
        // The references are set while the object is still inactive, so they are all in place by
        // the time it is activated.
        foreach ((string field, object value) in fields)
        {
            Engine.SetSerialized(table, field, value);
        }
        table.gameObject.SetActive(true);

        // The template is applied only after activation, in the same order the spawner uses.
        TurnTableTemplate template = new TurnTableTemplate { m_tableType = type, m_moveType = moveType, m_movements = movements };
        table.SetTemplate(template);
        return table;
    }

    static TurnerMovement Move(float start, float end, TurnerMovement.Direction direction = TurnerMovement.Direction.direct)
    {
        return new TurnerMovement { startAngle = start, endAngle = end, moveTime = 1f, waitTime = 0.5f, direction = direction, tweenType = LeanTweenType.linear };
    }

    /// <summary>
    /// A turn evaluates at fractions 0, 0.25, 0.5 and 0.75, then waits two frames: the angle at
    /// fraction 0.25 of each turn, wrapped into 0..360.
    /// </summary>
    List<float> QuarterAngles(int turns)
    {
        List<float> angles = new List<float>();
        // Frame 2 of each six-frame turn is the one that evaluates fraction 0.25, so one sample is
        // taken per turn.
        for (int frame = 1; frame <= 6 * turns; frame++)
        {
            Engine.Frame(FRAME);
            if (frame % 6 == 2)
            {
                angles.Add(m_container.transform.localRotation.eulerAngles.z);
            }
        }
        return angles;
    }

    [Fact]
    public void EachTableTypeShowsItsParts()
    {
        foreach (TurnTableTemplate.TableType type in new[] { TurnTableTemplate.TableType.TUNNEL, TurnTableTemplate.TableType.QUARTER, TurnTableTemplate.TableType.SEMI })
        {
            TurnTable table = Spawn(type, TurnTableTemplate.MovementType.CYCLE, Move(0, 90));
            bool tunnel = type == TurnTableTemplate.TableType.TUNNEL;

            // A tunnel shows all four quarters, a quarter table one and a semi table two, always
            // starting from the first quarter.
            int quarters = tunnel ? 4 : type == TurnTableTemplate.TableType.QUARTER ? 1 : 2;
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i < quarters), m_quarters.Select(q => q.activeSelf));
            Assert.Equal(!tunnel, m_centre.activeSelf);
            Assert.Equal(tunnel, m_tunnelMask.activeSelf);
            // Exactly one collider is active, and its index is the enum value of the table type.
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i == (int)type), m_colliders.Select(c => c.gameObject.activeSelf));
            Assert.All(m_colliders, c => Assert.Equal("TurnTable", c.tag));
            Assert.Equal(new[] { type == TurnTableTemplate.TableType.QUARTER, type == TurnTableTemplate.TableType.SEMI, tunnel },
                new[] { m_quarterShadow.activeSelf, m_halfShadow.activeSelf, m_tunnelShadow.activeSelf });
            // The first two edges are always shown; the last two appear only on the tunnel.
            Assert.Equal(new[] { true, true, tunnel, tunnel }, m_edges.Select(e => e.activeSelf));

            // Each edge is written as its local position plus its z angle, so one string
            // comparison checks both placement and facing.
            string[] edges = m_edges.Take(tunnel ? 4 : 2).Select(e => e.transform.localPosition + " " + e.transform.localRotation.eulerAngles.z).ToArray();
            string[] expected = tunnel
                ? new[] { "(0.00, 2.00, 0.00) 0", "(0.00, 2.00, 0.00) 180", "(0.00, -2.00, 0.00) 180", "(0.00, -2.00, 0.00) 0" }
                : type == TurnTableTemplate.TableType.QUARTER
                    ? new[] { "(0.50, 0.00, 0.00) 0", "(0.00, 0.50, 0.00) 90" }
                    : new[] { "(0.50, 0.00, 0.00) 0", "(-0.50, 0.00, 0.00) 180" };
            Assert.Equal(expected, edges);

            LevelDecorationCircle decoration = table.GetComponentInChildren<LevelDecorationCircle>();
            // Only the tunnel gets a decoration circle; the table is destroyed so the next type
            // starts from a clean build.
            Assert.Equal(tunnel, decoration != null);
            Object.Destroy(table.gameObject);
        }
    }

    [Fact]
    public void CycleRunsTheMovementsInOrderAlongTheirArcs()
    {
        Spawn(TurnTableTemplate.TableType.QUARTER, TurnTableTemplate.MovementType.CYCLE,
            Move(90, 0, TurnerMovement.Direction.clockwise),
            Move(0, 90, TurnerMovement.Direction.clockwise),
            Move(90, 0, TurnerMovement.Direction.antiClockwise),
            Move(0, 90));

        // The first turn, 90 to 0 clockwise, goes down 22.5 at a quarter to 67.5. The second, 0 to
        // 90 clockwise, goes the long 270-degree way down, giving 292.5. The third, anticlockwise,
        // goes up 67.5 to 157.5, and the fourth, direct, gives 22.5. The fifth sample wraps back
        // to the first move.
        Assert.Equal(new[] { 67.5f, 292.5f, 157.5f, 22.5f, 67.5f }, QuarterAngles(5));
    }

    [Fact]
    public void SwingRunsForwardThenBackRepeatingEachEnd()
    {
        Spawn(TurnTableTemplate.TableType.SEMI, TurnTableTemplate.MovementType.SWING,
            Move(0, 90, TurnerMovement.Direction.clockwise), Move(90, 180), Move(180, 90, TurnerMovement.Direction.antiClockwise));

        // The run is A, B, C, then C, B and A reversed, then A again, so each end move plays
        // twice. A reversed swaps its start and end and flips its direction, 90 to 0
        // anticlockwise: 90 + 67.5 = 157.5, which happens to match B reversed at 180 to 90.
        Assert.Equal(new[] { 292.5f, 112.5f, 247.5f, 22.5f, 157.5f, 157.5f, 292.5f }, QuarterAngles(7));
    }

    [Fact]
    public void LoopVolumeFollowsTheTurnSpeedAndParticlesPlayWhileTurning()
    {
        Spawn(TurnTableTemplate.TableType.QUARTER, TurnTableTemplate.MovementType.CYCLE, Move(0, 270, TurnerMovement.Direction.clockwise), Move(90, 0, TurnerMovement.Direction.antiClockwise));
        SoundGroupVariation loop = Assert.Single(MasterAudio.Playing);
        Assert.Equal(SoundDefines.TURNTABLE_LOOP, loop.SoundName);
        Assert.True(m_particles.isPlaying);
        // Moving the camera to (0, -5) is part of the setting under which the first expected
        // volume is given.
        Game.Camera.transform.position = new Vector3(0, -5);

        Engine.Frame(FRAME);
        Engine.Frame(FRAME);
        Engine.Frame(FRAME);
        // The expected level is written as 90 / 200 / 4, about 0.1125: the first turn covers 90
        // degrees in one second, with the camera off at (0, -5).
        Assert.Equal(90f / 200f / 4f, loop.VolumeLevel, 4);
        Engine.Frame(FRAME);
        // Clockwise from 0 to 270 is a 90-degree drop; by frame 4 the turn is done, the wait has
        // begun and the particles have stopped.
        Assert.Equal(270f, m_container.transform.localRotation.eulerAngles.z, 4);
        Assert.False(m_particles.isPlaying);
        Engine.Frame(FRAME);
        Assert.Equal(0f, loop.VolumeLevel);

        Game.Camera.transform.position = Vector3.zero;
        Engine.Frame(FRAME);
        Engine.Frame(FRAME);
        // Frame 7 begins the second turn, so the particles are playing again.
        Assert.True(m_particles.isPlaying);
        Engine.Frame(FRAME);
        // The second turn covers 270 degrees with the camera back at the origin, and the asserted
        // level is 0.8.
        Assert.Equal(0.8f, loop.VolumeLevel, 4);
    }

    [Fact]
    public void DespawnStopsTheLoopAndRemovesTheDecorationAndReviveDespawns()
    {
        TurnTable table = Spawn(TurnTableTemplate.TableType.TUNNEL, TurnTableTemplate.MovementType.CYCLE, Move(0, 90));
        LevelDecorationCircle decoration = table.GetComponentInChildren<LevelDecorationCircle>();

        // Despawn stops the loop and hides the decoration but leaves the table object itself
        // active.
        table.OnDespawn();
        Assert.Empty(MasterAudio.Playing);
        Assert.False(decoration.gameObject.activeInHierarchy);
        Assert.True(table.gameObject.activeInHierarchy);

        // Revive, by contrast, deactivates the whole table.
        table.OnRevive();
        Assert.False(table.gameObject.activeInHierarchy);
    }
}
