/*
 * Exposes a tk2d sprite field and implements the handler and widget interfaces with an empty
 * DoDataExchange.
 */
using UnityEngine;

public class MissionIconHandler : MonoBehaviour, IHandlerBase, IWidget
{
    public tk2dSprite sprite;
    public MissionIconHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void DoDataExchange()
    {

    }

    #endregion

    #region [private functions]

    #endregion

    #region [protected functions]

    #endregion
}
