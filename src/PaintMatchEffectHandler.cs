/*
 * StartAnimation schedules the private Destroy by name through Invoke, so the game object is
 * removed two seconds after the call.
 */
using UnityEngine;

public class PaintMatchEffectHandler : BMRecycler
{
    public PaintMatchEffectHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void DoDataExchange()
    {

    }

    public void StartAnimation()
    {
        Invoke("Destroy", 2f);
    }

    private void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
    #endregion
}
