/*
 * Sets the option screen's toggles from the saved General flags when the scene starts, so they
 * show the stored state. A flag of 1 turns its toggle on and any other value turns it off. On a
 * Korean system language the serial button is hidden.
 */
using UnityEngine.UI;
using UnityEngine;


public class option : MonoBehaviour
{
    /// <summary>
    /// Looked up by path in Start, so the scene must contain these objects under Canvas.
    /// </summary>
    private Toggle BGM;
    private Toggle SE;
    private Toggle PUSH;
    private Toggle SPAttack_Skip;
    private Toggle AutoSell;
    private Toggle AutoTrain;

    // Use this for initialization
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            GameObject.Find("btnSerial").SetActive(false);
        }
        BGM = GameObject.Find("Canvas/BGM").GetComponent<Toggle>();
        SE = GameObject.Find("Canvas/SE").GetComponent<Toggle>();
        SPAttack_Skip = GameObject.Find("Canvas/SPATTTACK").GetComponent<Toggle>();
        AutoSell = GameObject.Find("Canvas/AutoSell").GetComponent<Toggle>();
        AutoTrain = GameObject.Find("Canvas/AutoTrain").GetComponent<Toggle>();

        if (General.BGM == 1)
        {
            BGM.isOn = true;
        }
        else
        {
            BGM.isOn = false;
        }

        if (General.SE == 1)
        {
            SE.isOn = true;
        }
        else
        {
            SE.isOn = false;
        }

        if (General.Spattack_Skip == 1)
        {
            SPAttack_Skip.isOn = true;
        }
        else
        {
            SPAttack_Skip.isOn = false;
        }

        if (General.AutoSellFlg == 1)
        {
            AutoSell.isOn = true;
        }
        else
        {
            AutoSell.isOn = false;
        }

        if (General.AutoTrainVisible == 1)
        {
            AutoTrain.isOn = true;
        }
        else
        {
            AutoTrain.isOn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
