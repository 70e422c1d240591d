// Stand-in of the Adfurikun movie-reward ad SDK (an ad service, not rebuilt): no movie is shown.
// As a component of the object "AdfurikunMovieRewardUtility" it is ready once it knows whom to tell,
// and a played movie is reported as watched to that object's MovieRewardCallback.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { START, PREPARE, PLAYING, FINISH, SKIPPED, ERROR }

	GameObject source;

	public void setMovieRewardSrcObject(GameObject obj) { source = obj; }

	public bool isPreparedMovieReward() { return source != null; }

	// 引数は (状態コード, メッセージ, エラーメッセージ)
	public void playMovieReward()
	{
		if (source != null) source.SendMessage("MovieRewardCallback", new ArrayList { (int)ADF_MovieStatus.FINISH, "", "" });
	}
}
