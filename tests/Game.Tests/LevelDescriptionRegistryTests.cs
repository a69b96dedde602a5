/*
 * Checks that once Init has built the lookup from the parallel name and description lists, Find
 * returns the exact instance registered under the mixed-case name.
 */
using UnityEngine;
using Xunit;

public class LevelDescriptionRegistryTests
{
    [Fact]
    public void ANameRegisteredWithCapitalsIsFoundByThatName()
    {
        var registry = ScriptableObject.CreateInstance<LevelDescriptionRegistry>();
        var description = ScriptableObject.CreateInstance<LevelDescription>();
        registry.descriptionNames.Add("Desert01");
        registry.descriptions.Add(description);
        registry.Init();

        Assert.Same(description, registry.Find("Desert01"));
    }
}
