using UnityEngine;

//パーティ画面の状態
public class Party : MonoBehaviour
{
	//表示中のパーティ番号 (クエストに出発するパーティもこれ)
	public static int PageCnt = 0;
	//パーティの最大人数
	public static int PartyNumMax = 5;
	//クエスト確認画面から戻ったとき1
	public static int ReturnFlg = 0;
	//0のときヒーローをタップで出し入れできる
	public static int onCondition = 0;
}
