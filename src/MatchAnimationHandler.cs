/*
 * Shows match effects by switching on child objects; only the duo effect schedules its own
 * destruction, one second later, so the plain and rainbow effects leave the object in place.
 */
using UnityEngine;

public class MatchAnimationHandler : BMRecycler
{
    public GameObject matchEffect;
    public GameObject rainbowEffect;
    public GameObject duoMatchEffect;
    public ParticleSystem duoPak;
    public GameObject[] colorBubbles;
    /// <summary>
    /// The duo colours in 0 to 255 values, so they are given as Color32.
    /// </summary>
    private Color[] duoMatchColors = new Color[] {new Color32(255,24,86,255) , new Color32(138,255,6,255), new Color32(4,180,251,255), new Color32(241,255,6,255) , new Color32(253,92,255,255), new Color32(255,111,0,255)};    
    public MatchAnimationHandler() { }

    #region [properties]

    #endregion

    #region [public functions]
    public void DoDataExchange()
    {

    }

    public void StartAnimation()
    {
        matchEffect.SetActive(true);
    }

    public void StartRainbowAnimation()
    {
        rainbowEffect.SetActive(true);
    }

    /// <summary>
    /// color picks both the particle tint and the bubble to show; valid values are 0 to 5, matching
    /// the six colours, and colorBubbles must reach that index.
    /// </summary>
    public void StartDuoAnimation(int color)
    {
        duoPak.startColor = duoMatchColors[color];
        colorBubbles[color].SetActive(true);
        duoMatchEffect.SetActive(true);
        base.Invoke("Destroy", 1f);
    }

    private void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
    #endregion
}
