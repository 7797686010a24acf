/*
 * Init creates a fresh LevelConfig and seeds its zero-based index from levelNumber.
 */
using Common.Managers;

namespace Maps
{
  public class LevelConfigManager : Manager
  {
    public int levelNumber;
    public LevelConfig levelConfig;
    
    public override void Init()
    {
      levelConfig = new LevelConfig();
      levelConfig.levelIndex = levelNumber;
    }
  }
}
