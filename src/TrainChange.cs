using UnityEngine;

//訓練するヒーローの切り替え
public class TrainChange : MonoBehaviour
{
	//訓練中のヒーローID
	public static int TrainHero = 1;
}
