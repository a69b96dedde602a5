/*
 * Names the item kinds; the enum is Serializable and None is its zero value.
 */
using System;

[System.Serializable]
public enum ItemID
{
	None,
	HeartHalf,
	Heart,
	Ice,
	Fire,
	Thunder,
	AdditionalHeart
}
