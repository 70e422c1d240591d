/*
 * Animates a hero image by cycling sprites from General.heros. The hero index is parsed from the
 * object's name, and the sprites are loaded on demand if missing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class QuestCharAmination : MonoBehaviour
{
    int ct;
    float AnimTimer;

    int[] move = new int[4];
    
    void Start()
    {
        move[0] = 0;
        move[1] = 1;
        move[2] = 2;
        move[3] = 1;

        Image img = this.gameObject.GetComponent<Image>();

        int hid = int.Parse(name);


        if (General.heros[hid, 0] == null)
        {
            General.HeroLoad(hid);
        }

        img.sprite = General.heros[hid, 0];
    }
    
    void Update()
    {
        AnimTimer += Time.deltaTime;

        // Every 0.3 seconds a coroutine shows the next frame from move, so columns 0, 1, 2, 1
        // repeat; ct wraps from 4 back to 0.
        if (AnimTimer >= 0.300f)
        {
            AnimTimer = 0;
            StartCoroutine("HeroAnim");
        }
    }

    IEnumerator HeroAnim()
    {
        int hid = int.Parse(name);

        if (General.heros[hid, 0] == null)
        {
            General.HeroLoad(hid);
        }

        Image img = this.gameObject.GetComponent<Image>();

        img.sprite = General.heros[hid, move[ct]];

        ct++;
        if (ct >= 4)
        {
            ct = 0;
        }

        yield return new WaitForSeconds(2f);
    }
}
