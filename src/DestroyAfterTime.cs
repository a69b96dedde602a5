using UnityEngine;

/// <summary>
/// Destroys its object once it has lived lifetime seconds (scaled time).
/// </summary>
public class DestroyAfterTime : MonoBehaviour
{
    public float lifetime = 1f;

    float _age;

    void Update()
    {
        _age += Time.deltaTime;
        if (_age >= lifetime)
        {
            Destroy(gameObject);
        }
    }
}
