/*
 * Declares an empty View subclass that adds nothing of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageWinView : View
{
}
