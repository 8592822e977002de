/*
 * Component with no behaviour of its own; it only satisfies the handler and widget interfaces
 * through an empty DoDataExchange.
 */
using UnityEngine;

public class DefaultBoardHandler : MonoBehaviour, IHandlerBase, IWidget
{
    public DefaultBoardHandler() { }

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
