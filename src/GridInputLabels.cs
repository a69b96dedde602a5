/*
 * Declares an empty View subclass; everything it does comes from View.
 */
using UnityEngine;
using TORVAVIO;
using UnityEngine.UI;
using TMPro;

public class GridInputLabels : View {

}
