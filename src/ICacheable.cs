/*
 * Implementers return through CacheKey the GameObject that serves as their key.
 */
using UnityEngine;

public interface ICacheable
{
    GameObject CacheKey();
}
