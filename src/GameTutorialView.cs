/*
 * A TutorialView subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTutorialView : TutorialView
{
}
