/*
 * Tints the UI Graphic on this object, looking it up lazily on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridLine : MonoBehaviour {

    private Graphic _graphic;

    public void SetColor(Color color) {
        if (_graphic == null) _graphic = GetComponent<Graphic>();
        _graphic.color = color;
    }

}
