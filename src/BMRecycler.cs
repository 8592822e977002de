using UnityEngine;

/// <summary>
/// A widget that BMPool can hand out again once it has been abandoned.
/// </summary>
public class BMRecycler : MonoBehaviour, IWidget
{
}
