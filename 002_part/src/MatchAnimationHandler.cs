using UnityEngine;

public class MatchAnimationHandler : BMRecycler
{
    public GameObject matchEffect;
    public GameObject rainbowEffect;
    public GameObject duoMatchEffect;
    public ParticleSystem duoPak;
    public GameObject[] colorBubbles;
    /// <summary>
    /// The Color constructor takes values from 0 to 1, so these 0 to 255 values are stored as
    /// written.
    /// </summary>
    private Color[] duoMatchColors = new Color[] {new Color(255,24,86) , new Color(138,255,6), new Color(4,180,251), new Color(241,255,6) , new Color(253,92,255), new Color(255,111,0)};    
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
    /// color must be a valid index into both duoMatchColors and colorBubbles.
    /// </summary>
    public void StartDuoAnimation(int color)
    {
        duoPak.startColor = duoMatchColors[color];
        colorBubbles[color].SetActive(true);
        duoMatchEffect.SetActive(true);
        // Only the duo effect schedules its own destroy; the match and rainbow effects do not.
        base.Invoke("Destroy", 1f);
    }

    private void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
    #endregion
}
