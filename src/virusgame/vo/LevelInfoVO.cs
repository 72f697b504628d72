/*
 * Holds one round's timing, counts, score and bonus state as public mutable fields filled in by
 * the constructor.
 */
namespace fenlaro.virusgame.vo
{
  public class LevelInfoVO
  {
    public float gameTime;
    public int roundNumber, numberOfViruses, numberOfAntibodies, score, saveMeCount;
    public bool bonusRound;

    /// <summary>
    /// The parameter order differs from the field order: bonusRound comes fifth, before score and
    /// saveMeCount, so callers pass the bool ahead of those two ints.
    /// </summary>
    public LevelInfoVO(
      float gameTime,
      int roundNumber,
      int numberOfViruses,
      int numberOfAntibodies,
      bool bonusRound,
      int score,
      int saveMeCount
    )
    {
      this.gameTime = gameTime;
      this.roundNumber = roundNumber;
      this.numberOfViruses = numberOfViruses;
      this.numberOfAntibodies = numberOfAntibodies;
      this.bonusRound = bonusRound;
      this.score = score;
      this.saveMeCount = saveMeCount;
    }
  }
}
