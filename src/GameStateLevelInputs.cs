/// <summary>
/// Holds the arguments passed to the level state through GameFSM.Play and Setup. The constructor
/// reads Game.Get().save, so the save must exist when it runs, and isAlreadyDone is fixed at that
/// moment. A null quest makes IsQuest false.
/// </summary>
public struct GameStateLevelInputs
{
    public string levelName;
    public bool isLastLevel;
    public BiomeID biome;
    public int levelIndex;
    public Quest quest;
    public bool isAlreadyDone;

    public bool IsQuest => quest != null;

    public GameStateLevelInputs(int levelIndex, string levelName, bool isLastLevel, BiomeID biome, Quest quest)
    {
        this.levelName = levelName;
        this.isLastLevel = isLastLevel;
        this.biome = biome;
        this.levelIndex = levelIndex;
        this.quest = quest;
        this.isAlreadyDone = Game.Get().save.IsLevelDone(levelName);
    }
}
