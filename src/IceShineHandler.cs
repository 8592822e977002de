/*
 * Adds nothing to BMRecycler; its DoDataExchange is empty.
 */
using UnityEngine;

public class IceShineHandler : BMRecycler
{
    public IceShineHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void DoDataExchange()
    {

    }

    #endregion
}
