using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of particle sprites that a banner fades in and out with itself.
/// </summary>
public class LineParticle : MonoBehaviour
{
    public List<tk2dSprite> particleList = new List<tk2dSprite>();
}
