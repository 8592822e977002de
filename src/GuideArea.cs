/*
 * Switches between a filled guide area, an empty one, or neither. Each method sets both objects,
 * so at most one stays active.
 */
using UnityEngine;

public class GuideArea : BMRecycler
{
    public GameObject guideArea;
    public GameObject guideAreaEmpty;

    public void DoDataExchange() { }

    public void ShowGuideArea()
    {
        guideArea.SetActive(true);
        guideAreaEmpty.SetActive(false);
    }

    public void ShowGuideAreaEmpty()
    {
        guideArea.SetActive(false);
        guideAreaEmpty.SetActive(true);
    }

    public void TurnOff()
    {
        guideArea.SetActive(false);
        guideAreaEmpty.SetActive(false);
    }


}
