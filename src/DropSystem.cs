/*
 * Times random item drops during a level. Init reads the drop lifetime and the initial no-drop
 * time for the grid width from CVarList and takes the game's drop rates. Update must run each
 * frame after Init: it waits out the delay, then every dropPeriod rolls dropChanceEachPeriod,
 * hands a real item to the handler, and reuses the lifetime as the next delay. Drops stop once
 * dropCount reaches maxDropPerLevel.
 */
using System;
using UnityEngine;

public struct Drop
{
    public ItemID itemID;
    public bool isRow;
    public int lineIndex;
    public float disappearTime;

    public Drop(ItemID itemID, bool isRow, int lineIndex, float disappearTime)
    {
        this.itemID = itemID;
        this.isRow = isRow;
        this.lineIndex = lineIndex;
        this.disappearTime = disappearTime;
    }
}

public class DropSystem
{
    public int dropCount = 0;

    private BiomeID _biomeID;
    private DropRates _rates;
    private float _timeCounter = 0f;

    private IDropSystemHandler _handler = null;

    private float _delay = 0f;
    private float _dropLifeTime = 0f;

    // ---------------------------------------------------------------------------
    // Public
    // ---------------------------------------------------------------------------
    public void Init(BiomeID biomeID, IDropSystemHandler handler, int gridWidth)
    {
        CVarList cvars = CVarList.Get();
        _dropLifeTime = cvars.GetDropLifeTime(gridWidth);
        _delay = cvars.GetNoDropBeforeTime(gridWidth);

        this.dropCount = 0;
        this._rates = Game.Get().dropRates;
        this._biomeID = biomeID;
        this._handler = handler;
    }

    public void Update(float dt, bool canDrop)
    {
        // When drops are not allowed, neither the delay nor the period timer advances.
        if (!canDrop)
            return;

        // handle delay
        if (_delay > 0f) {
            _delay -= dt;
            // The frame that finishes the delay also returns, and any time past zero is discarded.
            return;
        }

        CVarList cvars = CVarList.Get();
        if (dropCount < cvars.maxDropPerLevel)
        {
            _timeCounter += dt;
            if (_timeCounter >= cvars.dropPeriod)
            {
                // The timer is reset to zero rather than reduced, so overshoot is lost. For
                // example, with a 2s period a counter of 2.1 starts the next period at 0, not 0.1.
                _timeCounter = 0f;

                if (UnityEngine.Random.Range(0f, 1f) <= cvars.dropChanceEachPeriod)
                {
                    ItemID itemID = _rates.GetRandomItem(_biomeID);
                    // Only a real item counts toward the cap; a None roll uses up the period
                    // without a drop.
                    if (itemID != ItemID.None)
                    {
                        dropCount++;
                        _handler?.DropItem(itemID, _dropLifeTime);
                        _delay = _dropLifeTime;
                    }
                }
            }
        }
    }
}
