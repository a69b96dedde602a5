/*
 * A View subclass with no members; everything comes from View.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryFullFeedback : View
{
}
