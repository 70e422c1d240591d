/*
 * A component whose Start and Update both do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroStatusSelect : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
