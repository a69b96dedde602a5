/// <summary>
/// Lists the biome kinds as named values, from Village through Volcano.
/// </summary>
public enum BiomeID
{
	Village,
	Plain,
	Forest,
	Swamp,
	Cave,
	Desert,
	Seaside,
	Mangrove,
	Mountain,
	Volcano
}
