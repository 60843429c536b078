/*
 * Exposes an Inspector-assigned Transform through the read-only Root property.
 */
using UnityEngine;

public class RootContainer : MonoBehaviour
{
    [SerializeField] private Transform root;

    public Transform Root => root;
}
