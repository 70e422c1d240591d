/*
 * Slides the Canvas/View/content panel back to x 0 over 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSelect : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void HeroReturn()
    {
        GameObject content = GameObject.Find("Canvas/View/content");
        //右へ移動
        iTween.MoveTo(content, iTween.Hash("x", 0, "time", 0.3f));
    }
}
