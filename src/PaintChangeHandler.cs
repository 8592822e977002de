/*
 * StartAnimation uses Invoke by method name to run the private Destroy, removing the game object
 * two seconds later.
 */
using UnityEngine;

public class PaintChangeHandler : BMRecycler
{
    public PaintChangeHandler() { }

    #region [public functions]
    public void DoDataExchange()
    {

    }

    public void StartAnimation()
    {        
        base.Invoke("Destroy", 2f);
    }

    private void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
    #endregion
}
