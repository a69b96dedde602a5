/*
 * Caches asynchronous Resources loads keyed by path, in two parallel lists that share indices.
 * Entries stay in load order, and a new load that pushes the count above the capacity drops the
 * oldest entry. Loading a path that is already cached neither restarts it nor moves it.
 */
using System.Collections.Generic;
using UnityEngine;
using TORVAVIO;

/// <summary>
/// Cache loader using Resources.Async loader.
/// </summary>
public class AsyncCacheLoader<T> : ILoader<T> where T : class
{
    int _capacity;

    List<string> _paths = new List<string>();
    List<ResourceRequest> _requests = new List<ResourceRequest>();

    public AsyncCacheLoader(int capacity)
    {
        _capacity = capacity;
    }

    public void Load(string path)
    {
        if (GetResourceRequest(path) != null)
            return;

        var rr = Resources.LoadAsync(path, typeof(T));

        _paths.Add(path);
        _requests.Add(rr);

        // With a capacity of 2, loading a, b and c leaves b and c.
        if (_paths.Count > _capacity)
        {
            _paths.RemoveAt(0);
            _requests.RemoveAt(0);
        }
    }

    public void Unload(string path)
    {
        for (int i = 0; i < _paths.Count; ++i)
        {
            if (_paths[i].Equals(path))
            {
                // Unload is the only place that releases an asset through Resources.UnloadAsset.
                Resources.UnloadAsset(_requests[i].asset);
                _paths.RemoveAt(i);
                _requests.RemoveAt(i);
            }
        }
    }

    public bool IsLoaded(string path)
    {
        var rr = GetResourceRequest(path);
        if(rr != null)
        {
            // A path counts as loaded only after its request completes; an unknown path gives
            // false.
            return rr.isDone;
        }
        return false;
    }

    public T Get(string path)
    {
        var rr = GetResourceRequest(path);
        if (rr != null)
        {
           return rr.asset as T;
        }
        return null;
    }

    ResourceRequest GetResourceRequest(string path)
    {
        for (int i = 0; i < _paths.Count; ++i)
        {
            if (_paths[i].Equals(path))
            {
                return _requests[i];
            }
        }
        return null;
    }
}
