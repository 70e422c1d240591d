/*
 * Opens the tutorial canvas when a tutorial is pending at start, while tutorial_start is set, or
 * when the tutorial button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_Tutorial_Start : MonoBehaviour {

	public GameObject tutorialCanvas;
	public bool tutorial_start=false;
	public string scene="all";

	// Use this for initialization
	void Start () {
		if (General.tutorial_num > 0) {
			Tutorial_Start(scene);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// This can call Tutorial_Start every frame, but the "Tutorial_Canvas" lookup inside it
		// stops a second copy from being created.
		if (tutorial_start && scene!=string.Empty) {
			Tutorial_Start(scene);
		}
	}

	public void PressTutorialButton(string scene)
	{
		General.tutorial_num = 0;
		Tutorial_Start (scene);
	}

	private void Tutorial_Start(string scene)
	{
		// Only "all" creates anything; "main" and any other value do nothing.
		switch (scene) {
		case "all":
			GameObject tutorialModalWindow = GameObject.Find ("Tutorial_Canvas");
			if (tutorialModalWindow == null) {
				General.tutorial_style = scene;
				GameObject gobj = Instantiate (tutorialCanvas);
				gobj.name = "Tutorial_Canvas";
			}
			break;
		case "main":
			break;
		}
	}


}
