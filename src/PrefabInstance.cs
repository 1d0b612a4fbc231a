using UnityEngine;

/// <summary>
/// prefab instance control
/// </summary>

[ExecuteInEditMode]
public class PrefabInstance : MonoBehaviour
{
    public GameObject prefab;
}
