/*
 * Steps an eye obstacle through timed frames while a player is present and then removed. It checks
 * that the pupil sprite swaps between the blink and idle sprites, that the pupil shifts toward the
 * player, and that it eases back to centre once the player is gone.
 */
using UnityEngine;
using Xunit;

public class ObstacleEyeTests : GameTest
{
    [Fact]
    public void PupilFollowsThePlayerAndBlinks()
    {
        StartGame();
        Sprite idle = new Sprite(), blink = new Sprite();
        GameObject pupil = new GameObject("Pupil", typeof(SpriteRenderer));
        ObstacleEye eye = Create<ObstacleEye>("Eye", ("m_eye", pupil.transform), ("m_eyeIdle", idle), ("m_eyeBlink", blink));
        pupil.transform.SetParent(eye.transform);
        eye.transform.position = new Vector3(1, 1);
        eye.gameObject.SetActive(true);
        Player player = new GameObject("Player").AddComponent<Player>();
        player.transform.position = new Vector3(4, 5);

        Engine.Frame(0.1f);
        Assert.Same(blink, pupil.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(Vector3.zero, pupil.transform.localPosition);

        Engine.Frame(0.25f);
        Assert.Same(idle, pupil.GetComponent<SpriteRenderer>().sprite);
        // The player is (3, 4) from the eye, length 5, so the unit direction is (0.6, 0.8); the
        // asserted offset is that times 0.18. Comparing the strings absorbs float rounding.
        Assert.Equal(new Vector3(0.108f, 0.144f).ToString(), pupil.transform.localPosition.ToString());

        Object.Destroy(player.gameObject);
        Engine.Frame(0.3f);
        // After 0.3 seconds the pupil is still on its way back; by 0.45 seconds it has reached the
        // centre.
        Assert.NotEqual(Vector3.zero, pupil.transform.localPosition);
        Engine.Frame(0.15f);
        Assert.Equal(Vector3.zero, pupil.transform.localPosition);

        Engine.Frame(3.3f);
        Assert.Same(blink, pupil.GetComponent<SpriteRenderer>().sprite);
    }
}
