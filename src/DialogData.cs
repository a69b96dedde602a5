using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dialogue: its parts are shown in order, each a localisation term with its speaker.
/// </summary>
[CreateAssetMenu(fileName = "Dialog", menuName = "GAME/DialogData")]
public class DialogData : ScriptableObject
{
    [System.Serializable]
    public class Part
    {
        public string textID;
        public string charaNameID;
        public AudioClip sound;
        public Sprite portrait;
        public bool IsLeft;
    }

    public List<Part> parts = new List<Part>();

    /// <summary>
    /// Adds a part with only a text term: no speaker, sound or portrait.
    /// </summary>
    public void AddPart(string textID)
    {
        Part part = new Part();
        part.textID = textID;
        parts.Add(part);
    }
}
