namespace Logic
{
    public class ChallengeScore
    {
        /// <summary>
        /// Seconds the player has lasted in the daily challenge.
        /// </summary>
        public float Time;
    }

    public class GameStateDailyChallenge
    {
        public ChallengeScore Score = new ChallengeScore();
    }
}
