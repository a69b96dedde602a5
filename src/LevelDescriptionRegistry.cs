/*
 * Maps level names to their descriptions through two parallel lists matched by index. Init copies
 * the lists into a dictionary keyed by lowercase name.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "descriptionRegistry", menuName = "GAME/LevelDescriptionRegistry", order = 0)]
public class LevelDescriptionRegistry : ScriptableObject {
    public List<string> descriptionNames = new List<string>();
    public List<LevelDescription> descriptions = new List<LevelDescription>();

    Dictionary<string, LevelDescription> _descriptionMap = new Dictionary<string, LevelDescription>();

    public void Init() {
        for (int i = 0; i < descriptions.Count; i++) {
            // Names are lowercased so lookups ignore case. A repeated name keeps the later
            // description.
            _descriptionMap[descriptionNames[i].ToLower()] = descriptions[i];
        }
    }

    public LevelDescription Find(string levelName) {
        // As the game won't have a lot of levels, this work fine.
        var key = levelName.ToLower();
        // The dictionary indexer throws KeyNotFoundException for an unknown name, or for any name
        // before Init has run.
        return _descriptionMap[key];
    }
}
