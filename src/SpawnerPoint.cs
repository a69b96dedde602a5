/*
 * A spawner holding an origin transform; its Spawn method has an empty body.
 */
using UnityEngine;

public class SpawnerPoint : ISpawner {
    public Transform        origin;

    
    public void Spawn () {
        
    }
}
