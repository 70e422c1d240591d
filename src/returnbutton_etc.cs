using UnityEngine;
using UnityEngine.UI;

public class returnbutton_etc : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            FadeManager.Instance.LoadLevel("ETC", 0.2F);
        }

    }
}
