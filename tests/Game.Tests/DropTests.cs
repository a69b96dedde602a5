/*
 * Tests DropRates, which picks a weighted item for a biome, and DropSystem, which hands drops to
 * an IDropSystemHandler as time passes. Rates are built in memory with
 * ScriptableObject.CreateInstance. RunDrops overrides five CVarList values, steps a DropSystem in
 * fixed increments, and then restores those values and resets Host in finally, so the next test
 * starts from the defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DropTests
{
    /// <summary>
    /// Builds one biome's table from (item, weight) pairs, keeping the order given.
    /// </summary>
    static DropRates.BiomeDrops Drops(BiomeID biome, params (ItemID item, float weight)[] items)
    {
        var drops = new DropRates.BiomeDrops { biomeID = biome, items = new List<DropRates.ItemDrop>() };
        foreach (var (item, weight) in items)
        {
            drops.items.Add(new DropRates.ItemDrop { itemID = item, weight = weight });
        }
        return drops;
    }

    static DropRates Rates(params DropRates.BiomeDrops[] biomes)
    {
        var rates = ScriptableObject.CreateInstance<DropRates>();
        rates.biomeDrops = new List<DropRates.BiomeDrops>(biomes);
        return rates;
    }

    [Fact]
    public void Rates_PickFromTheFirstEntryOfTheBiomeAndGiveNoneForABiomeWithoutOne()
    {
        var rates = Rates(
            Drops(BiomeID.Village, (ItemID.Heart, 1f)),
            Drops(BiomeID.Plain, (ItemID.Ice, 1f)),
            Drops(BiomeID.Plain, (ItemID.Fire, 1f)));

        Assert.Equal(ItemID.Ice, rates.GetRandomItem(BiomeID.Plain));
        Assert.Equal(ItemID.None, rates.GetRandomItem(BiomeID.Forest));
    }

    [Fact]
    public void Rates_PickItemsInProportionToTheirWeights()
    {
        var rates = Rates(Drops(BiomeID.Village, (ItemID.Heart, 1f), (ItemID.Ice, 3f)));
        // A fixed seed makes the 4000 rolls the same on every run. With weights 1 and 3, Heart has
        // a 1/4 chance, about 1000 hits, and the range 800 to 1200 allows for spread.
        Random.InitState(8);

        int hearts = 0;
        for (int i = 0; i < 4000; i++)
        {
            if (rates.GetRandomItem(BiomeID.Village) == ItemID.Heart)
                hearts++;
        }

        Assert.InRange(hearts, 800, 1200);
    }

    class Handler : IDropSystemHandler
    {
        /// <summary>
        /// RunDrops sets this before each Update, so each recorded drop carries the time at which
        /// it happened.
        /// </summary>
        public float time;
        public List<(ItemID item, float lifeTime, float time)> drops = new List<(ItemID, float, float)>();

        public void DropItem(ItemID itemID, float dropLifeTime)
        {
            drops.Add((itemID, dropLifeTime, time));
        }
    }

    // Runs the drop system on a 5-wide grid with every roll succeeding: a 2 s grace delay, a 1 s
    // period, a 3 s drop lifetime and at most 2 drops. Time advances in steps of 1/8 s.
    static Handler RunDrops(BiomeID biome, float seconds, bool canDrop = true)
    {
        Host.Reset();
        var cvars = CVarList.Get();
        // The five values are saved as a tuple and written back in finally, so the overrides end
        // with this run even if Update throws.
        var kept = (cvars.maxDropPerLevel, cvars.dropPeriod, cvars.dropChanceEachPeriod, cvars.dropLifeTimePerColumn, cvars.noDropBeforeTimePerColumn);
        cvars.maxDropPerLevel = 2;
        cvars.dropPeriod = 1f;
        cvars.dropChanceEachPeriod = 1f;
        // These per-column values scale with the width 5 passed to Init: 0.6 × 5 gives the 3 s
        // lifetime the first test checks, and 0.4 × 5 gives the 2 s grace delay.
        cvars.dropLifeTimePerColumn = 0.6f;
        cvars.noDropBeforeTimePerColumn = 0.4f;
        try
        {
            // Only Village has an entry in these rates, and that entry always gives Thunder.
            var game = new GameObject("Game").AddComponent<Game>();
            game.dropRates = Rates(Drops(BiomeID.Village, (ItemID.Thunder, 1f)));
            var handler = new Handler();
            var drops = new DropSystem();
            drops.Init(biome, handler, 5);

            // 0.125 is exact in binary, so the summed time has no rounding error and lands exactly
            // on whole seconds such as 3 and 30.
            const float dt = 0.125f;
            for (handler.time = dt; handler.time <= seconds; handler.time += dt)
            {
                drops.Update(dt, canDrop);
            }
            return handler;
        }
        finally
        {
            (cvars.maxDropPerLevel, cvars.dropPeriod, cvars.dropChanceEachPeriod, cvars.dropLifeTimePerColumn, cvars.noDropBeforeTimePerColumn) = kept;
            Host.Reset();
        }
    }

    [Fact]
    public void Drops_ComeAfterTheGraceDelayThenNotWhileOneLivesAndStopAtTheMaximum()
    {
        var handler = RunDrops(BiomeID.Village, 30f);

        // Over 30 s only two drops arrive, so drops stop at the maximum. The first comes at about
        // 3 s (2 s grace + 1 s period), the second about 4 s later, near 7 s (3 s lifetime + 1 s
        // period).
        Assert.Equal(2, handler.drops.Count);
        Assert.Equal(ItemID.Thunder, handler.drops[0].item);
        Assert.Equal(3f, handler.drops[0].lifeTime, 3);
        // Grace delay, then one period.
        Assert.InRange(handler.drops[0].time, 3f, 3.25f);
        // The drop's lifetime, then one period.
        Assert.InRange(handler.drops[1].time - handler.drops[0].time, 4f, 4.25f);
    }

    [Fact]
    public void Nothing_DropsWhileDroppingIsNotAllowedOrTheBiomeHasNoDrops()
    {
        // With canDrop false no roll is made. Forest has no entry in the rates, so no drop reaches
        // the handler.
        Assert.Empty(RunDrops(BiomeID.Village, 30f, canDrop: false).drops);
        Assert.Empty(RunDrops(BiomeID.Forest, 30f).drops);
    }
}
