using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: loads a scene, runs frames and passes button taps on, as read
/// from standard input ("wait SECONDS" or "OBJECT METHOD [VALUE]").
/// </summary>
public static class Program {
	public static void Main(string[] args){
		PlayerLoop.SceneLoader = Scenes.Load;
		Application.LoadLevel (args.Length > 0 ? args [0] : "menu");
		Wait (0);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 && words [0] == "wait" && float.TryParse (words [1], out float seconds)) {
				Wait (seconds);
			} else if (words.Length >= 2) {
				var go = GameObject.Find (words [0]);
				if (go == null) {
					Console.WriteLine ("No active object is named " + words [0]);
					continue;
				}
				object value = null;
				if (words.Length > 2) {
					value = int.TryParse (words [2], out int i) ? i : string.Join (" ", words.Skip (2));
				}
				go.SendMessage (words [1], value);
			}
		}
	}

	// Runs the seconds at 60 frames a second (one frame of none for 0), then prints the screen.
	static void Wait(float seconds){
		int frames = (int)Math.Round (seconds * 60);
		if (frames == 0) {
			PlayerLoop.Frame (0);
		}
		for (int i = 0; i < frames; i++) {
			PlayerLoop.Frame (1f / 60);
		}
		Console.WriteLine ("--- screen");
		foreach (var go in PlayerLoop.objects.Where (g => g.activeInHierarchy)) {
			var shown = "";
			var text = go.GetComponent<Text> ();
			if (text != null) {
				shown += text.enabled ? " text \"" + text.text + "\"" : " text hidden";
			}
			var image = go.GetComponent<Image> ();
			if (image != null) {
				shown += " image " + (image.sprite != null ? image.sprite.name : "blank") + " " + image.color;
			}
			var renderer = go.GetComponent<Renderer> ();
			if (renderer != null) {
				shown += (renderer.enabled ? " shown at " : " hidden at ") + go.transform.position;
			}
			if (shown != "") {
				var parent = go.transform.parent;
				Console.WriteLine ((parent ? parent.name + "/" : "") + go.name + ":" + shown);
			}
		}
	}
}
