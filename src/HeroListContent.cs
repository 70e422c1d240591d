/*
 * Shows the player's Money and Exp in the Score labels, slides the content panel back to x 0 over
 * 0.3 seconds when the return button is pressed, and looks up a fixed price for a hero id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

public class HeroListContent : MonoBehaviour{
	
	private RectTransform _prefab;
	
	private int id;
	
	// Use this for initialization
	void Start () {
		GameObject.Find("Score/txtGold").GetComponent<Text>().text = General.StringFormat(General.Money);
		GameObject.Find("Score/txtExp").GetComponent<Text>().text = General.StringFormat(General.Exp);
	}
	
	// Update is called once per frame
	void Update () {

	}
		
	//戻る
	public void PressSkillUpReturnButton() {
		GameObject content = GameObject.Find ("Canvas/View/content");
		iTween.MoveTo(content,iTween.Hash("x",0,"time",0.3f));
	}
	/// <summary>
	/// The table is rebuilt on each call. Id 0 maps to 0, and an id past the last entry throws
	/// IndexOutOfRangeException. Entries beyond int range are long literals converted to
	/// BigInteger.
	/// </summary>
	public static BigInteger HeroPrise(int id){
		BigInteger[] HeroPrise = { 0,200,320,512,819,1310,2796,4474,7158,11453,18325,29320,46912,75059,120094,192150,307440,
			491904,787046,1259274,2014838,3223741,5157986,8252778,13204445,21127112,
			33803379,54085406,86536650,138458640,221533824,354454118,567126589,907402542,
			1423874041,2296571034,3704146830,5974430371, 9636178018, 15542222610,
			25068100984, 40432420942, 65213582165, 105183000000, 169650000000, 273630000000, 
			441338000000, 711835000000, 1148120000000, 1851810000000, 2986790000000,
			4817400000000, 7770000000000, 12532300000000, 20213300000000, 32602100000000,
			52584100000000, 84813100000000, 136795000000000, 220638000000000, 355867000000000,
			573979000000000, 925772000000000 };
		return HeroPrise[id];
	}
}
