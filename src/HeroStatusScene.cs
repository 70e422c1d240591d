/*
 * On start, loads the HeroStatus prefab and places it under Canvas/View/content with the name
 * StatusContents, which HeroStatus.Return looks up to destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeroStatusScene : MonoBehaviour
{
    private RectTransform _prefab;
    void Start()
    {
        GameObject content = GameObject.Find("Canvas/View/content");

        GameObject p = (GameObject)Resources.Load("Prefab/HeroStatus");
        _prefab = p.GetComponent<RectTransform>();
        RectTransform newRect = UnityEngine.Object.Instantiate(_prefab);
        newRect.SetParent(content.transform, false);
        newRect.name = "StatusContents";
    }


    void Update()
    {
    }
}
