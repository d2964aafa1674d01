using UnityEngine;

/// <summary>
/// Base of the UI panels.
/// </summary>
public class PanelUIBase : MonoBehaviour
{
}
