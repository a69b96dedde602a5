/*
 * Holds shared game constants; the inventory capacity is a compile-time value of five.
 */
using UnityEngine;

public static class Constants
{
    public const int INVENTORY_CAPACITY = 5;
}
