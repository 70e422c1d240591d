/*
 * Sets a static Instance in Awake. InstanceAsync runs a coroutine on it that instantiates one
 * object per frame under a parent that stays hidden until every copy exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class InstantateAsyncManager : MonoBehaviour
{
    public static InstantateAsyncManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public static void InstanceAsync(List<GameObject> objects, Transform self)
    {
        // Instance must already be set, meaning an Awake has run, or this call fails.
        Instance.StartCoroutine(Instance.InstanceObjects(objects, self));
    }

    public IEnumerator InstanceObjects(List<GameObject> objects, Transform self)
    {
        // Hiding the parent keeps a half-built list out of view during the frames the loop spans.
        self.gameObject.SetActive(false);
        foreach (GameObject obj in objects)
        {
            GameObject item = Instantiate(obj);
            item.transform.parent = self;
            yield return null;
        }
        self.gameObject.SetActive(true);
    }
}
