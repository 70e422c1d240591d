using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLoadsTheSaveAndRunsTheBattle()
	{
		Play.Fresh();
		Play.Sql("update Party set p1=1 where id=0");
		Play.Sql("update hero_skill set lv=1 where sid=51");
		Play.Start();
		Frames.Run(40);
	}
}
