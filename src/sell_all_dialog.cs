using UnityEngine;
using UnityEngine.UI;

public class sell_all_dialog : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        this.gameObject.GetComponent<Canvas>().worldCamera = mainCamera;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
