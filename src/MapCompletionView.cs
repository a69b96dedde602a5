/*
 * Declares an empty View subclass that adds nothing of its own.
 */
using UnityEngine;

public class MapCompletionView : View {
}
