/*
 * Tween callbacks receive a string id, and tween setters also receive a float value.
 */
using TORVAVIO;
using UnityEngine;

public interface ITweenCallback
{
    void OnTweenCallback(string id);
}

public interface ITweenSetter
{
    void OnTweenSetter(string id, float value);
}

public enum TweenType { Callback, SetActive, SetFloat, AnchoredPosition, Scale }
