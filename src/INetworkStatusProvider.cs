/*
 * Implementers report Unity's NetworkReachability, so callers query connectivity through an
 * interface.
 */
using UnityEngine;

public interface INetworkStatusProvider
{
    NetworkReachability GetReachability();
}
